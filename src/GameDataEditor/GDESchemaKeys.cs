/*
 * Gathers the schema names as static strings, each equal to its field name, so records can refer
 * to a schema without retyping the text. Among the records here, the product, relation and
 * sequence trigger classes write these into the _gdeSchema entry of SaveToDict, while the quest
 * journal record uses a literal instead.
 */
using UnityEngine;

namespace GameDataEditor
{
    public class GDESchemaKeys
    {
        /// <summary>
        /// Empty constructor; every member is static, so an instance carries no data of its own.
        /// </summary>
        public GDESchemaKeys()
        {
        }
    // Schema names...
    public static string AchievementItem = "AchievementItem";
    public static string CharacterInfoItem = "CharacterInfoItem";
    public static string ChapterDirection = "ChapterDirection";
    public static string DialogueItem = "DialogueItem";
    public static string IllustData = "IllustData";
    public static string LevelInfo = "LevelInfo";
    public static string LevelObjectSetting = "LevelObjectSetting";
    public static string LevelMusicSetting = "LevelMusicSetting";
    public static string LondonJournalItem = "LondonJournalItem";
    public static string LoadingMessage = "LoadingMessage";
    public static string LocalizedText = "LocalizedText";
    public static string LocalizedTextList = "LocalizedTextList";
    public static string LocalizedTextStyle = "LocalizedTextStyle";
    public static string MinigameMessage = "MinigameMessage";
    public static string ObjectStatusData = "ObjectStatusData";
    public static string PortraitBackground = "PortraitBackground";
    /// <summary>
    /// ProductVM_Consumable, ProductVM_NonConsumable, ProductReward_Repeatable, RelationInfo and
    /// SequenceTrigger are the entries the record classes read.
    /// </summary>
    public static string ProductVM_Consumable = "ProductVM_Consumable";
    public static string ProductVM_NonConsumable = "ProductVM_NonConsumable";
    public static string ProductReward_Repeatable = "ProductReward_Repeatable";
    public static string ProductReward_NonRepeatable = "ProductReward_NonRepeatable";
    public static string RelationInfo = "RelationInfo";
    public static string SequenceTrigger = "SequenceTrigger";
    public static string Sprite = "Sprite";
    public static string Sound_BGM = "Sound_BGM";
    public static string Sound_EnvBGM = "Sound_EnvBGM";
    public static string Sound_Effect = "Sound_Effect";
    public static string Tutorial = "Tutorial";
    public static string UserInfo_Deletable = "UserInfo_Deletable";
    public static string UserInfo_NonDeletable = "UserInfo_NonDeletable";
    }
}
