/*
 * Holds one character profile: a name, an unlock quest condition, two localisation keys, four
 * sprite keys and a list of target character names, all kept in the GDEDataManager store under
 * this record's key. The string properties persist themselves on change. The targetCharacters list
 * is a plain public field, so edits to it reach the store only when Set_targetCharacters is
 * called. Loading reads defaults from a dictionary and then overlays saved values. Clones get a
 * new Guid key and their own copy of the list, and resets restore store defaults and reread them
 * without going through the setters.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

namespace GameDataEditor
{

	public class GDECharacterInfoItemData : IGDEData
	{
		/// <summary>
		/// Registers the key with the data manager under this class's schema name, so later store
		/// calls on _key address this item.
		/// </summary>
		public GDECharacterInfoItemData(string key): base(key)
		{
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDECharacterInfoItemData>(this), key);
		}
		#region Constants
		/// <summary>
		/// Each constant is a field's name inside the store entry, shared by save, load and reset.
		/// Its spelling, including desciprionLocalKey, must stay as it is for existing stored
		/// values to be found.
		/// </summary>
		private static string characterNameKey = @"characterName";
		private static string unlockQuestConditionKey = @"unlockQuestCondition";
		private static string fullNameLocalKeyKey = @"fullNameLocalKey";
		private static string desciprionLocalKeyKey = @"desciprionLocalKey";
		private static string btnThumbSpriteKeyKey = @"btnThumbSpriteKey";
		private static string miniThumbSpriteKeyKey = @"miniThumbSpriteKey";
		private static string BGThumbSpriteKeyKey = @"BGThumbSpriteKey";
		private static string portraitSpriteKeyKey = @"portraitSpriteKey";
		private static string targetCharactersKey = @"targetCharacters";
		#endregion

		string _characterName;
		public string characterName
		{
			get { return _characterName; }
			set
			{
				// Writes only on a real change, so reassigning the same string makes no store
				// call. The other string properties follow the same rule.
				if (_characterName != value)
				{
					_characterName = value;
					GDEDataManager.SetString(_key, characterNameKey, _characterName);
				}
			}
		}

		string _unlockQuestCondition;
		public string unlockQuestCondition
		{
			get { return _unlockQuestCondition; }
			set
			{
				if (_unlockQuestCondition != value)
				{
					_unlockQuestCondition = value;
					GDEDataManager.SetString(_key, unlockQuestConditionKey, _unlockQuestCondition);
				}
			}
		}

		string _fullNameLocalKey;
		public string fullNameLocalKey
		{
			get { return _fullNameLocalKey; }
			set
			{
				if (_fullNameLocalKey != value)
				{
					_fullNameLocalKey = value;
					GDEDataManager.SetString(_key, fullNameLocalKeyKey, _fullNameLocalKey);
				}
			}
		}

		string _desciprionLocalKey;
		public string desciprionLocalKey
		{
			get { return _desciprionLocalKey; }
			set
			{
				if (_desciprionLocalKey != value)
				{
					_desciprionLocalKey = value;
					GDEDataManager.SetString(_key, desciprionLocalKeyKey, _desciprionLocalKey);
				}
			}
		}

		string _btnThumbSpriteKey;
		public string btnThumbSpriteKey
		{
			get { return _btnThumbSpriteKey; }
			set
			{
				if (_btnThumbSpriteKey != value)
				{
					_btnThumbSpriteKey = value;
					GDEDataManager.SetString(_key, btnThumbSpriteKeyKey, _btnThumbSpriteKey);
				}
			}
		}

		string _miniThumbSpriteKey;
		public string miniThumbSpriteKey
		{
			get { return _miniThumbSpriteKey; }
			set
			{
				if (_miniThumbSpriteKey != value)
				{
					_miniThumbSpriteKey = value;
					GDEDataManager.SetString(_key, miniThumbSpriteKeyKey, _miniThumbSpriteKey);
				}
			}
		}

		string _BGThumbSpriteKey;
		public string BGThumbSpriteKey
		{
			get { return _BGThumbSpriteKey; }
			set
			{
				if (_BGThumbSpriteKey != value)
				{
					_BGThumbSpriteKey = value;
					GDEDataManager.SetString(_key, BGThumbSpriteKeyKey, _BGThumbSpriteKey);
				}
			}
		}

		string _portraitSpriteKey;
		public string portraitSpriteKey
		{
			get { return _portraitSpriteKey; }
			set
			{
				if (_portraitSpriteKey != value)
				{
					_portraitSpriteKey = value;
					GDEDataManager.SetString(_key, portraitSpriteKeyKey, _portraitSpriteKey);
				}
			}
		}

		/// <summary>
		/// Unlike the properties above, adding to, removing from or replacing this list writes
		/// nothing to the store. Call Set_targetCharacters afterwards to persist it.
		/// </summary>
		public List<string> targetCharacters;

		/// <summary>
		/// Stores the whole current list under targetCharactersKey. This is the class's only write
		/// of the list, used by callers and by ShallowClone.
		/// </summary>
		public void Set_targetCharacters()
		{
			GDEDataManager.SetStringList(this._key, targetCharactersKey, targetCharacters);
		}

		#region SaveToDict
		/// <summary>
		/// Reads the properties and the list as they stand in memory. List edits therefore appear
		/// here even if Set_targetCharacters was never called.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> Ret = new Dictionary<string, object>();
			Ret.Add(@"_gdeSchema", @"CharacterInfoItem");
			Ret.Merge(true, characterName.ToGDEDict(characterNameKey));
			Ret.Merge(true, unlockQuestCondition.ToGDEDict(unlockQuestConditionKey));
			Ret.Merge(true, fullNameLocalKey.ToGDEDict(fullNameLocalKeyKey));
			Ret.Merge(true, desciprionLocalKey.ToGDEDict(desciprionLocalKeyKey));
			Ret.Merge(true, btnThumbSpriteKey.ToGDEDict(btnThumbSpriteKeyKey));
			Ret.Merge(true, miniThumbSpriteKey.ToGDEDict(miniThumbSpriteKeyKey));
			Ret.Merge(true, BGThumbSpriteKey.ToGDEDict(BGThumbSpriteKeyKey));
			Ret.Merge(true, portraitSpriteKey.ToGDEDict(portraitSpriteKeyKey));
			Ret.Merge(true, targetCharacters.ToGDEDict(targetCharactersKey));
			return Ret;
		}
		#endregion

		#region UpdateCustomItems
		/// <summary>
		/// Left empty because this record holds only strings and a string list.
		/// </summary>
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		#endregion

		#region LoadFromDict
		/// <summary>
		/// Order matters: dictionary values fill the backing fields first, then LoadFromSavedData
		/// runs last so stored changes win. With a null dict only the saved-data pass runs.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			this._key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// Backing fields are written directly, so loading defaults causes no setter writes
			// back into the store.
			dict.TryGetString(characterNameKey, out this._characterName);
			dict.TryGetString(unlockQuestConditionKey, out this._unlockQuestCondition);
			dict.TryGetString(fullNameLocalKeyKey, out this._fullNameLocalKey);
			dict.TryGetString(desciprionLocalKeyKey, out this._desciprionLocalKey);
			dict.TryGetString(btnThumbSpriteKeyKey, out this._btnThumbSpriteKey);
			dict.TryGetString(miniThumbSpriteKeyKey, out this._miniThumbSpriteKey);
			dict.TryGetString(BGThumbSpriteKeyKey, out this._BGThumbSpriteKey);
			dict.TryGetString(portraitSpriteKeyKey, out this._portraitSpriteKey);
			// The out argument reassigns the field, so a list reference a caller held before
			// loading is no longer this record's list.
			dict.TryGetStringList(targetCharactersKey, out this.targetCharacters);
			LoadFromSavedData(dataKey);
		}
		#endregion

		#region LoadFromSavedData
		public override void LoadFromSavedData(string dataKey)
		{
			this._key = dataKey;
			// The current value is passed as the fallback, so a field with nothing saved keeps the
			// default just loaded. The list at the end follows the same rule.
			this._characterName = GDEDataManager.GetString(this._key, characterNameKey, this._characterName);
			this._unlockQuestCondition = GDEDataManager.GetString(this._key, unlockQuestConditionKey, this._unlockQuestCondition);
			this._fullNameLocalKey = GDEDataManager.GetString(this._key, fullNameLocalKeyKey, this._fullNameLocalKey);
			this._desciprionLocalKey = GDEDataManager.GetString(this._key, desciprionLocalKeyKey, this._desciprionLocalKey);
			this._btnThumbSpriteKey = GDEDataManager.GetString(this._key, btnThumbSpriteKeyKey, this._btnThumbSpriteKey);
			this._miniThumbSpriteKey = GDEDataManager.GetString(this._key, miniThumbSpriteKeyKey, this._miniThumbSpriteKey);
			this._BGThumbSpriteKey = GDEDataManager.GetString(this._key, BGThumbSpriteKeyKey, this._BGThumbSpriteKey);
			this._portraitSpriteKey = GDEDataManager.GetString(this._key, portraitSpriteKeyKey, this._portraitSpriteKey);
			this.targetCharacters = GDEDataManager.GetStringList(this._key, targetCharactersKey, this.targetCharacters);
		}
		#endregion

		#region Clone
		public GDECharacterInfoItemData ShallowClone()
		{
			// A fresh Guid gives the clone its own store entry, so later edits to the clone leave
			// the source untouched.
			string dataKey = Guid.NewGuid().ToString();
			GDECharacterInfoItemData retItem = new GDECharacterInfoItemData(dataKey);
			// Each assignment goes through a setter and is stored under the new key. A value equal
			// to what the clone's field already holds is not written.
			retItem.characterName = this.characterName;
			retItem.unlockQuestCondition = this.unlockQuestCondition;
			retItem.fullNameLocalKey = this.fullNameLocalKey;
			retItem.desciprionLocalKey = this.desciprionLocalKey;
			retItem.btnThumbSpriteKey = this.btnThumbSpriteKey;
			retItem.miniThumbSpriteKey = this.miniThumbSpriteKey;
			retItem.BGThumbSpriteKey = this.BGThumbSpriteKey;
			retItem.portraitSpriteKey = this.portraitSpriteKey;
			// Copies into a new List so the clone and the source do not share one list. This
			// requires targetCharacters to be non-null, because the List constructor throws on
			// null.
			retItem.targetCharacters = new List<string>(this.targetCharacters);
			// Needed because assigning the field wrote nothing. Without this call the clone's list
			// would exist only in memory.
			retItem.Set_targetCharacters();
			return retItem;
		}

		/// <summary>
		/// Returns ShallowClone unchanged: the list is already copied there, and strings need no
		/// deeper copy.
		/// </summary>
		public GDECharacterInfoItemData DeepClone()
		{
			GDECharacterInfoItemData retItem = ShallowClone();
			return retItem;
		}
		#endregion

		#region Reset Value To Default methods

		public void Reset_characterName()
		{
			// Restores the default in the store, then rereads the field from the manager's data
			// for this key. The backing field is set directly, so the reset is not written back as
			// a change.
			GDEDataManager.ResetToDefault(_key, characterNameKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(characterNameKey, out this._characterName);
		}

		public void Reset_unlockQuestCondition()
		{
			GDEDataManager.ResetToDefault(_key, unlockQuestConditionKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(unlockQuestConditionKey, out this._unlockQuestCondition);
		}

		public void Reset_fullNameLocalKey()
		{
			GDEDataManager.ResetToDefault(_key, fullNameLocalKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(fullNameLocalKeyKey, out this._fullNameLocalKey);
		}

		public void Reset_desciprionLocalKey()
		{
			GDEDataManager.ResetToDefault(_key, desciprionLocalKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(desciprionLocalKeyKey, out this._desciprionLocalKey);
		}

		public void Reset_btnThumbSpriteKey()
		{
			GDEDataManager.ResetToDefault(_key, btnThumbSpriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(btnThumbSpriteKeyKey, out this._btnThumbSpriteKey);
		}

		public void Reset_miniThumbSpriteKey()
		{
			GDEDataManager.ResetToDefault(_key, miniThumbSpriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(miniThumbSpriteKeyKey, out this._miniThumbSpriteKey);
		}

		public void Reset_BGThumbSpriteKey()
		{
			GDEDataManager.ResetToDefault(_key, BGThumbSpriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(BGThumbSpriteKeyKey, out this._BGThumbSpriteKey);
		}

		public void Reset_portraitSpriteKey()
		{
			GDEDataManager.ResetToDefault(_key, portraitSpriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetString(portraitSpriteKeyKey, out this._portraitSpriteKey);
		}

		public void Reset_targetCharacters()
		{
			// Same reset pattern for the list. Reassigning the field detaches any list reference
			// callers held before the reset.
			GDEDataManager.ResetToDefault(_key, targetCharactersKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			rawData.TryGetStringList(targetCharactersKey, out this.targetCharacters);
		}

		public void ResetAll()
		{
			// The order of these calls does not matter, since all of them happen before the single
			// reload. LoadFromDict then refreshes every field and also applies LoadFromSavedData.
			GDEDataManager.ResetToDefault(_key, characterNameKey);
			GDEDataManager.ResetToDefault(_key, unlockQuestConditionKey);
			GDEDataManager.ResetToDefault(_key, targetCharactersKey);
			GDEDataManager.ResetToDefault(_key, fullNameLocalKeyKey);
			GDEDataManager.ResetToDefault(_key, desciprionLocalKeyKey);
			GDEDataManager.ResetToDefault(_key, btnThumbSpriteKeyKey);
			GDEDataManager.ResetToDefault(_key, miniThumbSpriteKeyKey);
			GDEDataManager.ResetToDefault(_key, BGThumbSpriteKeyKey);
			GDEDataManager.ResetToDefault(_key, portraitSpriteKeyKey);
			Dictionary<string, object> rawData;
			GDEDataManager.Get(_key, out rawData);
			LoadFromDict(_key, rawData);
		}
		#endregion

	}
}
