/*
 * Holds display settings for one character or object: whether it can change direction, its body
 * and direction types, a default animation name, portrait and sprite keys, and a trigger-icon
 * offset. Values load from a game-data dictionary and then from saved data under the item key, so
 * saved values win. Setters write each real change to saved data. Reset methods restore defaults
 * and reread the game-data dictionary. Cloning copies the values into a new record registered
 * under a fresh GUID key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDEObjectStatusDataData : IGDEData
	{
		/// <summary>
		/// Static key strings shared by all instances; they name the entries in both game data and
		/// saved data, so they must stay in step with stored data.
		/// </summary>
		private static string isDirectionChangeAvailableKey = "isDirectionChangeAvailable";
		private bool _isDirectionChangeAvailable;
		private static string bodyTypeKey = "bodyType";
		private string _bodyType;
		private static string directionTypeKey = "directionType";
		private string _directionType;
		private static string defaultAnimationNameKey = "defaultAnimationName";
		private string _defaultAnimationName;
		private static string portraitSpriteKeyKey = "portraitSpriteKey";
		private string _portraitSpriteKey;
		private static string spriteKeyKey = "spriteKey";
		private string _spriteKey;
		private static string triggerIconOffsetKey = "triggerIconOffset";
		/// <summary>
		/// A Unity value type, so reading the property gives a copy; changing its x or y on that
		/// copy does not reach this field or saved data.
		/// </summary>
		private Vector2 _triggerIconOffset;


		public GDEObjectStatusDataData(string key) : base(key)
		{
			// Register this class to the GDEDataManager.
			GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName(this), key);
		}
		public bool isDirectionChangeAvailable
		{
			get
			{
				return _isDirectionChangeAvailable;
			}
			set
			{
				// Writes only when the value changes, so repeated assignments of the same flag
				// cost nothing.
				if(_isDirectionChangeAvailable != value)
				{
					_isDirectionChangeAvailable = value;
					GDEDataManager.SetBool( _key, isDirectionChangeAvailableKey, _isDirectionChangeAvailable);
				}
			}
		}
		public string bodyType
		{
			get
			{
				return _bodyType;
			}
			set
			{
				if(_bodyType != value)
				{
					_bodyType = value;
					GDEDataManager.SetString( _key, bodyTypeKey, _bodyType);
				}
			}
		}
		public string directionType
		{
			get
			{
				return _directionType;
			}
			set
			{
				if(_directionType != value)
				{
					_directionType = value;
					GDEDataManager.SetString( _key, directionTypeKey, _directionType);
				}
			}
		}
		public string defaultAnimationName
		{
			get
			{
				return _defaultAnimationName;
			}
			set
			{
				if(_defaultAnimationName != value)
				{
					_defaultAnimationName = value;
					GDEDataManager.SetString( _key, defaultAnimationNameKey, _defaultAnimationName);
				}
			}
		}
		public string portraitSpriteKey
		{
			get
			{
				return _portraitSpriteKey;
			}
			set
			{
				if(_portraitSpriteKey != value)
				{
					_portraitSpriteKey = value;
					GDEDataManager.SetString( _key, portraitSpriteKeyKey, _portraitSpriteKey);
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
				if(_spriteKey != value)
				{
					_spriteKey = value;
					GDEDataManager.SetString( _key, spriteKeyKey, _spriteKey);
				}
			}
		}
		public Vector2 triggerIconOffset
		{
			get
			{
				return _triggerIconOffset;
			}
			set
			{
				// Unity's Vector2 inequality is approximate, so a change smaller than its
				// tolerance is neither kept nor saved.
				if(_triggerIconOffset != value)
				{
					_triggerIconOffset = value;
					GDEDataManager.SetVector2( _key, triggerIconOffsetKey, _triggerIconOffset);
				}
			}
		}

		/// <summary>
		/// Produces a schema-tagged dictionary with each field under its key, including the offset
		/// through its Vector2 conversion.
		/// </summary>
		public override Dictionary<string,object> SaveToDict()
		{
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add("_gdeSchema", "ObjectStatusData");
			dict.Merge(true, isDirectionChangeAvailable.ToGDEDict(isDirectionChangeAvailableKey));
			dict.Merge(true, bodyType.ToGDEDict(bodyTypeKey));
			dict.Merge(true, directionType.ToGDEDict(directionTypeKey));
			dict.Merge(true, defaultAnimationName.ToGDEDict(defaultAnimationNameKey));
			dict.Merge(true, portraitSpriteKey.ToGDEDict(portraitSpriteKeyKey));
			dict.Merge(true, spriteKey.ToGDEDict(spriteKeyKey));
			dict.Merge(true, triggerIconOffset.ToGDEDict(triggerIconOffsetKey));

			return dict;
		}

		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		/// <summary>
		/// With a null dictionary only saved data is consulted, and the current fields are passed
		/// along as the defaults.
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
				dict.TryGetBool(isDirectionChangeAvailableKey, out _isDirectionChangeAvailable);
				dict.TryGetString(bodyTypeKey, out _bodyType);
				dict.TryGetString(directionTypeKey, out _directionType);
				dict.TryGetString(defaultAnimationNameKey, out _defaultAnimationName);
				dict.TryGetString(portraitSpriteKeyKey, out _portraitSpriteKey);
				dict.TryGetString(spriteKeyKey, out _spriteKey);
				dict.TryGetVector2(triggerIconOffsetKey, out _triggerIconOffset);
				// Called last so that any saved value replaces the game-data one just read.
				LoadFromSavedData(dataKey);
			}
		}
		/// <summary>
		/// Reads each field from saved data under this item's key, passing the current value as the
		/// default argument.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isDirectionChangeAvailable = GDEDataManager.GetBool( _key, isDirectionChangeAvailableKey, _isDirectionChangeAvailable);
			_bodyType = GDEDataManager.GetString( _key, bodyTypeKey, _bodyType);
			_directionType = GDEDataManager.GetString( _key, directionTypeKey, _directionType);
			_defaultAnimationName = GDEDataManager.GetString( _key, defaultAnimationNameKey, _defaultAnimationName);
			_portraitSpriteKey = GDEDataManager.GetString( _key, portraitSpriteKeyKey, _portraitSpriteKey);
			_spriteKey = GDEDataManager.GetString( _key, spriteKeyKey, _spriteKey);
			_triggerIconOffset = GDEDataManager.GetVector2( _key, triggerIconOffsetKey, _triggerIconOffset);
		}
		/// <summary>
		/// Setters on the new record write under its GUID key; values equal to the clone's starting
		/// fields, such as false or a zero offset, are skipped by the change guard.
		/// </summary>
		public GDEObjectStatusDataData ShallowClone()
		{
			GDEObjectStatusDataData clone = new GDEObjectStatusDataData(Guid.NewGuid().ToString());
			clone.isDirectionChangeAvailable = isDirectionChangeAvailable;
			clone.bodyType = bodyType;
			clone.directionType = directionType;
			clone.defaultAnimationName = defaultAnimationName;
			clone.portraitSpriteKey = portraitSpriteKey;
			clone.spriteKey = spriteKey;
			// Vector2 is copied by value, so the clone's offset is independent of the source's.
			clone.triggerIconOffset = triggerIconOffset;
			return clone;
		}
		/// <summary>
		/// Returns the same as ShallowClone; all fields are values or strings, so no further
		/// copying is done.
		/// </summary>
		public GDEObjectStatusDataData DeepClone()
		{
			GDEObjectStatusDataData clone = ShallowClone();
			return clone;
		}

		/// <summary>
		/// Resets the stored value, then loads the default straight into the field, so the setter
		/// does not save it again.
		/// </summary>
		public void Reset_isDirectionChangeAvailable()
		{
			GDEDataManager.ResetToDefault( _key, isDirectionChangeAvailableKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( isDirectionChangeAvailableKey, out _isDirectionChangeAvailable );
		}
		public void Reset_bodyType()
		{
			GDEDataManager.ResetToDefault( _key, bodyTypeKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( bodyTypeKey, out _bodyType );
		}
		public void Reset_directionType()
		{
			GDEDataManager.ResetToDefault( _key, directionTypeKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( directionTypeKey, out _directionType );
		}
		public void Reset_defaultAnimationName()
		{
			GDEDataManager.ResetToDefault( _key, defaultAnimationNameKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( defaultAnimationNameKey, out _defaultAnimationName );
		}
		public void Reset_portraitSpriteKey()
		{
			GDEDataManager.ResetToDefault( _key, portraitSpriteKeyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( portraitSpriteKeyKey, out _portraitSpriteKey );
		}
		public void Reset_spriteKey()
		{
			GDEDataManager.ResetToDefault( _key, spriteKeyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetString( spriteKeyKey, out _spriteKey );
		}
		public void Reset_triggerIconOffset()
		{
			GDEDataManager.ResetToDefault( _key, triggerIconOffsetKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetVector2( triggerIconOffsetKey, out _triggerIconOffset );
		}

		/// <summary>
		/// Resets every stored key, then reloads the whole record from the game-data dictionary and
		/// saved data.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, bodyTypeKey  );
			GDEDataManager.ResetToDefault( _key, directionTypeKey  );
			GDEDataManager.ResetToDefault( _key, triggerIconOffsetKey  );
			GDEDataManager.ResetToDefault( _key, defaultAnimationNameKey  );
			GDEDataManager.ResetToDefault( _key, isDirectionChangeAvailableKey  );
			GDEDataManager.ResetToDefault( _key, portraitSpriteKeyKey  );
			GDEDataManager.ResetToDefault( _key, spriteKeyKey  );
			Dictionary<string,object> dict;
			GDEDataManager.Get( _key, out dict );
			LoadFromDict(_key, dict);
		}

	}

}
