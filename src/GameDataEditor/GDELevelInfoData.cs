/*
 * Keeps one level record's levelName and backgroundImage strings under the key _key and mirrors
 * edits into GDEDataManager. The constructor registers the key with the schema name. Setters push
 * changed values to the manager. LoadFromDict reads a supplied dictionary before LoadFromSavedData
 * consults the manager, and the Reset methods restore defaults in the manager and read them back.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDELevelInfoData : IGDEData
	{
        /// <summary>
        /// The same strings name each field when saving and when reading back, so renaming one
        /// stops values stored under the old name from being found.
        /// </summary>
        private static string levelNameKey = "levelName";
        private static string backgroundImageKey = "backgroundImage";

		private string _levelName;
		private string _backgroundImage;

		public GDELevelInfoData(string key) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		public string levelName
		{
			get { return _levelName; }
			set
			{
				// Unchanged values skip the manager call, so assigning the same string again,
				// including null over null, writes nothing.
				if(_levelName != value)
				{
					_levelName = value;
					GDEDataManager.SetString(_key, levelNameKey, _levelName);
				}
			}
		}
		
		public string backgroundImage
		{
			get { return _backgroundImage; }
			set
			{
				if(_backgroundImage != value)
				{
					_backgroundImage = value;
					GDEDataManager.SetString(_key, backgroundImageKey, _backgroundImage);
				}
			}
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("_gdeSchema", "LevelInfo");

			dict.Merge(true, levelName.ToGDEDict(levelNameKey));
			dict.Merge(true, backgroundImage.ToGDEDict(backgroundImageKey));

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
				dict.TryGetString(levelNameKey, out _levelName);
				dict.TryGetString(backgroundImageKey, out _backgroundImage);
				
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			_levelName = GDEDataManager.GetString(_key, levelNameKey, _levelName);
			_backgroundImage = GDEDataManager.GetString(_key, backgroundImageKey, _backgroundImage);
		}

		public GDELevelInfoData ShallowClone()
		{
			// A new GUID key gives the copy its own registered entry. The setters then write each
			// copied value under that key, except null values, which match the copy's null fields
			// and are skipped.
			string key = System.Guid.NewGuid().ToString();
			GDELevelInfoData newData = new GDELevelInfoData(key);
			newData.levelName = this.levelName;
			newData.backgroundImage = this.backgroundImage;

			return newData;
		}

		public GDELevelInfoData DeepClone()
		{
			GDELevelInfoData deepClone = ShallowClone();

			return deepClone;
		}
        
        public void Reset_levelName()
        {
            // Resetting before Get matters, because the dictionary fetched next must already hold
            // the default that TryGetString copies into the field.
            GDEDataManager.ResetToDefault(_key, levelNameKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(levelNameKey, out _levelName);
        }
        
        public void Reset_backgroundImage()
        {
            GDEDataManager.ResetToDefault(_key, backgroundImageKey);		
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			_dict.TryGetString(backgroundImageKey, out _backgroundImage);
        }
        
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, levelNameKey);
            GDEDataManager.ResetToDefault(_key, backgroundImageKey);
            Dictionary<string, object> _dict;
			GDEDataManager.Get(_key, out _dict);
			
			LoadFromDict(_key, _dict); 
        }

	}
}
