/*
 * Subscribes the virtual TrySequenceTriggerCommandHandler to TrySequenceTriggerCommand events
 * during Setup; the handler here is empty, so behaviour comes from an override.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.Serialization;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Welravia
{
    public class DialogueScriptServiceBase : uFrame.Kernel.SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<TrySequenceTriggerCommand>().Subscribe(this.TrySequenceTriggerCommandHandler);
        }

        public virtual void TrySequenceTriggerCommandHandler(TrySequenceTriggerCommand data)
        {
        }
    }
}
