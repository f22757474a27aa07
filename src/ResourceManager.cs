/*
 * Loads Unity assets from Resources and keeps them in five static dictionaries keyed by asset
 * name, one for each CacheLifeTime. It clears those dictionaries in tiers, then unloads unused
 * assets and forces a garbage collection. A sprite lookup turns a Game Data Editor key into a
 * path, a sheet name and a sprite name, then goes through LoadAll, which checks the cache first.
 * When caching is on, LoadAll stores the whole sheet, so the sheet's other sprites are later
 * served without another load. The language code in Localization.Language picks the column for
 * localized text, text lists and sprite names, and SetLanguage fills it in when the class is first
 * used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameDataEditor;

using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using uFrame.Kernel;
using Welravia;
using TMPro;

public class ResourceManager
{
    /// <summary>
    /// Declared from shortest to longest lifetime. ClearCache compares these values with &gt;=, so
    /// this order decides which dictionaries a clear empties, and None means the asset is not
    /// cached.
    /// </summary>
    public enum CacheLifeTime
    {
        None,
        Temp,
        Scene,
        World,
        Game,
        All
    }

    #region 경로
    public const string GDEDATA_PATH = "Data/gde_data";
    public const string FONT_PATH = "Fonts/";
    public const string DIALOGUE_DATABASE = "DialogueDatabase/";
    public const string SPRITESHEET_PATH = "SpriteSheet/";
    public const string SPRITESHEET_ILLUST_PATH = "SpriteSheet/IllustImage/";
    public const string SPRITESHEET_UI_PATH = "SpriteSheet/UI/";
    public const string SPRITESHEET_UI_DI_PATH = "SpriteSheet/UI/UI_Portrait/";
    public const string SPRITESHEET_UI_DI_BG_PATH = "SpriteSheet/UI/UI_DI/Background/";
    public const string PREFAB_PATH = "Prefabs/";
    public const string PREFAB_CHARACTER_PATH = "Prefabs/Characters/";
    public const string PREFAB_CHARACTER_PARENTS_PATH = "Prefabs/Characters/Parents/";
    public const string PREFAB_CHARACTER_BODIES_PATH = "Prefabs/Characters/Bodies/";
    public const string PREFAB_CHARACTER_CUSTOMSETTINGS_PATH = "Prefabs/Characters/CustomSettings/";
    public const string PREFAB_ITEM_PATH = "Prefabs/Items/";
    public const string PREFAB_TILE_PATH = "Prefabs/Tiles/";
    public const string PREFAB_MINIGAME_PATH = "Prefabs/Minigames/";
    public const string PREFAB_UI_PATH = "Prefabs/UI/";
    public const string PREFAB_FX_PATH = "DirectionFx/";

    public const string SAVE_FILE_PATH = "/Resources/Data/";
    public const string SAVE_FILE_NAME = "SaveData.txt";
    public const string GDE_SPRITE_LOADING_PREFIX = "Sprite_Loading_";
    #endregion

    #region 캐시
    /// <summary>
    /// GetFromCache searches the dictionaries in this field order, so a name cached in Temp hides
    /// the same name cached in a longer lifetime.
    /// </summary>
    private static Dictionary<string, object> _lifetimeTempCacheDict = new Dictionary<string, object>();
    private static Dictionary<string, object> _lifetimeSceneCacheDict = new Dictionary<string, object>();
    private static Dictionary<string, object> _lifetimeWorldCacheDict = new Dictionary<string, object>();
    private static Dictionary<string, object> _lifetimeGameCacheDict = new Dictionary<string, object>();
    /// <summary>
    /// Only ClearCache(CacheLifeTime.All) empties this one; a scene-transition clear never does.
    /// </summary>
    private static Dictionary<string, object> _lifetimeAllCacheDict = new Dictionary<string, object>();
    #endregion

    /// <summary>
    /// Runs once, before the first use of any ResourceManager member, so the language is set before
    /// any localized lookup made through this class.
    /// </summary>
    static ResourceManager()
    {
        Debug.Log("ResourceManager");
        SetLanguage();
    }

    #region GetGDEData
    /// <summary>
    /// Returns the sprite named spriteName from the sheet at path + sheetName, or null in three
    /// cases: the key is empty, the record lacks a sheet or sprite name, or the sheet has no such
    /// sprite. Example: path "SpriteSheet/UI/", sheet "Icons" and sprite "Coin" load every sprite
    /// in "SpriteSheet/UI/Icons" and pick "Coin".
    /// </summary>
    public static Sprite GetSpriteByGDEKey(string gdeSpriteKey, CacheLifeTime cacheLifeTime = CacheLifeTime.None)
    {
        Debug.Log("[GetSpriteByGDEKey]");
        Debug.LogFormat("gdeKey : {0}, cacheLifeTime : {1}", gdeSpriteKey, cacheLifeTime);

        if (string.IsNullOrEmpty(gdeSpriteKey))
            return null;

        GDESpriteData gdeData = new GDESpriteData(gdeSpriteKey);

        if(string.IsNullOrEmpty(gdeData.sheetName) || string.IsNullOrEmpty(gdeData.spriteName))
        {
            Debug.LogWarning("Could not find sprite. key : " + gdeSpriteKey);
            return null;
        }
        
        Sprite sprite = LoadAll<Sprite>(gdeData.path + gdeData.sheetName, gdeData.spriteName, cacheLifeTime);

        if (sprite == null)
            Debug.LogWarningFormat("Cound not find sprite, key : {0}, Path : {1}, sheetName : {2}, spriteName : {3}", gdeSpriteKey, gdeData.path, gdeData.sheetName, gdeData.spriteName);
        else
            Debug.Log("Loaded : " + sprite.name);
        
        return sprite;
    }

    /// <summary>
    /// Same lookup as GetSpriteByGDEKey, but the sheet and sprite names come from the record's
    /// columns for the current language. The base names must still be non-empty, or the method
    /// returns null before it reads the localized ones.
    /// </summary>
    public static Sprite GetLocalizedSpriteByGDEKey(string gdeSpriteKey, CacheLifeTime cacheLifeTime = CacheLifeTime.None)
    {
        Debug.Log("[GetSpriteByGDEKey]");
        Debug.LogFormat("gdeKey : {0}, cacheLifeTime : {1}", gdeSpriteKey, cacheLifeTime);

        if (string.IsNullOrEmpty(gdeSpriteKey))
            return null;

        GDESpriteData gdeData = new GDESpriteData(gdeSpriteKey);

        if(string.IsNullOrEmpty(gdeData.sheetName) || string.IsNullOrEmpty(gdeData.spriteName))
        {
            Debug.LogWarning("Could not find sprite. key : " + gdeSpriteKey);
            return null;
        }

        string sheetName = null;
        string spriteName = null;

        GetLocalizedSpriteAndSheetName(gdeData, out sheetName, out spriteName);
        
        // The localized sheet can differ from the base sheet, but it is loaded from the same path.
        Sprite sprite = LoadAll<Sprite>(gdeData.path + sheetName, spriteName, cacheLifeTime);

        if (sprite == null)
            Debug.LogWarningFormat("Cound not find sprite, key : {0}, Path : {1}, sheetName : {2}, spriteName : {3}", gdeSpriteKey, gdeData.path, sheetName, spriteName);

        return sprite;
    }

    /// <summary>
    /// Maps the current language code to the record's localized fields; "de" reads the fields with
    /// the Ge suffix. An unknown code logs an error and sets both outputs to null.
    /// </summary>
    private static void GetLocalizedSpriteAndSheetName(GDESpriteData data, out string sheetName, out string spriteName)
    {
        switch(Localization.Language)
        {
            case "kr":
                sheetName = data.sheetNameKr;
                spriteName = data.spriteNameKr;
                return;
            case "jp":
                sheetName = data.sheetNameJp;
                spriteName = data.spriteNameJp;
                return;
            case "en":
                sheetName = data.sheetNameEn;
                spriteName = data.spriteNameEn;
                return;
            case "de":
                sheetName = data.sheetNameGe;
                spriteName = data.spriteNameGe;
                return;
            case "fr":
                sheetName = data.sheetNameFr;
                spriteName = data.spriteNameFr;
                return;
        }

        Debug.LogErrorFormat("Could not find {0} language, please check gde data", Localization.Language);
        sheetName = null;
        spriteName = null;
    }
    #endregion

    #region Load
    /// <summary>
    /// Returns the named asset and checks every cache lifetime first. On a miss it loads every
    /// asset at resourcePath. With None it searches that array by exact name and caches nothing;
    /// otherwise it caches each asset under its own name and reads the requested one back from the
    /// cache. Example: a Scene request for "Coin" in a sheet holding "Coin" and "Gem" caches both,
    /// so a later request for "Gem" skips Resources. An empty result returns null.
    /// </summary>
    public static T LoadAll<T>(string resourcePath, string resourceName, CacheLifeTime cacheLifeTime = CacheLifeTime.None) where T : UnityEngine.Object
    {
        T data = GetFromCache<T>(resourceName);

        if (data == null)
        {
            T[] dataArr = Resources.LoadAll<T>(resourcePath);

            if (dataArr.Length == 0)
                return null;

            if (cacheLifeTime == CacheLifeTime.None)
            {
                data = Array.Find(dataArr, _data => { return string.Equals(_data.name, resourceName); });
                if (data == null)
                    return null;
            }
            else
            {
                for (int i = 0; i < dataArr.Length; i++)
                    AddResourceToCache(dataArr[i], cacheLifeTime);

                data = GetFromCache<T>(resourceName);
            }
        }

        return data;
    }

    /// <summary>
    /// Loads one asset from resourcePath + resourceName, so resourcePath must end with a separator,
    /// as the path constants here do. The cache is checked by resourceName alone, and the asset is
    /// cached under its own name unless the lifetime is None.
    /// </summary>
    public static T Load<T>(string resourcePath, string resourceName, CacheLifeTime cacheLifeTime = CacheLifeTime.None) where T : UnityEngine.Object
    {
        T data = GetFromCache<T>(resourceName);

        if(data == null)
        {
            data = Resources.Load<T>(resourcePath + resourceName);

            if (data == null)
                return null;

            if(cacheLifeTime != CacheLifeTime.None)
                AddResourceToCache(data, cacheLifeTime);
        }

        return data;
    }

    #endregion

    #region Clear
    /// <summary>
    /// At Game or above this first publishes ClearObjectPoolCommand. It then empties the cache
    /// tiers for the transition, unloads unreferenced assets, forces a collection, and finally
    /// publishes ClearResourceEvent carrying the transition type.
    /// </summary>
    public static void ClearResources(Welravia.SceneTransitionType sceneTransitionType)
    {
        Debug.Log("[ClearResources] " + sceneTransitionType);

        if (sceneTransitionType >= SceneTransitionType.Game)        
            uFrameKernel.Instance.Publish(new ClearObjectPoolCommand()); 

        // Cache entries have to be dropped before UnloadUnusedAssets, because the dictionaries
        // still reference those assets and would keep them loaded.
        ClearCache(sceneTransitionType);
        
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        uFrameKernel.Instance.Publish(new ClearResourceEvent() { sceneTransitionType = sceneTransitionType });
    }
    /// <summary>
    /// Clears by lifetime instead of by transition and publishes nothing; with the default None
    /// only the Temp dictionary is emptied.
    /// </summary>
    public static void ClearResources(ResourceManager.CacheLifeTime cacheLifeTime = CacheLifeTime.None)
    {
        Debug.Log("[ClearResources] " + cacheLifeTime);
        
        ClearCache(cacheLifeTime);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion

    #region Cache
    /// <summary>
    /// Returns the first entry found under the key. The as cast gives null when that entry is not a
    /// T, and the later dictionaries are then not searched.
    /// </summary>
    private static T GetFromCache<T>(string cacheKey) where T : UnityEngine.Object
    {
        if (_lifetimeTempCacheDict.ContainsKey(cacheKey))
            return _lifetimeTempCacheDict[cacheKey] as T;

        if (_lifetimeSceneCacheDict.ContainsKey(cacheKey))
            return _lifetimeSceneCacheDict[cacheKey] as T;
        
        if (_lifetimeWorldCacheDict.ContainsKey(cacheKey))
            return _lifetimeWorldCacheDict[cacheKey] as T;
        
        if (_lifetimeGameCacheDict.ContainsKey(cacheKey))
            return _lifetimeGameCacheDict[cacheKey] as T;

        if (_lifetimeAllCacheDict.ContainsKey(cacheKey))
            return _lifetimeAllCacheDict[cacheKey] as T;

        return null;
    }
    /// <summary>
    /// Stores data under data.name in its lifetime's dictionary and leaves an existing key
    /// unchanged; None stores nothing. The same name can exist in several lifetimes' dictionaries
    /// at once.
    /// </summary>
    private static void AddResourceToCache<T>(T data, CacheLifeTime cacheLifeTime) where T : UnityEngine.Object
    {
        Debug.Log("[AddResourceToCache]");
        Debug.LogFormat("data : {0}, cacheLifeTime : {1}", data.name, cacheLifeTime.ToString());

        if (cacheLifeTime == CacheLifeTime.Temp)
        {
            if (!_lifetimeTempCacheDict.ContainsKey(data.name))
                _lifetimeTempCacheDict.Add(data.name, data);
        }
        else if (cacheLifeTime == CacheLifeTime.Scene)
        {
            if (!_lifetimeSceneCacheDict.ContainsKey(data.name))
                _lifetimeSceneCacheDict.Add(data.name, data);
        }
        else if (cacheLifeTime == CacheLifeTime.World)
        {
            if (!_lifetimeWorldCacheDict.ContainsKey(data.name))
                _lifetimeWorldCacheDict.Add(data.name, data);
        }
        else if (cacheLifeTime == CacheLifeTime.Game)
        {
            if (!_lifetimeGameCacheDict.ContainsKey(data.name))
                _lifetimeGameCacheDict.Add(data.name, data);
        }
        else if (cacheLifeTime == CacheLifeTime.All)
        {
            if (!_lifetimeAllCacheDict.ContainsKey(data.name))
                _lifetimeAllCacheDict.Add(data.name, data);
        }
    }
    /// <summary>
    /// Temp is always emptied; Scene, World and Game are each emptied when the transition is at or
    /// past SceneChange, World or Game in the enum's order. Example: World empties Temp, Scene and
    /// World and keeps Game and All.
    /// </summary>
    private static void ClearCache(Welravia.SceneTransitionType sceneTransitionType)
    {
        Debug.Log("[ClearCache] " + sceneTransitionType);
        Debug.LogFormat("before - temp : {0}, scene : {1}, world : {2}, game : {3}, all : {4}", 
            _lifetimeTempCacheDict.Count, _lifetimeSceneCacheDict.Count, _lifetimeWorldCacheDict.Count, _lifetimeGameCacheDict.Count, _lifetimeAllCacheDict.Count);


        _lifetimeTempCacheDict.Clear();
        if (sceneTransitionType >= SceneTransitionType.SceneChange)
            _lifetimeSceneCacheDict.Clear();
        if (sceneTransitionType >= SceneTransitionType.World)
            _lifetimeWorldCacheDict.Clear();
        if (sceneTransitionType >= SceneTransitionType.Game)
            _lifetimeGameCacheDict.Clear();
        
        Debug.LogFormat("after - temp: {0}, scene : {1}, world : {2}, game : {3}, all : {4}", 
            _lifetimeTempCacheDict.Count, _lifetimeSceneCacheDict.Count, _lifetimeWorldCacheDict.Count, _lifetimeGameCacheDict.Count, _lifetimeAllCacheDict.Count);
    }
    /// <summary>
    /// Example: Scene empties Temp and Scene, All empties all five, and None or Temp empties only
    /// Temp.
    /// </summary>
    private static void ClearCache(CacheLifeTime cacheLifeTime = CacheLifeTime.None)
    {
        _lifetimeTempCacheDict.Clear();

        if(cacheLifeTime >= CacheLifeTime.Scene)
            _lifetimeSceneCacheDict.Clear();

        if(cacheLifeTime >= CacheLifeTime.World)
            _lifetimeWorldCacheDict.Clear();

        if(cacheLifeTime >= CacheLifeTime.Game)
            _lifetimeGameCacheDict.Clear();

        if(cacheLifeTime >= CacheLifeTime.All)
            _lifetimeAllCacheDict.Clear();
    }
    #endregion

    #region Localization
    /// <summary>
    /// A language stored in the non-deletable user data is copied into ObscuredPrefs first, so it
    /// overrides any other saved value. The device language is used, and saved, only when no value
    /// is saved. Either way, the Dialogue System's localization language and Localization.Language
    /// end up with the same code.
    /// </summary>
    public static void SetLanguage()
    {
        GDEUserInfo_NonDeletableData nonDeletableData = new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
        if(!string.IsNullOrEmpty(nonDeletableData.Language))
        {
            ObscuredPrefs.SetString("Key_Language", nonDeletableData.Language);
        }

        if (!ObscuredPrefs.HasKey("Key_Language"))
        {
            DialogueManager.Instance.displaySettings.localizationSettings.language = GetLanguage(Application.systemLanguage);
            Localization.Language = DialogueManager.Instance.displaySettings.localizationSettings.language;

            ObscuredPrefs.SetString("Key_Language", Localization.Language);
        }
        else
        {
            DialogueManager.Instance.displaySettings.localizationSettings.language = ObscuredPrefs.GetString("Key_Language");
            Localization.Language = DialogueManager.Instance.displaySettings.localizationSettings.language;
        }

        Debug.Log("Set language to : " + Localization.Language);
    }
    /// <summary>
    /// Only Korean, Japanese, German and French get their own codes; every other device language
    /// falls back to "en".
    /// </summary>
    private static string GetLanguage(SystemLanguage systemLanguage)
    {
        switch(systemLanguage)
        {
            case SystemLanguage.Korean:
                return "kr";
            case SystemLanguage.Japanese:
                return "jp";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.French:
                return "fr";
            default:
                return "en";
        }
    }
    /// <summary>
    /// Reads the text record for gdeKey and returns the column for the current language code. A
    /// code other than kr, jp, en, de or fr logs an error and returns null.
    /// </summary>
    public static string GetLocalizedText(string gdeKey)
    {
        GDELocalizedTextData gdeLocalizedData = new GDELocalizedTextData(gdeKey);
        
        if(gdeLocalizedData == null)
        {
            Debug.LogError("gdeLocalizedData is null. gdeKey : " + gdeKey);
            return null;
        }

        switch(Localization.Language)
        {
            case "kr":
                return gdeLocalizedData.kr;
            case "jp":
                return gdeLocalizedData.jp;
            case "en":
                return gdeLocalizedData.en;
            case "de":
                return gdeLocalizedData.de;
            case "fr":
                return gdeLocalizedData.fr;
        }

        Debug.LogErrorFormat("Could not find {0} language, please check gde data", Localization.Language);
        return null;
    }

    /// <summary>
    /// Picks the language column the same way as GetLocalizedText, but returns the record's list.
    /// </summary>
    public static List<string> GetLocalizedTextList(string gdeKey)
    {
        GDELocalizedTextListData gdeLocalizedData = new GDELocalizedTextListData(gdeKey);

        switch (Localization.Language)
        {
            case "kr":
                return gdeLocalizedData.kr;
            case "jp":
                return gdeLocalizedData.jp;
            case "en":
                return gdeLocalizedData.en;
            case "de":
                return gdeLocalizedData.de;
            case "fr":
                return gdeLocalizedData.fr;
        }

        Debug.LogErrorFormat("Could not find {0} language, please check gde data", Localization.Language);
        return null;
    }
    /// <summary>
    /// Copies a per-language style onto the label, and a null label or style logs an error and
    /// changes nothing. The font is always replaced, and the material only when a preset is set.
    /// Auto-sizing is set only when the style turns it on, so false leaves the label's current
    /// setting. A font size of 0 keeps the label's size, and spacing is copied only when
    /// overrideSpacingOption is true.
    /// </summary>
    public static void SetTextStyleFromLocalization(TextMeshProUGUI tmproUI, TextLocalStyle textLocalStyle)
    {
        if(tmproUI == null)
        {
            Debug.LogError("tmpUI == null");
            return;
        }

        if(textLocalStyle == null)
        {
            Debug.LogError("textLocalStyle == null");
            return;
        }

        tmproUI.font = textLocalStyle.font;

        if(textLocalStyle.materialPreset != null)
        {
            tmproUI.fontMaterial = textLocalStyle.materialPreset;
        }
        
        if(textLocalStyle.autoSize == true)
        {
            tmproUI.enableAutoSizing = textLocalStyle.autoSize;
            tmproUI.fontSizeMin = textLocalStyle.minSize;
            tmproUI.fontSizeMax = textLocalStyle.maxSize;
        }

        if(textLocalStyle.fontSize != 0)
        {
            tmproUI.fontSize = textLocalStyle.fontSize;
        }

        if(textLocalStyle.overrideSpacingOption == true)
        {
            tmproUI.characterSpacing = textLocalStyle.characterSpacing;
            tmproUI.wordSpacing = textLocalStyle.wordSpacing;
            tmproUI.lineSpacing = textLocalStyle.lineSpacing;
            tmproUI.paragraphSpacing = textLocalStyle.paragraphSpacing;
        }
    }
    #endregion
}
