/*
 * Holds one chapter-heading record: a chapter number, an unlock condition text and two
 * localisation keys. Each value lives in a backing field and in the GDEDataManager store under
 * this record's key. Loading first takes defaults from a dictionary and then lets any saved values
 * for the same key override them. Setters write each change straight back to the store. Clones get
 * a fresh Guid key, and the reset methods restore store defaults and reread them without going
 * through the setters.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

namespace GameDataEditor
{

	public class GDEChapterDirectionData : IGDEData
	{
		/// <summary>
		/// Registers the key with the data manager under this class's schema name, so later store
		/// calls on _key address this item.
		/// </summary>
		public GDEChapterDirectionData(string key): base(key)
		{
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDEChapterDirectionData>(this), key);
		}
		#region Constants
		/// <summary>
		/// Each constant is a field's name inside the store entry, and save, load and reset all use
		/// it. Changing one makes values stored under the old name unreachable from this class.
		/// </summary>
		private static string chapterNumKey = @"chapterNum";
		private static string conditionKey = @"condition";
		private static string chapterNumLocalKeyKey = @"chapterNumLocalKey";
		private static string chapterNameLocalKeyKey = @"chapterNameLocalKey";
		#endregion

		int _chapterNum;
		public int chapterNum
		{
			get { return _chapterNum; }
			set
			{
				// Only a real change is written to the store, so assigning the current value makes
				// no SetInt call. The string properties below follow the same rule.
				if (_chapterNum != value)
				{
					_chapterNum = value;
					GDEDataManager.SetInt(_key, chapterNumKey, _chapterNum);
				}
			}
		}

		string _condition;
		public string condition
		{
			get { return _condition; }
			set
			{
				if (_condition != value)
				{
					_condition = value;
					GDEDataManager.SetString(_key, conditionKey, _condition);
				}
			}
		}

		string _chapterNumLocalKey;
		public string chapterNumLocalKey
		{
			get { return _chapterNumLocalKey; }
			set
			{
				if (_chapterNumLocalKey != value)
				{
					_chapterNumLocalKey = value;
					GDEDataManager.SetString(_key, chapterNumLocalKeyKey, _chapterNumLocalKey);
				}
			}
		}

		string _chapterNameLocalKey;
		public string chapterNameLocalKey
		{
			get { return _chapterNameLocalKey; }
			set
			{
				if (_chapterNameLocalKey != value)
				{
					_chapterNameLocalKey = value;
					GDEDataManager.SetString(_key, chapterNameLocalKeyKey, _chapterNameLocalKey);
				}
			}
		}

		#region SaveToDict
		/// <summary>
		/// Builds the dictionary from the current property values and tags it with the
		/// ChapterDirection schema under _gdeSchema. Saved overrides already loaded into the fields
		/// are therefore included.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> Ret = new Dictionary<string, object>();
			Ret.Add(@"_gdeSchema", @"ChapterDirection");
			Ret.Merge(true, chapterNum.ToGDEDict(chapterNumKey));
			Ret.Merge(true, condition.ToGDEDict(conditionKey));
			Ret.Merge(true, chapterNumLocalKey.ToGDEDict(chapterNumLocalKeyKey));
			Ret.Merge(true, chapterNameLocalKey.ToGDEDict(chapterNameLocalKeyKey));
			return Ret;
		}
		#endregion

		#region UpdateCustomItems
		/// <summary>
		/// Left empty because this record holds only an int and strings.
		/// </summary>
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		#endregion

		#region LoadFromDict
		/// <summary>
		/// Order matters: the dictionary's values go into the backing fields first, then
		/// LoadFromSavedData runs last so stored changes win. With a null dict only the saved-data
		/// pass runs, so fields keep whatever they held before.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			this._key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// Writes the backing fields directly, so loading defaults makes no setter writes back
			// into the store.
			dict.TryGetInt(chapterNumKey, out this._chapterNum);
			dict.TryGetString(conditionKey, out this._condition);
			dict.TryGetString(chapterNumLocalKeyKey, out this._chapterNumLocalKey);
			dict.TryGetString(chapterNameLocalKeyKey, out this._chapterNameLocalKey);
			LoadFromSavedData(dataKey);
		}
		#endregion

		#region LoadFromSavedData
		public override void LoadFromSavedData(string dataKey)
		{
			this._key = dataKey;
			// The current field value is passed in as the fallback, so a field with nothing saved
			// keeps the default just loaded.
			this._chapterNum = GDEDataManager.GetInt(this._key, chapterNumKey, this._chapterNum);
			this._condition = GDEDataManager.GetString(this._key, conditionKey, this._condition);
			this._chapterNumLocalKey = GDEDataManager.GetString(this._key, chapterNumLocalKeyKey, this._chapterNumLocalKey);
			this._chapterNameLocalKey = GDEDataManager.GetString(this._key, chapterNameLocalKeyKey, this._chapterNameLocalKey);
		}
		#endregion

		#region Clone
		public GDEChapterDirectionData ShallowClone()
		{
			// A new Guid gives the clone its own store key, so later edits to the clone do not
			// touch the source's entry.
			string dataKey = Guid.NewGuid().ToString();
			GDEChapterDirectionData retItem = new GDEChapterDirectionData(dataKey);
			// Copies go through the setters, which persist each value under the new key. A value
			// equal to what the clone's field already holds is not written.
			retItem.chapterNum = this.chapterNum;
			retItem.condition = this.condition;
			retItem.chapterNumLocalKey = this.chapterNumLocalKey;
			retItem.chapterNameLocalKey = this.chapterNameLocalKey;
			return retItem;
		}

		/// <summary>
		/// Same result as ShallowClone, since every field is an int or a string.
		/// </summary>
		public GDEChapterDirectionData DeepClone()
		{
			GDEChapterDirectionData retItem = ShallowClone();
			return retItem;
		}
		#endregion

		#region Reset Value To Default methods

		public void Reset_chapterNum()
		{
			// Restores the default in the store, then reads the field back from the manager's data
			// for this key. The backing field is set directly, so the reset value is not written
			// again as a change.
			GDEDataManager.ResetToDefault(_key, chapterNumKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetInt(chapterNumKey, out this._chapterNum);
		}

		public void Reset_condition()
		{
			GDEDataManager.ResetToDefault(_key, conditionKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(conditionKey, out this._condition);
		}

		public void Reset_chapterNumLocalKey()
		{
			GDEDataManager.ResetToDefault(_key, chapterNumLocalKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(chapterNumLocalKeyKey, out this._chapterNumLocalKey);
		}

		public void Reset_chapterNameLocalKey()
		{
			GDEDataManager.ResetToDefault(_key, chapterNameLocalKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(chapterNameLocalKeyKey, out this._chapterNameLocalKey);
		}

		public void ResetAll()
		{
			// Every field is reset in the store before the single reload. LoadFromDict then
			// refreshes all fields and also runs LoadFromSavedData.
			GDEDataManager.ResetToDefault(_key, chapterNumKey);
			GDEDataManager.ResetToDefault(_key, conditionKey);
			GDEDataManager.ResetToDefault(_key, chapterNumLocalKeyKey);
			GDEDataManager.ResetToDefault(_key, chapterNameLocalKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			LoadFromDict(_key, rawData);
		}
		#endregion

	}
}
