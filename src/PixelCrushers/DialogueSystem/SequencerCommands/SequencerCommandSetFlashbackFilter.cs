/*
 * Sequencer command that turns the flashback filter on when parameter 0 is true and off otherwise;
 * the default is off.
 */
using Welravia;

using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetFlashbackFilter : SequencerCommand
    {
        public void Start()
        {
            bool filterMode = GetParameterAsBool(0, false);

            if (filterMode)
            {
                // Neither command carries a duration, and Stop is left to the filter handler
                // through EndCallback.
                uFrameKernel.Instance.Publish(new SetFlashbackFilterCommand()
                {
                    EndCallback = new UnityAction(Stop)
                });
            }
            else
            {
                uFrameKernel.Instance.Publish(new ClearFlashbackFilterCommand()
                {
                    EndCallback = new UnityAction(Stop)
                });
            }
        }
    }
}
