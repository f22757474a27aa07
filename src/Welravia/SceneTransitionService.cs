/*
 * Runs a scene change as a sequence of published commands and events. A SceneTransitionCommand
 * starts a coroutine that stores the command, announces a level ending, fades to black if asked,
 * and requests the unload. When the scene loader then reports the matching scene root destroyed,
 * the service clears resources for the transition type and loads "LoadingScene", passing the
 * previous and next scene details. The stored command is the shared state that links the two
 * halves, and it is cleared once the loading scene has been requested.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM;
using PixelCrushers.DialogueSystem;
using UniRx;

namespace Welravia
{
    public class SceneTransitionServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }

    public class SceneTransitionService : SceneTransitionServiceBase
    {
        /// <summary>
        /// Set at the start of each transition. It is read again when resources are cleared after
        /// the unload.
        /// </summary>
        private SceneTransitionType _sceneTransitionType;

        /// <summary>
        /// Holds the transition in progress, or null. The destruction filter only fires while this
        /// has a value.
        /// </summary>
        private SceneTransitionCommand? _sceneTransitionCommand;

        public override void Setup()
        {
            base.Setup();

            // Each command starts its own coroutine. The subscription ends when this service is
            // disposed.
            this.OnEvent<SceneTransitionCommand>()
                .Subscribe(command => StartCoroutine(TransitionScene(command)))
                .DisposeWith(this);

            // Waits for the loader to report a scene root destroyed whose name equals the pending
            // command's UnloadSceneName. Destructions of other scenes, or any destruction when no
            // command is pending, are ignored.
            this.OnEvent<SceneLoaderEvent>()
                .Where(evt => evt.State == SceneState.Destructed
                              && _sceneTransitionCommand.HasValue
                              && string.Equals(evt.SceneRoot.Name, _sceneTransitionCommand.Value.UnloadSceneName))
                .Subscribe(_ => OnUnloadSceneCommandFinished(_sceneTransitionCommand.Value))
                .DisposeWith(this);
        }

        private IEnumerator TransitionScene(SceneTransitionCommand cmd)
        {
            Debug.Log("[TransitionScene]");
            Debug.LogFormat("UnloadScene : {0}, LoadScene : {1}", cmd.UnloadSceneName, cmd.LoadSceneName);

            // Both names are required, because both are split and compared below. The coroutine
            // ends without publishing anything if either is missing.
            if (string.IsNullOrEmpty(cmd.UnloadSceneName) || string.IsNullOrEmpty(cmd.LoadSceneName))
            {
                Debug.LogError("unloadscene or loadscene is null or empty. please input unloadscene and loadscene");
                yield break;
            }

            _sceneTransitionType = CalculateSceneTransitionType(cmd.UnloadSceneName, cmd.LoadSceneName);
            Debug.Log("sceneTransitionType : " + _sceneTransitionType);

            // Stored before the unload is requested, so the destruction filter can match it when
            // the loader responds.
            _sceneTransitionCommand = cmd;

            // Only a level-to-level move, with both names containing "Level_", switches the game
            // status to LevelLoading.
            if (cmd.UnloadSceneName.Contains("Level_") && cmd.LoadSceneName.Contains("Level_"))
            {
                this.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.LevelLoading });
            }

            // Start is published before the fade and End after it, so listeners see both sides of
            // the fade-out.
            if (cmd.UnloadSceneName.Contains("Level"))
            {
                Debug.Log("---- LevelEndReadyEvent - Start ----");
                this.Publish(new LevelEndReadyEvent
                {
                    State = LevelEndReadyEventState.Start,
                    SceneTransitionType = _sceneTransitionType
                });
            }

            if (cmd.IsFadeOut)
            {
                Debug.Log("Fade-Out Duration : " + cmd.FadeOutDuration);
                // For example, IsFadeOut with a FadeOutDuration of 0 fades to black over 0.7
                // seconds and waits the same 0.7 seconds.
                float duration = cmd.FadeOutDuration != 0f ? cmd.FadeOutDuration : 0.7f;
                this.Publish(new SetUIColorFilterCommand { Color = Color.black, Duration = duration });
                yield return new WaitForSeconds(duration);
            }

            if (cmd.UnloadSceneName.Contains("Level"))
            {
                Debug.Log("---- LevelEndReadyEvent - End ----");
                this.Publish(new LevelEndReadyEvent
                {
                    State = LevelEndReadyEventState.End,
                    SceneTransitionType = _sceneTransitionType
                });
            }

            // The last step of the coroutine. The rest of the transition continues in
            // OnUnloadSceneCommandFinished once the loader reports the scene destroyed.
            this.Publish(new UnloadSceneCommand { SceneName = cmd.UnloadSceneName });
        }

        /// <summary>
        /// Invoked with the stored command. It opens the loading scene rather than the target
        /// directly, handing over both scene names, the loading type and the settings.
        /// </summary>
        private void OnUnloadSceneCommandFinished(SceneTransitionCommand cmd)
        {
            Debug.Log("[OnUnloadSceneCommandFinished]");
            Debug.Log("sceneTransitionType : " + _sceneTransitionType);

            // Uses the transition type computed when the command arrived.
            ResourceManager.ClearResources(_sceneTransitionType);

            var loadSceneCommand = new LoadSceneCommand { SceneName = "LoadingScene" };
            loadSceneCommand.Settings = new LoadingSceneSettings
            {
                prevSceneName = cmd.UnloadSceneName,
                nextSceneName = cmd.LoadSceneName,
                loadingType = cmd.LoadingType,
                sceneSettings = cmd.SceneSettings
            };
            this.Publish(loadSceneCommand);

            // Clearing the command stops later scene destructions from matching. Stopping
            // coroutines also ends any TransitionScene still running on this service.
            _sceneTransitionCommand = null;
            StopAllCoroutines();
        }

        /// <summary>
        /// Classifies a transition from the underscore-separated parts of each scene name. Names
        /// whose first part is "Level" are level scenes, and names without an underscore are
        /// treated as non-level scenes.
        /// </summary>
        private SceneTransitionType CalculateSceneTransitionType(string prevScene, string nextScene)
        {
            string[] prevParts = prevScene.Split('_');
            string[] nextParts = nextScene.Split('_');

            // For example, "Level_A" to "Level_B" looks up the LevelGroup field of locations "A"
            // and "B". Equal groups give LevelToLevel, and different groups give WorldToWorld.
            if (string.Equals(prevParts[0], "Level") && string.Equals(nextParts[0], "Level"))
            {
                string prevLevelGroup = DialogueLua.GetLocationField(prevParts[1], "LevelGroup").AsString;
                string nextLevelGroup = DialogueLua.GetLocationField(nextParts[1], "LevelGroup").AsString;
                if (string.Equals(prevLevelGroup, nextLevelGroup))
                    return SceneTransitionType.LevelToLevel;
                return SceneTransitionType.WorldToWorld;
            }

            // Two names with no underscore, such as moving between two menu scenes, need no
            // special handling.
            if (prevParts.Length == 1 && nextParts.Length == 1)
                return SceneTransitionType.None;

            // For example, "Title" to "Level_A" gives MenuToLevel.
            if (prevParts.Length == 1 && string.Equals(nextParts[0], "Level"))
                return SceneTransitionType.MenuToLevel;

            // A level followed by "EndingScene" gives LevelToEnding. Any other single-part name
            // gives LevelToMenu.
            if (string.Equals(prevParts[0], "Level") && nextParts.Length == 1)
            {
                if (string.Equals(nextParts[0], "EndingScene"))
                    return SceneTransitionType.LevelToEnding;
                return SceneTransitionType.LevelToMenu;
            }

            // Reached for combinations the rules above do not cover, such as a prefix other than
            // "Level" with an underscore. The error is logged and None is returned.
            Debug.LogErrorFormat("Should not occur!!. please scene name check!!. prevScene : {0}, nextScene : {1}", prevScene, nextScene);
            return SceneTransitionType.None;
        }
    }
}
