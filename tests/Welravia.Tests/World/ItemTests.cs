using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class ItemTests : WorldLevel
    {
        [Fact]
        public void NearAnItemItsIconShowsAndATapMakesThePlayerTalkAboutIt()
        {
            // The music box the level's data places at Pos_Music_Box (actor Music_Box; GossipTouch/Music_Box).
            var canvas = Field("Items/Music_Box/TriggerIcon").GetComponent<Canvas>();
            Assert.False(canvas.enabled);

            WalkTo(new Vector3(-3, 0, 3));
            Assert.True(canvas.enabled, "icon shown");

            var gossip = Record<StartGossipCommand>();
            Tap(canvas.GetComponentInChildren<Button>().gameObject);
            Assert.Equal("GossipTouch/Music_Box", Assert.Single(gossip).conversationTitle);
            Assert.Same(Player.transform, gossip[0].speaker);              // the player speaks about the item

            WalkTo(Vector3.zero);
            Assert.False(canvas.enabled);
        }
    }
}
