/*
 * Holds one piece of text in five languages (kr, en, de, fr and jp) as strings stored in
 * GDEDataManager under _key with schema "LocalizedText". Each setter reports only a changed value.
 * Loading reads a dictionary and then lets the manager's GetString results replace the fields.
 * Each Reset method returns one language to its default before reading it back from the record's
 * dictionary. ResetAll covers every language and reloads through LoadFromDict, and ShallowClone
 * makes a new GUID-keyed record holding the same five strings.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDELocalizedTextData : IGDEData
	{
        /// <summary>
        /// These key names are used both to store and to read each language, so they must match the
        /// keys already saved for this schema.
        /// </summary>
        private static string krKey = "kr";
        private static string enKey = "en";
        private static string deKey = "de";
        private static string frKey = "fr";
        private static string jpKey = "jp";

		private string _kr;
		private string _en;
		private string _de;
		private string _fr;
		private string _jp;

		public GDELocalizedTextData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		public string kr
		{
			get { return _kr; }
			set
			{
				// Comparison is by string value, so assigning an equal string built elsewhere
				// still writes nothing.
				if(_kr != value)
				{
					_kr = value;
					GDEDataManager.SetString(_key, krKey, _kr);
				}
			}
		}
		
		public string en
		{
			get { return _en; }
			set
			{
				if(_en != value)
				{
					_en = value;
					GDEDataManager.SetString(_key, enKey, _en);
				}
			}
		}
		
		public string de
		{
			get { return _de; }
			set
			{
				if(_de != value)
				{
					_de = value;
					GDEDataManager.SetString(_key, deKey, _de);
				}
			}
		}
		
		public string fr
		{
			get { return _fr; }
			set
			{
				if(_fr != value)
				{
					_fr = value;
					GDEDataManager.SetString(_key, frKey, _fr);
				}
			}
		}
		
		public string jp
		{
			get { return _jp; }
			set
			{
				if(_jp != value)
				{
					_jp = value;
					GDEDataManager.SetString(_key, jpKey, _jp);
				}
			}
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("_gdeSchema", "LocalizedText");
			
			// Each language is merged in as its own entry after the schema tag, and the order here
			// has no effect on lookups by key.
			dict.Merge(true, kr.ToGDEDict(krKey));
			dict.Merge(true, en.ToGDEDict(enKey));
			dict.Merge(true, de.ToGDEDict(deKey));
			dict.Merge(true, fr.ToGDEDict(frKey));
			dict.Merge(true, jp.ToGDEDict(jpKey));

			return dict;
		}

        public override void UpdateCustomItems(bool rebuildKeyList)
        { }

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// All five reads must come before LoadFromSavedData, since it passes each field's
				// current value to GetString.
				dict.TryGetString(krKey, out _kr);
				dict.TryGetString(enKey, out _en);
				dict.TryGetString(deKey, out _de);
				dict.TryGetString(frKey, out _fr);
				dict.TryGetString(jpKey, out _jp);
				
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			_kr = GDEDataManager.GetString(_key, krKey, _kr);
			_en = GDEDataManager.GetString(_key, enKey, _en);
			_de = GDEDataManager.GetString(_key, deKey, _de);
			_fr = GDEDataManager.GetString(_key, frKey, _fr);
			_jp = GDEDataManager.GetString(_key, jpKey, _jp);
		}

		public GDELocalizedTextData ShallowClone()
		{
			string key = System.Guid.NewGuid().ToString();
			GDELocalizedTextData newData = new GDELocalizedTextData(key);
			// Each assignment goes through the setter, so cloning a record with all five languages
			// set causes five SetString calls under the new key.
			newData.kr = this.kr;
			newData.en = this.en;
			newData.de = this.de;
			newData.fr = this.fr;
			newData.jp = this.jp;

			return newData;
		}

		public GDELocalizedTextData DeepClone()
		{
			GDELocalizedTextData deepClone = ShallowClone();

			return deepClone;
		}
        
        public void Reset_kr()
        {
            GDEDataManager.ResetToDefault(_key, krKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			// Only the kr field is refreshed, and the other four languages keep their cached
			// values.
			_dict.TryGetString(krKey, out _kr);
        }
        
        public void Reset_en()
        {
            GDEDataManager.ResetToDefault(_key, enKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(enKey, out _en);
        }
        
        public void Reset_de()
        {
            GDEDataManager.ResetToDefault(_key, deKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(deKey, out _de);
        }
        
        public void Reset_fr()
        {
            GDEDataManager.ResetToDefault(_key, frKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(frKey, out _fr);
        }
        
        public void Reset_jp()
        {
            GDEDataManager.ResetToDefault(_key, jpKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(jpKey, out _jp);
        }
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, krKey);
            GDEDataManager.ResetToDefault(_key, enKey);
            GDEDataManager.ResetToDefault(_key, deKey);
            GDEDataManager.ResetToDefault(_key, frKey);
            GDEDataManager.ResetToDefault(_key, jpKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			
			// All five defaults are already applied above, so this one reload covers every
			// language.
			LoadFromDict(_key, _dict); 
        }

	}
}
