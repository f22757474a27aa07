using System.Collections.Generic;
using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Host;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// Level setup and start, reached as the player does: through the intro to the main menu, then a
    /// new game from the title, or a scene transition as the game's commands publish it.
    public class LevelTests : GameTest
    {
        const string CharactersPath = "_GameSceneRoot/Field/Characters/";

        static bool Started() { return GameManager.GameStatus == GameStatus.Normal; }


        static string Lua(string variable) { return DialogueLua.GetVariable(variable).AsString; }

        static Vector3 IsoPosition(string path) { return GameObject.Find(path).GetComponent<IsoTransform>().Position; }

        // A new game's first level is set up (events, Lua vars, the player built from the Player prefab
        // at the level's entrance) and started once loading ends.
        [Fact]
        public void NewGameLevelSpawnsThePlayerAtTheEntranceAndStartsInNormalStatus()
        {
            PlayToMainMenu();
            var setup = Record<LevelSceneSetupEvent>();
            var ready = Record<LevelStartReadyEvent>();
            var statuses = Record<GameStatusChangedEvent>();
            var playerCharacters = Record<SetPlayerCharacterCommand>();

            TapToStart();
            Assert.True(RunUntil(Started, 20f), "level not started");

            var scene = Object.FindObjectOfType<LevelScene>();
            Assert.Equal("Level_Hall1910", scene.sceneName);
            Assert.Equal(new[] { LevelSceneSetupEventState.SetupStart, LevelSceneSetupEventState.SetupEnd, LevelSceneSetupEventState.Instantiating,
                LevelSceneSetupEventState.Instantiated }, setup.Select(e => e.State));
            Assert.Same(scene, setup.Last().LevelScene);
            Assert.True(scene.levelField.activeSelf);
            Assert.Equal("MainMenuScene", Lua("PrevSceneName"));
            Assert.Equal("Level_Hall1910", Lua("CurSceneName"));
            Assert.Equal("Hall1910", Lua("CurLevelName"));
            Assert.Equal("Opera1910", Lua("CurLevelGroupName"));
            Assert.Equal("1910", Lua("CurWorldGroupName"));
            Assert.Equal(PlayableCharacter.Christine, Assert.Single(playerCharacters).PlayerCharacter);   // the quest's start character

            var player = GameObject.Find(CharactersPath + "Player").GetComponent<PlayerView>();
            Assert.True(player.gameObject.activeInHierarchy);
            Assert.Equal(IsoPosition("_GameSceneRoot/Field/Entrances/Entrance_Hall1910"), player.isoTransform.Position);
            Assert.Equal(PlayableCharacter.Christine, player.BasePlayer.PlayerCharacter);
            Assert.Equal("Christine", player.BaseCharacter.NameInGame);
            Assert.Equal(1, player.BaseCharacter.Status);
            Assert.Equal("Christine", player.bodyType);                       // GDE ObjectStatusData Christine_1
            Assert.NotNull(player.body.GetComponent<Anima2dCharacterAutoAction>());
            Assert.Contains(player.gameObject, GameManager.CharacterCollection);

            Assert.Equal(new[] { LevelStartReadyEventState.Start, LevelStartReadyEventState.End }, ready.Select(e => e.State));
            Assert.True(ready[1].IsFirstLevelSincePlay);
            Assert.Same(scene, ready[1].LevelScene);
            Assert.Equal(new[] { GameStatus.LevelLoaded, GameStatus.Normal }, statuses.Select(e => e.Status));
        }

        // A level changed by the ChangeLevel sequence puts the pooled player back at the new level's
        // entrance, plays the level's object settings whose condition holds (Front1910_1 creates Erik, Front1910_2's
        // false condition keeps his status), and is not the first level since play.
        [Fact]
        public void NextLevelPlacesThePlayerAtItsEntranceAndPlaysOnlyTheSettingsWhoseConditionHolds()
        {
            PlayToMainMenu();
            TapToStart();
            Assert.True(RunUntil(Started, 20f), "first level not started");
            var player = GameObject.Find(CharactersPath + "Player");
            player.GetComponent<PlayerView>().isoTransform.Position = new Vector3(4, 2, 0);
            var ready = Record<LevelStartReadyEvent>();

            DialogueManager.PlaySequence("ChangeLevel(Front1910)");
            Assert.True(RunUntil(() => ready.Count == 2 && Started(), 20f), "next level not started");

            Assert.Equal("Level_Front1910", Object.FindObjectOfType<LevelScene>().sceneName);
            Assert.Equal("Level_Hall1910", Lua("PrevSceneName"));
            Assert.Equal("Front1910", Lua("CurLevelName"));
            Assert.Same(player, GameObject.Find(CharactersPath + "Player"));   // the same player, from the pool
            Assert.Equal(IsoPosition("_GameSceneRoot/Field/Entrances/Entrance_Front1910"), player.GetComponent<PlayerView>().isoTransform.Position);
            Assert.False(ready[1].IsFirstLevelSincePlay);

            var erik = GameObject.Find(CharactersPath + "Erik").GetComponent<NPCView>();
            Assert.True(erik.gameObject.activeInHierarchy);
            Assert.Equal("Erik", erik.bodyType);
            Assert.Equal(1, DialogueLua.GetActorField("Erik", "Status").AsInt);
        }

        // A saved iso position (a quest continued) places the player there instead of at the entrance.
        [Fact]
        public void SavedPositionPlacesThePlayer()
        {
            PlayToMainMenu();
            Publish(new SceneTransitionCommand
            {
                UnloadSceneName = "MainMenuScene", LoadSceneName = "Level_Front1910", LoadingType = LoadingType.Hint,
                SceneSettings = new LevelSceneSettings { prevSceneName = "MainMenuScene", playerCharacter = PlayableCharacter.Christine, playerPos = new Vector3(2, 3, 0) }
            });
            Assert.True(RunUntil(Started, 20f), "level not started");

            Assert.Equal(new Vector3(2, 3, 0), GameObject.Find(CharactersPath + "Player").GetComponent<PlayerView>().isoTransform.Position);
        }

        // A conversation level spawns no player but still plays its settings (Stage_1 starts a
        // conversation); as the conversation runs when loading ends, the level starts in Event status, not Normal.
        [Fact]
        public void ConversationLevelSpawnsNoPlayerAndStartsInEventStatusWhileItsConversationRuns()
        {
            PlayToMainMenu();
            var setup = Record<LevelSceneSetupEvent>();
            var ready = Record<LevelStartReadyEvent>();
            var playerCharacters = Record<SetPlayerCharacterCommand>();
            Publish(new SceneTransitionCommand
            {
                UnloadSceneName = "MainMenuScene", LoadSceneName = "Level_Stage", LoadingType = LoadingType.BlackScreen,
                SceneSettings = new LevelSceneSettings { prevSceneName = "MainMenuScene" }
            });
            Assert.True(RunUntil(() => ready.Count == 2, 20f), "level not started");
            Run(0.5f);

            Assert.Equal("Stage", Lua("CurLevelName"));
            Assert.Equal(LevelSceneSetupEventState.Instantiated, setup.Last().State);
            Assert.Null(GameObject.Find(CharactersPath + "Player"));
            Assert.Empty(playerCharacters);                                    // the settings name no player character
            Assert.True(DialogueManager.IsConversationActive);
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);
        }
    }
}
