/*
 * Holds one loading-screen message with its luaCondition string, saved in GDEDataManager under
 * _key and the schema name "LoadingMessage". Property setters send changed text to the manager.
 * LoadFromDict and LoadFromSavedData fill both fields first from a dictionary and then from the
 * manager. ShallowClone copies into a newly registered GUID key, and the Reset methods return
 * fields to their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDELoadingMessageData : IGDEData
	{
        private static string luaConditionKey = "luaCondition";
        private static string LoadingMessageKey = "LoadingMessage";

		private string _luaCondition;
		private string _LoadingMessage;

		/// <summary>
		/// Registration happens in the constructor, so every instance, clones included, is
		/// registered with the manager before any value is set.
		/// </summary>
		public GDELoadingMessageData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		public string luaCondition
		{
			get { return _luaCondition; }
			set
			{
				if(_luaCondition != value)
				{
					_luaCondition = value;
					GDEDataManager.SetString(_key, luaConditionKey, _luaCondition);
				}
			}
		}
		
		public string LoadingMessage
		{
			get { return _LoadingMessage; }
			set
			{
				if(_LoadingMessage != value)
				{
					_LoadingMessage = value;
					GDEDataManager.SetString(_key, LoadingMessageKey, _LoadingMessage);
				}
			}
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

            // Written first under "_gdeSchema", so the saved form carries its schema name
            // alongside the two merged fields.
            dict.Add("_gdeSchema", "LoadingMessage");

			dict.Merge(true, luaCondition.ToGDEDict(luaConditionKey));
			dict.Merge(true, LoadingMessage.ToGDEDict(LoadingMessageKey));

			return dict;
		}

        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			// A null dictionary skips the TryGetString reads and leaves both fields as they were
			// before LoadFromSavedData runs.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				dict.TryGetString(luaConditionKey, out _luaCondition);
				dict.TryGetString(LoadingMessageKey, out _LoadingMessage);
				
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			_luaCondition = GDEDataManager.GetString(_key, luaConditionKey, _luaCondition);
			_LoadingMessage = GDEDataManager.GetString(_key, LoadingMessageKey, _LoadingMessage);
		}

		public GDELoadingMessageData ShallowClone()
		{
			string key = System.Guid.NewGuid().ToString();
			GDELoadingMessageData newData = new GDELoadingMessageData(key);
			// For example, copying luaCondition = null and LoadingMessage = "x" writes only
			// LoadingMessage under the new key, because the copy's own fields start as null.
			newData.luaCondition = this.luaCondition;
			newData.LoadingMessage = this.LoadingMessage;

			return newData;
		}

		public GDELoadingMessageData DeepClone()
		{
			GDELoadingMessageData deepClone = ShallowClone();

			return deepClone;
		}
        
        public void Reset_luaCondition()
        {
            GDEDataManager.ResetToDefault(_key, luaConditionKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(luaConditionKey, out _luaCondition);
        }
        
        public void Reset_LoadingMessage()
        {
            // Only LoadingMessage is reset and re-read, and luaCondition keeps its cached value.
            GDEDataManager.ResetToDefault(_key, LoadingMessageKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(LoadingMessageKey, out _LoadingMessage);
        }
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, luaConditionKey);
            GDEDataManager.ResetToDefault(_key, LoadingMessageKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			
			LoadFromDict(_key, _dict); 
        }

	}
}
