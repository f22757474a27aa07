/*
 * Holds one journal entry record: unlock and verification flags, a chapter number, a name, two
 * localization fields, an achievement category and a list of per-description unlock flags. Loading
 * reads the game-data dictionary first and then saved data under the same item key, so saved
 * progress replaces the authored defaults. Property setters write each change straight to saved
 * data. The description list is a public field, so it is stored only when
 * Set_isDescriptionsUnlocked is called. Reset methods restore defaults in saved data and then
 * reread the game-data dictionary, and the clone methods copy every value into a new record under
 * a fresh GUID key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDELondonJournalItemData : IGDEData
	{
		/// <summary>
		/// These static key strings are shared by every instance and are used for reading, writing,
		/// resetting and SaveToDict, so renaming one detaches the field from data already stored
		/// under the old name.
		/// </summary>
		private static string isUnlockedKey = "isUnlocked";
		private bool _isUnlocked;
		private static string isVerifiedKey = "isVerified";
		private bool _isVerified;
		private static string chapterNumberKey = "chapterNumber";
		private int _chapterNumber;
		private static string nameKey = "name";
		private string _name;
		private static string localizedNameKey = "localizedName";
		private string _localizedName;
		private static string localizedDescriptionKeyKey = "localizedDescriptionKey";
		private string _localizedDescriptionKey;
		private static string achievementCategoryKey = "achievementCategory";
		private string _achievementCategory;
		private static string isDescriptionsUnlockedKey = "isDescriptionsUnlocked";
		/// <summary>
		/// Changing this list in place, or assigning a new one, is not saved; call
		/// Set_isDescriptionsUnlocked afterwards to store it.
		/// </summary>
		public List<bool> isDescriptionsUnlocked;


		/// <summary>
		/// Registers this item under its schema name and key with GDEDataManager, so every
		/// instance, clones included, becomes a tracked item.
		/// </summary>
		public GDELondonJournalItemData(string key) : base(key)
		{
			// Register this class to the GDEDataManager.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName(this), key);
		}
		public bool isUnlocked
		{
			get
			{
				return _isUnlocked;
			}
			set
			{
				// The write happens only on a real change, so assigning the current value does not
				// touch saved data.
				if(_isUnlocked != value)
				{
					_isUnlocked = value;
					GDEDataManager.SetBool( _key, isUnlockedKey, _isUnlocked);
				}
			}
		}
		public bool isVerified
		{
			get
			{
				return _isVerified;
			}
			set
			{
				if(_isVerified != value)
				{
					_isVerified = value;
					GDEDataManager.SetBool( _key, isVerifiedKey, _isVerified);
				}
			}
		}
		public int chapterNumber
		{
			get
			{
				return _chapterNumber;
			}
			set
			{
				if(_chapterNumber != value)
				{
					_chapterNumber = value;
					GDEDataManager.SetInt( _key, chapterNumberKey, _chapterNumber);
				}
			}
		}
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				if(_name != value)
				{
					_name = value;
					GDEDataManager.SetString( _key, nameKey, _name);
				}
			}
		}
		public string localizedName
		{
			get
			{
				return _localizedName;
			}
			set
			{
				if(_localizedName != value)
				{
					_localizedName = value;
					GDEDataManager.SetString( _key, localizedNameKey, _localizedName);
				}
			}
		}
		public string localizedDescriptionKey
		{
			get
			{
				return _localizedDescriptionKey;
			}
			set
			{
				if(_localizedDescriptionKey != value)
				{
					_localizedDescriptionKey = value;
					GDEDataManager.SetString( _key, localizedDescriptionKeyKey, _localizedDescriptionKey);
				}
			}
		}
		public string achievementCategory
		{
			get
			{
				return _achievementCategory;
			}
			set
			{
				if(_achievementCategory != value)
				{
					_achievementCategory = value;
					GDEDataManager.SetString( _key, achievementCategoryKey, _achievementCategory);
				}
			}
		}
		/// <summary>
		/// Stores the whole list under this item's key; this is the only write path for the
		/// description flags.
		/// </summary>
		public void Set_isDescriptionsUnlocked()
		{
			GDEDataManager.SetBoolList( _key, isDescriptionsUnlockedKey, isDescriptionsUnlocked);
		}



		/// <summary>
		/// Builds a dictionary tagged with the schema name and holding every field under its key
		/// string, read through the properties so the values are the current in-memory ones.
		/// </summary>
		public override Dictionary<string,object> SaveToDict()
		{
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", "LondonJournalItem");
			dict.Merge(true, isUnlocked.ToGDEDict(isUnlockedKey));
			dict.Merge(true, isVerified.ToGDEDict(isVerifiedKey));
			dict.Merge(true, chapterNumber.ToGDEDict(chapterNumberKey));
			dict.Merge(true, name.ToGDEDict(nameKey));
			dict.Merge(true, localizedName.ToGDEDict(localizedNameKey));
			dict.Merge(true, localizedDescriptionKey.ToGDEDict(localizedDescriptionKeyKey));
			dict.Merge(true, achievementCategory.ToGDEDict(achievementCategoryKey));
			dict.Merge(true, isDescriptionsUnlocked.ToGDEDict(isDescriptionsUnlockedKey));

			return dict;
		}

		/// <summary>
		/// Left empty: every field here is a plain value or a list of bools.
		/// </summary>
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		/// <summary>
		/// With no dictionary, only saved data is read, and the fields keep whatever they held
		/// before as the values passed along.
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
				// Each out parameter overwrites the field, so a missing entry in the dictionary
				// does not leave the earlier value in place.
				dict.TryGetBool(isUnlockedKey, out _isUnlocked);
				dict.TryGetBool(isVerifiedKey, out _isVerified);
				dict.TryGetInt(chapterNumberKey, out _chapterNumber);
				dict.TryGetString(nameKey, out _name);
				dict.TryGetString(localizedNameKey, out _localizedName);
				dict.TryGetString(localizedDescriptionKeyKey, out _localizedDescriptionKey);
				dict.TryGetString(achievementCategoryKey, out _achievementCategory);
				dict.TryGetBoolList(isDescriptionsUnlockedKey, out isDescriptionsUnlocked);
				// Runs after the dictionary reads so that values in saved data replace the
				// game-data ones, and the dictionary values are passed along as the defaults.
				LoadFromSavedData(dataKey);
			}
		}
		/// <summary>
		/// Each current field value is passed as the third argument of the getter, which makes this
		/// safe to call alone on an item that was loaded earlier.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isUnlocked = GDEDataManager.GetBool( _key, isUnlockedKey, _isUnlocked);
			_isVerified = GDEDataManager.GetBool( _key, isVerifiedKey, _isVerified);
			_chapterNumber = GDEDataManager.GetInt( _key, chapterNumberKey, _chapterNumber);
			_name = GDEDataManager.GetString( _key, nameKey, _name);
			_localizedName = GDEDataManager.GetString( _key, localizedNameKey, _localizedName);
			_localizedDescriptionKey = GDEDataManager.GetString( _key, localizedDescriptionKeyKey, _localizedDescriptionKey);
			_achievementCategory = GDEDataManager.GetString( _key, achievementCategoryKey, _achievementCategory);
			isDescriptionsUnlocked = GDEDataManager.GetBoolList( _key, isDescriptionsUnlockedKey, isDescriptionsUnlocked);
		}
		/// <summary>
		/// The clone gets a new GUID key and registers itself, so each setter below writes under
		/// that new key rather than the source's.
		/// </summary>
		public GDELondonJournalItemData ShallowClone()
		{
			GDELondonJournalItemData clone = new GDELondonJournalItemData(Guid.NewGuid().ToString());
			// Because of the change guard, values equal to the clone's starting field (false, 0 or
			// null) are not written; for example, a source chapterNumber of 0 stores nothing for
			// the clone.
			clone.isUnlocked = isUnlocked;
			clone.isVerified = isVerified;
			clone.chapterNumber = chapterNumber;
			clone.name = name;
			clone.localizedName = localizedName;
			clone.localizedDescriptionKey = localizedDescriptionKey;
			clone.achievementCategory = achievementCategory;
			// Copies the list so the clone and the source do not share it; the source list must
			// not be null here.
			clone.isDescriptionsUnlocked = new List<bool>(isDescriptionsUnlocked);
			// Needed because assigning the list field does not save it.
			clone.Set_isDescriptionsUnlocked();
			return clone;
		}
		/// <summary>
		/// Returns the same result as ShallowClone; the list is already copied there, so the two
		/// records share no mutable state.
		/// </summary>
		public GDELondonJournalItemData DeepClone()
		{
			GDELondonJournalItemData clone = ShallowClone();
			return clone;
		}

		/// <summary>
		/// Resets the stored value, then reads the default straight into the backing field, which
		/// skips the setter and so does not write the default back.
		/// </summary>
		public void Reset_isUnlocked()
		{
			GDEDataManager.ResetToDefault( _key, isUnlockedKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( isUnlockedKey, out _isUnlocked );
		}
		public void Reset_isVerified()
		{
			GDEDataManager.ResetToDefault( _key, isVerifiedKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( isVerifiedKey, out _isVerified );
		}
		public void Reset_chapterNumber()
		{
			GDEDataManager.ResetToDefault( _key, chapterNumberKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( chapterNumberKey, out _chapterNumber );
		}
		public void Reset_name()
		{
			GDEDataManager.ResetToDefault( _key, nameKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( nameKey, out _name );
		}
		public void Reset_localizedName()
		{
			GDEDataManager.ResetToDefault( _key, localizedNameKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( localizedNameKey, out _localizedName );
		}
		public void Reset_localizedDescriptionKey()
		{
			GDEDataManager.ResetToDefault( _key, localizedDescriptionKeyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( localizedDescriptionKeyKey, out _localizedDescriptionKey );
		}
		public void Reset_achievementCategory()
		{
			GDEDataManager.ResetToDefault( _key, achievementCategoryKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( achievementCategoryKey, out _achievementCategory );
		}
		public void Reset_isDescriptionsUnlocked()
		{
			GDEDataManager.ResetToDefault( _key, isDescriptionsUnlockedKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBoolList( isDescriptionsUnlockedKey, out isDescriptionsUnlocked );
		}

		/// <summary>
		/// Resets every key in saved data in one pass, then reloads through LoadFromDict, which
		/// also rereads the just-reset saved values.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, nameKey  );
			GDEDataManager.ResetToDefault( _key, localizedNameKey  );
			GDEDataManager.ResetToDefault( _key, localizedDescriptionKeyKey  );
			GDEDataManager.ResetToDefault( _key, isUnlockedKey  );
			GDEDataManager.ResetToDefault( _key, isVerifiedKey  );
			GDEDataManager.ResetToDefault( _key, isDescriptionsUnlockedKey  );
			GDEDataManager.ResetToDefault( _key, chapterNumberKey  );
			GDEDataManager.ResetToDefault( _key, achievementCategoryKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			LoadFromDict(_key, dict);
		}

	}

}
