/*
 * Checks that stepping onto the Tile_FoyerStairs event tile starts its conversation only after its
 * quest precondition is met and only while the game is in Normal status. The StartEventCommand
 * list must stay empty for the first two steps onto the tile and hold exactly one entry after the
 * last.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class EventTileTests : WorldLevel
    {
        [Fact]
        public void SteppingOnATileWithAValidEventStartsItAtOnceButOnlyInNormalStatus()
        {
            // The level's tile Tile_FoyerStairs at (3, 0, -3) offers Quest_1_2 (Quest/Tile_FoyerStairs) once Quest_1_1,
            // talking to Erik, is done.
            var onTile = new Vector3(3, 0, -3);
            // Collects every StartEventCommand published from here on, so the later Empty and
            // Single checks count tile starts.
            var started = Record<StartEventCommand>();
            WalkTo(onTile);
            Assert.Empty(started);                                    // no valid event yet

            // Walking to Erik and playing his conversation through completes Quest_1_1, which the
            // tile's event needs.
            WalkTo(new Vector3(3, 0, 3));
            Tap(Field("Characters/Erik/TriggerIcon/ButtonTriggerIcon"));
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 2f), "Erik does not talk");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 5f));
            // Drops anything recorded during Erik's conversation, so the remaining checks see only
            // steps onto the tile.
            started.Clear();

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });   // the player still walks
            WalkTo(onTile);
            Assert.Empty(started);                                    // not outside Normal status
            // The player leaves the tile first, so the final WalkTo is a fresh step onto it.
            WalkTo(Vector3.zero);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });

            WalkTo(onTile);
            Assert.Equal("Quest/Tile_FoyerStairs", Assert.Single(started).ConversationInfo.Name);
        }
    }
}
