/*
 * One ambient sound entry, saved in GDEDataManager under _key with schema "Sound_EnvBGM": the file
 * soundName loops at the play point playPoint, waiting between loopDelayMin and loopDelayMax
 * seconds between repeats; several entries may share a play point. Setters send changed values to
 * the manager; LoadFromDict reads the defaults and then the saved values, and the Reset methods
 * return fields to their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDESound_EnvBGMData : IGDEData
	{
        /// <summary>
        /// Keys under which the manager stores each field. SaveToDict, both loaders and the Reset
        /// methods use the same four strings.
        /// </summary>
        private static string playPointKey = "playPoint";
        private static string soundNameKey = "soundName";
        private static string loopDelayMinKey = "loopDelayMin";
        private static string loopDelayMaxKey = "loopDelayMax";

		private string _playPoint;
		private string _soundName;
		private float _loopDelayMin;
		private float _loopDelayMax;

		/// <summary>
		/// Registers the item with the manager under its schema name and key before any field is
		/// set.
		/// </summary>
		public GDESound_EnvBGMData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}

		public string playPoint
		{
			get { return _playPoint; }
			set
			{
				// Assigning the value it already holds makes no manager call.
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

		public float loopDelayMin
		{
			get { return _loopDelayMin; }
			set
			{
				// Floats are compared exactly, so any change, however small, is sent; an equal
				// value sends nothing.
				if(_loopDelayMin != value)
				{
					_loopDelayMin = value;
					GDEDataManager.SetFloat(_key, loopDelayMinKey, _loopDelayMin);
				}
			}
		}

		public float loopDelayMax
		{
			get { return _loopDelayMax; }
			set
			{
				if(_loopDelayMax != value)
				{
					_loopDelayMax = value;
					GDEDataManager.SetFloat(_key, loopDelayMaxKey, _loopDelayMax);
				}
			}
		}

		public override Dictionary<string, object> SaveToDict()
		{
			// The dict is built from the current fields, not from the manager. It holds the schema
			// entry plus one merged entry per field.
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", GDESchemaKeys.Sound_EnvBGM);

			dict.Merge(true, playPoint.ToGDEDict(playPointKey));
			dict.Merge(true, soundName.ToGDEDict(soundNameKey));
			dict.Merge(true, loopDelayMin.ToGDEDict(loopDelayMinKey));
			dict.Merge(true, loopDelayMax.ToGDEDict(loopDelayMaxKey));

			return dict;
		}

        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;

			// With no dict, the fields keep their current values, and those are the values passed
			// to LoadFromSavedData.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// Because of the out parameters, each of the four fields is reassigned whenever
				// these calls return, not only when the key is present.
				dict.TryGetString(playPointKey, out _playPoint);
				dict.TryGetString(soundNameKey, out _soundName);
				dict.TryGetFloat(loopDelayMinKey, out _loopDelayMin);
				dict.TryGetFloat(loopDelayMaxKey, out _loopDelayMax);

				LoadFromSavedData(dataKey);
			}
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			// Each read passes the field's current value as the third argument. After
			// LoadFromDict, that is the value just read from the dict.
			_playPoint = GDEDataManager.GetString(_key, playPointKey, _playPoint);
			_soundName = GDEDataManager.GetString(_key, soundNameKey, _soundName);
			_loopDelayMin = GDEDataManager.GetFloat(_key, loopDelayMinKey, _loopDelayMin);
			_loopDelayMax = GDEDataManager.GetFloat(_key, loopDelayMaxKey, _loopDelayMax);
		}

		public GDESound_EnvBGMData ShallowClone()
		{
			// A fresh GUID key gives the copy its own entry, which the constructor registers.
			string key = System.Guid.NewGuid().ToString();
			GDESound_EnvBGMData newData = new GDESound_EnvBGMData(key);
			newData.playPoint = this.playPoint;
			newData.soundName = this.soundName;
			// A copied delay of 0 is not sent, because the new float field already holds 0. With
			// loopDelayMin at 1.5, the setter writes 1.5 under the new key.
			newData.loopDelayMin = this.loopDelayMin;
			newData.loopDelayMax = this.loopDelayMax;

			return newData;
		}

		public GDESound_EnvBGMData DeepClone()
		{
			// All fields are strings or floats, so this returns the same copy ShallowClone makes.
			GDESound_EnvBGMData deepClone = ShallowClone();

			return deepClone;
		}

        public void Reset_playPoint()
        {
            // Resets the stored value before reading it back; reading first would keep the old
            // value. The field is written directly, so no setter call goes back to the manager.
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

        public void Reset_loopDelayMin()
        {
            // Same order as the string resets, read back as a float.
            GDEDataManager.ResetToDefault(_key, loopDelayMinKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetFloat(loopDelayMinKey, out _loopDelayMin);
        }

        public void Reset_loopDelayMax()
        {
            GDEDataManager.ResetToDefault(_key, loopDelayMaxKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetFloat(loopDelayMaxKey, out _loopDelayMax);
        }

        public void ResetAll()
        {
            // All four keys are reset before the single Get, so one fetch follows every reset.
            GDEDataManager.ResetToDefault(_key, playPointKey);
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            GDEDataManager.ResetToDefault(_key, loopDelayMinKey);
            GDEDataManager.ResetToDefault(_key, loopDelayMaxKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);

			// LoadFromDict rereads all four fields from the fetched dict and then from saved data.
			LoadFromDict(_key, _dict);
        }
	}
}
