/*
 * Stores the price of one consumable virtual-money product as a GDE record keyed by a string id.
 * The constructor registers the key under the schema name. Loading reads defaults from a
 * dictionary and then overlays values from GDEDataManager. The price setter pushes every real
 * change back to GDEDataManager. SaveToDict serializes the schema tag and price, and Reset_price
 * and ResetAll drop back to the default entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    public class GDEProductVM_ConsumableData : IGDEData
    {
        private static string priceKey = "price";
        private int _price;

        /// <summary>
        /// Registration runs on every construction, including clones, which register their fresh
        /// GUID key.
        /// </summary>
        public GDEProductVM_ConsumableData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        
        public int price
        {
            get
            {
                return _price;
            }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    GDEDataManager.SetInt(_key, priceKey, _price);
                }
            }
        }

        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", GDESchemaKeys.ProductVM_Consumable);

            dict.Merge(true,price.ToGDEDict(priceKey));

 
            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)  {}
        
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;

            // With no dictionary, price keeps its current value and only the saved-data lookup can
            // change it.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
            
            
            dict.TryGetInt(priceKey,out _price);

            
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _price = GDEDataManager.GetInt(_key, priceKey, _price);
        }

        public GDEProductVM_ConsumableData ShallowClone()
        {
            //Rather than get the values saved in the dictionary, it is just as easy to copy 
            //the properties from the current item and generate unique ID
            string newKey = System.Guid.NewGuid().ToString();
            // A new instance starts with price 0, and the setter skips equal values. So cloning an
            // item priced 0 writes nothing for the clone, while a price of 300 is written under
            // the new key.
            var cloned = new GDEProductVM_ConsumableData(newKey);

            cloned.price = price;

            return cloned;
        }

        public GDEProductVM_ConsumableData DeepClone()
        {
            //We don't have any collections or UnityEngine.Objects, so shallow works just fine
            var cloned = ShallowClone();

            return cloned;
        }

        public void Reset_price()
        {
            GDEDataManager.ResetToDefault(_key, priceKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            defaultDict.TryGetInt(priceKey, out _price);
        }

        public void ResetAll()
        {

            GDEDataManager.ResetToDefault(_key, priceKey);

            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            LoadFromDict(_key, defaultDict);
        }
    }
}
