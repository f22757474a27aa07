/*
 * A player record of two flags and three strings, stored under one item key in `GDEDataManager`.
 * Setters write each change through to the manager. Loading applies a dictionary and then saved
 * values on top, and saving emits a dictionary tagged with the schema name. Cloning copies fields
 * through the setters into a new GUID-keyed item. Resets restore manager defaults and then re-read
 * the affected fields.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    /// <summary>
    /// The bool fields use `SetBool`, `GetBool` and `TryGetBool`, and the string fields use the
    /// string variants, so a field's type decides which manager calls serve it.
    /// </summary>
    public class GDEUserInfo_NonDeletableData : IGDEData
    {
        /// <summary>
        /// Registration ties this key to the `UserInfo_NonDeletable` schema in the manager.
        /// </summary>
        public GDEUserInfo_NonDeletableData(string key) : base(key) {
            GDEDataManager.RegisterItem(this.SchemaName<GDEUserInfo_NonDeletableData>(), key);
        }

        private static string shouldPatchKey = "shouldPatch";
        private bool _shouldPatch;
        public bool shouldPatch {
            get {
                return _shouldPatch;
            }
            set {
                // A write happens only when the flag actually flips, for example from false to
                // true.
                if (_shouldPatch != value) {
                    _shouldPatch = value;
                    GDEDataManager.SetBool(_key, shouldPatchKey, _shouldPatch);
                }
            }
        }
        private static string didRateAppKey = "didRateApp";
        private bool _didRateApp;
        public bool didRateApp {
            get {
                return _didRateApp;
            }
            set {
                if (_didRateApp != value) {
                    _didRateApp = value;
                    GDEDataManager.SetBool(_key, didRateAppKey, _didRateApp);
                }
            }
        }
        private static string prevVersionKey = "prevVersion";
        private string _prevVersion;
        public string prevVersion {
            get {
                return _prevVersion;
            }
            set {
                if (_prevVersion != value) {
                    _prevVersion = value;
                    GDEDataManager.SetString(_key, prevVersionKey, _prevVersion);
                }
            }
        }
        private static string versionKey = "version";
        private string _version;
        public string version {
            get {
                return _version;
            }
            set {
                if (_version != value) {
                    _version = value;
                    GDEDataManager.SetString(_key, versionKey, _version);
                }
            }
        }
        /// <summary>
        /// This key begins with an upper-case letter, and stored values are matched by the exact
        /// string.
        /// </summary>
        private static string LanguageKey = "Language";
        private string _Language;
        public string Language {
            get {
                return _Language;
            }
            set {
                if (_Language != value) {
                    _Language = value;
                    GDEDataManager.SetString(_key, LanguageKey, _Language);
                }
            }
        }
        /// <summary>
        /// Each of the five fields adds one entry under its key, next to the `_gdeSchema` tag.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "UserInfo_NonDeletable");
            dict.Merge(true, shouldPatch.ToGDEDict(shouldPatchKey));
            dict.Merge(true, didRateApp.ToGDEDict(didRateAppKey));
            dict.Merge(true, prevVersion.ToGDEDict(prevVersionKey));
            dict.Merge(true, version.ToGDEDict(versionKey));
            dict.Merge(true, Language.ToGDEDict(LanguageKey));
            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)
        {
    
        }

        /// <summary>
        /// `_key` is set first because the saved-data lookup that follows reads by it.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            this._key = dataKey;
            if (dict == null) {
                LoadFromSavedData(dataKey);
            } else {
                // The bools and strings are taken from the dictionary as a base before saved data
                // overrides them.
                dict.TryGetBool(shouldPatchKey, out _shouldPatch);
                dict.TryGetBool(didRateAppKey, out _didRateApp);
                dict.TryGetString(prevVersionKey, out _prevVersion);
                dict.TryGetString(versionKey, out _version);
                dict.TryGetString(LanguageKey, out _Language);
                // Saved values win, and each dictionary value is used only where nothing is saved
                // under this key.
                LoadFromSavedData(dataKey);
            }
        }

        /// <summary>
        /// Each field's current value acts as the fallback, so fields with nothing saved keep what
        /// they held.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            this._key = dataKey;
            
            this._shouldPatch = GDEDataManager.GetBool(_key, shouldPatchKey, this._shouldPatch);
            this._didRateApp = GDEDataManager.GetBool(_key, didRateAppKey, this._didRateApp);
            this._prevVersion = GDEDataManager.GetString(_key, prevVersionKey, this._prevVersion);
            this._version = GDEDataManager.GetString(_key, versionKey, this._version);
            this._Language = GDEDataManager.GetString(_key, LanguageKey, this._Language);
            
        }

        /// <summary>
        /// The fresh GUID key gives the clone its own storage, and the constructor registers it.
        /// </summary>
        public GDEUserInfo_NonDeletableData ShallowClone()
        {
            var randomKey = Guid.NewGuid().ToString();
            var clone = new GDEUserInfo_NonDeletableData(randomKey);
            // Copying through the setters persists each field under the clone's key, except for
            // values equal to the clone's initial ones, such as false or null, which the equality
            // check leaves unwritten.
            clone.shouldPatch = this.shouldPatch;
            clone.didRateApp = this.didRateApp;
            clone.prevVersion = this.prevVersion;
            clone.version = this.version;
            clone.Language = this.Language;
            return clone;
        }

        /// <summary>
        /// The bools and immutable strings need no deeper copying than the shallow clone gives.
        /// </summary>
        public GDEUserInfo_NonDeletableData DeepClone()
        {
            var clone = ShallowClone();
            return clone;
        }

        /// Resets all of the properties to the schema default values
		public void ResetAll()
		{
            // The keys are reset in a different order from the field declarations, and the fields
            // are reloaded only after all five resets.
            GDEDataManager.ResetToDefault(_key, prevVersionKey);
            GDEDataManager.ResetToDefault(_key, versionKey);
            GDEDataManager.ResetToDefault(_key, shouldPatchKey);
            GDEDataManager.ResetToDefault(_key, LanguageKey);
            GDEDataManager.ResetToDefault(_key, didRateAppKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
			this.LoadFromDict (_key, d);
        }

        /// <summary>
        /// Only `shouldPatch` is reset and re-read; the other four fields keep their in-memory
        /// values.
        /// </summary>
        public void Reset_shouldPatch() {
            GDEDataManager.ResetToDefault(_key, shouldPatchKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            // Writing the backing field directly skips the setter, so there is no second write to
            // the manager.
            d.TryGetBool(shouldPatchKey, out _shouldPatch);
        }
        public void Reset_didRateApp() {
            GDEDataManager.ResetToDefault(_key, didRateAppKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetBool(didRateAppKey, out _didRateApp);
        }
        public void Reset_prevVersion() {
            GDEDataManager.ResetToDefault(_key, prevVersionKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(prevVersionKey, out _prevVersion);
        }
        public void Reset_version() {
            GDEDataManager.ResetToDefault(_key, versionKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(versionKey, out _version);
        }
        public void Reset_Language() {
            GDEDataManager.ResetToDefault(_key, LanguageKey);
            Dictionary<string, object> d;
			GDEDataManager.Get (_key, out d);
            d.TryGetString(LanguageKey, out _Language);
        }
    }
}
