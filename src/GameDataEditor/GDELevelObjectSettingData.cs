/*
 * Represents one object rule made of a condition string and an action string, filed under _key in
 * GDEDataManager. Reads come from the cached fields, and writes go through setters that report
 * only real changes. Loading passes dictionary values through the manager, so the manager's
 * returned values are what the fields finally hold. Resets and clones work as in the other record
 * classes.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDELevelObjectSettingData : IGDEData
	{
        private static string conditionKey = "condition";
        private static string actionKey = "action";

		private string _condition;
		private string _action;

		public GDELevelObjectSettingData(string key) : base(key)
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
		
		public string action
		{
			get { return _action; }
			set
			{
				// Without this check, every assignment would report to the manager even when
				// nothing changed.
				if(_action != value)
				{
					_action = value;
					GDEDataManager.SetString(_key, actionKey, _action);
				}
			}
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("_gdeSchema", "LevelObjectSetting");

			dict.Merge(true, condition.ToGDEDict(conditionKey));
			dict.Merge(true, action.ToGDEDict(actionKey));

			return dict;
		}

        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// Both reads happen before LoadFromSavedData, which then sends them to GetString
				// as the third argument for this record.
				dict.TryGetString(conditionKey, out _condition);
				dict.TryGetString(actionKey, out _action);
				
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			_condition = GDEDataManager.GetString(_key, conditionKey, _condition);
			_action = GDEDataManager.GetString(_key, actionKey, _action);
		}

		public GDELevelObjectSettingData ShallowClone()
		{
			// Each clone is a separately registered record, so cloning the same source twice makes
			// two keys, not a shared one.
			string key = System.Guid.NewGuid().ToString();
			GDELevelObjectSettingData newData = new GDELevelObjectSettingData(key);
			newData.condition = this.condition;
			newData.action = this.action;

			return newData;
		}

		public GDELevelObjectSettingData DeepClone()
		{
			GDELevelObjectSettingData deepClone = ShallowClone();

			return deepClone;
		}
        
        public void Reset_condition()
        {
            GDEDataManager.ResetToDefault(_key, conditionKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(conditionKey, out _condition);
        }
        
        public void Reset_action()
        {
            GDEDataManager.ResetToDefault(_key, actionKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(actionKey, out _action);
        }
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, conditionKey);
            // Both fields are reset before the single Get, so one fetch serves the reload of both.
            GDEDataManager.ResetToDefault(_key, actionKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			
			// Going through LoadFromDict means a null dictionary from Get still ends in
			// LoadFromSavedData instead of being read from.
			LoadFromDict(_key, _dict); 
        }

	}
}
