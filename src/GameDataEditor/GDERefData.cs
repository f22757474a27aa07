/*
 * Two game data records, one for tutorial entries with five string fields and one holding a single
 * integer count, each bound to an item key held in `GDEDataManager`. Each property setter writes a
 * changed value through to the manager under that key, so the field and the stored value stay in
 * step. Loading reads a dictionary first and then lets saved data override it, and `SaveToDict`
 * goes the other way. The clone methods copy fields into a new item under a fresh GUID key. Reset
 * methods restore manager defaults first and only then re-read the fields.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    /// <summary>
    /// Every field has a static storage key, a private backing field and a property whose setter
    /// persists changes; the load, save, clone and reset methods all go through these same keys.
    /// </summary>
    public class GDETutorialData : IGDEData
    {
        /// <summary>
        /// Registering under the schema name ties this key to the item in the manager, which the
        /// setters and resets then address through `_key`.
        /// </summary>
        public GDETutorialData(string key) : base(key) {
            GDEDataManager.RegisterItem(this.SchemaName<GDETutorialData>(), key);
        }

        /// <summary>
        /// These strings name the field both in `SaveToDict` output and in manager storage, so
        /// renaming one stops values saved under the old name from being found.
        /// </summary>
        private static string categoryKey = "category";
        private string _category;
        public string category {
            get {
                return _category;
            }
            set {
                // The equality check skips the manager write when the value is unchanged, so
                // setting a field to its current value costs no storage call.
                if (_category != value) {
                    _category = value;
                    GDEDataManager.SetString(_key, categoryKey, _category);
                }
            }
        }
        private static string unlockLuaConditionKey = "unlockLuaCondition";
        private string _unlockLuaCondition;
        public string unlockLuaCondition {
            get {
                return _unlockLuaCondition;
            }
            set {
                if (_unlockLuaCondition != value) {
                    _unlockLuaCondition = value;
                    GDEDataManager.SetString(_key, unlockLuaConditionKey, _unlockLuaCondition);
                }
            }
        }
        private static string spriteKeysKey = "spriteKeys";
        private string _spriteKeys;
        public string spriteKeys {
            get {
                return _spriteKeys;
            }
            set {
                if (_spriteKeys != value) {
                    _spriteKeys = value;
                    GDEDataManager.SetString(_key, spriteKeysKey, _spriteKeys);
                }
            }
        }
        private static string localizedTitleKey = "localizedTitle";
        private string _localizedTitle;
        public string localizedTitle {
            get {
                return _localizedTitle;
            }
            set {
                if (_localizedTitle != value) {
                    _localizedTitle = value;
                    GDEDataManager.SetString(_key, localizedTitleKey, _localizedTitle);
                }
            }
        }
        private static string localizedDescriptionKey = "localizedDescription";
        private string _localizedDescription;
        public string localizedDescription {
            get {
                return _localizedDescription;
            }
            set {
                if (_localizedDescription != value) {
                    _localizedDescription = value;
                    GDEDataManager.SetString(_key, localizedDescriptionKey, _localizedDescription);
                }
            }
        }
        /// <summary>
        /// The `_gdeSchema` entry names the schema, and each field adds its own entry under its
        /// key; `Merge(true, …)` lets a later entry overwrite one with the same key.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "Tutorial");
            dict.Merge(true, category.ToGDEDict(categoryKey));
            dict.Merge(true, unlockLuaCondition.ToGDEDict(unlockLuaConditionKey));
            dict.Merge(true, spriteKeys.ToGDEDict(spriteKeysKey));
            dict.Merge(true, localizedTitle.ToGDEDict(localizedTitleKey));
            dict.Merge(true, localizedDescription.ToGDEDict(localizedDescriptionKey));
            return dict;
        }

        /// <summary>
        /// No field here refers to another item, so there is nothing to rebuild.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
    
        }

        /// <summary>
        /// `_key` is set before anything else because `LoadFromSavedData` reads the manager by that
        /// key.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            this._key = dataKey;
            // With no dictionary, fields keep their current values as fallbacks and only saved
            // data can change them.
            if (dict == null) {
                LoadFromSavedData(dataKey);
            } else {
                // Dictionary values are read first as a base layer.
                dict.TryGetString(categoryKey, out _category);
                dict.TryGetString(unlockLuaConditionKey, out _unlockLuaCondition);
                dict.TryGetString(spriteKeysKey, out _spriteKeys);
                dict.TryGetString(localizedTitleKey, out _localizedTitle);
                dict.TryGetString(localizedDescriptionKey, out _localizedDescription);
                // Saved data is read after the dictionary, with each dictionary value passed as
                // the fallback, so for example a title of "Intro" in the dictionary gives way to a
                // saved "Intro 2".
                LoadFromSavedData(dataKey);
            }
        }

        /// <summary>
        /// Each field is looked up in the manager under `_key`, and its current value is passed as
        /// the fallback.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            this._key = dataKey;
            
            this._category = GDEDataManager.GetString(_key, categoryKey, this._category);
            this._unlockLuaCondition = GDEDataManager.GetString(_key, unlockLuaConditionKey, this._unlockLuaCondition);
            this._spriteKeys = GDEDataManager.GetString(_key, spriteKeysKey, this._spriteKeys);
            this._localizedTitle = GDEDataManager.GetString(_key, localizedTitleKey, this._localizedTitle);
            this._localizedDescription = GDEDataManager.GetString(_key, localizedDescriptionKey, this._localizedDescription);
            
        }

        /// <summary>
        /// The new GUID key keeps the clone from sharing storage with this item, and the
        /// constructor registers that key.
        /// </summary>
        public GDETutorialData ShallowClone()
        {
            var randomKey = Guid.NewGuid().ToString();
            var clone = new GDETutorialData(randomKey);
            // Assigning through the setters persists each value under the clone's key, except
            // where the value equals the clone's fresh default, as with a null string, where the
            // equality check skips the write.
            clone.category = this.category;
            clone.unlockLuaCondition = this.unlockLuaCondition;
            clone.spriteKeys = this.spriteKeys;
            clone.localizedTitle = this.localizedTitle;
            clone.localizedDescription = this.localizedDescription;
            return clone;
        }

        /// <summary>
        /// Every field is an immutable string, so a deep copy needs nothing beyond the shallow one.
        /// </summary>
        public GDETutorialData DeepClone()
        {
            var clone = ShallowClone();
            return clone;
        }

        /// Resets all of the properties to the schema default values
		public void ResetAll()
		{
            // All five keys are reset in the manager first, then the whole item dictionary is
            // fetched once and reloaded.
            GDEDataManager.ResetToDefault(_key, categoryKey);
            GDEDataManager.ResetToDefault(_key, unlockLuaConditionKey);
            GDEDataManager.ResetToDefault(_key, spriteKeysKey);
            GDEDataManager.ResetToDefault(_key, localizedTitleKey);
            GDEDataManager.ResetToDefault(_key, localizedDescriptionKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
			// `LoadFromDict` sets every field from the reset dictionary and then applies any saved
			// values on top.
			this.LoadFromDict (_key, d);
        }

        /// <summary>
        /// Only this key is reset, and only `_category` is re-read; the other fields keep their
        /// in-memory values.
        /// </summary>
        public void Reset_category() {
            GDEDataManager.ResetToDefault(_key, categoryKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            // The value is written straight into the backing field, bypassing the setter, so no
            // further manager write follows.
            d.TryGetString(categoryKey, out _category);
        }
        public void Reset_unlockLuaCondition() {
            GDEDataManager.ResetToDefault(_key, unlockLuaConditionKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(unlockLuaConditionKey, out _unlockLuaCondition);
        }
        public void Reset_spriteKeys() {
            GDEDataManager.ResetToDefault(_key, spriteKeysKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(spriteKeysKey, out _spriteKeys);
        }
        public void Reset_localizedTitle() {
            GDEDataManager.ResetToDefault(_key, localizedTitleKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(localizedTitleKey, out _localizedTitle);
        }
        public void Reset_localizedDescription() {
            GDEDataManager.ResetToDefault(_key, localizedDescriptionKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(localizedDescriptionKey, out _localizedDescription);
        }
    }
}


namespace GameDataEditor
{
    /// <summary>
    /// The same record pattern as the tutorial data, holding one integer count.
    /// </summary>
    public class GDEUserInfo_DeletableData : IGDEData
    {
        /// <summary>
        /// The key is registered under this class's schema name, so items of each schema are
        /// tracked apart.
        /// </summary>
        public GDEUserInfo_DeletableData(string key) : base(key) {
            GDEDataManager.RegisterItem(this.SchemaName<GDEUserInfo_DeletableData>(), key);
        }

        private static string endingCountKey = "endingCount";
        private int _endingCount;
        public int endingCount {
            get {
                return _endingCount;
            }
            set {
                // Only a real change triggers `SetInt`; for example, setting 3 when the count is
                // already 3 writes nothing.
                if (_endingCount != value) {
                    _endingCount = value;
                    GDEDataManager.SetInt(_key, endingCountKey, _endingCount);
                }
            }
        }
        /// <summary>
        /// The output holds the schema tag and the `endingCount` entry.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "UserInfo_Deletable");
            dict.Merge(true, endingCount.ToGDEDict(endingCountKey));
            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)
        {
    
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            this._key = dataKey;
            // A null dictionary leaves `_endingCount` as the fallback for the saved lookup.
            if (dict == null) {
                LoadFromSavedData(dataKey);
            } else {
                // The dictionary value is only a starting point, because the saved lookup below
                // takes precedence.
                dict.TryGetInt(endingCountKey, out _endingCount);
                LoadFromSavedData(dataKey);
            }
        }

        public override void LoadFromSavedData(string dataKey)
        {
            this._key = dataKey;
            
            // The current count serves as the default when the manager has no saved value for this
            // key.
            this._endingCount = GDEDataManager.GetInt(_key, endingCountKey, this._endingCount);
            
        }

        /// <summary>
        /// A count of 0 matches the clone's initial value, so the setter then writes nothing and
        /// the clone has no saved entry for it.
        /// </summary>
        public GDEUserInfo_DeletableData ShallowClone()
        {
            var randomKey = Guid.NewGuid().ToString();
            var clone = new GDEUserInfo_DeletableData(randomKey);
            clone.endingCount = this.endingCount;
            return clone;
        }

        /// <summary>
        /// An integer copies by value, so the shallow copy is already complete.
        /// </summary>
        public GDEUserInfo_DeletableData DeepClone()
        {
            var clone = ShallowClone();
            return clone;
        }

        /// Resets all of the properties to the schema default values
		public void ResetAll()
		{
            // The item dictionary is fetched after the reset so the reload sees the default.
            GDEDataManager.ResetToDefault(_key, endingCountKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
			this.LoadFromDict (_key, d);
        }

        /// <summary>
        /// Unlike `ResetAll`, only the dictionary value is read here, without a further saved-data
        /// lookup.
        /// </summary>
        public void Reset_endingCount() {
            GDEDataManager.ResetToDefault(_key, endingCountKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetInt(endingCountKey, out _endingCount);
        }
    }
}
