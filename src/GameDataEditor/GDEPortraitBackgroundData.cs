/*
 * Holds one portrait background's sprite key. It loads from game data then saved data, saves
 * changes through its setter, resets to the default, and clones under a fresh GUID key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDEPortraitBackgroundData : IGDEData
	{
		private static string spriteKeyKey = "spriteKey";
		private string _spriteKey;

		public GDEPortraitBackgroundData(string key) : base(key)
		{
			// Register this class to the GDEDataManager.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName(this), key);
		}
		public string spriteKey
		{
			get
			{
				return _spriteKey;
			}
			set
			{
				// Writes to saved data only when the key string actually changes.
				if(_spriteKey != value)
				{
					_spriteKey = value;
					GDEDataManager.SetString( _key, spriteKeyKey, _spriteKey);
				}
			}
		}

		public override Dictionary<string,object> SaveToDict()
		{
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", "PortraitBackground");
			dict.Merge(true, spriteKey.ToGDEDict(spriteKeyKey));

			return dict;
		}

		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		/// <summary>
		/// The dictionary value is read first, then saved data replaces it if present.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				dict.TryGetString(spriteKeyKey, out _spriteKey);
				LoadFromSavedData(dataKey);
			}
		}
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_spriteKey = GDEDataManager.GetString( _key, spriteKeyKey, _spriteKey);
		}

		public GDEPortraitBackgroundData ShallowClone()
		{
			GDEPortraitBackgroundData clone = new GDEPortraitBackgroundData(Guid.NewGuid().ToString());
			clone.spriteKey = spriteKey;
			return clone;
		}
		public GDEPortraitBackgroundData DeepClone()
		{
			GDEPortraitBackgroundData clone = ShallowClone();
			return clone;
		}

		/// <summary>
		/// Resets the stored key, then reads the default directly into the field, so nothing is
		/// written back.
		/// </summary>
		public void Reset_spriteKey()
		{
			GDEDataManager.ResetToDefault( _key, spriteKeyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( spriteKeyKey, out _spriteKey );
		}

		/// <summary>
		/// Resets the stored value and reloads from the game-data dictionary and saved data.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, spriteKeyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			LoadFromDict(_key, dict);
		}

	}

}
