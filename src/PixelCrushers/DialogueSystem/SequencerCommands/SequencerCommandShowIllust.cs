/*
 * Sequencer command that publishes a ShowIllustCommand carrying the first parameter as
 * illustration ID. It keeps running until a handler calls OnSequenceEnd.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandShowIllust : SequencerCommand
    {
        public SequencerCommandShowIllust()
        {
        }

        public void Start()
        {
            Debug.Log("[ShowIllust]");
            ShowIllustCommand showIllustCommand = new ShowIllustCommand();
            showIllustCommand.IllustID = GetParameter(0);
            // Passing this command along lets the event's handler end it later.
            showIllustCommand.Command = this;
            Debug.Log("illust id : " + showIllustCommand.IllustID);
            
            
            uFrameKernel.EventAggregator.Publish(showIllustCommand);
        }
        
        
        /// <summary>
        /// Start never stops the command; only this method does.
        /// </summary>
        public void OnSequenceEnd(){
            Debug.Log("ShowIllust End");
            Stop();
        }
    }
}
