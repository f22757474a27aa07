/*
 * Publishes a music refresh with fade-out and fade-in durations from parameters 0 and 1 (defaults
 * 1.5 and 1.0). Unlike the set and clear commands it takes no refresh flag, and it ends when
 * EndAction runs.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandRefreshMusic : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[RefreshMusic]");

            var fadeOutDuration = GetParameterAsFloat(0, 1.5f);
            var fadeInDuration = GetParameterAsFloat(1, 1.0f);

            var command = new Welravia.RefreshMusicCommand();
            command.FadeOutDuration = fadeOutDuration;
            command.FadeInDuration = fadeInDuration;
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
