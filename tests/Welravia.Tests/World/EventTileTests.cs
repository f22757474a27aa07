using Assets.UltimateIsometricToolkit.Scripts.Core;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class EventTileTests : GameTest
    {
        // JOBS 20.8
        [Fact]
        public void SteppingOnATileWithAValidEventStartsItAtOnceButOnlyInNormalStatus()
        {
            WorldLevel.Load();
            // The tile's entry Quest_1_2 is offered once Quest_1's first entry is done.
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            new EventDetailInfo("Quest_1_1").SetEventEntryState(1, PixelCrushers.DialogueSystem.QuestState.Success, true);
            Publish(new RefreshQuestCommand { Argument = new EventDetailInfo("Quest_1") });
            // The level's tile "Tile_FoyerStairs" (Quest/Tile_FoyerStairs in the dialogue database), away from the player.
            var tile = new GameObject("Tile_FoyerStairs");
            tile.SetActive(false);
            tile.transform.SetParent(GameObject.Find("_GameSceneRoot/Field/EventTiles").transform, false);
            var box = new GameObject("TriggerBox");
            box.transform.SetParent(tile.transform, false);
            box.AddComponent<BoxCollider2D>().isTrigger = true;
            box.AddComponent<BaseEventTileTriggerBoxVC>();
            tile.AddComponent<BaseEventTileView>();
            tile.SetActive(true);
            tile.GetComponent<IsoTransform>().Position = new Vector3(3, 0, 3);
            Engine.RunFrames(2);

            string started = null;
            uFrameKernel.EventAggregator.GetEvent<StartEventCommand>().Subscribe(c => started = c.ConversationInfo.Name);
            var player = WorldLevel.Player.GetComponent<BaseCharacterView>();

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            player.SetPosition(new Vector3(3, 0, 3));
            Engine.RunFrames(2);
            Assert.Null(started);                                     // not outside Normal status
            player.SetPosition(Vector3.zero);
            Engine.RunFrames(2);
            Publish(new GameStatusChangeToPrevStatusCommand());

            player.SetPosition(new Vector3(3, 0, 3));
            Engine.RunFrames(2);
            Assert.Equal("Quest/Tile_FoyerStairs", started);
        }
    }
}
