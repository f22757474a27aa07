/*
 * Sequencer command that queues four achievement-type game messages, "Hello" through "Hello4", in
 * that order, then ends at once. It works entirely inside Start and has no other state or
 * callbacks.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using uFrame.Kernel;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandTest : MMSequencerCommand
    {
        public SequencerCommandTest(){
            
        }
        
        
        public void Start()
        {
            
            // Each publish adds one message; all four share the Achievement type and differ only
            // in text, so their queue order is the order of these calls.
            this.Publish<EnqueueGameMessageCommand>(new EnqueueGameMessageCommand()
            {
                MessageInfo = new GameMessageInfo()
                {
                    MessageType = GameMessageType.Achievement,
                    Message = "Hello"
                }
            });
            
            this.Publish<EnqueueGameMessageCommand>(new EnqueueGameMessageCommand()
            {
                MessageInfo = new GameMessageInfo()
                {
                    MessageType = GameMessageType.Achievement,
                    Message = "Hello2"
                }
            });
            
            this.Publish<EnqueueGameMessageCommand>(new EnqueueGameMessageCommand()
            {
                MessageInfo = new GameMessageInfo()
                {
                    MessageType = GameMessageType.Achievement,
                    Message = "Hello3"
                }
            });
            
            this.Publish<EnqueueGameMessageCommand>(new EnqueueGameMessageCommand()
            {
                MessageInfo = new GameMessageInfo()
                {
                    MessageType = GameMessageType.Achievement,
                    Message = "Hello4"
                }
            });
            // Stop is called in the same Start call, so the command does not wait for any queued
            // message to be shown.
            Stop();
        }
        
    }

}
