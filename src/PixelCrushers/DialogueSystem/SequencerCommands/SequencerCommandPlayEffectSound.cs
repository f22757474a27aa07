/*
 * Publishes a request to play the effect sound named by the first parameter, then stops at once,
 * so the dialogue sequence does not wait for the sound to finish.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandPlayEffectSound : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[PlayEffectSound] " + GetParameter(0));

            var command = new Welravia.PlayEffectSoundCommand();
            command.SoundName = GetParameter(0);

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);

            Debug.Log("[PlayEffectSound End]");

            Stop();
        }
    }
}
