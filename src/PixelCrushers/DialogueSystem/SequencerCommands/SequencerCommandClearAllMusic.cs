/*
 * Dialogue sequencer command that publishes a request to clear all music. Its parameters are a
 * refresh flag and fade-out and fade-in durations, defaulting to false, 1.5 and 1.0.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandClearAllMusic : SequencerCommand
    {
        public void Start()
        {
            var refreshMusic = GetParameterAsBool(0, false);
            var fadeOutDuration = GetParameterAsFloat(1, 1.5f);
            var fadeInDuration = GetParameterAsFloat(2, 1.0f);

            Debug.Log("[ClearAllMusic]");

            var command = new Welravia.ClearAllMusicCommand();
            command.RefreshMusic = refreshMusic;
            command.FadeOutDuration = fadeOutDuration;
            command.FadeInDuration = fadeInDuration;
            // Stop is reached only through this callback, so the sequence keeps waiting until the
            // handler of the published command invokes EndAction.
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
