/*
 * Keeps one relation entry: a verified flag, an integer list position and a string key for a
 * localized description list. The constructor registers the key. LoadFromDict reads defaults with
 * TryGetBool, TryGetInt and TryGetString, then LoadFromSavedData overlays stored values. The
 * setters forward changes through SetBool, SetInt and SetString, and the reset methods restore
 * defaults and re-read them. Every store call addresses GDEDataManager through _key, so that one
 * key ties the object to its stored values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    public class GDERelationInfoData : IGDEData
    {
        /// <summary>
        /// Each static key string names one field in dictionaries and store calls;
        /// descriptionLocalListKeyKey is the key of the descriptionLocalListKey field, hence the
        /// doubled suffix.
        /// </summary>
        private static string isVerifiedKey = "isVerified";
        private static string listIndexKey = "listIndex";
        private static string descriptionLocalListKeyKey = "descriptionLocalListKey";
        private bool _isVerified;
        private int _listIndex;
        private string _descriptionLocalListKey;

        public GDERelationInfoData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        
        public bool isVerified
        {
            get
            {
                return _isVerified;
            }
            set
            {
                // The bool setter writes only on an actual flip, so setting isVerified to true
                // twice produces one SetBool call.
                if (_isVerified != value)
                {
                    _isVerified = value;
                    GDEDataManager.SetBool(_key, isVerifiedKey, _isVerified);
                }
            }
        }
        public int listIndex
        {
            get
            {
                return _listIndex;
            }
            set
            {
                // No range check: any int, including a negative one, is stored as given.
                if (_listIndex != value)
                {
                    _listIndex = value;
                    GDEDataManager.SetInt(_key, listIndexKey, _listIndex);
                }
            }
        }
        public string descriptionLocalListKey
        {
            get
            {
                return _descriptionLocalListKey;
            }
            set
            {
                if (_descriptionLocalListKey != value)
                {
                    _descriptionLocalListKey = value;
                    GDEDataManager.SetString(_key, descriptionLocalListKeyKey, _descriptionLocalListKey);
                }
            }
        }

        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", GDESchemaKeys.RelationInfo);

            // Entries are merged in field order after the _gdeSchema tag, each under its own key.
            dict.Merge(true,isVerified.ToGDEDict(isVerifiedKey));
            dict.Merge(true,listIndex.ToGDEDict(listIndexKey));
            dict.Merge(true,descriptionLocalListKey.ToGDEDict(descriptionLocalListKeyKey));

 
            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)  {}
        
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;

            // A null dictionary leaves all three fields as they are before the saved-data pass.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
            
            
            dict.TryGetBool(isVerifiedKey,out _isVerified);
            dict.TryGetInt(listIndexKey,out _listIndex);
            dict.TryGetString(descriptionLocalListKeyKey,out _descriptionLocalListKey);

            
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            // Bool, int and string fields each use the matching getter, with the current value
            // passed as the third argument and the result written back to the field.
            _isVerified = GDEDataManager.GetBool(_key, isVerifiedKey, _isVerified);
            _listIndex = GDEDataManager.GetInt(_key, listIndexKey, _listIndex);
            _descriptionLocalListKey = GDEDataManager.GetString(_key, descriptionLocalListKeyKey, _descriptionLocalListKey);
        }

        public GDERelationInfoData ShallowClone()
        {
            //Rather than get the values saved in the dictionary, it is just as easy to copy 
            //the properties from the current item and generate unique ID
            string newKey = System.Guid.NewGuid().ToString();
            // The new GUID key registers the clone separately. A source with isVerified false,
            // listIndex 0 and a null key string matches the clone's starting values, so none of
            // the three setters writes.
            var cloned = new GDERelationInfoData(newKey);

            cloned.isVerified = isVerified;
            cloned.listIndex = listIndex;
            cloned.descriptionLocalListKey = descriptionLocalListKey;

            return cloned;
        }

        public GDERelationInfoData DeepClone()
        {
            //We don't have any collections or UnityEngine.Objects, so shallow works just fine
            var cloned = ShallowClone();

            return cloned;
        }

        public void Reset_isVerified()
        {
            GDEDataManager.ResetToDefault(_key, isVerifiedKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Only isVerified is reloaded; listIndex and the description key stay as they were.
            defaultDict.TryGetBool(isVerifiedKey, out _isVerified);
        }
        public void Reset_listIndex()
        {
            GDEDataManager.ResetToDefault(_key, listIndexKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetInt(listIndexKey, out _listIndex);
        }
        public void Reset_descriptionLocalListKey()
        {
            GDEDataManager.ResetToDefault(_key, descriptionLocalListKeyKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetString(descriptionLocalListKeyKey, out _descriptionLocalListKey);
        }

        public void ResetAll()
        {

            // Keys are reset in reverse field order before the defaults are fetched. They are then
            // reloaded through LoadFromDict, which runs the saved-data pass again.
            GDEDataManager.ResetToDefault(_key, descriptionLocalListKeyKey);
            GDEDataManager.ResetToDefault(_key, listIndexKey);
            GDEDataManager.ResetToDefault(_key, isVerifiedKey);

            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            LoadFromDict(_key, defaultDict);
        }
    }
}
