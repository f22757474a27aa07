/*
 * Publishes a music fade-in whose duration is the first sequence parameter, or 1.0 when none is
 * given, and ends when the handler invokes EndAction.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandFadeInMusic : SequencerCommand
    {
        public void Start()
        {
            float fadeInDuration = GetParameterAsFloat(0, 1.0f);

            var command = new Welravia.FadeInMusicCommand();
            command.FadeInDuration = fadeInDuration;
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
