/*
 * Static helpers for a Unity isometric game: cached lookups of scene managers and the player,
 * string, colour and boolean conversions, a blocking web request used as a connectivity check,
 * text file save and load under a platform-dependent base folder, and version bookkeeping kept in
 * GameDataEditor records. The object section works on named scene objects. GetObjectType
 * classifies a name from the dialogue database or from which folder under _GameSceneRoot/Field
 * holds it. GetObject searches the GameManager collections or that folder, and CreateObject builds
 * characters and items from pooled or loaded prefabs under the same folders. Character code reads
 * Dialogue System Lua actor fields, so the dialogue database and GameManager must be ready before
 * these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Reflection;
using System.Security.Cryptography;
using Welravia;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using PixelCrushers.DialogueSystem;


public static class MMTools 
{
	/// <summary>
	/// Shared static cache for the GameManager property; it keeps its value across scene loads
	/// until Unity reports the stored object as destroyed.
	/// </summary>
	static GameManagerViewModel _gameManager = null;
	public static GameManagerViewModel GameManager
	{
		get 
		{ 
			// Unity overloads == for engine objects, so a destroyed cached view also reads as null
			// here and triggers a fresh scene search.
			if(_gameManager == null)
			{
				var gameManagerView = GameObject.FindObjectOfType<GameManagerView>();

				if(gameManagerView == null)
				{
					Debug.LogError("could not find gameManagerView");
					// Nothing is cached on a miss, so the next access searches the scene again;
					// callers must handle a null result.
					return null;
				}
				
				_gameManager = gameManagerView.GameManager;
			}

			return _gameManager; 
		}
	}

	static ConversationManagerViewModel _conversationManager = null;
	public static ConversationManagerViewModel ConversationManager
	{
		get 
		{ 
			// Same lazy pattern as GameManager: search the scene once, cache the result, and
			// return null without caching when the view is absent.
			if(_conversationManager == null)
			{
				var conversationManagerView = GameObject.FindObjectOfType<ConversationManagerView>();

				if(conversationManagerView == null)
				{
					Debug.LogError("could not find conversationManagerView");
					return null;
				}
				
				_conversationManager = conversationManagerView.ConversationManager;
			}

			return _conversationManager; 
		}
	}
		
	static PlayerView _player = null;
	public static PlayerView Player
	{
		get 
		{ 
			if(_player == null)
			{
				// The player is found by the "Player" tag rather than by type, so the tagged
				// object must carry a PlayerView component.
				var playerGo = GameObject.FindWithTag("Player");

				if(playerGo == null)
				{
					Debug.LogError("could not find tag player");
					return null;
				}
	
				_player = playerGo.GetComponent<PlayerView>();

				// When the tag exists but the component does not, _player stays null and the error
				// is logged again on every access.
				if(_player == null)
					Debug.LogError("could not find BasePlayerView Component");
			}
			
			return _player; 
		}
	}

	static MMDialogueUI _mmDialogueUI = null;
	public static MMDialogueUI MMDialogueUI
	{
		get
		{
			// Caches the first MMDialogueUI found in the scene; if several exist, which one
			// FindObjectOfType returns is not defined.
			if(_mmDialogueUI == null)
			{
				_mmDialogueUI = GameObject.FindObjectOfType<MMDialogueUI>();

				if(_mmDialogueUI == null)
				{
					Debug.LogError("Could not find MMDialogueUI type object");
					return null;
				}
			}

			return _mmDialogueUI;
		}
	}



	/// <summary>
	/// Enum.Parse is case-sensitive here and throws ArgumentException when the text matches no
	/// member name, so callers get an exception rather than a default value.
	/// </summary>
	public static T ConvertStringToEnum<T>(this string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}

	/// <summary>
	/// Uses the current thread's culture; TextInfo.ToTitleCase capitalises the first letter of each
	/// word and leaves words that are entirely upper case unchanged.
	/// </summary>
	public static string ToTitleCase(string str)
	{
		var ci = Thread.CurrentThread.CurrentCulture;
		var ti = ci.TextInfo;
		return ti.ToTitleCase(str);
	}

	public static string ReplaceFirstOccurrence (string Source, string Find, string Replace )
	{
	    // Culture-sensitive search; ("a-b-c", "-", "+") finds index 1 and returns "a+b-c", and an
	    // empty Find matches at 0, which inserts Replace at the front.
	    int Place = Source.IndexOf(Find);
	    if(Place < 0) return Source;
		return Source.Remove(Place, Find.Length).Insert(Place, Replace);
	}

	public static string ReplaceLastOccurrence (this string Source, string Find, string Replace )
	{
	    // Mirrors ReplaceFirstOccurrence from the end: ("a-b-c", "-", "+") finds index 3 and
	    // returns "a-b+c".
	    int Place = Source.LastIndexOf( Find );
	    if(Place < 0) return Source;
		return Source.Remove( Place, Find.Length ).Insert( Place, Replace );
	}

	/// <summary>
	/// Adds a new component of the original's runtime type to destination and copies only public
	/// instance fields; properties and private serialized fields keep the new component's defaults.
	/// </summary>
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component
	{
	    System.Type type = original.GetType();
	    Component copy = destination.AddComponent(type);

		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);

		
		foreach (FieldInfo field in fields)
	    {
	        Debug.Log("field : " + field.Name);
    	    field.SetValue(copy, field.GetValue(original));
    	}

	    // The cast succeeds because the added component has the same runtime type as original,
	    // which derives from T.
	    return copy as T;
	}

    public static bool IsNullOrEmptyOrNil(string str)
    {
        // The "nil" check is an exact, case-sensitive comparison, treating Lua's nil spelling as
        // empty.
        return string.IsNullOrEmpty(str) || string.Equals(str, "nil");
    }

    /// <summary>
    /// Expects at least eight hex digits in RRGGBBAA order with no leading '#'; "FF000080" gives
    /// opaque red channels with alpha 128, about 0.502 after conversion to Color.
    /// </summary>
    public static Color HexToColorRGBA(string hex)
	{
	    // Null, empty and a single space all map to transparent black without logging.
	    if(hex == null || hex == string.Empty || hex == " ")
	    {
	        return Color.clear;
	    }

	    try {
	        // A six-digit string such as "FF0000" throws in the alpha Substring; the catch logs it
	        // and returns Color.clear, and characters after the eighth are ignored.
	        var r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
	        var g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
	        var b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
	        var a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
	        return new Color32(r, g, b, a);
	    } catch (System.Exception e) {
	        Debug.LogErrorFormat("Hex string convert Exception : {0} / from : {1}", e.ToString(), hex);
	        return Color.clear;
	    }
	}

	public static bool IsStringBoolean(string str)
	{
		// Accepts only "true" or "false" in any letter case, with no trimming, so " true" is
		// rejected.
		return string.Equals(str, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(str, "false", StringComparison.OrdinalIgnoreCase);
	}

	public static bool StringToBoolean(string str)
	{
		if(string.Equals(str, "true", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}
		if(string.Equals(str, "false", StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		// Any other text, including null, logs an error and is treated as false.
		Debug.LogErrorFormat("{0} is not 'true' or 'false'. plz check again.", str);
		return false;
	}

	/// <summary>
	/// Splits on the separator and skips empty pieces: "true,,FALSE" with ',' yields [true, false].
	/// A null str throws.
	/// </summary>
	public static List<bool> StringToListBoolean(string str, char seperator)
	{
		List<bool> boolList = new List<bool>();
		string[] tempArray = str.Split(seperator);
		for(int i = 0; i < tempArray.Length; i++)
		{
			if(string.IsNullOrEmpty(tempArray[i]))
				continue;
			boolList.Add(StringToBoolean(tempArray[i]));
		}

		return boolList;
	}

	public static string ListBooleanToString(List<bool> boolList)
	{
		// bool.ToString writes "True" and "False"; [true, false] becomes "True,False", which
		// StringToListBoolean reads back because its comparison ignores case. An empty list gives
		// an empty string.
		string result = boolList.Count > 0 ? boolList[0].ToString() : string.Empty;
		
		for(int i = 1; i < boolList.Count; i++)
		{
	        result = String.Format("{0},{1}", result, boolList[i]);
	    }

        return result;
	}

	/// <summary>
	/// Returns true when any active raycaster registered with the current EventSystem reports a hit
	/// at the screen position, and false when there is no EventSystem.
	/// </summary>
	public static bool IsScreenPositionOverUI(Vector2 position)
	{

        EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;

        if (eventSystem != null)
        {
            var eventDataCurrentPosition = new PointerEventData(eventSystem);
            var results = new List<RaycastResult>();

            eventDataCurrentPosition.position = position;
            eventSystem.RaycastAll(eventDataCurrentPosition, results);

            if (results.Count > 0)
            {
                return true;
            }

            return false;

        }
        else
            return false;
	}

    /// <summary>
    /// Makes a synchronous GET that blocks the calling thread until the response arrives or fails;
    /// any exception, including network errors and non-2xx statuses that GetResponse raises, yields
    /// an empty string.
    /// </summary>
    private static string GetHtmlFromUri(string resource)
     {
         string html = string.Empty;
         HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		 // Setting Proxy to null sends the request directly, with no proxy configured on the
		 // machine.
		 req.Proxy = null;
         try
         {
             using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
             {
                 // Treats 200 to 298 as success; any other status leaves html empty.
                 bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;

				 Debug.Log("resp.StatusCode : " + resp.StatusCode);

                 if (isSuccess)
                 {
                     using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                     {
                         //We will read data via the response stream
                         char[] cs = new char[80];
                         // Only one Read call is made, so at most the first 80 characters are
                         // seen; every slot of the buffer is appended, including unfilled ones
                         // that remain '\0'.
                         reader.Read(cs, 0, cs.Length);
                         foreach(char ch in cs)
                         {
                             html +=ch;
                         }
                     }
                 }
             }
         }
         catch
         {
             return "";
         }
         return html;
     }
 
     // The page IsInternetConnected reads (a setting: a host may point it elsewhere).
     public static string InternetCheckUri = "http://google.com";

     /// <summary>
     /// Reports connectivity by fetching InternetCheckUri and looking for a known marker text, so a
     /// reachable page without that marker in the characters read still returns false.
     /// </summary>
     public static bool IsInternetConnected()
     {
         string HtmlText = GetHtmlFromUri(InternetCheckUri);

		Debug.Log("HtmlText : " + HtmlText);

         // An empty string is what GetHtmlFromUri returns for any failure or non-success status.
         if(HtmlText == string.Empty)
         {
             return false;
         }
         else if(!HtmlText.Contains("schema.org/WebPage"))
         {
             return false;
         }
         else
         {
             return true;
         }
     }

	/// <summary>
	/// Prefixes '/', '\' and '"' with a backslash and copies every other character unchanged,
	/// including control characters: a/"b becomes a\/\"b. A null value throws.
	/// </summary>
	public static string EscapeStringValue(string value)
    {
        const char BACK_SLASH = '\\';
        const char SLASH = '/';
        const char DBL_QUOTE = '"';

        var output = new StringBuilder(value.Length); 
        foreach (char c in value) {
            switch (c) {
                case SLASH :
                    output.AppendFormat("{0}{1}", BACK_SLASH, SLASH);
                    break;

                case BACK_SLASH:
                    output.AppendFormat("{0}{0}", BACK_SLASH);
                    break;

                case DBL_QUOTE:
                    output.AppendFormat("{0}{1}", BACK_SLASH, DBL_QUOTE);
                    break;

                default :
                    output.Append(c);
                    break;
            }
        }


        return output.ToString();
    }

	public static Dictionary<string, object> JsonToString(string serialized)
	{
		// Regex.Unescape turns escape sequences such as \" back into plain characters before
		// parsing, and it throws on an escape it does not recognise.
		var unescapedSerialized = Regex.Unescape(serialized);

		Debug.Log("unescapedSerialized : " + unescapedSerialized);

        // The as-cast gives null when the parsed JSON is not an object at the top level, for
        // example an array or a bare value.
        var deserializedDic = MiniJson.Deserialize(unescapedSerialized) as Dictionary<string, object>;

	    return deserializedDic;
	}

    public static void SaveTextToFile(string filePath, string fileName, string data)
    {
	    // Paths are plain concatenations, so filePath must begin and end with a separator:
	    // "/Save/" and "data.txt" become base + "/Save/data.txt".
	    string path = GetPathForDocumentsFile(filePath);
	    DirectoryInfo dir = new DirectoryInfo(path);
		if(!dir.Exists)
		{
			Debug.LogFormat("this file {0} does not exists", filePath + fileName);
			// DirectoryInfo.Create also makes any missing parent folders.
			dir.Create();
		}

	    // FileMode.Create overwrites an existing file or creates a new one; closing the writer
	    // also closes this stream.
	    FileStream fs = new FileStream(GetPathForDocumentsFile(filePath + fileName), FileMode.Create);
	    StreamWriter writer = new StreamWriter(fs);
	    writer.Write(data);
	    writer.Close();
    }
    
    /// <summary>
    /// Sets result to null when the file is missing and logs a warning instead of throwing.
    /// </summary>
    public static void LoadTextFromFile(string filePath, string fileName, out string result)
    {
		if(!File.Exists(GetPathForDocumentsFile(filePath + fileName)))
		{
			Debug.LogWarning("File doesn't exist. filepath : " + filePath + fileName);
			result = null;
			return;
		}

		result = null;
	    FileStream fs = new FileStream(GetPathForDocumentsFile(filePath + fileName), FileMode.Open);
	    StreamReader reader = new StreamReader(fs);
	    result = reader.ReadToEnd();
	    reader.Close();
    }

    public static bool IsFileExist(string filePath, string fileName)
    {
    	if(File.Exists(GetPathForDocumentsFile(filePath + fileName)))
    	{
    		return true;
    	}

    	return false;
    }

    public static bool IsSaveFileNonExistantOrEmpty(string filePath, string fileName)
    {
    	// Returns true for both a missing file and a zero-byte file, so callers can treat either
    	// as having no save data.
    	FileInfo fi = new FileInfo(GetPathForDocumentsFile(filePath + fileName));
    	if(!fi.Exists || fi.Length == 0)
    	{
    		return true;
    	}

    	return false;
    }

    /// <summary>
    /// iOS and Android use persistentDataPath; every other platform, the editor included, uses
    /// dataPath. No separator is inserted between the base path and filename.
    /// </summary>
    public static string GetPathForDocumentsFile(string filename)
    {
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StringBuilder path = new StringBuilder(Application.persistentDataPath);
			return path.Append(filename).ToString();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
		   StringBuilder path = new StringBuilder(Application.persistentDataPath);
		   return path.Append(filename).ToString();
		}
		else
		{
		   StringBuilder path = new StringBuilder(Application.dataPath);
		   return path.Append(filename).ToString();
		}
    }


	#region Object
	/// <summary>
	/// Resolves the named position first; GetIsoPosition rethrows when the position object or its
	/// IsoTransform is missing, so this overload throws instead of returning null.
	/// </summary>
	public static GameObject CreateObject(ObjectType objType, string objName, ObjectType posType, string posName, bool fadeIn, ObjectDirection direction)
	{
		return CreateObject(objType, objName, GetIsoPosition(posType, posName), fadeIn, direction);
	}

	/// <summary>
	/// Only Character and Item are built; any other type logs an error and returns null. The parent
	/// folder comes from GetObjectParent.
	/// </summary>
	public static GameObject CreateObject(ObjectType objType, string objName, Vector3 isoPos, bool fadeIn, ObjectDirection direction)
	{
		Debug.Log("[CreateObject]");

		GameObject goResult = null;
		switch(objType)
		{
			case ObjectType.Character:
				goResult = CreateCharacter(objName, isoPos, MMTools.GetObjectParent(objType), fadeIn, direction);
				break;
			case ObjectType.Item:
				goResult = CreateItem(objType, objName, isoPos, MMTools.GetObjectParent(objType), fadeIn, direction);
				break;
			default:
				Debug.LogError("Should not occur!!. objType is not valid");
				break;
		}

		return goResult;
	}

	
	/// <summary>
	/// Classifies the name first, so this overload goes through the dialogue database and scene
	/// folder searches before looking the object up.
	/// </summary>
	public static GameObject GetObject(string objName)
	{
		return GetObject(GetObjectType(objName), objName);
	}

	public static GameObject GetObject(ObjectType objType, string objName)
	{
		Debug.Log("[GetObject]");

		Debug.LogFormat("objType : {0}, objName : {1}", objType, objName);

		GameObject goResult = null;
		GameObject parentGo = null;

		// ObjectType.None asks for the same classification that the single-argument overload does.
		if(objType == ObjectType.None)
		{
			objType = GetObjectType(objName);
		}

		switch(objType)
		{
			case ObjectType.Character:
				// The player's object is always named "Player" (CreateCharacter renames it), so
				// both "Player" and the player character's actor name are mapped to that object
				// name.
				if(string.Equals("Player", objName)
					|| string.Equals(DialogueLua.GetActorField("Player", "PlayerCharacter").AsString, objName))
				{
					objName = "Player";
				}
				// Characters and items are searched in GameManager's collections by exact name,
				// not in the scene hierarchy.
				goResult = MMTools.GameManager.CharacterCollection.FirstOrDefault(a => string.Equals(a.name, objName));
				break;

			case ObjectType.Item:
				goResult = MMTools.GameManager.ItemCollection.FirstOrDefault(a => string.Equals(a.name, objName));
				break;

			case ObjectType.Tile:
			case ObjectType.EventTile:
			case ObjectType.Position:
			case ObjectType.Entrance:
			case ObjectType.Minigame:
			case ObjectType.Portal:
				// Other kinds are looked up as direct children of their folder under
				// _GameSceneRoot/Field; a missing folder or child gives null.
				parentGo = GameObject.Find(GetObjectParentPath(objType));
				var objParent = parentGo == null ? null : parentGo.transform.Find(objName);
				goResult = objParent == null ? null : objParent.gameObject;
				break;
		}

		// A miss is only logged at info level and returns null; types with no case here, such as
		// None, also end up here.
		if(goResult == null)
		{
			Debug.Log("could not be found object : " + objName);
		}

		return goResult;
	}

	public static ObjectType GetObjectType(string objName)
	{
		Debug.Log("[GetObjectType] " + objName);

		// Actors in the dialogue database take priority: their "ObjectType" field is parsed as the
		// enum name, and a value that names no member throws from Enum.Parse.
		var actor = DialogueManager.MasterDatabase.GetActor(objName);
		if(actor != null)
		{
			var objectType = MMTools.ConvertStringToEnum<ObjectType>(actor.AssignedField("ObjectType").value);
			Debug.Log("objectType : " + objectType);
			return objectType;
		}		

		Transform trObj = null;
		GameObject goPar = null;

		// Folders are checked in a fixed order and the first match wins, so a name that exists
		// under both Positions and Characters is classified as a Position.
		goPar = GameObject.Find("_GameSceneRoot/Field/Positions/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.Position;

		goPar = GameObject.Find("_GameSceneRoot/Field/Characters/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.Character;

		goPar = GameObject.Find("_GameSceneRoot/Field/Items/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.Item;

		goPar = GameObject.Find("_GameSceneRoot/Field/Entrances/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.Entrance;

		goPar = GameObject.Find("_GameSceneRoot/Field/Portals/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.Portal;

		goPar = GameObject.Find("_GameSceneRoot/Field/EventTiles/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.EventTile;

		goPar = GameObject.Find("_GameSceneRoot/Field/Tiles/");
		trObj = goPar == null ? null : goPar.transform.Find(objName);
		if(trObj != null) return ObjectType.Tile;

		if(trObj == null)
		{
			Debug.LogError("Could not find object : " + objName);
		}

		// Minigame is never returned from here, even though it has a parent folder path.
		return ObjectType.None;
	}

	/// <summary>
	/// Maps a parent folder name to an ObjectType value; it is built on the first call and shared
	/// by later calls.
	/// </summary>
	static Dictionary<string, int> goObjName2ObjectType;
	public static ObjectType GetObjectType(GameObject goObj)
	{
		// Classification depends only on the immediate parent's name; an object with no parent
		// makes this line throw.
		var goParentName = goObj.transform.parent.name;

		if(goObjName2ObjectType == null)
		{
			goObjName2ObjectType = new Dictionary<string, int>(7){
				{"Characters", (int)ObjectType.Character},
				{"Items", (int)ObjectType.Item},
				{"Positions", (int)ObjectType.Position},
				{"Portals", (int)ObjectType.Portal},
				{"Entrances", (int)ObjectType.Entrance},
				{"Tiles", (int)ObjectType.Tile},
				{"EventTiles", (int)ObjectType.EventTile},
			};
		}

		int objTypeInt;
		if(goObjName2ObjectType.TryGetValue(goParentName, out objTypeInt))
		{
			return (ObjectType)objTypeInt;
		}

	    return ObjectType.None;
	}

	/// <summary>
	/// Returns the IsoTransform position of the resolved object; a missing object or component
	/// causes an exception, which is logged with the lookup details and rethrown.
	/// </summary>
	public static Vector3 GetIsoPosition(ObjectType posType, string posName)
	{
		Vector3 resultPos = Vector3.zero;
		try
		{
			var go = GetObject(posType, posName);
			resultPos = go.GetComponent<IsoTransform>().Position;
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("error : {0}, PosType : {1}, PosName : {2}", e.Message, posType, posName);
			throw e;
		}
		return resultPos;
	}

	/// <summary>
	/// Both snapshots are taken before either swap runs, so the second call receives the first
	/// character's original state rather than its already swapped one.
	/// </summary>
	public static void SwapCharacter(GameObject goChar1, GameObject goChar2)
	{
		Debug.Log("SwapCharacter]");
		Debug.LogFormat("char1 : {0}, char2 : {1}", goChar1.name, goChar2.name);

		var charView1 = goChar1.GetComponent<BaseCharacterView>();
		var charView2 = goChar2.GetComponent<BaseCharacterView>();

		var char1OriginInfo = new SwapCharacterInfo(charView1);
		var char2OriginInfo = new SwapCharacterInfo(charView2);

		charView1.SwapCharacter(char2OriginInfo);
		charView2.SwapCharacter(char1OriginInfo);
	}

	public static bool IsPlayer(string charName)
	{
		// The player's character name is read each time from the "PlayerCharacter" field of the
		// Lua "Player" actor, so the result follows changes made during dialogue.
		var playerName = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
	
		return string.Equals(charName, playerName);
	}

	/// <summary>
	/// Returns true when the stored ending count is at least times: with times 1 and a count of 1
	/// it returns true.
	/// </summary>
	public static bool HaveSeenEndingMoreThan(int times)
	{
		Debug.Log("[DidSeeFirstEnding]");

		GameDataEditor.GDEUserInfo_DeletableData GDE_UserInfoDeletable = new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable);

		var endingCount = GDE_UserInfoDeletable.endingCount;
		Debug.Log("endingCount : " + endingCount);
		return endingCount >= times;
	}

	public static bool IsCharacterInLevel(string characterName)
	{
		bool result = false;
		// An empty collection gives false without searching; otherwise any character with an
		// exactly equal name counts.
		if(MMTools.GameManager.CharacterCollection.Count > 0)
		{
			result = MMTools.GameManager.CharacterCollection.FirstOrDefault(a => string.Equals(characterName, a.name)) != null;
		}

		return result;
	}

	public static bool IsOnQuest()
    {
    	// Throws if the ConversationManager lookup returned null.
    	return MMTools.ConversationManager.QuestManager.IsOnQuest;
    }

	public static string GetGameVersion()
	{
		// Reads the whole "Version" text asset from Resources; a missing asset makes the next line
		// throw.
		TextAsset mytxtData = Resources.Load<TextAsset>("Version");
		return mytxtData.text;
	}

	public static int CompareVersion(string version1, string version2)
	{
		Debug.Log("[CompareVersion]");
		Debug.LogFormat("v1 :{0}, v2 : {1}", version1, version2);

	    string[] versionParts1 = version1.Split('.');
	    string[] versionParts2 = version2.Split('.');

		if(versionParts1.Length == 4 && versionParts2.Length == 4)
		{
			// Numeric, not textual, comparison: "1.2.10" against "1.2.9" returns 1 because 10 > 9
			// at the third part.
			if(int.Parse(versionParts1[0]) > int.Parse(versionParts2[0])
				|| (int.Parse(versionParts1[0]) == int.Parse(versionParts2[0]) && int.Parse(versionParts1[1]) > int.Parse(versionParts2[1]))
				|| (int.Parse(versionParts1[0]) == int.Parse(versionParts2[0]) && int.Parse(versionParts1[1]) == int.Parse(versionParts2[1]) && int.Parse(versionParts1[2]) > int.Parse(versionParts2[2]))
				|| (int.Parse(versionParts1[0]) == int.Parse(versionParts2[0]) && int.Parse(versionParts1[1]) == int.Parse(versionParts2[1]) && int.Parse(versionParts1[2]) == int.Parse(versionParts2[2]) && int.Parse(versionParts1[3]) > int.Parse(versionParts2[3])))
			{
			        return 1;
			}

			else if((int.Parse(versionParts1[0]) == int.Parse(versionParts2[0])
				&& int.Parse(versionParts1[1]) == int.Parse(versionParts2[1])
				&& int.Parse(versionParts1[2]) == int.Parse(versionParts2[2])
				&& int.Parse(versionParts1[3]) == int.Parse(versionParts2[3])))
			{
			    return 0;
			}

			else
			{
			    return -1;
			}
		}
		else if(versionParts1.Length >= 3 && versionParts2.Length >= 3)
		{
			if(int.Parse(versionParts1[0]) > int.Parse(versionParts2[0])
				|| (int.Parse(versionParts1[0]) == int.Parse(versionParts2[0]) && int.Parse(versionParts1[1]) > int.Parse(versionParts2[1]))
				|| (int.Parse(versionParts1[0]) == int.Parse(versionParts2[0]) && int.Parse(versionParts1[1]) == int.Parse(versionParts2[1]) && int.Parse(versionParts1[2]) > int.Parse(versionParts2[2])))
			{
			        return 1;
			}

			else if((int.Parse(versionParts1[0]) == int.Parse(versionParts2[0])
				&& int.Parse(versionParts1[1]) == int.Parse(versionParts2[1])
				&& int.Parse(versionParts1[2]) == int.Parse(versionParts2[2])))
			{
			    return 0;
			}

			else
			{
			    return -1;
			}
		}
		else
		{
			Debug.LogError("sholud not occur!!. verson1 or verson2's length is less than 3");
			return 0;
		}
	}

	public static void CheckAndUpdateVersion()
	{
		Debug.Log("CheckAndUpdateVersion");

		// 앱을 켰을 때 저장된 버전과 비교하여 마지막 접속 버전과 다를 경우
		// 패치 노트에서 봤던 업데이트 내역을 보여준다.
		GameDataEditor.GDEUserInfo_NonDeletableData GDE_UserInfoNonDeletable = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);

		var gdeCurVersion = GDE_UserInfoNonDeletable.version;

		var sourceVersion = GetGameVersion();

		Debug.LogFormat("gdeLastVersion : {0}, gdeCurVersion : {1}, sourceVersion : {2}", GDE_UserInfoNonDeletable.prevVersion, gdeCurVersion, sourceVersion);


		// An empty stored version means no earlier launch was recorded, so nothing is flagged and
		// only the current version is stored.
		if(!string.IsNullOrEmpty(gdeCurVersion))
		{
			var compareResult = CompareVersion(sourceVersion, gdeCurVersion);
			// Only an upgrade sets the flag; running an older or equal build than the stored one
			// leaves shouldPatch and prevVersion untouched.
			if(compareResult > 0)
			{
				Debug.LogFormat("version changed {0} -> {1}", gdeCurVersion, sourceVersion);
				GDE_UserInfoNonDeletable.prevVersion = gdeCurVersion;
				GDE_UserInfoNonDeletable.shouldPatch = true;
			}
		}

		// The stored version is overwritten and saved on every call, so an upgrade is detected
		// only on the first launch of the new build.
		GDE_UserInfoNonDeletable.version = sourceVersion;
		GameDataEditor.GDEDataManager.Save();
	}

	/// <summary>
	/// 후기 남기기
	/// </summary>
	public static void GoToRateApp()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
		    Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
	        Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
		}

		// The rated flag is set and saved on every platform, including those where no store page
		// was opened.
		GameDataEditor.GDEUserInfo_NonDeletableData GDE_UserInfoNonDeletable = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
		GDE_UserInfoNonDeletable.didRateApp = true;
		GameDataEditor.GDEDataManager.Save();
	}

	/// <summary>
	/// Logs an error and returns null when the folder for objType is absent from the scene.
	/// </summary>
	public static Transform GetObjectParent(ObjectType objType)
	{
		var goParent = GameObject.Find(GetObjectParentPath(objType));
		var trParent = goParent == null ? null : goParent.transform;
		if(trParent == null)
		{
			Debug.LogError("Could not find parent : " + GetObjectParentPath(objType));
		}

		return trParent;
	}



	/// <summary>
	/// Types without a folder, including None, map to null.
	/// </summary>
	static string GetObjectParentPath(ObjectType type)
	{
		switch(type)
		{
			case ObjectType.Character : return "_GameSceneRoot/Field/Characters";
			case ObjectType.Item : return "_GameSceneRoot/Field/Items";
			case ObjectType.Position : return "_GameSceneRoot/Field/Positions";
			case ObjectType.Entrance : return "_GameSceneRoot/Field/Entrances";
			case ObjectType.Portal : return "_GameSceneRoot/Field/Portals";
			case ObjectType.EventTile : return "_GameSceneRoot/Field/EventTiles";
			case ObjectType.Tile : return "_GameSceneRoot/Field/Tiles";
			case ObjectType.Minigame : return "_GameSceneRoot/Field/Minigames";
			default : return null;
		}
	}

	/// <summary>
	/// Item prefabs are loaded from these folders by object name; Position, Entrance, Portal and
	/// EventTile have no prefab folder and log an error.
	/// </summary>
	static string GetObjectPrefabPath(ObjectType type)
	{
		switch(type)
		{
			case ObjectType.Character : return "Prefabs/Characters/Bodies/"; 
			case ObjectType.Item : return "Prefabs/Items/";
			case ObjectType.Tile : return "Prefabs/Tiles/";
			case ObjectType.Minigame : return "Prefabs/Minigames/";
			default : Debug.LogError("Should not occur!!"); return null;
		}
	}

	/// <summary>
	/// Turns a name into a character: "Player" is resolved to the actual character, its Lua
	/// "Status" picks a GameDataEditor record named name_status (for example "Guard_2"), and that
	/// record's bodyType selects which pooled body to use.
	/// </summary>
	static GameObject CreateCharacter(string objName, Vector3 isoPos, Transform parent, bool fadeIn, ObjectDirection direction = ObjectDirection.LeftDown)
	{
		Debug.Log("CreateCharacter");
		Debug.LogFormat("objName : {0}, parent : {1}, fadeIn : {2}, directionIndex : {3}", objName, parent.name, fadeIn, direction);


		GameObject goResult = null;

		var characterName = string.Equals(objName, "Player") ? DialogueLua.GetActorField("Player", "PlayerCharacter").AsString : objName;

		// Characters missing from the dialogue database default to status 1 without touching Lua.
		var characterStatus = DialogueManager.MasterDatabase.GetActor(characterName) == null ? 1 : DialogueLua.GetActorField(characterName, "Status").AsInt;
		var statusKey = characterName + "_" + characterStatus;

		GameDataEditor.GDEObjectStatusDataData GDE_ObjectStatusData = new GameDataEditor.GDEObjectStatusDataData(statusKey);
		var bodyType = GDE_ObjectStatusData.bodyType;

		
		// Passing the player character's actor name also produces an object named "Player",
		// matching how GetObject finds the player.
		if(string.Equals(DialogueLua.GetActorField("Player", "PlayerCharacter").AsString, objName))
		{
			objName = "Player";
		}

		Debug.Log("statusKey : " + statusKey);
		goResult = InstantiateCharacter(objName, characterName, bodyType);

		goResult.name = objName;
		// SetParent with false keeps local values, so placement comes from the iso position set
		// next rather than from the old world transform.
		goResult.transform.SetParent(parent, false);

		BaseCharacterView characterView = goResult.GetComponent<BaseCharacterView>();

		characterView.isoTransform.Position = isoPos;

		characterView.SetupCharacter(characterStatus);
		characterView.SetDirection(direction);
		// The character starts hidden when fadeIn is true and visible otherwise.
		characterView.SetVisible(!fadeIn);
		goResult.SetActive(true);

		// The Contains check keeps the collection free of duplicates when an object already listed
		// comes back.
		if(!MMTools.GameManager.CharacterCollection.Contains(goResult))
		{
			MMTools.GameManager.CharacterCollection.Add(goResult);
		}

		Debug.Log("CreateCharacter End");
	    return goResult;
	}

	/// <summary>
	/// Items are loaded by name from the item prefab folder without caching and are not added to
	/// GameManager.ItemCollection here.
	/// </summary>
	static GameObject CreateItem(ObjectType objType, string objName, Vector3 isoPos, Transform parent, bool fadeIn, ObjectDirection directionIndex = ObjectDirection.LeftDown)
	{
		Debug.Log("CreateItem");
		Debug.LogFormat("objName : {0}, isoPos : {1}, posName : {2}, fadeIn : {3}", objName, isoPos, parent.name, fadeIn);

		var itemPrefab = ResourceManager.Load<GameObject>(GetObjectPrefabPath(objType), objName, ResourceManager.CacheLifeTime.None);

		if(itemPrefab == null)
		{
			Debug.LogError("Could not find itemPrefab : " + objName);
			return null;
		}
		var goInstantiate = GameObject.Instantiate(itemPrefab);

		var baseItemView = goInstantiate.GetComponent<BaseItemView>();
		// Renaming to the prefab's name drops the "(Clone)" suffix Instantiate adds, so later name
		// lookups find the item.
		baseItemView.name = itemPrefab.name;
		baseItemView.transform.SetParent(parent, false);
		
		baseItemView.isoTransform.Position = isoPos;
	
		baseItemView.SetDirection(directionIndex);
		baseItemView.SetVisible(!fadeIn);
		baseItemView.gameObject.SetActive(true);
		
		return goInstantiate;
	}

	/// <summary>
	/// Tries the object pool first and falls back to instantiating a parent prefab. The player uses
	/// a fixed pool key, while other characters try their body type and then the generic "NPC" key
	/// before a new NPC parent prefab is instantiated.
	/// </summary>
	static GameObject InstantiateCharacter(string objName, string characterName, string bodyType)
    {
        Debug.Log("[InstantiateCharacter]");
        Debug.LogFormat("objName : {0}, characterName : {1}, bodyType : {2}", objName, characterName, bodyType);

        GameObject goInstantiate = null;
        GameObject charParentPrefab = null;

        if (string.Equals(objName, "Player"))
        {
            // For the player the bodyType argument is ignored.
            goInstantiate = ObjectPoolingManager.Instance.GetObject("Player", "Player");
            
            if (goInstantiate == null)
            {
                charParentPrefab = ResourceManager.Load<GameObject>("Prefabs/Characters/Parents/", "Player", ResourceManager.CacheLifeTime.None);
                goInstantiate = GameObject.Instantiate(charParentPrefab);
            }
        }
        else
        {
            goInstantiate = ObjectPoolingManager.Instance.GetObject(bodyType, characterName);
            if (goInstantiate == null)
            {
                // 없으면 NPC로 간주하고 가져옴
                goInstantiate = ObjectPoolingManager.Instance.GetObject("NPC", characterName);
                if (goInstantiate == null)
                {
                    //새로 만든다.
                    var npcLifeTime = ResourceManager.CacheLifeTime.Game;
                    // The NPC parent prefab is cached for the Game lifetime, unlike the uncached
                    // player parent prefab.
                    charParentPrefab = ResourceManager.Load<GameObject>("Prefabs/Characters/Parents/", "NPC", npcLifeTime);
                    goInstantiate = GameObject.Instantiate(charParentPrefab);
                }
            }
        }

        return goInstantiate;
    }
	#endregion
}
