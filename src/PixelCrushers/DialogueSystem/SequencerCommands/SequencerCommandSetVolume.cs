/*
 * Publishes a volume change for the channel named in parameter 0, with the target volume and
 * duration from parameters 1 and 2, both defaulting to 0. It then stops at once, without waiting
 * for the change.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetVolume : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[SetVolume]");

            var command = new Welravia.SetVolumeCommand();

            command.ChannelName = GetParameter(0);
            command.Volume = GetParameterAsFloat(1, 0);
            command.Duration = GetParameterAsFloat(2, 0);

            Debug.LogFormat("ChannelName : {0}, Volume : {1}, Duration : {2}", command.ChannelName, command.Volume, command.Duration );

            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(command);

            Debug.Log("SetVolume End");

            Stop();
        }
    }
}
