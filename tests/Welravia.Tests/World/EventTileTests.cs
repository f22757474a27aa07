using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class EventTileTests : WorldLevel
    {
        // JOBS 20.8
        [Fact]
        public void SteppingOnATileWithAValidEventStartsItAtOnceButOnlyInNormalStatus()
        {
            // The level's tile Tile_FoyerStairs (Quest/Tile_FoyerStairs in the dialogue database) at (3, 0, -3).
            var onTile = new Vector3(3, 0, -3);
            var started = Record<StartEventCommand>();

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });   // the player still walks
            WalkTo(onTile);
            Assert.Empty(started);                                    // not outside Normal status
            WalkTo(Vector3.zero);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });

            WalkTo(onTile);
            Assert.Equal("Quest/Tile_FoyerStairs", Assert.Single(started).ConversationInfo.Name);
        }
    }
}
