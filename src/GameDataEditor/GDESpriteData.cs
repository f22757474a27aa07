/*
 * Where one sprite lives, saved in GDEDataManager under _key with schema "Sprite": path is the
 * Resources folder (ending with '/'), sheetName the sprite sheet in it and spriteName the sprite
 * on the sheet. The Kr, Jp, En, Ge and Fr columns name the sheet and sprite to use instead for
 * each language. Setters send changed values to the manager; LoadFromDict reads the defaults and
 * then the saved values, and the Reset methods return fields to their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDESpriteData : IGDEData
	{
        /// <summary>
        /// Thirteen keys, one per field, under which the manager stores each value. SaveToDict,
        /// both loaders, the Reset methods and ResetAll repeat them, so a renamed key must change
        /// everywhere at once.
        /// </summary>
        private static string pathKey = "path";
        private static string sheetNameKey = "sheetName";
        private static string spriteNameKey = "spriteName";
        private static string sheetNameKrKey = "sheetNameKr";
        private static string spriteNameKrKey = "spriteNameKr";
        private static string sheetNameJpKey = "sheetNameJp";
        private static string spriteNameJpKey = "spriteNameJp";
        private static string sheetNameEnKey = "sheetNameEn";
        private static string spriteNameEnKey = "spriteNameEn";
        private static string sheetNameGeKey = "sheetNameGe";
        private static string spriteNameGeKey = "spriteNameGe";
        private static string sheetNameFrKey = "sheetNameFr";
        private static string spriteNameFrKey = "spriteNameFr";

		/// <summary>
		/// String fields start null until they are loaded or set. Each setter compares against this
		/// value before sending anything.
		/// </summary>
		private string _path;
		private string _sheetName;
		private string _spriteName;
		private string _sheetNameKr;
		private string _spriteNameKr;
		private string _sheetNameJp;
		private string _spriteNameJp;
		private string _sheetNameEn;
		private string _spriteNameEn;
		private string _sheetNameGe;
		private string _spriteNameGe;
		private string _sheetNameFr;
		private string _spriteNameFr;

		/// <summary>
		/// Registers the item with the manager under its schema name and key before any field is
		/// set.
		/// </summary>
		public GDESpriteData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}

		public string path
		{
			get { return _path; }
			set
			{
				// String != compares contents, so assigning an equal string makes no manager call.
				if(_path != value)
				{
					_path = value;
					GDEDataManager.SetString(_key, pathKey, _path);
				}
			}
		}

		public string sheetName
		{
			get { return _sheetName; }
			set
			{
				// The sheet and sprite names are sent one at a time, so changing both makes two
				// manager calls.
				if(_sheetName != value)
				{
					_sheetName = value;
					GDEDataManager.SetString(_key, sheetNameKey, _sheetName);
				}
			}
		}

		public string spriteName
		{
			get { return _spriteName; }
			set
			{
				if(_spriteName != value)
				{
					_spriteName = value;
					GDEDataManager.SetString(_key, spriteNameKey, _spriteName);
				}
			}
		}

		public string sheetNameKr
		{
			get { return _sheetNameKr; }
			set
			{
				// The Kr pair works like the base pair: each half is stored under its own key.
				if(_sheetNameKr != value)
				{
					_sheetNameKr = value;
					GDEDataManager.SetString(_key, sheetNameKrKey, _sheetNameKr);
				}
			}
		}

		public string spriteNameKr
		{
			get { return _spriteNameKr; }
			set
			{
				if(_spriteNameKr != value)
				{
					_spriteNameKr = value;
					GDEDataManager.SetString(_key, spriteNameKrKey, _spriteNameKr);
				}
			}
		}

		public string sheetNameJp
		{
			get { return _sheetNameJp; }
			set
			{
				if(_sheetNameJp != value)
				{
					// Same pattern for the Jp sheet name.
					_sheetNameJp = value;
					GDEDataManager.SetString(_key, sheetNameJpKey, _sheetNameJp);
				}
			}
		}

		public string spriteNameJp
		{
			get { return _spriteNameJp; }
			set
			{
				if(_spriteNameJp != value)
				{
					_spriteNameJp = value;
					GDEDataManager.SetString(_key, spriteNameJpKey, _spriteNameJp);
				}
			}
		}

		public string sheetNameEn
		{
			get { return _sheetNameEn; }
			set
			{
				if(_sheetNameEn != value)
				{
					// Same pattern for the En sheet name.
					_sheetNameEn = value;
					GDEDataManager.SetString(_key, sheetNameEnKey, _sheetNameEn);
				}
			}
		}

		public string spriteNameEn
		{
			get { return _spriteNameEn; }
			set
			{
				if(_spriteNameEn != value)
				{
					_spriteNameEn = value;
					GDEDataManager.SetString(_key, spriteNameEnKey, _spriteNameEn);
				}
			}
		}

		public string sheetNameGe
		{
			get { return _sheetNameGe; }
			set
			{
				if(_sheetNameGe != value)
				{
					// Same pattern for the Ge sheet name.
					_sheetNameGe = value;
					GDEDataManager.SetString(_key, sheetNameGeKey, _sheetNameGe);
				}
			}
		}

		public string spriteNameGe
		{
			get { return _spriteNameGe; }
			set
			{
				if(_spriteNameGe != value)
				{
					_spriteNameGe = value;
					GDEDataManager.SetString(_key, spriteNameGeKey, _spriteNameGe);
				}
			}
		}

		public string sheetNameFr
		{
			get { return _sheetNameFr; }
			set
			{
				if(_sheetNameFr != value)
				{
					// Same pattern for the Fr sheet name.
					_sheetNameFr = value;
					GDEDataManager.SetString(_key, sheetNameFrKey, _sheetNameFr);
				}
			}
		}

		public string spriteNameFr
		{
			get { return _spriteNameFr; }
			set
			{
				if(_spriteNameFr != value)
				{
					_spriteNameFr = value;
					GDEDataManager.SetString(_key, spriteNameFrKey, _spriteNameFr);
				}
			}
		}

		public override Dictionary<string, object> SaveToDict()
		{
			// The dict is built from the current fields, not from the manager. The schema entry is
			// added first.
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", GDESchemaKeys.Sprite);

			// One merged entry per field, in the same order as the keys above.
			dict.Merge(true, path.ToGDEDict(pathKey));
			dict.Merge(true, sheetName.ToGDEDict(sheetNameKey));
			dict.Merge(true, spriteName.ToGDEDict(spriteNameKey));
			dict.Merge(true, sheetNameKr.ToGDEDict(sheetNameKrKey));
			dict.Merge(true, spriteNameKr.ToGDEDict(spriteNameKrKey));
			dict.Merge(true, sheetNameJp.ToGDEDict(sheetNameJpKey));
			dict.Merge(true, spriteNameJp.ToGDEDict(spriteNameJpKey));
			dict.Merge(true, sheetNameEn.ToGDEDict(sheetNameEnKey));
			dict.Merge(true, spriteNameEn.ToGDEDict(spriteNameEnKey));
			dict.Merge(true, sheetNameGe.ToGDEDict(sheetNameGeKey));
			dict.Merge(true, spriteNameGe.ToGDEDict(spriteNameGeKey));
			dict.Merge(true, sheetNameFr.ToGDEDict(sheetNameFrKey));
			dict.Merge(true, spriteNameFr.ToGDEDict(spriteNameFrKey));

			return dict;
		}

        /// <summary>
        /// Has nothing to update, because every field is a plain string.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;

			// With no dict, the fields keep their current values, and those are what
			// LoadFromSavedData receives.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// Because of the out parameters, every one of the thirteen fields is reassigned
				// whenever these calls return, not only for keys that are present.
				dict.TryGetString(pathKey, out _path);
				dict.TryGetString(sheetNameKey, out _sheetName);
				dict.TryGetString(spriteNameKey, out _spriteName);
				dict.TryGetString(sheetNameKrKey, out _sheetNameKr);
				dict.TryGetString(spriteNameKrKey, out _spriteNameKr);
				dict.TryGetString(sheetNameJpKey, out _sheetNameJp);
				dict.TryGetString(spriteNameJpKey, out _spriteNameJp);
				dict.TryGetString(sheetNameEnKey, out _sheetNameEn);
				dict.TryGetString(spriteNameEnKey, out _spriteNameEn);
				dict.TryGetString(sheetNameGeKey, out _sheetNameGe);
				dict.TryGetString(spriteNameGeKey, out _spriteNameGe);
				dict.TryGetString(sheetNameFrKey, out _sheetNameFr);
				dict.TryGetString(spriteNameFrKey, out _spriteNameFr);

				// Runs after the dict reads, so saved values are looked up with the dict values
				// already in the fields.
				LoadFromSavedData(dataKey);
			}
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			// Each read passes the field's current value as the third argument.
			_path = GDEDataManager.GetString(_key, pathKey, _path);
			_sheetName = GDEDataManager.GetString(_key, sheetNameKey, _sheetName);
			_spriteName = GDEDataManager.GetString(_key, spriteNameKey, _spriteName);
			_sheetNameKr = GDEDataManager.GetString(_key, sheetNameKrKey, _sheetNameKr);
			_spriteNameKr = GDEDataManager.GetString(_key, spriteNameKrKey, _spriteNameKr);
			_sheetNameJp = GDEDataManager.GetString(_key, sheetNameJpKey, _sheetNameJp);
			_spriteNameJp = GDEDataManager.GetString(_key, spriteNameJpKey, _spriteNameJp);
			_sheetNameEn = GDEDataManager.GetString(_key, sheetNameEnKey, _sheetNameEn);
			_spriteNameEn = GDEDataManager.GetString(_key, spriteNameEnKey, _spriteNameEn);
			_sheetNameGe = GDEDataManager.GetString(_key, sheetNameGeKey, _sheetNameGe);
			_spriteNameGe = GDEDataManager.GetString(_key, spriteNameGeKey, _spriteNameGe);
			_sheetNameFr = GDEDataManager.GetString(_key, sheetNameFrKey, _sheetNameFr);
			_spriteNameFr = GDEDataManager.GetString(_key, spriteNameFrKey, _spriteNameFr);
		}

		public GDESpriteData ShallowClone()
		{
			// A fresh GUID key gives the copy its own entry, which the constructor registers.
			string key = System.Guid.NewGuid().ToString();
			GDESpriteData newData = new GDESpriteData(key);
			// Copies go through the setters. For example, with path "UI/" and every language field
			// null, only the non-null fields are sent under the new key, because null equals the
			// new fields' null.
			newData.path = this.path;
			newData.sheetName = this.sheetName;
			newData.spriteName = this.spriteName;
			newData.sheetNameKr = this.sheetNameKr;
			newData.spriteNameKr = this.spriteNameKr;
			newData.sheetNameJp = this.sheetNameJp;
			newData.spriteNameJp = this.spriteNameJp;
			newData.sheetNameEn = this.sheetNameEn;
			newData.spriteNameEn = this.spriteNameEn;
			newData.sheetNameGe = this.sheetNameGe;
			newData.spriteNameGe = this.spriteNameGe;
			newData.sheetNameFr = this.sheetNameFr;
			newData.spriteNameFr = this.spriteNameFr;

			return newData;
		}

		public GDESpriteData DeepClone()
		{
			// Every field is a string, so this returns the same copy ShallowClone makes.
			GDESpriteData deepClone = ShallowClone();

			return deepClone;
		}

        public void Reset_path()
        {
            // Resets the stored value before reading it back; reading first would keep the old
            // value. The field is written directly, so nothing is sent to the manager.
            GDEDataManager.ResetToDefault(_key, pathKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(pathKey, out _path);
        }

        public void Reset_sheetName()
        {
            // Resets only the sheet name; spriteName keeps whatever it held.
            GDEDataManager.ResetToDefault(_key, sheetNameKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(sheetNameKey, out _sheetName);
        }

        public void Reset_spriteName()
        {
            // Resets only the sprite name; sheetName keeps whatever it held.
            GDEDataManager.ResetToDefault(_key, spriteNameKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(spriteNameKey, out _spriteName);
        }

        public void Reset_sheetNameKr()
        {
            // Resetting a whole language pair takes both this method and Reset_spriteNameKr.
            GDEDataManager.ResetToDefault(_key, sheetNameKrKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(sheetNameKrKey, out _sheetNameKr);
        }

        public void Reset_spriteNameKr()
        {
            // Second half of the Kr pair.
            GDEDataManager.ResetToDefault(_key, spriteNameKrKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(spriteNameKrKey, out _spriteNameKr);
        }

        public void Reset_sheetNameJp()
        {
            // First half of the Jp pair.
            GDEDataManager.ResetToDefault(_key, sheetNameJpKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(sheetNameJpKey, out _sheetNameJp);
        }

        public void Reset_spriteNameJp()
        {
            // Second half of the Jp pair.
            GDEDataManager.ResetToDefault(_key, spriteNameJpKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(spriteNameJpKey, out _spriteNameJp);
        }

        public void Reset_sheetNameEn()
        {
            // First half of the En pair.
            GDEDataManager.ResetToDefault(_key, sheetNameEnKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(sheetNameEnKey, out _sheetNameEn);
        }

        public void Reset_spriteNameEn()
        {
            // Second half of the En pair.
            GDEDataManager.ResetToDefault(_key, spriteNameEnKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(spriteNameEnKey, out _spriteNameEn);
        }

        public void Reset_sheetNameGe()
        {
            // First half of the Ge pair.
            GDEDataManager.ResetToDefault(_key, sheetNameGeKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(sheetNameGeKey, out _sheetNameGe);
        }

        public void Reset_spriteNameGe()
        {
            // Second half of the Ge pair.
            GDEDataManager.ResetToDefault(_key, spriteNameGeKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(spriteNameGeKey, out _spriteNameGe);
        }

        public void Reset_sheetNameFr()
        {
            // First half of the Fr pair.
            GDEDataManager.ResetToDefault(_key, sheetNameFrKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(sheetNameFrKey, out _sheetNameFr);
        }

        public void Reset_spriteNameFr()
        {
            // Second half of the Fr pair.
            GDEDataManager.ResetToDefault(_key, spriteNameFrKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(spriteNameFrKey, out _spriteNameFr);
        }

        public void ResetAll()
        {
            // All thirteen keys are reset before anything is read back.
            GDEDataManager.ResetToDefault(_key, pathKey);
            GDEDataManager.ResetToDefault(_key, sheetNameKey);
            GDEDataManager.ResetToDefault(_key, spriteNameKey);
            GDEDataManager.ResetToDefault(_key, sheetNameKrKey);
            GDEDataManager.ResetToDefault(_key, spriteNameKrKey);
            GDEDataManager.ResetToDefault(_key, sheetNameJpKey);
            GDEDataManager.ResetToDefault(_key, spriteNameJpKey);
            GDEDataManager.ResetToDefault(_key, sheetNameEnKey);
            GDEDataManager.ResetToDefault(_key, spriteNameEnKey);
            GDEDataManager.ResetToDefault(_key, sheetNameGeKey);
            GDEDataManager.ResetToDefault(_key, spriteNameGeKey);
            GDEDataManager.ResetToDefault(_key, sheetNameFrKey);
            GDEDataManager.ResetToDefault(_key, spriteNameFrKey);
            Dictionary<string, object> _dict;
			// A single fetch after the resets serves every field.
			GDEDataManager.Get(_key, out _dict);

			// LoadFromDict rereads every field from the fetched dict and then from saved data.
			LoadFromDict(_key, _dict);
        }
	}
}
