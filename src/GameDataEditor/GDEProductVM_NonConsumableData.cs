/*
 * Stores a non-consumable product's price together with its productID string as a GDE record. Both
 * fields follow the same route. The constructor registers the key, and LoadFromDict reads the
 * defaults before LoadFromSavedData overlays stored values. Setters forward changes to
 * GDEDataManager with SetInt or SetString, and the reset methods restore defaults and re-read
 * them. SaveToDict writes the schema tag and then both fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    public class GDEProductVM_NonConsumableData : IGDEData
    {
        private static string priceKey = "price";
        private static string productIDKey = "productID";
        private int _price;
        private string _productID;

        public GDEProductVM_NonConsumableData(string key) : base(key)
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
        public string productID
        {
            get
            {
                return _productID;
            }
            set
            {
                // String != compares contents, so assigning a different string instance with the
                // same text does not trigger a SetString call.
                if (_productID != value)
                {
                    _productID = value;
                    GDEDataManager.SetString(_key, productIDKey, _productID);
                }
            }
        }

        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", GDESchemaKeys.ProductVM_NonConsumable);

            dict.Merge(true,price.ToGDEDict(priceKey));
            dict.Merge(true,productID.ToGDEDict(productIDKey));

 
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
            
            
            // Each field is looked up under its own key. Both reads finish before the saved-data
            // pass below, which receives whatever these left in the fields as its third arguments.
            dict.TryGetInt(priceKey,out _price);
            dict.TryGetString(productIDKey,out _productID);

            
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _price = GDEDataManager.GetInt(_key, priceKey, _price);
            _productID = GDEDataManager.GetString(_key, productIDKey, _productID);
        }

        public GDEProductVM_NonConsumableData ShallowClone()
        {
            //Rather than get the values saved in the dictionary, it is just as easy to copy 
            //the properties from the current item and generate unique ID
            string newKey = System.Guid.NewGuid().ToString();
            // The clone gets a fresh GUID key, so it is a separately registered item, and later
            // changes to either object go to different keys.
            var cloned = new GDEProductVM_NonConsumableData(newKey);

            cloned.price = price;
            cloned.productID = productID;

            return cloned;
        }

        public GDEProductVM_NonConsumableData DeepClone()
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

        public void Reset_productID()
        {
            GDEDataManager.ResetToDefault(_key, productIDKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Only productID is reset and reloaded here; price and its stored value are left as
            // they are.
            defaultDict.TryGetString(productIDKey, out _productID);
        }

        public void ResetAll()
        {

            // Both keys are reset before the defaults are fetched, and LoadFromDict then reloads
            // both fields. A field added to this class needs its own ResetToDefault line here.
            GDEDataManager.ResetToDefault(_key, productIDKey);
            GDEDataManager.ResetToDefault(_key, priceKey);

            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            LoadFromDict(_key, defaultDict);
        }
    }
}
