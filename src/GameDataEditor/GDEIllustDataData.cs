/*
 * Holds one gallery illustration record as two flags and nine strings, and mirrors every change
 * into GDEDataManager under the record's key plus a per-field key. Property setters write through
 * only when the value actually changes. The loading path reads a dictionary first and then
 * overlays saved values on top. Each reset method calls ResetToDefault and then copies the
 * refreshed values back into the backing fields. Cloning builds a second record under a fresh GUID
 * key and copies each field through the setters, so the clone's values are written under that new
 * key.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEIllustDataData : IGDEData
    {
        /// <summary>
        /// Backing fields hold the current values. Load and reset code assigns them directly
        /// instead of going through the setters, so reading data in never triggers a SetBool or
        /// SetString call.
        /// </summary>
        private bool _isUnlocked;
        private bool _isComingSoon;
        private string _illustID;
        private string _spriteKey;
        private string _thumbnailSpriteKey;
        private string _illustType;
        private string _IllustSoundPlaypoint;
        private string _acquisitionType;
        private string _acquisitionCondition;
        private string _nameKeyword;
        private string _captionKey;

        // Constructors...

        public GDEIllustDataData(string key) : base(key)
        {
            // Registers this key under the schema name from SchemaName(), so every constructed
            // record is registered, including the fresh-GUID records that ShallowClone creates.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

        // Public Properties...

        public bool isUnlocked
        {
            get
            {
                return _isUnlocked;
            }
            set
            {
                // The write happens only on a real change. Setting true when the field is already
                // true makes no SetBool call.
                if (_isUnlocked != value)
                {
                    _isUnlocked = value;
                    // The value is passed along under this record's _key and the field key
                    // "isUnlocked". Those same keys are read back by LoadFromSavedData.
                    GDEDataManager.SetBool(_key, isUnlockedKey, _isUnlocked);
                }
            }
        }

        public bool isComingSoon
        {
            get
            {
                return _isComingSoon;
            }
            set
            {
                if (_isComingSoon != value)
                {
                    _isComingSoon = value;
                    GDEDataManager.SetBool(_key, isComingSoonKey, _isComingSoon);
                }
            }
        }

        public string illustID
        {
            get
            {
                return _illustID;
            }
            set
            {
                // C# string != compares contents, so assigning an equal string makes no SetString
                // call. Null and the empty string count as different, so switching between them
                // does write.
                if (_illustID != value)
                {
                    _illustID = value;
                    GDEDataManager.SetString(_key, illustIDKey, _illustID);
                }
            }
        }

        public string spriteKey
        {
            get
            {
                return _spriteKey;
            }
            set
            {
                if (_spriteKey != value)
                {
                    _spriteKey = value;
                    GDEDataManager.SetString(_key, spriteKeyKey, _spriteKey);
                }
            }
        }

        public string thumbnailSpriteKey
        {
            get
            {
                return _thumbnailSpriteKey;
            }
            set
            {
                if (_thumbnailSpriteKey != value)
                {
                    _thumbnailSpriteKey = value;
                    GDEDataManager.SetString(_key, thumbnailSpriteKeyKey, _thumbnailSpriteKey);
                }
            }
        }

        public string illustType
        {
            get
            {
                return _illustType;
            }
            set
            {
                if (_illustType != value)
                {
                    _illustType = value;
                    GDEDataManager.SetString(_key, illustTypeKey, _illustType);
                }
            }
        }

        public string IllustSoundPlaypoint
        {
            get
            {
                return _IllustSoundPlaypoint;
            }
            set
            {
                if (_IllustSoundPlaypoint != value)
                {
                    _IllustSoundPlaypoint = value;
                    // The field and key keep the capitalised name IllustSoundPlaypoint. Any rename
                    // must keep the key string and every use of it in step, or saved values will
                    // be read from a different key.
                    GDEDataManager.SetString(_key, IllustSoundPlaypointKey, _IllustSoundPlaypoint);
                }
            }
        }

        public string acquisitionType
        {
            get
            {
                return _acquisitionType;
            }
            set
            {
                if (_acquisitionType != value)
                {
                    _acquisitionType = value;
                    GDEDataManager.SetString(_key, acquisitionTypeKey, _acquisitionType);
                }
            }
        }

        public string acquisitionCondition
        {
            get
            {
                return _acquisitionCondition;
            }
            set
            {
                if (_acquisitionCondition != value)
                {
                    _acquisitionCondition = value;
                    GDEDataManager.SetString(_key, acquisitionConditionKey, _acquisitionCondition);
                }
            }
        }

        public string nameKeyword
        {
            get
            {
                return _nameKeyword;
            }
            set
            {
                if (_nameKeyword != value)
                {
                    _nameKeyword = value;
                    GDEDataManager.SetString(_key, nameKeywordKey, _nameKeyword);
                }
            }
        }

        public string captionKey
        {
            get
            {
                return _captionKey;
            }
            set
            {
                if (_captionKey != value)
                {
                    _captionKey = value;
                    GDEDataManager.SetString(_key, captionKeyKey, _captionKey);
                }
            }
        }

        // Public methods...

        public override Dictionary<string, object> SaveToDict()
        {
            // Builds a fresh dictionary of this record's current values, read through the public
            // properties, so it reflects any changes made since loading.
            var dict = new Dictionary<string, object>();

            // The schema tag "IllustData" is written alongside the fields so the dictionary
            // carries the schema it belongs to.
            dict.Add("_gdeSchema", "IllustData");
            // Each field is turned into a dictionary under its own key with ToGDEDict and merged
            // in. The eleven fields use eleven distinct keys, so no merge overlaps another.
            dict.Merge(true, isUnlocked.ToGDEDict(isUnlockedKey));
            dict.Merge(true, isComingSoon.ToGDEDict(isComingSoonKey));
            dict.Merge(true, illustID.ToGDEDict(illustIDKey));
            dict.Merge(true, spriteKey.ToGDEDict(spriteKeyKey));
            dict.Merge(true, thumbnailSpriteKey.ToGDEDict(thumbnailSpriteKeyKey));
            dict.Merge(true, illustType.ToGDEDict(illustTypeKey));
            dict.Merge(true, IllustSoundPlaypoint.ToGDEDict(IllustSoundPlaypointKey));
            dict.Merge(true, acquisitionType.ToGDEDict(acquisitionTypeKey));
            dict.Merge(true, acquisitionCondition.ToGDEDict(acquisitionConditionKey));
            dict.Merge(true, nameKeyword.ToGDEDict(nameKeywordKey));
            dict.Merge(true, captionKey.ToGDEDict(captionKeyKey));
            return dict;
        }

        /// <summary>
        /// Has no body. The record holds only bool and string fields, so there is nothing here for
        /// it to rebuild.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        {

        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict = null)
        {
            // The key is set before the branch, so both paths load under the dataKey passed in.
            _key = dataKey;
            // With no dictionary, loading relies entirely on LoadFromSavedData and skips the
            // per-field dictionary reads.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // Fills the backing fields straight from the dictionary, bypassing the setters so
            // nothing is written back during loading.
            dict.TryGetBool(isUnlockedKey, out _isUnlocked);
            dict.TryGetBool(isComingSoonKey, out _isComingSoon);
            dict.TryGetString(illustIDKey, out _illustID);
            dict.TryGetString(spriteKeyKey, out _spriteKey);
            dict.TryGetString(thumbnailSpriteKeyKey, out _thumbnailSpriteKey);
            dict.TryGetString(illustTypeKey, out _illustType);
            dict.TryGetString(IllustSoundPlaypointKey, out _IllustSoundPlaypoint);
            dict.TryGetString(acquisitionTypeKey, out _acquisitionType);
            dict.TryGetString(acquisitionConditionKey, out _acquisitionCondition);
            dict.TryGetString(nameKeywordKey, out _nameKeyword);
            dict.TryGetString(captionKeyKey, out _captionKey);
            // Runs after the dictionary reads, so for each field the saved value is looked up with
            // the dictionary value already in the field and passed as the last argument.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey = null)
        {
            // This overwrites _key. Calling it with no argument sets _key to null, and every later
            // setter and reset call then uses that null key.
            _key = dataKey;
            // The current field value is passed as the last argument. When called from
            // LoadFromDict, that is the value just read from the dictionary.
            _isUnlocked = GDEDataManager.GetBool(_key, isUnlockedKey, _isUnlocked);
            _isComingSoon = GDEDataManager.GetBool(_key, isComingSoonKey, _isComingSoon);
            _illustID = GDEDataManager.GetString(_key, illustIDKey, _illustID);
            _spriteKey = GDEDataManager.GetString(_key, spriteKeyKey, _spriteKey);
            _thumbnailSpriteKey = GDEDataManager.GetString(_key, thumbnailSpriteKeyKey, _thumbnailSpriteKey);
            _illustType = GDEDataManager.GetString(_key, illustTypeKey, _illustType);
            _IllustSoundPlaypoint = GDEDataManager.GetString(_key, IllustSoundPlaypointKey, _IllustSoundPlaypoint);
            _acquisitionType = GDEDataManager.GetString(_key, acquisitionTypeKey, _acquisitionType);
            _acquisitionCondition = GDEDataManager.GetString(_key, acquisitionConditionKey, _acquisitionCondition);
            _nameKeyword = GDEDataManager.GetString(_key, nameKeywordKey, _nameKeyword);
            _captionKey = GDEDataManager.GetString(_key, captionKeyKey, _captionKey);
        }

        // Clone Methods...

        public GDEIllustDataData ShallowClone()
        {
            // The clone gets a new GUID string as its key and registers itself in the constructor,
            // so it never shares storage with this record.
            var clone = new GDEIllustDataData(Guid.NewGuid().ToString());

            // These assignments go through the clone's setters. The clone starts with false flags
            // and null strings, so only values that differ from those are written. For example,
            // isUnlocked true is written under the new key, but false is not.
            clone.isUnlocked = isUnlocked;
            clone.isComingSoon = isComingSoon;
            clone.illustID = illustID;
            clone.spriteKey = spriteKey;
            clone.thumbnailSpriteKey = thumbnailSpriteKey;
            clone.illustType = illustType;
            clone.IllustSoundPlaypoint = IllustSoundPlaypoint;
            clone.acquisitionType = acquisitionType;
            clone.acquisitionCondition = acquisitionCondition;
            clone.nameKeyword = nameKeyword;
            clone.captionKey = captionKey;

            return clone;
        }

        public GDEIllustDataData DeepClone()
        {
            // Returns the shallow copy unchanged. Every field is a bool or an immutable .NET
            // string, so there are no nested objects to copy separately.
            GDEIllustDataData clone = ShallowClone();
            return clone;
        }

        // Public Reset methods

        public void Reset_isUnlocked()
        {
            // The stored value is reset first, and the record's dictionary is fetched only
            // afterwards, so the backing field picks up the default rather than the old value.
            GDEDataManager.ResetToDefault(_key, isUnlockedKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // Only this one field is refreshed, and it is assigned directly to avoid a setter call
            // that would write the default straight back.
            dict.TryGetBool(isUnlockedKey, out _isUnlocked);
        }

        public void Reset_isComingSoon()
        {
            GDEDataManager.ResetToDefault(_key, isComingSoonKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(isComingSoonKey, out _isComingSoon);
        }

        public void Reset_illustID()
        {
            GDEDataManager.ResetToDefault(_key, illustIDKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(illustIDKey, out _illustID);
        }

        public void Reset_spriteKey()
        {
            GDEDataManager.ResetToDefault(_key, spriteKeyKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(spriteKeyKey, out _spriteKey);
        }

        public void Reset_thumbnailSpriteKey()
        {
            GDEDataManager.ResetToDefault(_key, thumbnailSpriteKeyKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(thumbnailSpriteKeyKey, out _thumbnailSpriteKey);
        }

        public void Reset_illustType()
        {
            GDEDataManager.ResetToDefault(_key, illustTypeKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(illustTypeKey, out _illustType);
        }

        public void Reset_IllustSoundPlaypoint()
        {
            GDEDataManager.ResetToDefault(_key, IllustSoundPlaypointKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(IllustSoundPlaypointKey, out _IllustSoundPlaypoint);
        }

        public void Reset_acquisitionType()
        {
            GDEDataManager.ResetToDefault(_key, acquisitionTypeKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(acquisitionTypeKey, out _acquisitionType);
        }

        public void Reset_acquisitionCondition()
        {
            GDEDataManager.ResetToDefault(_key, acquisitionConditionKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(acquisitionConditionKey, out _acquisitionCondition);
        }

        public void Reset_nameKeyword()
        {
            GDEDataManager.ResetToDefault(_key, nameKeywordKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nameKeywordKey, out _nameKeyword);
        }

        public void Reset_captionKey()
        {
            GDEDataManager.ResetToDefault(_key, captionKeyKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(captionKeyKey, out _captionKey);
        }

        public void ResetAll()
        {
            // Resets every field key. The order here differs from the declaration order, but each
            // call touches only its own key, so the order has no effect.
            GDEDataManager.ResetToDefault(_key, illustIDKey);
            GDEDataManager.ResetToDefault(_key, spriteKeyKey);
            GDEDataManager.ResetToDefault(_key, thumbnailSpriteKeyKey);
            GDEDataManager.ResetToDefault(_key, illustTypeKey);
            GDEDataManager.ResetToDefault(_key, IllustSoundPlaypointKey);
            GDEDataManager.ResetToDefault(_key, isUnlockedKey);
            GDEDataManager.ResetToDefault(_key, isComingSoonKey);
            GDEDataManager.ResetToDefault(_key, acquisitionTypeKey);
            GDEDataManager.ResetToDefault(_key, acquisitionConditionKey);
            GDEDataManager.ResetToDefault(_key, nameKeywordKey);
            GDEDataManager.ResetToDefault(_key, captionKeyKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // Reloading through LoadFromDict reads the dictionary and then LoadFromSavedData, so
            // all eleven backing fields are refreshed in one pass. If Get yields no dictionary,
            // LoadFromDict takes its null branch and loads only from saved data.
            LoadFromDict(_key, dict);
        }

        // Selector Vars...

        private static string isUnlockedKey = "isUnlocked";
        /// <summary>
        /// These key strings equal the field names and are used by SaveToDict, LoadFromDict, the
        /// setters and the resets alike. Changing one changes where that field is stored and looked
        /// up everywhere.
        /// </summary>
        private static string isComingSoonKey = "isComingSoon";
        private static string illustIDKey = "illustID";
        private static string spriteKeyKey = "spriteKey";
        private static string thumbnailSpriteKeyKey = "thumbnailSpriteKey";
        private static string illustTypeKey = "illustType";
        private static string IllustSoundPlaypointKey = "IllustSoundPlaypoint";
        private static string acquisitionTypeKey = "acquisitionType";
        private static string acquisitionConditionKey = "acquisitionCondition";
        private static string nameKeywordKey = "nameKeyword";
        private static string captionKeyKey = "captionKey";
    }
}
