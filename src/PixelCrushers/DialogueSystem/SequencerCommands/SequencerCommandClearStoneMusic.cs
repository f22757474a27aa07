/*
 * Clears music on the Entry sound layer, using the same parameters and defaults as the other clear
 * commands (refresh false, fade-out 1.5, fade-in 1.0). It ends only when the handler calls
 * EndAction.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandClearStoneMusic : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[ClearStoneMusic]");

            var refreshMusic = GetParameterAsBool(0, false);
            var fadeOutDuration = GetParameterAsFloat(1, 1.5f);
            var fadeInDuration = GetParameterAsFloat(2, 1.0f);

            var command = new Welravia.ClearMusicCommand();
            command.SoundLayer = Welravia.SoundLayer.Entry;
            command.RefreshMusic = refreshMusic;
            command.FadeOutDuration = fadeOutDuration;
            command.FadeInDuration = fadeInDuration;
            command.EndAction = () => Stop();

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);
        }
    }
}
