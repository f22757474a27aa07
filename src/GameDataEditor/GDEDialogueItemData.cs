/*
 * Holds one dialogue record with a single sprite key, kept in the GDEDataManager store under this
 * record's key. The setter persists changes, and loading applies dictionary defaults before saved
 * values. Clones get a fresh Guid key, and resets restore the stored default and reread it.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

namespace GameDataEditor
{

	public class GDEDialogueItemData : IGDEData
	{
		public GDEDialogueItemData(string key): base(key)
		{
			// Registers the key under this class's schema name for the store calls that follow.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDEDialogueItemData>(this), key);
		}
		#region Constants
		private static string spriteKeyKey = @"spriteKey";
		#endregion

		string _spriteKey;
		public string spriteKey
		{
			get { return _spriteKey; }
			set
			{
				// Writes to the store only when the value actually changes.
				if (_spriteKey != value)
				{
					_spriteKey = value;
					GDEDataManager.SetString(_key, spriteKeyKey, _spriteKey);
				}
			}
		}

		#region SaveToDict
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> Ret = new Dictionary<string, object>();
			Ret.Add(@"_gdeSchema", @"DialogueItem");
			Ret.Merge(true, spriteKey.ToGDEDict(spriteKeyKey));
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
		/// A null dict skips straight to saved data, so spriteKey keeps its previous value if
		/// nothing is saved. Otherwise the dictionary default is loaded first and saved data
		/// overrides it.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			this._key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetString(spriteKeyKey, out this._spriteKey);
			LoadFromSavedData(dataKey);
		}
		#endregion

		#region LoadFromSavedData
		public override void LoadFromSavedData(string dataKey)
		{
			this._key = dataKey;
			// The current value is passed as the fallback, so an unsaved key keeps the loaded
			// default.
			this._spriteKey = GDEDataManager.GetString(this._key, spriteKeyKey, this._spriteKey);
		}
		#endregion

		#region Clone
		public GDEDialogueItemData ShallowClone()
		{
			// The clone gets its own Guid key. The setter then stores the copied sprite key under
			// it, unless the value matches what the clone already holds.
			string dataKey = Guid.NewGuid().ToString();
			GDEDialogueItemData retItem = new GDEDialogueItemData(dataKey);
			retItem.spriteKey = this.spriteKey;
			return retItem;
		}

		/// <summary>
		/// Same as ShallowClone, since the only field is a string.
		/// </summary>
		public GDEDialogueItemData DeepClone()
		{
			GDEDialogueItemData retItem = ShallowClone();
			return retItem;
		}
		#endregion

		#region Reset Value To Default methods

		public void Reset_spriteKey()
		{
			// Restores the stored default and rereads it into the backing field, bypassing the
			// setter so nothing is written back.
			GDEDataManager.ResetToDefault(_key, spriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(spriteKeyKey, out this._spriteKey);
		}

		public void ResetAll()
		{
			// With a single field, this reset is followed by a full reload through LoadFromDict,
			// which also reapplies saved data.
			GDEDataManager.ResetToDefault(_key, spriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			LoadFromDict(_key, rawData);
		}
		#endregion

	}
}
