/*
 * Moves from the current level scene to the scene "Level_" plus the given name, and keeps the
 * command running until the new level reports it is ready. Start fills the fields through
 * SetParameter, subscribes to LevelStartReadyEvent, then publishes a black-screen, fade-out
 * SceneTransitionCommand that carries LevelSceneSettings. Stop is called only from OnLevelLoaded,
 * which runs when a ready event with state End arrives.
 */
using System;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandChangeLevel : MMSequencerCommand
    {
        /// <summary>
        /// Level name from parameter 0; the scene loaded is "Level_" plus this value, so 03 becomes
        /// Level_03.
        /// </summary>
        private string _nextLevelName;
        private string _characterName;
        private string _posName;
        
        public SequencerCommandChangeLevel() : base() 
        {
            
        }


        public void Start()
        {
            Debug.Log("[ChangeLevel]");
            
            // Fills the three fields, so it has to run before they are read below.
            SetParameter();
            
            // The LevelScene found here supplies both the scene to unload and prevSceneName for
            // the next level.
            var curLevelScene = FindObjectOfType<Welravia.LevelScene>();
            string curSceneName = curLevelScene.sceneName;

            // Subscribed before the transition is published, so any End-state ready event raised
            // afterwards reaches OnLevelLoaded, and Stop waits for the new level instead of
            // following the publish.
            this.OnEvent<LevelStartReadyEvent>()
                .Where(a => a.State == LevelStartReadyEventState.End)
                .Subscribe(_ => OnLevelLoaded())
                .DisposeWith(this);
            
            Debug.LogFormat("curSceneName : {0}, nextLevelName : {1}, nextCharacter : {2}, posName : {3}", curSceneName, _nextLevelName, _characterName, _posName);
            
            var cmd = new SceneTransitionCommand();
            cmd.UnloadSceneName = curSceneName;
            cmd.LoadSceneName = "Level_" + _nextLevelName;
            cmd.LoadingType = LoadingType.BlackScreen;
            cmd.IsFadeOut = true;
            var settings = new LevelSceneSettings
            {
                prevSceneName = curSceneName,
            };
            
            // A character name that PlayableCharacter doesn't declare is dropped here, and
            // playerCharacter keeps whatever LevelSceneSettings starts with.
            if (!string.IsNullOrEmpty(_characterName) && Enum.IsDefined(typeof(PlayableCharacter), _characterName))
            {
                settings.playerCharacter = _characterName.ConvertStringToEnum<PlayableCharacter>();
            }

            if (!string.IsNullOrEmpty(_posName))
            {
                settings.playerPosName = _posName;
            }

            cmd.SceneSettings = settings;

            Publish(cmd);
        }

        /// <summary>
        /// ChangeLevel(A, X) takes X as the character when it names a PlayableCharacter and as the
        /// position otherwise; ChangeLevel(A, X, P) takes X and P without checking them. Any other
        /// count leaves both fields null.
        /// </summary>
        private void SetParameter()
        {
            _nextLevelName = GetParameter(0);
            
            if (Parameters.Length == 2)
            {
                if (Enum.IsDefined(typeof(PlayableCharacter), GetParameter(1)))
                {
                    _characterName = GetParameter(1);
                }
                else
                {
                    _posName = GetParameter(1);
                }
            }
            else if (Parameters.Length == 3)
            {
                _characterName = GetParameter(1);
                _posName = GetParameter(2);
            }
        }

        private void OnLevelLoaded()
        {
            Debug.Log("ChangeLevel End");

            Stop();
        }
    }
}
