/*
 * Drives a level scene from the moment its root is loaded until play begins, by reacting to three
 * kernel events. A loaded root whose name contains "Level_" is stored in _levelScene and set up in
 * a coroutine. That coroutine publishes the LevelSceneSetupEvent phases, writes level names into
 * dialogue Lua variables, places the player, runs data-driven object actions, rebuilds the
 * navigation map and finally publishes SceneSetupEvent End. A later LoadingEndEvent for a level
 * sets the game status and runs a second coroutine that publishes LevelStartReadyEvent Start and
 * End and may try sequence triggers; it reads the _levelScene stored by the setup path. A ready
 * SaveDSDataEvent records the current scene name on the main quest.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using uFrame.MVVM.Attributes;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using Welravia;

using PixelCrushers.DialogueSystem;
using GameDataEditor;
using PolyNav;


namespace Welravia
{
    public class BaseLevelManagerView : BaseLevelManagerViewBase
    {
        /// <summary>
        /// Its GameStatus is checked in StartLevelScene, after each yielded frame, to decide
        /// whether sequence triggers run and whether the game moves to Normal.
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        [Inject("ConversationManager")]
        public ConversationManagerViewModel conversationManager;

        /// <summary>
        /// Set in LevelSceneRootLoaded and read by every setup and start step instead of being
        /// passed as a parameter; it holds the most recently loaded level scene.
        /// </summary>
        private LevelScene _levelScene;

        /// <summary>
        /// Starts true and is cleared at the end of the first StartLevelScene, so only the first
        /// LevelStartReadyEvent End published after play starts carries true.
        /// </summary>
        private bool _isFirstLevelSincePlay = true;
        private float _timeBetweenLevelReadyStartAndEnd;
        
        public override void Bind()
        {
            base.Bind();
            // Only Loaded events for roots named with "Level_" start level setup; the root is
            // converted with "as", so the handler receives it typed as LevelScene.
            this.OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Loaded && a.SceneRoot.Name.Contains("Level_"))
                .Subscribe(a => LevelSceneRootLoaded(a.SceneRoot as LevelScene))
                .DisposeWith(this);
            // Filtering on NextLevel keeps loads into non-level scenes, such as the main menu,
            // from starting the level start sequence.
            this.OnEvent<LoadingEndEvent>()
                .Where(a => a.NextLevel.Contains("Level_"))
                .Subscribe(_ => OnLoadingEnd()).DisposeWith(this);
            // Reacts only to the Ready state of the save event, so the quest field is written once
            // per save.
            this.OnEvent<SaveDSDataEvent>()
                .Where(a => a.State == EventState.Ready)
                .Subscribe(_ => OnSaveDSDataReady()).DisposeWith(this);
        }
        
        private void LevelSceneRootLoaded(LevelScene scene)
        {
            Debug.Log("---- LevelSceneRootLoaded ----", gameObject);
            if(scene.Settings != null)
            {
                Debug.Log("scene.Settings.prevScene : " + scene.Settings.prevSceneName, gameObject);
                Debug.Log("scene.Settings.nextScene : " + scene.Settings.nextSceneName, gameObject);
                Debug.Log("scene.Settings.playerCharacter : " + scene.Settings.playerCharacter, gameObject);
                Debug.Log("scene.Settings.sceneParameter : " + scene.Settings.sceneParameter, gameObject);
            }

            // Stored before the coroutine starts because SetupLevelScene and all of its helpers
            // read this field.
            _levelScene = scene;
            StartCoroutine(SetupLevelScene());
        }

        private IEnumerator SetupLevelScene()
        {
            Debug.Log("---- SetupLevelScene ----", gameObject);
            #region SetupStart
            Debug.Log("---- SetupStart ----", gameObject);
            // A fresh event object is published for each phase, so listeners see SetupStart,
            // SetupEnd, Instantiating and Instantiated in that order, each with its own state.
            LevelSceneSetupEvent levelSceneSetupEvent = new LevelSceneSetupEvent();
            levelSceneSetupEvent.State = LevelSceneSetupEventState.SetupStart;
            Publish(levelSceneSetupEvent);
            
            // Runs between SetupStart and SetupEnd, so the Lua conditions evaluated later in
            // InstantiateLevelObjectSetting already see the current scene and level names.
            SetDialogueVariableAboutLevel();

            Debug.Log("---- SetupEnd ----", gameObject);
            levelSceneSetupEvent = new LevelSceneSetupEvent();
            levelSceneSetupEvent.State = LevelSceneSetupEventState.SetupEnd;
            Publish(levelSceneSetupEvent);
            #endregion
            #region Instantiating
            Debug.Log("---- Instantiating ----", gameObject);
            levelSceneSetupEvent = new LevelSceneSetupEvent();
            levelSceneSetupEvent.State = LevelSceneSetupEventState.Instantiating;
            Publish(levelSceneSetupEvent);
            // The level field is activated before the player character is chosen and before any
            // object is created or any sequence is played.
            _levelScene.levelField.SetActive(true);
            SetPlayerCharacter();
            // Levels flagged IsConversationLevel in the dialogue database skip player placement
            // and map regeneration; only the object settings run.
            if (!IsConversationLevel())
            {
                InstantiatePlayerAtStartingPosition();
                
                // Each step starts one frame after the previous one, so the map is regenerated
                // only after the object actions have had a frame to take effect.
                yield return null;
                InstantiateLevelObjectSetting();
                
                yield return null;
                RegenerateMap();
            }
            else
            {
                InstantiateLevelObjectSetting();
                yield return null;
            }
            
            // Only the Instantiated phase carries the LevelScene reference for its listeners.
            levelSceneSetupEvent = new LevelSceneSetupEvent();
            levelSceneSetupEvent.State = LevelSceneSetupEventState.Instantiated;
            levelSceneSetupEvent.LevelScene = _levelScene;
            Publish(levelSceneSetupEvent);
            
            Debug.Log("---- Instantiated ----", gameObject);
            #endregion
            Debug.Log("---- SetupSceneEvent - End ----", gameObject);
            
            // BaseLoadingSceneRootView waits for this event before unloading the loading scene and
            // publishing LoadingEndEvent, which in turn triggers OnLoadingEnd here.
            Publish(new SceneSetupEvent() {State = SceneSetupEventState.End});
        }
        
        private void OnLoadingEnd()
        {
            // Status first becomes LevelLoaded. If a dialogue conversation is already running, it
            // is switched straight to Event, which later stops StartLevelScene from trying
            // triggers or moving to Normal.
            Publish(new GameStatusChangeCommand(){NextStatus = GameStatus.LevelLoaded});
            if (DialogueManager.IsConversationActive)
            {
                Publish(new GameStatusChangeCommand(){NextStatus = GameStatus.Event});
            }
            ReadyToStartLevelScene();
        }
        
        protected void ReadyToStartLevelScene()
        {
            Debug.Log("---- ReadyToStartLevelScene ----", gameObject);
            StartCoroutine(StartLevelScene());
        }
        
        /// <summary>
        /// After the two ready events, it waits a frame and tries sequence triggers only if the
        /// status is still LevelLoaded. After another frame, it switches to Normal only if the
        /// status is still LevelLoaded. Example: a trigger that starts an event changes the status,
        /// so the second check fails and Normal is not set. Example: an active conversation made
        /// the status Event, so neither step runs.
        /// </summary>
        protected virtual IEnumerator StartLevelScene()
        {
            Debug.Log("---- StartLevelScene ----", gameObject);
            #region StartEvent
            Debug.Log("---- LevelStartReadyEvent - Start ----", gameObject);
            Publish(new LevelStartReadyEvent()
            {
                State = LevelStartReadyEventState.Start,
                LevelScene = _levelScene,
            });
            #endregion
            #region EndEvent
            Debug.Log("---- LevelStartReadyEvent - End ----", gameObject);
            Publish(new LevelStartReadyEvent()
            {
                LevelScene = _levelScene,
                State = LevelStartReadyEventState.End,
                IsFirstLevelSincePlay = _isFirstLevelSincePlay,
            });
            #endregion
            #region SequenceTrigger
            yield return null;
            if (gameManager.GameStatus == GameStatus.LevelLoaded)
            {
                Publish(new TrySequenceTriggerCommand());
                yield return null;
                
                if (gameManager.GameStatus == GameStatus.LevelLoaded)
                {
                    Publish(new GameStatusChangeCommand(){NextStatus = GameStatus.Normal});
                }
            }
            #endregion
            // Resetting the flag here means every later level publishes IsFirstLevelSincePlay as
            // false.
            _timeBetweenLevelReadyStartAndEnd = 0;
            _isFirstLevelSincePlay = false;
        }
        private void SetPlayerCharacter()
        {
            // With no settings, or with PlayableCharacter.None, no command is published and the
            // current player character stays as it is.
            if (_levelScene.Settings != null && _levelScene.Settings.playerCharacter != PlayableCharacter.None)
            {
                Debug.Log("playerCharacter : " + _levelScene.Settings.playerCharacter);
                
                SetPlayerCharacterCommand setPlayerCharacterCommand = new SetPlayerCharacterCommand();
                setPlayerCharacterCommand.PlayerCharacter = _levelScene.Settings.playerCharacter;
                Publish(setPlayerCharacterCommand);
            }
        }
        /// <summary>
        /// The spawn point is chosen by priority. A named position comes first, with its object
        /// type resolved by MMTools.GetObjectType. An explicit playerPos vector comes next.
        /// Otherwise the player spawns at the entrance picked by GetValidEntranceName. The first
        /// two face LeftDown; the entrance case uses the entrance's own direction.
        /// </summary>
        private void InstantiatePlayerAtStartingPosition()
        {
            Debug.Log("---- InstantiatePlayerAtStartingPosition ----", gameObject);
            if (_levelScene.Settings != null && !string.IsNullOrEmpty(_levelScene.Settings.playerPosName))
            {
                MMTools.CreateObject(ObjectType.Character, 
                                    "Player",
                                    MMTools.GetObjectType(_levelScene.Settings.playerPosName), 
                                    _levelScene.Settings.playerPosName,
                                    false,
                                    ObjectDirection.LeftDown);
            }
            else if (_levelScene.Settings != null && _levelScene.Settings.playerPos != null)
            {
                MMTools.CreateObject(ObjectType.Character, 
                                    "Player",
                                    _levelScene.Settings.playerPos.Value,
                                    false,
                                    ObjectDirection.LeftDown);
            }
            else
            {
                string entranceName = GetValidEntranceName();
                MMTools.CreateObject(ObjectType.Character, 
                                    "Player",
                                    ObjectType.Entrance, 
                                    entranceName, 
                                    false,
                                    GetEntranceDirection(entranceName));
            }
        }
        private void InstantiateLevelObjectSetting()
        {
            Debug.Log("---- InstantiateLevelObjectSetting ----", gameObject);
            string curLevelName = _levelScene.levelName;
            List<string> keys;
            // Keeps only LevelObjectSetting keys whose text before the first underscore equals the
            // level name. Example: for level "Forest", "Forest_Door1" matches, while
            // "ForestEast_Door1" does not because its prefix is "ForestEast". A key without an
            // underscore is compared whole.
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.LevelObjectSetting, out keys);
            keys = keys.FindAll(key => 
            {
                return string.Equals(key.Split('_')[0], curLevelName);
            });
            
            for(int i = 0; i < keys.Count; i++)
            {
                Debug.Log("key : " + keys[i], gameObject);
                GDELevelObjectSettingData gdeLevelObjectSettingData = new GDELevelObjectSettingData(keys[i]);

                Debug.Log("condition : " + gdeLevelObjectSettingData.condition, gameObject);
                // The condition is a Lua expression evaluated against the dialogue Lua state,
                // including the variables set in SetDialogueVariableAboutLevel. Only when it is
                // true is the action played as a dialogue sequence. If no keys match, nothing
                // runs.
                if(Lua.IsTrue(gdeLevelObjectSettingData.condition))
                {
                    Debug.Log("action : " + gdeLevelObjectSettingData.action, gameObject);
                    DialogueManager.PlaySequence(gdeLevelObjectSettingData.action);
                }
            }
        }
        private void RegenerateMap()
        {
            // The navigation object is found by tag; if none exists, an error is logged and
            // regeneration is skipped without stopping setup.
            GameObject polynav2DField = GameObject.FindWithTag("PolyNav2D");
            if(polynav2DField == null)
            {
                Debug.LogError("GameObject With PolyNav2D Tag is null");
                return;
            }

            PolyNav2D polynav2D = polynav2DField.GetComponent<PolyNav2D>();
            polynav2D.GenerateMap(false);
        }
        private void SetDialogueVariableAboutLevel()
        {
            Debug.Log("SetDialogueVariableAboutLevel", gameObject);
            // With no level scene, nothing is written, and the Lua variables keep their previous
            // values.
            if(_levelScene == null)
            {
                return;
            }

            if(_levelScene.Settings != null)
            {
                // Without settings, PrevSceneName is left unchanged, unlike the other four
                // variables, which are always rewritten.
                DialogueLua.SetVariable("PrevSceneName", _levelScene.Settings.prevSceneName);
            }
            DialogueLua.SetVariable("CurSceneName", _levelScene.sceneName);
            DialogueLua.SetVariable("CurLevelName", _levelScene.levelName);
            // The group names come from the LevelGroup and WorldGroup fields of the dialogue
            // database Location entry named after the level.
            DialogueLua.SetVariable("CurLevelGroupName", DialogueLua.GetLocationField(_levelScene.levelName, "LevelGroup").AsString);
            DialogueLua.SetVariable("CurWorldGroupName", DialogueLua.GetLocationField(_levelScene.levelName, "WorldGroup").AsString);
        }
        
        /// <summary>
        /// The default entrance is "Entrance_" plus the level name. When the previous scene name
        /// contains "Level", its second underscore-separated part is taken as the previous level.
        /// The entrance children other than the default one are then scanned for one whose third
        /// part equals that level. Example: from "Level_Forest", a child "Entrance_Cave_Forest" has
        /// third part "Forest" and is chosen. Otherwise the default entrance is looked up by name,
        /// and the first child is the fallback.
        /// </summary>
        private string GetValidEntranceName()
        {
            Debug.Log("GetValidEntranceName", gameObject);
            string entranceName = "Entrance_" + _levelScene.levelName;
            Debug.Log("entranceName : " + entranceName, gameObject);

            Transform trEntrance = null;
            Transform trEntrances = MMTools.GetObjectParent(ObjectType.Entrance);
            
            if (_levelScene.Settings != null && !string.IsNullOrEmpty(_levelScene.Settings.prevSceneName) &&
                _levelScene.Settings.prevSceneName.Contains("Level"))
            {
                string prevLevel = _levelScene.Settings.prevSceneName.Split('_')[1];
                Debug.Log("prevLevel : "+_levelScene.Settings.prevSceneName, gameObject);
                for (int i = 0; i < trEntrances.childCount; i++)
                {
                    if (string.Equals(entranceName, trEntrances.GetChild(i).name))
                    {
                        continue;
                    }
                        
                    // Each entrance child other than the default one is expected to have at least
                    // three underscore-separated parts in its name.
                    string nextLevelName = trEntrances.GetChild(i).name.Split('_')[2];
                    if (string.Equals(nextLevelName, prevLevel))
                    {
                        trEntrance = trEntrances.transform.GetChild(i);
                        break;
                    }
                }
            }
                
            if (trEntrance == null)
            {
                trEntrance = trEntrances.Find(entranceName);
                // In debug builds, a scene parameter of "DEBUG" falls back to the first entrance
                // child; any other case logs an error and also uses the first child. In release
                // builds, an error is logged and the first child is used only if there is one.
                if (Debug.isDebugBuild)
                {
                    if(trEntrance == null && _levelScene.Settings != null && _levelScene.Settings.sceneParameter == "DEBUG")
                    {
                        trEntrance = trEntrances.GetChild(0);
                        if(trEntrance == null)
                        {
                            Debug.LogError("Should make entrance in this level as Entrance_xxxxx", gameObject);
                        }
                    }
                    if(trEntrance == null)
                    {
                        Debug.LogError("Could not find valid entrance. this is DebugBuild code. please make correct entrance", gameObject);
                        trEntrance = trEntrances.GetChild(0);
                        if(trEntrance == null)
                        {
                            Debug.LogError("Should make entrance in this level as Entrance_xxxxx", gameObject);
                        }
                    }
                }
                else
                {
                    Debug.LogError("Could not find valid entrance : " + entranceName, gameObject);
                    if (trEntrances.childCount > 0)
                    {
                        trEntrance = trEntrances.GetChild(0);
                    }
                }
            }
            Debug.Log("entrance : " + trEntrance.name, gameObject);
            return trEntrance.name;
        }
        /// <summary>
        /// Falls back to LeftDown, after logging an error, when the entrance object or its Entrance
        /// component is missing.
        /// </summary>
        private ObjectDirection GetEntranceDirection(string entranceName)
        {
            GameObject entranceField = MMTools.GetObject(ObjectType.Entrance, entranceName);
            if(entranceField == null)
            {
                Debug.LogError("should not occur!!. entrance gameObject is null. ");
                return ObjectDirection.LeftDown;
            }

            Entrance entranceComponent = entranceField.GetComponent<Entrance>();
            if(entranceComponent == null)
            {
                Debug.LogError("should not occur!!. entrance component doesnt exist. ");
                return ObjectDirection.LeftDown;
            }

            return entranceComponent.direction;
        }
        private bool IsConversationLevel()
        {
            // Reads the IsConversationLevel field of the dialogue database Location whose name
            // equals the level name.
            bool isConversationLevel = DialogueManager.MasterDatabase.GetLocation(_levelScene.levelName).LookupBool("IsConversationLevel");
            Debug.Log("isConversationLevel : " + isConversationLevel);

            return isConversationLevel;
        } 
        
        /// <summary>
        /// Stores CurSceneName, which SetDialogueVariableAboutLevel wrote, into the LastSceneName
        /// field of the quest named by the CurQuestMainName variable.
        /// </summary>
        private void OnSaveDSDataReady()
        {
            // save last scene info
            string curQuestMainName;
            var data = DialogueLua.GetVariable("CurQuestMainName");
            curQuestMainName = data.AsString;
            
            string curSceneName = DialogueLua.GetVariable("CurSceneName").AsString;
            DialogueLua.SetQuestField(curQuestMainName, "LastSceneName", curSceneName);
        }
    }
}
