/*
 * Stores one level music setting, the condition and playPoint strings, under the key _key and
 * keeps GDEDataManager in step with it. Setters forward changed values. LoadFromDict and
 * LoadFromSavedData fill the fields first from a dictionary and then from the manager. Clones take
 * a fresh GUID key, and the Reset methods restore defaults before re-reading them.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDELevelMusicSettingData : IGDEData
	{
        private static string conditionKey = "condition";
        private static string playPointKey = "playPoint";

		private string _condition;
		private string _playPoint;

		public GDELevelMusicSettingData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		public string condition
		{
			get { return _condition; }
			set
			{
				if(_condition != value)
				{
					_condition = value;
					GDEDataManager.SetString(_key, conditionKey, _condition);
				}
			}
		}
		
		public string playPoint
		{
			get { return _playPoint; }
			set
			{
				if(_playPoint != value)
				{
					_playPoint = value;
					GDEDataManager.SetString(_key, playPointKey, _playPoint);
				}
			}
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

            // The record's dictionary form starts with the "_gdeSchema" entry naming the schema,
            // followed by one entry per field from ToGDEDict.
            dict.Add("_gdeSchema", "LevelMusicSetting");

			dict.Merge(true, condition.ToGDEDict(conditionKey));
			dict.Merge(true, playPoint.ToGDEDict(playPointKey));

			return dict;
		}

        /// <summary>
        /// Has no body, since both fields are plain strings.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			// With no dictionary, the current field values (null on a fresh record) are the ones
			// handed to GetString in LoadFromSavedData.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				dict.TryGetString(conditionKey, out _condition);
				dict.TryGetString(playPointKey, out _playPoint);
				
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			// The field's present value is passed as GetString's third argument, and whatever
			// GetString returns replaces it.
			_condition = GDEDataManager.GetString(_key, conditionKey, _condition);
			_playPoint = GDEDataManager.GetString(_key, playPointKey, _playPoint);
		}

		public GDELevelMusicSettingData ShallowClone()
		{
			string key = System.Guid.NewGuid().ToString();
			GDELevelMusicSettingData newData = new GDELevelMusicSettingData(key);
			newData.condition = this.condition;
			newData.playPoint = this.playPoint;

			return newData;
		}

		public GDELevelMusicSettingData DeepClone()
		{
			// Both fields are strings, so ShallowClone already gives the copy values the source
			// cannot change, and no further copying is done.
			GDELevelMusicSettingData deepClone = ShallowClone();

			return deepClone;
		}
        
        public void Reset_condition()
        {
            GDEDataManager.ResetToDefault(_key, conditionKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(conditionKey, out _condition);
        }
        
        public void Reset_playPoint()
        {
            GDEDataManager.ResetToDefault(_key, playPointKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(playPointKey, out _playPoint);
        }
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, conditionKey);
            GDEDataManager.ResetToDefault(_key, playPointKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			
			LoadFromDict(_key, _dict); 
        }

	}
}
