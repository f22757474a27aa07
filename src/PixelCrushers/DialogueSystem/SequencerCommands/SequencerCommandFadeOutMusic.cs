/*
 * Publishes a music fade-out whose duration is the first sequence parameter, or 1.5 when none is
 * given, and ends only when the handler invokes EndAction.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandFadeOutMusic : SequencerCommand
    {
        public void Start()
        {
            float fadeOutDuration = GetParameterAsFloat(0, 1.5f);

            var command = new Welravia.FadeOutMusicCommand();
            command.FadeOutDuration = fadeOutDuration;
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
