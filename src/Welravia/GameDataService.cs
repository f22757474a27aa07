/*
 * Saves, loads and resets two stores. Dialogue System state is serialized by PersistentDataManager
 * into ObscuredPrefs, and Game Data Editor data is saved through GDEDataManager. Each command
 * handler brackets its work with a Ready and then a Completed event. Setup subscribes to game
 * events that stamp the session start time, auto-save Dialogue data once a level is ready, and
 * turn save-point conversations into a full save. The backup dictionaries carry persistent Lua
 * fields across a database reset, so BackupPersistentData must run before RestorePersistentData.
 */
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
	public class GameDataService : GameDataServiceBase
	{
		public const string LAST_SCENE_NAME = "LastSceneName";
		public const string LAST_PLAYER_CHARACTER = "LastPlayerCharacter";
		public const string LAST_PLAYER_POSITION = "LastPlayerPosition";
		public const string LAST_EVENT_FULL_NAME_JUST_COMPLETED = "LastEventFullNameJustCompleted";
		public const string LAST_EVENT_MUSIC_PLAY_POINT = "LastEventMusicPlayPoint";
		/// <summary>
		/// ObscuredPrefs key under which SaveDSData stores the Dialogue System save string;
		/// LoadDSData and ResetDSData read and delete it.
		/// </summary>
		public const string PLAYER_PREF_DS_DATA_KEY = "PlayerPrefKey_DSData";
		public const string PLAYER_PREF_GDE_MOD_DATA_KEY = "PlayerPrefKey_GDEModData";
		/// <summary>
		/// Injected game manager, read only by the level-ready filter in Setup to check GameStatus.
		/// </summary>
		[uFrame.IOC.Inject("GameManager")]
		public GameManagerViewModel gameManager;
		
		private PersistentVariableData _persistentVariableBackup;
		/// <summary>
		/// Backups are keyed by database entry name. Dictionary.Add throws ArgumentException if two
		/// entries share a name.
		/// </summary>
		private Dictionary<string, PersistentActorData> _persistentActorDataBackupDict = new Dictionary<string, PersistentActorData>();
		private Dictionary<string, PersistentQuestData> _persistentQuestDataBackupDict = new Dictionary<string, PersistentQuestData>();
		private Dictionary<string, PersistentLocationData> _persistentLocationDataBackupDict = new Dictionary<string, PersistentLocationData>();
		
		public GameDataService() {}
		
		public override void KernelLoaded()
		{
			base.KernelLoaded();
			
			// Runs after base.KernelLoaded so PersistentDataManager calls
			// DSTools.GetCustomSaveData when it builds save strings.
			PersistentDataManager.GetCustomSaveData = new GetCustomSaveDataDelegate(DSTools.GetCustomSaveData);
		}
		
		protected override void OnDestroy()
		{
		}
		
		public override void Setup()
		{
			base.Setup();
			
			this.OnEvent<GameStartEvent>().Subscribe(_ => 
			{ 
				// Stamps the session start; SavePlayingTime measures elapsed time from this value.
				DialogueLua.SetVariable("GameStartTime", Time.realtimeSinceStartup);
			}
			).DisposeWith(this);
			
			this.OnEvent<EndingSceneStartEvent>().Subscribe(OnEndingSceneStartEvent).DisposeWith(this);
			
			// The filters run in order, so a save needs three things: the End state, entry 1 of
			// Quest_1 completed at least once, and status LevelLoaded or EventEnd.
			this.OnEvent<LevelStartReadyEvent>()
			.Where(a => a.State == LevelStartReadyEventState.End)
			.Where(_ => EventTools.IsEventEntryCompletedAtLeastOnce("Quest_1", 1))
			.Where(_ => gameManager.GameStatus == GameStatus.LevelLoaded || gameManager.GameStatus == GameStatus.EventEnd)
			.Subscribe(_ =>
			{
				SaveDSData();
			}).DisposeWith(this);
			
			this.OnEvent<ConversationEvent>()
			.Where(a => a.State == ConversationEventState.Save)
			.Where(a => a.ConversationType == ConversationType.Direction ||
						a.ConversationType == ConversationType.Quest)
			.Subscribe(_ =>
			{
				// Direction or Quest conversations publish a command instead of saving directly,
				// so the save goes through SaveAllDataCommandHandler and its events.
				Publish(new SaveAllDataCommand());
			}).DisposeWith(this);	
		}
		
		public override void SaveAllDataCommandHandler(SaveAllDataCommand data)
		{
			Debug.Log("[SaveAllDataCommandHandler]");
			base.SaveAllDataCommandHandler(data);
			Publish(new SaveAllDataEvent { State = EventState.Ready });
			// GDE data is saved before Dialogue data. The SaveDSDataEvent pair is nested inside
			// this handler's Ready/Completed pair.
			GDEDataManager.Save();
			SaveDSData();
			Publish(new SaveAllDataEvent { State = EventState.Completed });
		}
		
		public override void LoadAllDataCommandHandler(LoadAllDataCommand data)
		{
			Debug.Log("[LoadAllDataCommandHandler]");
			base.LoadAllDataCommandHandler(data);
			Publish(new LoadAllDataEvent { State = EventState.Ready });
			// Only Dialogue data is loaded here; no GDE load call is made in this handler.
			LoadDSData();
			Publish(new LoadAllDataEvent { State = EventState.Completed });
		}
		
		public override void ResetAllDataCommandHandler(ResetAllDataCommand data)
		{
			Debug.Log("[ResetAllDataCommandHandler]");
			base.ResetAllDataCommandHandler(data);
			Publish(new ResetAllDataEvent { State = EventState.Ready });
			// GDE data is reset first and Dialogue data second. ResetGDEData keeps the
			// non-deletable user info.
			ResetGDEData();
			ResetDSData();
			Publish(new ResetAllDataEvent { State = EventState.Completed });
		}

		private void SaveDSData()
		{
			Debug.Log("[SaveDSData]");
			Publish(new SaveDSDataEvent { State = EventState.Ready });
			
			// Edit playing time (Not GDE)
			if(GameObject.FindWithTag("LevelScene"))
			{
				SavePlayingTime();
			}

			// SaveGameData to PlayerPrefs
			{
				// GetSaveData serializes the current Lua state and overwrites any earlier value
				// under this key.
				ObscuredPrefs.SetString(PLAYER_PREF_DS_DATA_KEY, PersistentDataManager.GetSaveData());
			}
			
			Publish(new SaveDSDataEvent { State = EventState.Completed });
		}
		
		private void LoadDSData()
		{
			Debug.Log("[LoadDSData]");
			Publish(new LoadDSDataEvent { State = EventState.Ready });

			// Saved prefs take priority; otherwise SaveData.txt under /Resources/Data/ is applied
			// if it exists. With neither, the database keeps its current state.
			if(ObscuredPrefs.HasKey(PLAYER_PREF_DS_DATA_KEY))
			{
				var save = ObscuredPrefs.GetString(PLAYER_PREF_DS_DATA_KEY);
				PersistentDataManager.ApplySaveData(save);
			}
			else
			{
				if(MMTools.IsFileExist("/Resources/Data/", "SaveData.txt"))
				{
					DSTools.ApplySaveData();
				}
			}
			
			// check the need for data patching when loading game
			var newUserInfoNonDeletableData = new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
			
			// shouldPatch is read after the save data is applied. ExecutePatchCommand is published
			// before the Completed event.
			if(newUserInfoNonDeletableData.shouldPatch)
			{
				Publish(new ExecutePatchCommand());
			}
			
			Publish(new LoadDSDataEvent { State = EventState.Completed });
		}
		
		private void ResetDSData()
		{
			Debug.Log("[ResetDSData]");
			// The database reverts to its defaults and the pref is deleted, so the next LoadDSData
			// falls back to SaveData.txt or applies nothing.
			DialogueManager.ResetDatabase(DatabaseResetOptions.RevertToDefault);
			
			if(ObscuredPrefs.HasKey(PLAYER_PREF_DS_DATA_KEY))
			{
				ObscuredPrefs.DeleteKey(PLAYER_PREF_DS_DATA_KEY);
			}
			
			Publish(new ResetDSDataEvent { State = EventState.Completed });
		}
		
		
		/// <summary>
		/// Backs up persistent fields, resets the database with KeepAllLoaded and restores them. It
		/// then writes the result to the same SaveData.txt that LoadDSData falls back to, and
		/// publishes only a Completed event.
		/// </summary>
		private void ReloadGameDataKeepingPersistentData()
		{
			BackupPersistentData();
			DialogueManager.ResetDatabase(DatabaseResetOptions.KeepAllLoaded);
			RestorePersistentData();
			
			MMTools.SaveTextToFile("/Resources/Data/", "SaveData.txt", PersistentDataManager.GetSaveData());

			Publish(new LoadDSDataEvent { State = EventState.Completed });
		}
		
		private void SavePlayingTime()
		{
			float prevGameStartTime;
			var gameStartTime = DialogueLua.GetVariable("GameStartTime");
			
			prevGameStartTime = gameStartTime.AsFloat;
			
			// Example: GameStartTime 100 and realtimeSinceStartup 160 give 60 seconds. A stored
			// PlayingTime of 500 becomes 560, and GameStartTime is reset to 160 so the next save
			// counts only from here.
			var playingTime = Time.realtimeSinceStartup - prevGameStartTime;
			
			var prevPlayingTime = DialogueLua.GetVariable("PlayingTime").AsFloat;
			Debug.Log("PlayingTime : " + prevPlayingTime);
			{
				var nextPlayingTime = prevPlayingTime + playingTime;
				Debug.Log("nextPlayingTime : " + nextPlayingTime);
				DialogueLua.SetVariable("PlayingTime", nextPlayingTime);
				DialogueLua.SetVariable("GameStartTime", Time.realtimeSinceStartup);
			}
		}
		
		private void ResetGDEData()
		{
			Publish(new ResetGDEDataEvent { State = EventState.Ready });

			{
				var oldUserInfoNonDeletableData = new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
				{
					// The clone is taken before ClearSaved so the preserved fields survive the
					// wipe. They are copied onto a fresh instance and then persisted by Save.
					var oldUserInfoNonDeletableDataClone = oldUserInfoNonDeletableData.DeepClone();
					
					GDEDataManager.ClearSaved();
					
					RestoreGDEUserInfoData(oldUserInfoNonDeletableDataClone);
					
					GDEDataManager.Save();
					
					Publish(new ResetGDEDataEvent { State = EventState.Completed });
				}
			}
		}
		
		private void BackupPersistentData()
		{
			BackupPersistentActorData();
			BackupPersistentQuestData();
			BackupPersistentLocationData();
			BackupPersistentVariableData();
		}
		
		private void BackupPersistentActorData()
		{
			Debug.Log("BackupPersistentActorData");
			var actorDatas = DialogueManager.MasterDatabase.actors;
			// Clearing first lets repeated backups reuse the same names without Add throwing.
			_persistentActorDataBackupDict.Clear();
			
			for(int i = 0; i < actorDatas.Count; i++)
			{
				Debug.LogFormat("{0} : {1}", i, actorDatas[i].Name);
				var persistentActorData = new PersistentActorData();
				{
					// CharInfoID is the only actor field that survives a reload.
					persistentActorData.charInfoID = DialogueLua.GetActorField(actorDatas[i].Name, "CharInfoID").AsString;
				}
				
				_persistentActorDataBackupDict.Add(actorDatas[i].Name, persistentActorData);
			}
		}
		
		private void BackupPersistentQuestData()
		{
			Debug.Log("BackupPersistentQuestData");
			// Quests live in MasterDatabase.items; three quest fields are kept for each.
			var questDatas = DialogueManager.MasterDatabase.items;
			_persistentQuestDataBackupDict.Clear();
			
			for(int i = 0; i < questDatas.Count; i++)
			{
				Debug.LogFormat("{0} : {1}", i, questDatas[i].Name);
				var persistentQuestData = new PersistentQuestData();	
				{
					var result = DialogueLua.GetQuestField(questDatas[i].Name, "IsEventUnlocked");
					persistentQuestData.isEventUnlocked = result.AsBool;
					
					result = DialogueLua.GetQuestField(questDatas[i].Name, "IsCompletedAtLeastOnce");
					persistentQuestData.isCompletedAtLeastOnce = result.AsBool;
					
					persistentQuestData.entryCompletedAtLeastOnceList = DialogueLua.GetQuestField(questDatas[i].Name, "EntryCompletedAtLeastOnceList").AsString;
				}
				
				_persistentQuestDataBackupDict.Add(questDatas[i].Name, persistentQuestData);
			}
		}
		
		private void BackupPersistentLocationData()
		{
			var locationDatas = DialogueManager.MasterDatabase.locations;
			_persistentLocationDataBackupDict.Clear();
			
			for(int i = 0; i < locationDatas.Count; i++)
			{
				Debug.LogFormat("{0} : {1}", i, locationDatas[i].Name);
				var locationName = locationDatas[i].Name;
				var persistentLocationData = new PersistentLocationData();
				{
					// Locations without an IsUnlocked field are stored with the default false.
					// RestorePersistantLocationData skips the same entries, so that default is
					// never written back.
					if(locationDatas[i].FieldExists("IsUnlocked"))
					{
						persistentLocationData.isUnlocked = DialogueLua.GetLocationField(locationName, "IsUnlocked").AsBool;
					}
				}
				_persistentLocationDataBackupDict.Add(locationName, persistentLocationData);
			}
		}
		
		private void BackupPersistentVariableData()
		{
			var persistentVariableData = new PersistentVariableData();		
			{
				persistentVariableData.playingTime = DialogueLua.GetVariable("PlayingTime").AsFloat;
			}
			// Stored by value, so it holds the PlayingTime read here until the next backup.
			_persistentVariableBackup = persistentVariableData;
		}
		
		private void RestorePersistentData()
		{
			RestorePersistantActorData();
			RestorePersistantQuestData();
			RestorePersistantLocationData();
			RestorePersistantVariableData();
		}
		
		private void RestorePersistantActorData()
		{
			Debug.Log("RestorePersistantActorData");
			var actorDatas = DialogueManager.MasterDatabase.actors;
			
			for(int i = 0; i < actorDatas.Count; i++)
			{
				Debug.LogFormat("{0} : {1}", i, actorDatas[i].Name);
				// The indexer throws KeyNotFoundException for an actor that was not backed up. The
				// database must hold the same names at backup and restore.
				DialogueLua.SetActorField(actorDatas[i].Name, "CharInfoID", _persistentActorDataBackupDict[actorDatas[i].Name].charInfoID);
			}
		}
		
		private void RestorePersistantQuestData()
		{
			Debug.Log("RestorePersistantQuestData");
			var questDatas = DialogueManager.MasterDatabase.items;
			
			for(int i = 0; i < questDatas.Count; i++)
			{
				Debug.LogFormat("{0} : {1}", i, questDatas[i].Name);
				var questName = questDatas[i].Name;
				DialogueLua.SetQuestField(questName, "IsEventUnlocked", _persistentQuestDataBackupDict[questName].isEventUnlocked);
				DialogueLua.SetQuestField(questName, "IsCompletedAtLeastOnce", _persistentQuestDataBackupDict[questName].isCompletedAtLeastOnce);
				DialogueLua.SetQuestField(questName, "EntryCompletedAtLeastOnceList", _persistentQuestDataBackupDict[questName].entryCompletedAtLeastOnceList);
			}
		}
		
		private void RestorePersistantLocationData()
		{
			var locationDatas = DialogueManager.MasterDatabase.locations;
			
			for(int i = 0; i < locationDatas.Count; i++)
			{
				Debug.LogFormat("{0} : {1}", i, locationDatas[i].Name);
				
				if(locationDatas[i].FieldExists("IsUnlocked"))
				{
					// This check mirrors the backup, so every key read here was added there.
					DialogueLua.SetLocationField(locationDatas[i].Name, "IsUnlocked", _persistentLocationDataBackupDict[locationDatas[i].Name].isUnlocked);
				}
			}
		}
		
		
		
		private void RestorePersistantVariableData()
		{
			DialogueLua.SetVariable("PlayingTime", _persistentVariableBackup.playingTime);
		}
		
		private void RestoreGDEUserInfoData(GDEUserInfo_NonDeletableData backupGDEUserInfoData)
		{
			// A new instance bound to the same item key receives the five preserved fields from
			// the clone. ResetGDEData calls Save afterwards.
			var newGDEUserInfoData = new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
			{
				newGDEUserInfoData.prevVersion = backupGDEUserInfoData.prevVersion;
				newGDEUserInfoData.version = backupGDEUserInfoData.version;
				newGDEUserInfoData.shouldPatch = backupGDEUserInfoData.shouldPatch;
				newGDEUserInfoData.didRateApp = backupGDEUserInfoData.didRateApp;
				newGDEUserInfoData.Language = backupGDEUserInfoData.Language;
			}
		}
		
		private void SaveQuestData()
		{
		}
		
		private void OnEndingSceneStartEvent(EndingSceneStartEvent data)
		{
			var userInfo = new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable);
			// Each ending scene start adds one to endingCount, which is saved immediately.
			userInfo.endingCount++;
			
			GDEDataManager.Save();
		}
		
		public override void SaveDSDataCommandHandler(SaveDSDataCommand data)
		{
			base.SaveDSDataCommandHandler(data);
			SaveDSData();
		}
		
		public override void LoadDSDataCommandHandler(LoadDSDataCommand data)
		{
			base.LoadDSDataCommandHandler(data);
			LoadDSData();
		}
		
		/// <summary>
		/// Value-type snapshots held in the backup fields between BackupPersistentData and
		/// RestorePersistentData.
		/// </summary>
		private struct PersistentVariableData
		{
			public float playingTime;
		}
		
		private struct PersistentLocationData
		{
			public bool isUnlocked;
		}
		
		private struct PersistentActorData
		{
			public string charInfoID;
		}
		
		private struct PersistentQuestData
		{
			public bool isEventUnlocked;
			public bool isCompletedAtLeastOnce;
			public string entryCompletedAtLeastOnceList;
		}
	}
}
