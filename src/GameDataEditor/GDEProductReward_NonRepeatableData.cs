/*
 * Holds a one-time purchase reward: a product ID and the amount of virtual money it grants. Values
 * load from the game-data dictionary and then from saved data under the item key, so saved values
 * win. Setters store each real change. Resets restore defaults and reread the game-data
 * dictionary, and clones copy both values under a fresh GUID key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDEProductReward_NonRepeatableData : IGDEData
	{
		/// <summary>
		/// Static key strings shared by every instance; they must match the entry names in game
		/// data and saved data.
		/// </summary>
		private static string rewardVirtualMoneyKey = "rewardVirtualMoney";
		private int _rewardVirtualMoney;
		private static string productIDKey = "productID";
		private string _productID;


		public GDEProductReward_NonRepeatableData(string key) : base(key)
		{
			// Register this class to the GDEDataManager.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName(this), key);
		}
		public int rewardVirtualMoney
		{
			get
			{
				return _rewardVirtualMoney;
			}
			set
			{
				// Stores the amount only when it differs from the current one; setting the same
				// number does nothing.
				if(_rewardVirtualMoney != value)
				{
					_rewardVirtualMoney = value;
					GDEDataManager.SetInt( _key, rewardVirtualMoneyKey, _rewardVirtualMoney);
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
				if(_productID != value)
				{
					_productID = value;
					GDEDataManager.SetString( _key, productIDKey, _productID);
				}
			}
		}

		/// <summary>
		/// Returns a dictionary tagged with the schema name and holding the amount and product ID
		/// under their keys.
		/// </summary>
		public override Dictionary<string,object> SaveToDict()
		{
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", "ProductReward_NonRepeatable");
			dict.Merge(true, rewardVirtualMoney.ToGDEDict(rewardVirtualMoneyKey));
			dict.Merge(true, productID.ToGDEDict(productIDKey));

			return dict;
		}

		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		/// <summary>
		/// Reads both values from the dictionary, then lets saved data replace them.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				dict.TryGetInt(rewardVirtualMoneyKey, out _rewardVirtualMoney);
				dict.TryGetString(productIDKey, out _productID);
				LoadFromSavedData(dataKey);
			}
		}
		/// <summary>
		/// Each current value is passed as the default argument, so the method also works on its
		/// own after an earlier load.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_rewardVirtualMoney = GDEDataManager.GetInt( _key, rewardVirtualMoneyKey, _rewardVirtualMoney);
			_productID = GDEDataManager.GetString( _key, productIDKey, _productID);
		}
		/// <summary>
		/// The clone is registered under a new GUID key. A source amount of 0 or a null product ID
		/// is not written for it, because the clone's fields already hold those values.
		/// </summary>
		public GDEProductReward_NonRepeatableData ShallowClone()
		{
			GDEProductReward_NonRepeatableData clone = new GDEProductReward_NonRepeatableData(Guid.NewGuid().ToString());
			clone.rewardVirtualMoney = rewardVirtualMoney;
			clone.productID = productID;
			return clone;
		}
		public GDEProductReward_NonRepeatableData DeepClone()
		{
			GDEProductReward_NonRepeatableData clone = ShallowClone();
			return clone;
		}

		/// <summary>
		/// Resets the stored amount, then reads the default straight into the field without saving
		/// it again.
		/// </summary>
		public void Reset_rewardVirtualMoney()
		{
			GDEDataManager.ResetToDefault( _key, rewardVirtualMoneyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( rewardVirtualMoneyKey, out _rewardVirtualMoney );
		}
		public void Reset_productID()
		{
			GDEDataManager.ResetToDefault( _key, productIDKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( productIDKey, out _productID );
		}

		/// <summary>
		/// Resets both stored values, then reloads the record from the game-data dictionary and
		/// saved data.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, productIDKey  );
			GDEDataManager.ResetToDefault( _key, rewardVirtualMoneyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			LoadFromDict(_key, dict);
		}

	}

}
