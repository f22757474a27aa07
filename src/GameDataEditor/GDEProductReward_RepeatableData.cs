/*
 * Holds one repeatable product's reward amount, rewardVirtualMoney, as a record in the GDE data
 * store. Construction registers the item key under its schema. LoadFromDict fills the field from a
 * default dictionary, then LoadFromSavedData lets GDEDataManager's stored value replace it. The
 * setter sends each real change back through GDEDataManager, SaveToDict emits the schema tag plus
 * the field, and the reset methods restore the default entry and re-read it. Every method works
 * through _key, which both load methods overwrite with the key they are given.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    public class GDEProductReward_RepeatableData : IGDEData
    {
        /// <summary>
        /// Field key shared by every instance; SaveToDict, LoadFromDict, the setter and the reset
        /// calls all use this same string, so a value is read and written under one name.
        /// </summary>
        private static string rewardVirtualMoneyKey = "rewardVirtualMoney";
        private int _rewardVirtualMoney;

        public GDEProductReward_RepeatableData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        
        public int rewardVirtualMoney
        {
            get
            {
                return _rewardVirtualMoney;
            }
            set
            {
                // Skips the store call when the value is unchanged, so assigning 5 to a field
                // already at 5 writes nothing.
                if (_rewardVirtualMoney != value)
                {
                    _rewardVirtualMoney = value;
                    GDEDataManager.SetInt(_key, rewardVirtualMoneyKey, _rewardVirtualMoney);
                }
            }
        }

        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", GDESchemaKeys.ProductReward_Repeatable);

            dict.Merge(true,rewardVirtualMoney.ToGDEDict(rewardVirtualMoneyKey));

 
            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)  {}
        
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;

            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
            
            
            // The dictionary value is read first and then handed to GetInt as its third argument
            // in LoadFromSavedData, whose result replaces the field.
            dict.TryGetInt(rewardVirtualMoneyKey,out _rewardVirtualMoney);

            
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _rewardVirtualMoney = GDEDataManager.GetInt(_key, rewardVirtualMoneyKey, _rewardVirtualMoney);
        }

        public GDEProductReward_RepeatableData ShallowClone()
        {
            //Rather than get the values saved in the dictionary, it is just as easy to copy 
            //the properties from the current item and generate unique ID
            string newKey = System.Guid.NewGuid().ToString();
            var cloned = new GDEProductReward_RepeatableData(newKey);

            cloned.rewardVirtualMoney = rewardVirtualMoney;

            return cloned;
        }

        public GDEProductReward_RepeatableData DeepClone()
        {
            //We don't have any collections or UnityEngine.Objects, so shallow works just fine
            var cloned = ShallowClone();

            return cloned;
        }

        public void Reset_rewardVirtualMoney()
        {
            GDEDataManager.ResetToDefault(_key, rewardVirtualMoneyKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Assigned directly rather than through the setter, so the default just read is not
            // sent back to the store.
            defaultDict.TryGetInt(rewardVirtualMoneyKey, out _rewardVirtualMoney);
        }

        public void ResetAll()
        {

            GDEDataManager.ResetToDefault(_key, rewardVirtualMoneyKey);

            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            LoadFromDict(_key, defaultDict);
        }
    }
}
