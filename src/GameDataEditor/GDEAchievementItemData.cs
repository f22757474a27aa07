/*
 * Keeps one achievement item's eight values in private fields and writes each change straight to
 * GDEDataManager under the item's key plus that field's key name. LoadFromDict fills the fields
 * from a definition dictionary and then hands over to LoadFromSavedData, so stored values are
 * applied on top of the definition. SaveToDict turns the current values back into a dictionary
 * tagged with the AchievementItem schema. The Reset methods ask GDEDataManager to restore
 * definition values and then reread them. ShallowClone copies the values into a newly registered
 * item under a fresh GUID key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#region Optional Namespaces
#endregion


namespace GameDataEditor
{	

    public class GDEAchievementItemData : IGDEData
    {
        #region Class Members

        /// <summary>
        /// Backing fields hold the live values. The properties write through to GDEDataManager,
        /// while the load and reset methods assign these fields directly so that loading or
        /// resetting never calls a setter and never writes back.
        /// </summary>
        private bool _isUnlocked;
		private bool _isVerified;
		private int _order;
		private string _name;
		private string _unlockCondition;
		private string _unlockConditionType;
		private string _titleLocalKey;
		private string _descriptionLocalKey;

		#endregion

		#region Class Keys

		/// <summary>
		/// Field names under which each value is stored and read. Setters, SaveToDict, both load
		/// methods and every reset use the same string, so changing one moves where that value
		/// lives and values stored under the old name would no longer be read.
		/// </summary>
		private static string isUnlockedKey = "isUnlocked";
		private static string isVerifiedKey = "isVerified";
		private static string orderKey = "order";
		private static string nameKey = "name";
		private static string unlockConditionKey = "unlockCondition";
		private static string unlockConditionTypeKey = "unlockConditionType";
		private static string titleLocalKeyKey = "titleLocalKey";
		private static string descriptionLocalKeyKey = "descriptionLocalKey";

		#endregion

		/// <summary>
		/// Constructor for GDEAchievementItemData
		/// </summary>
		/// <param name="key">Key.</param>
		public GDEAchievementItemData(string key)
			: base(key)
		{
			// Registers each new item with GDEDataManager under its schema name and key;
			// ShallowClone relies on this step for every copy it makes.
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}

		#region Class Properties


		/// <summary>
		/// Getter/Setter for isUnlocked
		/// </summary>
		/// <value>The isUnlocked.</value>
		public bool isUnlocked
        {
            get
            {
                return this._isUnlocked;
            }
            set
            {
                // Only a real change is written, so assigning the current value costs no save
                // call. A fresh item starts with false here, so setting isUnlocked to false on it
                // writes nothing.
                if (this._isUnlocked != value)
                {
                    this._isUnlocked = value;
                    GDEDataManager.SetBool(_key, isUnlockedKey, this._isUnlocked);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for isVerified
		/// </summary>
		/// <value>The isVerified.</value>
		public bool isVerified
        {
            get
            {
                return this._isVerified;
            }
            set
            {
                if (this._isVerified != value)
                {
                    this._isVerified = value;
                    GDEDataManager.SetBool(_key, isVerifiedKey, this._isVerified);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for order
		/// </summary>
		/// <value>The order.</value>
		public int order
        {
            get
            {
                return this._order;
            }
            set
            {
                // Same change check as the bool properties: on a fresh item order starts at 0, so
                // assigning 0 is not written, while assigning 4 calls SetInt once.
                if (this._order != value)
                {
                    this._order = value;
                    GDEDataManager.SetInt(_key, orderKey, this._order);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for name
		/// </summary>
		/// <value>The name.</value>
		public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                // String != compares contents, so an equal but separate string instance is not
                // saved again, while a change to or from null does count as a change and is
                // written.
                if (this._name != value)
                {
                    this._name = value;
                    GDEDataManager.SetString(_key, nameKey, this._name);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for unlockCondition
		/// </summary>
		/// <value>The unlockCondition.</value>
		public string unlockCondition
        {
            get
            {
                return this._unlockCondition;
            }
            set
            {
                if (this._unlockCondition != value)
                {
                    this._unlockCondition = value;
                    GDEDataManager.SetString(_key, unlockConditionKey, this._unlockCondition);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for unlockConditionType
		/// </summary>
		/// <value>The unlockConditionType.</value>
		public string unlockConditionType
        {
            get
            {
                return this._unlockConditionType;
            }
            set
            {
                if (this._unlockConditionType != value)
                {
                    this._unlockConditionType = value;
                    GDEDataManager.SetString(_key, unlockConditionTypeKey, this._unlockConditionType);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for titleLocalKey
		/// </summary>
		/// <value>The titleLocalKey.</value>
		public string titleLocalKey
        {
            get
            {
                return this._titleLocalKey;
            }
            set
            {
                if (this._titleLocalKey != value)
                {
                    this._titleLocalKey = value;
                    GDEDataManager.SetString(_key, titleLocalKeyKey, this._titleLocalKey);
                }
            }
        }

		/// <summary>
		/// Getter/Setter for descriptionLocalKey
		/// </summary>
		/// <value>The descriptionLocalKey.</value>
		public string descriptionLocalKey
        {
            get
            {
                return this._descriptionLocalKey;
            }
            set
            {
                if (this._descriptionLocalKey != value)
                {
                    this._descriptionLocalKey = value;
                    GDEDataManager.SetString(_key, descriptionLocalKeyKey, this._descriptionLocalKey);
                }
            }
        }



		#endregion



		#region Class Methods

		/// <summary>
		/// Called by GDEDataManager. Used to create save data for this item.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			// Builds a new dictionary on every call. The _gdeSchema entry names the
			// AchievementItem schema, and each following line adds one value under its field key.
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", "AchievementItem");
			// Values are read through the properties, so the result matches the in-memory state
			// after any setter calls.
			dict.Merge(true, isUnlocked.ToGDEDict(isUnlockedKey));
			dict.Merge(true, isVerified.ToGDEDict(isVerifiedKey));
			dict.Merge(true, order.ToGDEDict(orderKey));
			dict.Merge(true, name.ToGDEDict(nameKey));
			dict.Merge(true, unlockCondition.ToGDEDict(unlockConditionKey));
			dict.Merge(true, unlockConditionType.ToGDEDict(unlockConditionTypeKey));
			dict.Merge(true, titleLocalKey.ToGDEDict(titleLocalKeyKey));
			dict.Merge(true, descriptionLocalKey.ToGDEDict(descriptionLocalKeyKey));
			return dict;
		}

		/// <summary>
		/// Called by GDEDataManager. Used to update custom schema items when
		/// schema is updated.
		/// </summary>
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}

		/// <summary>
		/// Called by GDEDataManager. Used to create definition data for this item.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            // The key is set first because LoadFromSavedData, every setter and every reset address
            // this item's stored values through _key.
            _key = dataKey;
			// If no dictionary is provided, load data from saved data file
			if (dict == null)
            {
                // With no dictionary the fields keep their current values, and those serve as the
                // fallback arguments of the saved-data lookups.
                LoadFromSavedData(dataKey);
            }else
            {
                // Definition values go straight into the backing fields, bypassing the setters, so
                // loading the definition writes nothing back to the manager.
                dict.TryGetBool(isUnlockedKey, out this._isUnlocked);
                dict.TryGetBool(isVerifiedKey, out this._isVerified);
                dict.TryGetInt(orderKey, out this._order);
                dict.TryGetString(nameKey, out this._name);
                dict.TryGetString(unlockConditionKey, out this._unlockCondition);
                dict.TryGetString(unlockConditionTypeKey, out this._unlockConditionType);
                dict.TryGetString(titleLocalKeyKey, out this._titleLocalKey);
                dict.TryGetString(descriptionLocalKeyKey, out this._descriptionLocalKey);
                // Saved data is applied after the definition. Each Get call there receives the
                // value just read from the definition as its third argument.
                LoadFromSavedData(dataKey);
            }
        }

		/// <summary>
		/// Called by GDEDataManager. Used to load save data for this item as
		/// opposed to definition data.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
        {
            // Each Get call passes the field's current value as its third argument; the result
            // replaces the field without going through a setter.
            _key = dataKey;
            _isUnlocked = GDEDataManager.GetBool(_key, isUnlockedKey, this._isUnlocked);
            _isVerified = GDEDataManager.GetBool(_key, isVerifiedKey, this._isVerified);
            _order = GDEDataManager.GetInt(_key, orderKey, this._order);
            _name = GDEDataManager.GetString(_key, nameKey, this._name);
            _unlockCondition = GDEDataManager.GetString(_key, unlockConditionKey, this._unlockCondition);
            _unlockConditionType = GDEDataManager.GetString(_key, unlockConditionTypeKey, this._unlockConditionType);
            _titleLocalKey = GDEDataManager.GetString(_key, titleLocalKeyKey, this._titleLocalKey);
            _descriptionLocalKey = GDEDataManager.GetString(_key, descriptionLocalKeyKey, this._descriptionLocalKey);
        }

		/// <summary>
		/// Called by GDEDataManager. Used to make a clone of this item with a new key.
		/// </summary>
		public GDEAchievementItemData ShallowClone()
		{
			
            // A new GUID string gives the copy its own key, so later changes to the copy are
            // stored apart from this item.
            string _key= System.Guid.NewGuid().ToString();
			GDEAchievementItemData newItem = new GDEAchievementItemData(_key);
			// The copy's setters write a value only if it differs from the new item's starting
			// value. For example, order 0, isUnlocked false and null strings are not written for
			// the copy.
			newItem.isUnlocked = isUnlocked;
			newItem.isVerified = isVerified;
			newItem.order = order;
			newItem.name = name;
			newItem.unlockCondition = unlockCondition;
			newItem.unlockConditionType = unlockConditionType;
			newItem.titleLocalKey = titleLocalKey;
			newItem.descriptionLocalKey = descriptionLocalKey;
			return newItem;
		}

		public GDEAchievementItemData DeepClone()
		{
			// Returns the ShallowClone result unchanged; every member is a bool, int or string, so
			// no further copying is done.
			var clone = ShallowClone();
			return clone;
		}



		/// <summary>
		/// This method resets isUnlocked to the definition value.
		/// </summary>
		public void Reset_isUnlocked()
		{
			// Restores the stored value to its definition first, then rereads this item's
			// dictionary and copies the value into the field without the setter, so no save is
			// triggered.
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(isUnlockedKey, out this._isUnlocked);
        }

		/// <summary>
		/// This method resets isVerified to the definition value.
		/// </summary>
		public void Reset_isVerified()
		{
			GDEDataManager.ResetToDefault(_key, isVerifiedKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(isVerifiedKey, out this._isVerified);
        }

		/// <summary>
		/// This method resets order to the definition value.
		/// </summary>
		public void Reset_order()
		{
			// Same reset-then-reread order as Reset_isUnlocked; reading before ResetToDefault
			// would leave the field holding the old value.
			GDEDataManager.ResetToDefault(_key, orderKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(orderKey, out this._order);
        }

		/// <summary>
		/// This method resets name to the definition value.
		/// </summary>
		public void Reset_name()
		{
			// The name is restored in the manager first and only then read back into the private
			// field.
			GDEDataManager.ResetToDefault(_key, nameKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nameKey, out this._name);
        }

		/// <summary>
		/// This method resets unlockCondition to the definition value.
		/// </summary>
		public void Reset_unlockCondition()
		{
			// The reread value goes straight into the field, so the unlockCondition setter's
			// change check and save are skipped.
			GDEDataManager.ResetToDefault(_key, unlockConditionKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(unlockConditionKey, out this._unlockCondition);
        }

		/// <summary>
		/// This method resets unlockConditionType to the definition value.
		/// </summary>
		public void Reset_unlockConditionType()
		{
			// As in the other resets, the field changes only after the manager has restored the
			// definition value.
			GDEDataManager.ResetToDefault(_key, unlockConditionTypeKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(unlockConditionTypeKey, out this._unlockConditionType);
        }

		/// <summary>
		/// This method resets titleLocalKey to the definition value.
		/// </summary>
		public void Reset_titleLocalKey()
		{
			// Restores the title localisation key in the manager, then refreshes the field from
			// the dictionary the manager returns.
			GDEDataManager.ResetToDefault(_key, titleLocalKeyKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(titleLocalKeyKey, out this._titleLocalKey);
        }

		/// <summary>
		/// This method resets descriptionLocalKey to the definition value.
		/// </summary>
		public void Reset_descriptionLocalKey()
		{
			// The last single-field reset follows the same two steps: restore in the manager, then
			// reread into the field.
			GDEDataManager.ResetToDefault(_key, descriptionLocalKeyKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(descriptionLocalKeyKey, out this._descriptionLocalKey);
        }

        /// <summary>
        /// This method resets all item values to default from definition.
        /// </summary>
        public void ResetAll()
        {
            // Every field is restored to its definition in the manager before anything is read
            // back.
            GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, unlockConditionKey);
			GDEDataManager.ResetToDefault(_key, unlockConditionTypeKey);
			GDEDataManager.ResetToDefault(_key, orderKey);
			GDEDataManager.ResetToDefault(_key, titleLocalKeyKey);
			GDEDataManager.ResetToDefault(_key, descriptionLocalKeyKey);
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
			GDEDataManager.ResetToDefault(_key, isVerifiedKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // LoadFromDict refreshes all eight fields in one pass, reading the returned dictionary
            // and then handing over to LoadFromSavedData.
            this.LoadFromDict(this._key, dict);
        }

		#endregion

	}
}
