/*
 * Stores one scripted sequence trigger as two strings, luaCondition and sequence. The constructor
 * registers the key. LoadFromDict reads both strings from a default dictionary, then lets
 * LoadFromSavedData overlay stored values, and each setter forwards real changes through
 * SetString. Both fields are kept and returned as plain text; nothing here parses or runs them.
 * SaveToDict, the per-field resets and ResetAll complete the round trip to and from
 * GDEDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDataEditor
{
    public class GDESequenceTriggerData : IGDEData
    {
        private static string luaConditionKey = "luaCondition";
        private static string sequenceKey = "sequence";
        private string _luaCondition;
        private string _sequence;

        public GDESequenceTriggerData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        
        public string luaCondition
        {
            get
            {
                return _luaCondition;
            }
            set
            {
                // Text comparison: setting luaCondition to the text it already holds, even from
                // another string instance, makes no SetString call.
                if (_luaCondition != value)
                {
                    _luaCondition = value;
                    GDEDataManager.SetString(_key, luaConditionKey, _luaCondition);
                }
            }
        }
        public string sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    GDEDataManager.SetString(_key, sequenceKey, _sequence);
                }
            }
        }

        public override Dictionary<string, object> SaveToDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", GDESchemaKeys.SequenceTrigger);

            dict.Merge(true,luaCondition.ToGDEDict(luaConditionKey));
            dict.Merge(true,sequence.ToGDEDict(sequenceKey));

 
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
            
            
            // Both strings are read first. LoadFromSavedData then passes them to GetString as
            // third arguments and keeps what it returns.
            dict.TryGetString(luaConditionKey,out _luaCondition);
            dict.TryGetString(sequenceKey,out _sequence);

            
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _luaCondition = GDEDataManager.GetString(_key, luaConditionKey, _luaCondition);
            _sequence = GDEDataManager.GetString(_key, sequenceKey, _sequence);
        }

        public GDESequenceTriggerData ShallowClone()
        {
            //Rather than get the values saved in the dictionary, it is just as easy to copy 
            //the properties from the current item and generate unique ID
            string newKey = System.Guid.NewGuid().ToString();
            // The clone gets a fresh GUID key. Null source strings equal the clone's initial null
            // fields, so they are not written, while non-null text is stored under the new key.
            var cloned = new GDESequenceTriggerData(newKey);

            cloned.luaCondition = luaCondition;
            cloned.sequence = sequence;

            return cloned;
        }

        public GDESequenceTriggerData DeepClone()
        {
            //We don't have any collections or UnityEngine.Objects, so shallow works just fine
            var cloned = ShallowClone();

            return cloned;
        }

        public void Reset_luaCondition()
        {
            GDEDataManager.ResetToDefault(_key, luaConditionKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Goes straight to the backing field, so the default luaCondition is not pushed back
            // through SetString.
            defaultDict.TryGetString(luaConditionKey, out _luaCondition);
        }
        public void Reset_sequence()
        {
            GDEDataManager.ResetToDefault(_key, sequenceKey);
            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            // Resets and reloads only sequence; luaCondition is left alone.
            defaultDict.TryGetString(sequenceKey, out _sequence);
        }

        public void ResetAll()
        {

            // Both keys are reset before Get fetches the defaults. LoadFromDict then reloads both
            // fields and repeats the saved-data pass.
            GDEDataManager.ResetToDefault(_key, luaConditionKey);
            GDEDataManager.ResetToDefault(_key, sequenceKey);

            Dictionary<string, object> defaultDict;
            GDEDataManager.Get(_key, out defaultDict);
            LoadFromDict(_key, defaultDict);
        }
    }
}
