/*
 * Holds one character journal entry: a character info id, a portrait key and a description key,
 * kept in the GDEDataManager store under this record's key. Setters write changes straight to the
 * store. Loading takes dictionary defaults and then lets saved values override them. Clones copy
 * each value under a new Guid key, and resets restore store defaults and reread them into the
 * backing fields.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

namespace GameDataEditor
{

	public class GDECharacterJournalItemData : IGDEData
	{
		public GDECharacterJournalItemData(string key): base(key)
		{
			// Registers the key under this class's schema name, so later store calls on _key
			// address this item.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDECharacterJournalItemData>(this), key);
		}
		#region Constants
		private static string charInfoIDKey = @"charInfoID";
		private static string portraitKeyKey = @"portraitKey";
		private static string descriptionKeyKey = @"descriptionKey";
		#endregion

		string _charInfoID;
		public string charInfoID
		{
			get { return _charInfoID; }
			set
			{
				// Only a real change reaches the store, so reassigning the same string makes no
				// call. The other two properties work the same way.
				if (_charInfoID != value)
				{
					_charInfoID = value;
					GDEDataManager.SetString(_key, charInfoIDKey, _charInfoID);
				}
			}
		}

		string _portraitKey;
		public string portraitKey
		{
			get { return _portraitKey; }
			set
			{
				if (_portraitKey != value)
				{
					_portraitKey = value;
					GDEDataManager.SetString(_key, portraitKeyKey, _portraitKey);
				}
			}
		}

		string _descriptionKey;
		public string descriptionKey
		{
			get { return _descriptionKey; }
			set
			{
				if (_descriptionKey != value)
				{
					_descriptionKey = value;
					GDEDataManager.SetString(_key, descriptionKeyKey, _descriptionKey);
				}
			}
		}

		#region SaveToDict
		/// <summary>
		/// Tags the result with the CharacterJournalItem schema and reads the current property
		/// values, including any saved overrides already loaded.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> Ret = new Dictionary<string, object>();
			Ret.Add(@"_gdeSchema", @"CharacterJournalItem");
			Ret.Merge(true, charInfoID.ToGDEDict(charInfoIDKey));
			Ret.Merge(true, portraitKey.ToGDEDict(portraitKeyKey));
			Ret.Merge(true, descriptionKey.ToGDEDict(descriptionKeyKey));
			return Ret;
		}
		#endregion

		#region UpdateCustomItems
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		#endregion

		#region LoadFromDict
		/// <summary>
		/// Dictionary defaults go in first, and LoadFromSavedData runs last so saved values win. A
		/// null dict skips straight to the saved-data pass.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			this._key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// Backing fields are set directly, so loading causes no writes back into the store.
			dict.TryGetString(charInfoIDKey, out this._charInfoID);
			dict.TryGetString(portraitKeyKey, out this._portraitKey);
			dict.TryGetString(descriptionKeyKey, out this._descriptionKey);
			LoadFromSavedData(dataKey);
		}
		#endregion

		#region LoadFromSavedData
		public override void LoadFromSavedData(string dataKey)
		{
			this._key = dataKey;
			// The current value is the fallback, so a field with nothing saved keeps what the
			// dictionary supplied.
			this._charInfoID = GDEDataManager.GetString(this._key, charInfoIDKey, this._charInfoID);
			this._portraitKey = GDEDataManager.GetString(this._key, portraitKeyKey, this._portraitKey);
			this._descriptionKey = GDEDataManager.GetString(this._key, descriptionKeyKey, this._descriptionKey);
		}
		#endregion

		#region Clone
		public GDECharacterJournalItemData ShallowClone()
		{
			// The new Guid key keeps the clone's stored values apart from the source's. The
			// setters below persist each copied value under that key.
			string dataKey = Guid.NewGuid().ToString();
			GDECharacterJournalItemData retItem = new GDECharacterJournalItemData(dataKey);
			retItem.charInfoID = this.charInfoID;
			retItem.portraitKey = this.portraitKey;
			retItem.descriptionKey = this.descriptionKey;
			return retItem;
		}

		/// <summary>
		/// Same as ShallowClone, since all three fields are strings.
		/// </summary>
		public GDECharacterJournalItemData DeepClone()
		{
			GDECharacterJournalItemData retItem = ShallowClone();
			return retItem;
		}
		#endregion

		#region Reset Value To Default methods

		public void Reset_charInfoID()
		{
			// Restores the stored default and rereads it into the backing field without using the
			// setter, so nothing is written back.
			GDEDataManager.ResetToDefault(_key, charInfoIDKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(charInfoIDKey, out this._charInfoID);
		}

		public void Reset_portraitKey()
		{
			GDEDataManager.ResetToDefault(_key, portraitKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(portraitKeyKey, out this._portraitKey);
		}

		public void Reset_descriptionKey()
		{
			GDEDataManager.ResetToDefault(_key, descriptionKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(descriptionKeyKey, out this._descriptionKey);
		}

		public void ResetAll()
		{
			// All fields are reset before one reload through LoadFromDict, which also reapplies
			// saved data.
			GDEDataManager.ResetToDefault(_key, charInfoIDKey);
			GDEDataManager.ResetToDefault(_key, portraitKeyKey);
			GDEDataManager.ResetToDefault(_key, descriptionKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			LoadFromDict(_key, rawData);
		}
		#endregion

	}
}
