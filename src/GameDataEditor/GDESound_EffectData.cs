/*
 * One sound effect, saved in GDEDataManager under _key (SE_<name>) with schema "Sound_Effect":
 * soundName is the file under Resources/SFX/. Setters send changed values to the manager;
 * LoadFromDict reads the defaults and then the saved values, and the Reset methods return fields
 * to their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDESound_EffectData : IGDEData
	{
        /// <summary>
        /// Key under which the manager stores soundName. SaveToDict, both loaders and
        /// Reset_soundName all use it, so they must stay in step.
        /// </summary>
        private static string soundNameKey = "soundName";

		private string _soundName;

		/// <summary>
		/// Registers the item with the manager under its schema name and key before any field is
		/// set.
		/// </summary>
		public GDESound_EffectData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}

		public string soundName
		{
			get { return _soundName; }
			set
			{
				// Assigning the value it already holds makes no manager call.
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
			dict.Add("_gdeSchema", GDESchemaKeys.Sound_Effect);

			dict.Merge(true, soundName.ToGDEDict(soundNameKey));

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
				// Because of the out parameter, _soundName is reassigned whenever this call
				// returns. LoadFromSavedData then passes that value as its third argument.
				dict.TryGetString(soundNameKey, out _soundName);

				LoadFromSavedData(dataKey);
			}
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			_soundName = GDEDataManager.GetString(_key, soundNameKey, _soundName);
		}

		public GDESound_EffectData ShallowClone()
		{
			// A fresh GUID key gives the copy its own entry, which the constructor registers.
			string key = System.Guid.NewGuid().ToString();
			GDESound_EffectData newData = new GDESound_EffectData(key);
			// Copies through the setter, so a non-null name is sent under the new key. A null name
			// is not sent, because it equals the new field's null.
			newData.soundName = this.soundName;

			return newData;
		}

		public GDESound_EffectData DeepClone()
		{
			GDESound_EffectData deepClone = ShallowClone();

			return deepClone;
		}

        public void Reset_soundName()
        {
            // Resets the stored value before reading it back; reading first would leave the old
            // value in the field. The field is written directly, so nothing is sent back to the
            // manager.
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(soundNameKey, out _soundName);
        }

        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);

			// LoadFromDict rereads the field from the fetched dict and then from saved data.
			LoadFromDict(_key, _dict);
        }
	}
}
