/*
 * Marks the ending gossip as available in the Lua variable CanEndingGossip, publishes
 * ShowEndingGossipCommand and stops at once, without waiting for the gossip to be shown.
 */
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandShowEndingGossip : MMSequencerCommand
    {
        public SequencerCommandShowEndingGossip() : base() 
        {
            
        }


        public void Start()
        {
            Debug.Log("ShowEndingGossip");
            
            // 즉시 설정해 이후 맵 중복 입장 방지
            DialogueLua.SetVariable("CanEndingGossip", true);
            
            Publish<ShowEndingGossipCommand>(new ShowEndingGossipCommand(
            ));
            
            base.Stop();
        }
    }
}
