/*
 * Runs the loading scene that sits between two scenes. When the root named LoadingScene is loaded,
 * it publishes LoadingStartEvent, lets subclasses prepare the UI for the configured loading type,
 * and one frame later requests the target scene, noting the start time. When SceneSetupEvent End
 * arrives, it waits out the minimum hint display time if needed, unloads itself and publishes
 * LoadingEndEvent naming the next scene; BaseLevelManagerView uses that event to start a level.
 * Instantiating and Unloaded scene events go to empty virtual hooks that subclasses can fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;

using Welravia;

namespace Welravia
{
    public class BaseLoadingSceneRootView : BaseLoadingSceneRootViewBase
    {
        private LoadingScene _loadingScene;
        protected LevelInfo _nextLevelInfo;

        #region LoadingStatus
        /// <summary>
        /// Real time at which the load was requested; OnNextSceneLoaded compares it with the
        /// minimum hint duration.
        /// </summary>
        private float _timeSinceLoadingStart;
        /// <summary>
        /// Minimum number of seconds a Hint loading screen stays up, measured from the load request
        /// rather than from when the screen appeared.
        /// </summary>
        private const float _timeLoadingMessageDuration = 2.5f;
        #endregion

        #region Init
        protected virtual void Awake()
        {
            // Settings for the whole loading process are read later from this parent scene.
            _loadingScene = ParentScene as LoadingScene;
        }
        public override void Bind()
        {
            base.Bind();
            OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Loaded && string.Equals(a.SceneRoot.Name, "LoadingScene"))
                .Subscribe(_ => StartCoroutine(StartLoadingProcess()))
                .DisposeWith(this);
            OnEvent<SceneSetupEvent>()
                .Where(a => a.State == SceneSetupEventState.End)
                .Subscribe(_ => StartCoroutine(OnNextSceneLoaded()))
                .DisposeWith(this);
            OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Instantiating)
                .Subscribe(a => OnSceneInstantiating(a))
                .DisposeWith(this);
            OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Unloaded)
                .Subscribe(a => OnSceneUnloaded(a))
                .DisposeWith(this);
        }
        
        #region Started
        private IEnumerator StartLoadingProcess()
        {
            Debug.Log("StartLoading", gameObject);
            // For level targets, the part after the first underscore names the level, so
            // "Level_Forest" gives "Forest". For other targets the field keeps whatever value it
            // had before.
            if (_loadingScene.Settings.nextSceneName.Contains("Level_"))
            {
                _nextLevelInfo = new LevelInfo(_loadingScene.Settings.nextSceneName.Split('_')[1]);
            }
            
            Publish(new LoadingStartEvent());
            SetLoadingUI(_loadingScene.Settings.loadingType);
            // SetLoadingUI's changes get one frame before the next scene is requested.
            yield return null;
            
            LoadNextScene();
        }
        protected virtual void SetLoadingUI(LoadingType loadingType)
        {
            
        }
        private void LoadNextScene()
        {
            Debug.Log("LoadNextScene", gameObject);
            // realtimeSinceStartup is not affected by Time.timeScale, so the hint timing holds
            // even when the game is paused.
            _timeSinceLoadingStart = Time.realtimeSinceStartup;
            LoadSceneCommand loadSceneCommand = new LoadSceneCommand();
            loadSceneCommand.SceneName = _loadingScene.Settings.nextSceneName;
            loadSceneCommand.Settings = _loadingScene.Settings.sceneSettings;
            Publish(loadSceneCommand);
        }
        #endregion
        
        #region Loaded
        protected IEnumerator OnNextSceneLoaded()
        {
            Debug.Log("OnNextSceneLoaded", gameObject);
            if (_loadingScene.Settings.loadingType == LoadingType.Hint)
            {
                Debug.Log("loding elapsed time : " + (Time.realtimeSinceStartup - _timeSinceLoadingStart));
                // Example: if loading took 1.0 s, this waits about 1.5 s more; if it took 3.0 s,
                // it does not wait at all. Other loading types skip the wait.
                while (Time.realtimeSinceStartup - _timeSinceLoadingStart < _timeLoadingMessageDuration)
                {
                    yield return null;
                }
            }
            
            // The loading scene is unloaded before LoadingEndEvent is published, so level start
            // listeners run after the unload has been requested.
            UnloadSceneCommand unloadSceneCommand = new UnloadSceneCommand();
            unloadSceneCommand.SceneName = "LoadingScene";
            Publish(unloadSceneCommand);
            
            Publish(new LoadingEndEvent()
            {
                NextLevel = _loadingScene.Settings.nextSceneName,
            });
        }
        protected virtual void OnSceneInstantiating(SceneLoaderEvent sceneLoaderEvent)
        {
        }
        protected virtual void OnSceneUnloaded(SceneLoaderEvent sceneLoaderEvent)
        {
        }

        #endregion

        #endregion
    }
}
