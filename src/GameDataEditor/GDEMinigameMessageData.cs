/*
 * Holds one minigame message string for an item key. It loads from game data and then saved data,
 * writes changes through its setter, can restore the default, and can be cloned under a new GUID
 * key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDEMinigameMessageData : IGDEData
	{
		private static string messageKey = "message";
		private string _message;

		public GDEMinigameMessageData(string key) : base(key)
		{
			// Register this class to the GDEDataManager.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName(this), key);
		}
		public string message
		{
			get
			{
				return _message;
			}
			set
			{
				// Skips the write when the string is unchanged.
				if(_message != value)
				{
					_message = value;
					GDEDataManager.SetString( _key, messageKey, _message);
				}
			}
		}

		public override Dictionary<string,object> SaveToDict()
		{
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", "MinigameMessage");
			dict.Merge(true, message.ToGDEDict(messageKey));

			return dict;
		}

		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		/// <summary>
		/// Reads the game-data value first so that any saved value read afterwards replaces it.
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
				dict.TryGetString(messageKey, out _message);
				LoadFromSavedData(dataKey);
			}
		}
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_message = GDEDataManager.GetString( _key, messageKey, _message);
		}

		public GDEMinigameMessageData ShallowClone()
		{
			GDEMinigameMessageData clone = new GDEMinigameMessageData(Guid.NewGuid().ToString());
			clone.message = message;
			return clone;
		}
		public GDEMinigameMessageData DeepClone()
		{
			GDEMinigameMessageData clone = ShallowClone();
			return clone;
		}

		/// <summary>
		/// Restores the stored default, then sets the backing field directly so nothing is written
		/// back.
		/// </summary>
		public void Reset_message()
		{
			GDEDataManager.ResetToDefault( _key, messageKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( messageKey, out _message );
		}

		/// <summary>
		/// After the reset, LoadFromDict reloads from the game-data dictionary and then from saved
		/// data.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, messageKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			LoadFromDict(_key, dict);
		}

	}

}
