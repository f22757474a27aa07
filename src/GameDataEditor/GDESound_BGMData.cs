/*
 * One background music entry, saved in GDEDataManager under _key with schema "Sound_BGM": the
 * music file soundName plays at the play point named playPoint. Setters send changed values to
 * the manager; LoadFromDict reads the defaults and then the saved values, and the Reset methods
 * return fields to their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDESound_BGMData : IGDEData
	{
        /// <summary>
        /// These key names are used by the setters, SaveToDict, LoadFromDict, LoadFromSavedData and
        /// the Reset methods alike. Changing one string changes where that field is both stored and
        /// read.
        /// </summary>
        private static string playPointKey = "playPoint";
        private static string soundNameKey = "soundName";

		private string _playPoint;
		private string _soundName;

		public GDESound_BGMData(string key) : base(key)
		{
			// Registers the key under this type's schema name with the manager when the object is
			// constructed.
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}

		public string playPoint
		{
			get { return _playPoint; }
			set
			{
				// Writes through to the manager only when the value changes, so assigning the
				// current value makes no manager call.
				if(_playPoint != value)
				{
					_playPoint = value;
					GDEDataManager.SetString(_key, playPointKey, _playPoint);
				}
			}
		}

		public string soundName
		{
			get { return _soundName; }
			set
			{
				if(_soundName != value)
				{
					_soundName = value;
					GDEDataManager.SetString(_key, soundNameKey, _soundName);
				}
			}
		}

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// The _gdeSchema entry records Sound_BGM next to one entry per field, each stored
			// under its key name.
			dict.Add("_gdeSchema", GDESchemaKeys.Sound_BGM);

			dict.Merge(true, playPoint.ToGDEDict(playPointKey));
			dict.Merge(true, soundName.ToGDEDict(soundNameKey));

			return dict;
		}

        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;

			// With no dict, the current field values serve as fallbacks for the saved data. With a
			// dict, its values become the fallbacks first. In both cases the saved values win.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				dict.TryGetString(playPointKey, out _playPoint);
				dict.TryGetString(soundNameKey, out _soundName);

				LoadFromSavedData(dataKey);
			}
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			_playPoint = GDEDataManager.GetString(_key, playPointKey, _playPoint);
			_soundName = GDEDataManager.GetString(_key, soundNameKey, _soundName);
		}

		public GDESound_BGMData ShallowClone()
		{
			// A fresh GUID key makes the copy a separate item in the manager. Because the copy is
			// filled through the setters, each value that differs from the new object's own field
			// is written under that new key.
			string key = System.Guid.NewGuid().ToString();
			GDESound_BGMData newData = new GDESound_BGMData(key);
			newData.playPoint = this.playPoint;
			newData.soundName = this.soundName;

			return newData;
		}

		public GDESound_BGMData DeepClone()
		{
			// Every field is a string, so a deep copy needs nothing beyond the shallow one.
			GDESound_BGMData deepClone = ShallowClone();

			return deepClone;
		}

        public void Reset_playPoint()
        {
            // Resets the value in the manager first, then re-reads the field from the item's
            // dictionary, so the field ends up holding what the manager now has for playPoint.
            GDEDataManager.ResetToDefault(_key, playPointKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(playPointKey, out _playPoint);
        }

        public void Reset_soundName()
        {
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(soundNameKey, out _soundName);
        }

        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, playPointKey);
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);

			// After both keys are reset, LoadFromDict takes the dictionary's values and then any
			// saved ones, refreshing both fields in one pass.
			LoadFromDict(_key, _dict);
        }
	}
}
