/*
 * Sets music on the Entry sound layer to the play point in parameter 0, taking a refresh flag and
 * fade-out and fade-in durations from parameters 1 to 3 (defaults false, 1.5 and 1.0). It writes
 * no quest field and waits for EndAction before stopping.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetStoneMusic : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("SetStoneMusic");

            string musicPlayPoint = GetParameter(0);
            var refreshMusic = GetParameterAsBool(1, false);
            var fadeOutDuration = GetParameterAsFloat(2, 1.5f);
            var fadeInDuration = GetParameterAsFloat(3, 1.0f);

            Debug.Log("playPoint : " + musicPlayPoint);

            var command = new Welravia.SetMusicCommand();
            command.PlayPoint = musicPlayPoint;
            command.SoundLayer = Welravia.SoundLayer.Entry;
            command.RefreshMusic = refreshMusic;
            command.FadeOutDuration = fadeOutDuration;
            command.FadeInDuration = fadeInDuration;
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
