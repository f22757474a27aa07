/*
 * Describes one quest journal entry: two integers, stoneNum and orderNum, plus title, questName,
 * spriteKey and localized title and description strings. All seven fields share one pattern. The
 * constructor registers the item, and LoadFromDict fills the fields from a default dictionary
 * before LoadFromSavedData overlays stored values. Each setter forwards real changes to
 * GDEDataManager, and per-field resets or ResetAll return the fields to defaults. The field key
 * strings tie SaveToDict, loading, setters and resets together, so renaming one means changing
 * every use of it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    public class GDEQuestJournalItemInfoData : IGDEData
    {
        /// <summary>
        /// Keys are used verbatim in dictionaries and GDEDataManager calls; after changing a string
        /// here, lookups under the new name no longer match data saved under the old one.
        /// </summary>
        private static string stoneNumKey = "stoneNum";
        private static string orderNumKey = "orderNum";
        private static string titleKey = "title";
        private static string questNameKey = "questName";
        /// <summary>
        /// This string is the key for the field named spriteKey, hence the doubled suffix.
        /// </summary>
        private static string spriteKeyKey = "spriteKey";
        private static string localizedTitleKey = "localizedTitle";
        private static string localizedDescriptionKey = "localizedDescription";
        private int _stoneNum;
        private int _orderNum;
        private string _title;
        private string _questName;
        private string _spriteKey;
        private string _localizedTitle;
        private string _localizedDescription;

        public GDEQuestJournalItemInfoData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        
        public int stoneNum
        {
            get
            {
                return _stoneNum;
            }
            set
            {
                // Assigning the value already held, for example stoneNum 3 to an entry at 3,
                // returns without calling the store.
                if (_stoneNum != value)
                {
                    _stoneNum = value;
                    GDEDataManager.SetInt(_key, stoneNumKey, _stoneNum);
                }
            }
        }
        /// <summary>
        /// No range check: any int, negatives included, is kept and stored as given.
        /// </summary>
        public int orderNum
        {
            get
            {
                return _orderNum;
            }
            set
            {
                if (_orderNum != value)
                {
                    _orderNum = value;
                    GDEDataManager.SetInt(_key, orderNumKey, _orderNum);
                }
            }
        }
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    GDEDataManager.SetString(_key, titleKey, _title);
                }
            }
        }
        public string questName
        {
            get
            {
                return _questName;
            }
            set
            {
                if (_questName != value)
                {
                    _questName = value;
                    GDEDataManager.SetString(_key, questNameKey, _questName);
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
        public string localizedTitle
        {
            get
            {
                return _localizedTitle;
            }
            set
            {
                if (_localizedTitle != value)
                {
                    _localizedTitle = value;
                    GDEDataManager.SetString(_key, localizedTitleKey, _localizedTitle);
                }
            }
        }
        public string localizedDescription
        {
            get
            {
                return _localizedDescription;
            }
            set
            {
                if (_localizedDescription != value)
                {
                    _localizedDescription = value;
                    GDEDataManager.SetString(_key, localizedDescriptionKey, _localizedDescription);
                }
            }
        }

        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The schema tag is a literal string here; GDESchemaKeys has no QuestJournalItemInfo
            // field to use instead.
            dict.Add("_gdeSchema", "QuestJournalItemInfo");

            // Each field becomes its own entry under its key, merged into the one dictionary
            // alongside the schema tag.
            dict.Merge(true,stoneNum.ToGDEDict(stoneNumKey));
            dict.Merge(true,orderNum.ToGDEDict(orderNumKey));
            dict.Merge(true,title.ToGDEDict(titleKey));
            dict.Merge(true,questName.ToGDEDict(questNameKey));
            dict.Merge(true,spriteKey.ToGDEDict(spriteKeyKey));
            dict.Merge(true,localizedTitle.ToGDEDict(localizedTitleKey));
            dict.Merge(true,localizedDescription.ToGDEDict(localizedDescriptionKey));

 
            return dict;
        }

        /// <summary>
        /// Does nothing; the rebuildKeyList argument is ignored.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)  {}
        
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;

            // A null dictionary skips all seven reads, so the fields keep what they held before
            // and only the saved-data pass can change them.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
            
            
            dict.TryGetInt(stoneNumKey,out _stoneNum);
            dict.TryGetInt(orderNumKey,out _orderNum);
            dict.TryGetString(titleKey,out _title);
            dict.TryGetString(questNameKey,out _questName);
            dict.TryGetString(spriteKeyKey,out _spriteKey);
            dict.TryGetString(localizedTitleKey,out _localizedTitle);
            dict.TryGetString(localizedDescriptionKey,out _localizedDescription);

            
            // Runs after the dictionary reads so that stored values overlay the defaults rather
            // than the other way round.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            // Each current field value is handed to GetInt or GetString as the third argument, and
            // the returned value replaces the field.
            _stoneNum = GDEDataManager.GetInt(_key, stoneNumKey, _stoneNum);
            _orderNum = GDEDataManager.GetInt(_key, orderNumKey, _orderNum);
            _title = GDEDataManager.GetString(_key, titleKey, _title);
            _questName = GDEDataManager.GetString(_key, questNameKey, _questName);
            _spriteKey = GDEDataManager.GetString(_key, spriteKeyKey, _spriteKey);
            _localizedTitle = GDEDataManager.GetString(_key, localizedTitleKey, _localizedTitle);
            _localizedDescription = GDEDataManager.GetString(_key, localizedDescriptionKey, _localizedDescription);
        }

        public GDEQuestJournalItemInfoData ShallowClone()
        {
            //Rather than get the values saved in the dictionary, it is just as easy to copy 
            //the properties from the current item and generate unique ID
            string newKey = System.Guid.NewGuid().ToString();
            // The clone is registered under a new GUID key, then each setter copies one field.
            // Fields still at 0 or null in the source equal the clone's starting values, so the
            // change check skips them and nothing is written for them.
            var cloned = new GDEQuestJournalItemInfoData(newKey);

            cloned.stoneNum = stoneNum;
            cloned.orderNum = orderNum;
            cloned.title = title;
            cloned.questName = questName;
            cloned.spriteKey = spriteKey;
            cloned.localizedTitle = localizedTitle;
            cloned.localizedDescription = localizedDescription;

            return cloned;
        }

        public GDEQuestJournalItemInfoData DeepClone()
        {
            //We don't have any collections or UnityEngine.Objects, so shallow works just fine
            var cloned = ShallowClone();

            return cloned;
        }

        public void Reset_stoneNum()
        {
            GDEDataManager.ResetToDefault(_key, stoneNumKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Assigned straight to the backing field, bypassing the setter, so the default is not
            // written back through SetInt.
            defaultDict.TryGetInt(stoneNumKey, out _stoneNum);
        }
        public void Reset_orderNum()
        {
            GDEDataManager.ResetToDefault(_key, orderNumKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetInt(orderNumKey, out _orderNum);
        }
        public void Reset_title()
        {
            GDEDataManager.ResetToDefault(_key, titleKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Only title changes; the other six fields and their stored values are untouched.
            defaultDict.TryGetString(titleKey, out _title);
        }
        public void Reset_questName()
        {
            GDEDataManager.ResetToDefault(_key, questNameKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetString(questNameKey, out _questName);
        }
        public void Reset_spriteKey()
        {
            GDEDataManager.ResetToDefault(_key, spriteKeyKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetString(spriteKeyKey, out _spriteKey);
        }
        public void Reset_localizedTitle()
        {
            GDEDataManager.ResetToDefault(_key, localizedTitleKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetString(localizedTitleKey, out _localizedTitle);
        }
        public void Reset_localizedDescription()
        {
            GDEDataManager.ResetToDefault(_key, localizedDescriptionKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetString(localizedDescriptionKey, out _localizedDescription);
        }

        public void ResetAll()
        {

            // All seven keys are reset, in an order unlike the field order, before the defaults
            // are fetched. A new field needs its own line here, or ResetAll leaves its stored
            // value in place.
            GDEDataManager.ResetToDefault(_key, titleKey);
            GDEDataManager.ResetToDefault(_key, questNameKey);
            GDEDataManager.ResetToDefault(_key, stoneNumKey);
            GDEDataManager.ResetToDefault(_key, spriteKeyKey);
            GDEDataManager.ResetToDefault(_key, localizedTitleKey);
            GDEDataManager.ResetToDefault(_key, localizedDescriptionKey);
            GDEDataManager.ResetToDefault(_key, orderNumKey);

            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // LoadFromDict also accepts a null defaultDict, in which case only the saved-data pass
            // runs.
            LoadFromDict(_key, defaultDict);
        }
    }
}
