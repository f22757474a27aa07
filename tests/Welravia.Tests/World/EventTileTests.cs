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
            // The tile's entry Quest_1_2 is offered once Quest_1's first entry is done.
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            new EventDetailInfo("Quest_1_1").SetEventEntryState(1, PixelCrushers.DialogueSystem.QuestState.Success, true);
            Publish(new RefreshQuestCommand { Argument = new EventDetailInfo("Quest_1") });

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
