/*
 * Holds one text entry as five lists of strings, one per language (kr, en, de, fr, jp), under _key
 * with schema "LocalizedTextList". Unlike the single-string record, the lists are public fields
 * with no change tracking, so callers edit a list and then call the matching Set_ method to send
 * it to GDEDataManager. Loading, saving and resetting follow the same dictionary-then-manager path
 * as the other records. ShallowClone copies every list before pushing it under a new GUID key.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDELocalizedTextListData : IGDEData
	{
        private static string krKey = "kr";
        private static string enKey = "en";
        private static string deKey = "de";
        private static string frKey = "fr";
        private static string jpKey = "jp";

		/// <summary>
		/// These fields are public and writable, so adding to or replacing a list changes only this
		/// object until the matching Set_ method is called.
		/// </summary>
		public List<string> kr;
		public List<string> en;
		public List<string> de;
		public List<string> fr;
		public List<string> jp;


		public GDELocalizedTextListData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		/// <summary>
		/// Sends the whole current kr list to the manager; call it after any change to kr,
		/// including edits made in place.
		/// </summary>
		public void Set_kr()
		{
			GDEDataManager.SetStringList(_key, krKey, kr);
		}
		
		public void Set_en()
		{
			GDEDataManager.SetStringList(_key, enKey, en);
		}
		
		public void Set_de()
		{
			GDEDataManager.SetStringList(_key, deKey, de);
		}
		
		public void Set_fr()
		{
			GDEDataManager.SetStringList(_key, frKey, fr);
		}
		
		public void Set_jp()
		{
			GDEDataManager.SetStringList(_key, jpKey, jp);
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("_gdeSchema", "LocalizedTextList");
			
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
				// Each list from dict becomes the third argument to GetStringList in
				// LoadFromSavedData, which returns the list the field finally holds.
				dict.TryGetStringList(krKey, out kr);			
				dict.TryGetStringList(enKey, out en);			
				dict.TryGetStringList(deKey, out de);			
				dict.TryGetStringList(frKey, out fr);			
				dict.TryGetStringList(jpKey, out jp);
				
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			kr = GDEDataManager.GetStringList(_key, krKey, kr);
			en = GDEDataManager.GetStringList(_key, enKey, en);
			de = GDEDataManager.GetStringList(_key, deKey, de);
			fr = GDEDataManager.GetStringList(_key, frKey, fr);
			jp = GDEDataManager.GetStringList(_key, jpKey, jp);
		}

		public GDELocalizedTextListData ShallowClone()
		{
			string key = System.Guid.NewGuid().ToString();
			GDELocalizedTextListData newData = new GDELocalizedTextListData(key);
			// Copying the list keeps the clone from sharing it with the source, so later edits to
			// one do not show in the other. Because new List<string>(null) throws
			// ArgumentNullException, each source list must be non-null.
			newData.kr = new List<string>(this.kr);
            // The copy is assigned to a field rather than through a setter, so this call is what
            // stores it under the new key.
            newData.Set_kr();
			newData.en = new List<string>(this.en);
            newData.Set_en();
			newData.de = new List<string>(this.de);
            newData.Set_de();
			newData.fr = new List<string>(this.fr);
            newData.Set_fr();
			newData.jp = new List<string>(this.jp);
            newData.Set_jp();

			return newData;
		}

		public GDELocalizedTextListData DeepClone()
		{
			// ShallowClone already copies each list, so this returns the same result.
			GDELocalizedTextListData deepClone = ShallowClone();

			return deepClone;
		}
        
        public void Reset_kr()
        {
            GDEDataManager.ResetToDefault(_key, krKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			// Only kr is refreshed, and the other four lists keep their current contents.
			_dict.TryGetStringList(krKey, out kr);
        }
        
        public void Reset_en()
        {
            GDEDataManager.ResetToDefault(_key, enKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetStringList(enKey, out en);
        }
        
        public void Reset_de()
        {
            GDEDataManager.ResetToDefault(_key, deKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetStringList(deKey, out de);
        }
        
        public void Reset_fr()
        {
            GDEDataManager.ResetToDefault(_key, frKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetStringList(frKey, out fr);
        }
        
        public void Reset_jp()
        {
            GDEDataManager.ResetToDefault(_key, jpKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetStringList(jpKey, out jp);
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
			
			LoadFromDict(_key, _dict); 
        }

	}
}
