/*
 * Gathers the item keys the game names in code as static strings. Each field is named
 * <schema>_<item name> and holds the item's name in the data file, for example
 * LocalizedText_Local_Close = "Local_Close" is the item "Local_Close" of the LocalizedText schema.
 */
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// Every key is a public static field that is not readonly, so any code can reassign one at
    /// runtime, and each later lookup through that field then uses the new name. The string, not
    /// the field name, is what has to match the item in the data file, so a field can be renamed
    /// without changing which item it points to.
    /// </summary>
    public class GDEItemKeys
    {
        /// <summary>
        /// Empty constructor; every member is static, so an instance carries no data of its own.
        /// </summary>
        public GDEItemKeys()
        {
        }
    // LocalizedText
    public static string LocalizedText_Local_Achievement = "Local_Achievement";
    /// <summary>
    /// Within each schema group the fields are in ordinal (character code) order of item name, and
    /// the groups themselves run LocalizedText, ProductReward_Repeatable, ProductVM_Consumable,
    /// Sprite, UserInfo_Deletable, UserInfo_NonDeletable in that same order.
    /// </summary>
    public static string LocalizedText_Local_Ads = "Local_Ads";
    public static string LocalizedText_Local_AdsPopup_Desc = "Local_AdsPopup_Desc";
    public static string LocalizedText_Local_Backup = "Local_Backup";
    public static string LocalizedText_Local_BeUpdatedLater = "Local_BeUpdatedLater";
    public static string LocalizedText_Local_BuyingMoreQuests = "Local_BuyingMoreQuests";
    public static string LocalizedText_Local_Cancel = "Local_Cancel";
    public static string LocalizedText_Local_CharacterInfo = "Local_CharacterInfo";
    /// <summary>
    /// The four full-name keys differ only in their last part (Daroga, DarogaOld, Erik, Phantom).
    /// Each names a separate item with its own text, so DarogaOld is not derived from Daroga.
    /// </summary>
    public static string LocalizedText_Local_CharacterInfo_FullName_Daroga = "Local_CharacterInfo_FullName_Daroga";
    public static string LocalizedText_Local_CharacterInfo_FullName_DarogaOld = "Local_CharacterInfo_FullName_DarogaOld";
    public static string LocalizedText_Local_CharacterInfo_FullName_Erik = "Local_CharacterInfo_FullName_Erik";
    public static string LocalizedText_Local_CharacterInfo_FullName_Phantom = "Local_CharacterInfo_FullName_Phantom";
    public static string LocalizedText_Local_CharacterInfo_NotUnlockedCharacter = "Local_CharacterInfo_NotUnlockedCharacter";
    public static string LocalizedText_Local_CharacterInfo_RelationWithWho = "Local_CharacterInfo_RelationWithWho";
    public static string LocalizedText_Local_CharacterInfo_SelectTargetCharacter = "Local_CharacterInfo_SelectTargetCharacter";
    public static string LocalizedText_Local_Close = "Local_Close";
    public static string LocalizedText_Local_CloudService = "Local_CloudService";
    public static string LocalizedText_Local_CloudService_BackupDesc = "Local_CloudService_BackupDesc";
    public static string LocalizedText_Local_CloudService_CloudAndLocalDataInfo = "Local_CloudService_CloudAndLocalDataInfo";
    public static string LocalizedText_Local_CloudService_DataDontExist = "Local_CloudService_DataDontExist";
    public static string LocalizedText_Local_CloudService_DataInfo = "Local_CloudService_DataInfo";
    public static string LocalizedText_Local_CloudService_MustUpdateGameToRetoreCloudData = "Local_CloudService_MustUpdateGameToRetoreCloudData";
    public static string LocalizedText_Local_CloudService_RestoreDesc = "Local_CloudService_RestoreDesc";
    public static string LocalizedText_Local_Completion = "Local_Completion";
    public static string LocalizedText_Local_Confirm = "Local_Confirm";
    public static string LocalizedText_Local_Connect = "Local_Connect";
    public static string LocalizedText_Local_Connecting = "Local_Connecting";
    public static string LocalizedText_Local_ConnectionFailed = "Local_ConnectionFailed";
    public static string LocalizedText_Local_Continue = "Local_Continue";
    public static string LocalizedText_Local_Credit = "Local_Credit";
    public static string LocalizedText_Local_CurrentQuest = "Local_CurrentQuest";
    public static string LocalizedText_Local_DataReset = "Local_DataReset";
    public static string LocalizedText_Local_DoItLater = "Local_DoItLater";
    public static string LocalizedText_Local_DoYouWantToBuyQuest = "Local_DoYouWantToBuyQuest";
    /// <summary>
    /// There are two title pairs, Gseeds and Project. Each pair is split into a MainTitle item and
    /// a SubTitle item, and each of those is looked up on its own.
    /// </summary>
    public static string LocalizedText_Local_Ending_GseedsTitle_MainTitle = "Local_Ending_GseedsTitle_MainTitle";
    public static string LocalizedText_Local_Ending_GseedsTitle_SubTitle = "Local_Ending_GseedsTitle_SubTitle";
    public static string LocalizedText_Local_Ending_ProjectTitle_MainTitle = "Local_Ending_ProjectTitle_MainTitle";
    public static string LocalizedText_Local_Ending_ProjectTitle_SubTitle = "Local_Ending_ProjectTitle_SubTitle";
    public static string LocalizedText_Local_GameOver = "Local_GameOver";
    public static string LocalizedText_Local_GameReview = "Local_GameReview";
    /// <summary>
    /// Items ending in _Desc are separate items from any key without the suffix. The same holds for
    /// AdsPopup, QuitGame, Reset, ReviewApp, ShortageOfCurrency and ToMainMenu, and for
    /// AdsPopup_Desc and QuitGame_Desc no key without the suffix exists.
    /// </summary>
    public static string LocalizedText_Local_Hint = "Local_Hint";
    public static string LocalizedText_Local_Hint_Desc = "Local_Hint_Desc";
    /// <summary>
    /// Ordinal order in practice: Local_IllustGallery sits before
    /// Local_Illust_AchievementIllustGuide because 'G' (71) sorts below '_' (95).
    /// </summary>
    public static string LocalizedText_Local_IllustGallery = "Local_IllustGallery";
    public static string LocalizedText_Local_Illust_AchievementIllustGuide = "Local_Illust_AchievementIllustGuide";
    public static string LocalizedText_Local_Illust_EndingIllustGuide = "Local_Illust_EndingIllustGuide";
    public static string LocalizedText_Local_Illust_NewIllustOpenNotice = "Local_Illust_NewIllustOpenNotice";
    public static string LocalizedText_Local_Illust_PurchaseQuestion = "Local_Illust_PurchaseQuestion";
    public static string LocalizedText_Local_Illust_QuestIllustGuide = "Local_Illust_QuestIllustGuide";
    public static string LocalizedText_Local_Illust_QuestLockGuide = "Local_Illust_QuestLockGuide";
    public static string LocalizedText_Local_Internet = "Local_Internet";
    public static string LocalizedText_Local_InternetConnectionCheck = "Local_InternetConnectionCheck";
    public static string LocalizedText_Local_InternetConnectionFailed = "Local_InternetConnectionFailed";
    public static string LocalizedText_Local_LanguageSetting = "Local_LanguageSetting";
    public static string LocalizedText_Local_LetterGame_GuideText = "Local_LetterGame_GuideText";
    public static string LocalizedText_Local_MainMenu = "Local_MainMenu";
    public static string LocalizedText_Local_Move = "Local_Move";
    public static string LocalizedText_Local_Nothing = "Local_Nothing";
    public static string LocalizedText_Local_Notification = "Local_Notification";
    public static string LocalizedText_Local_Pause = "Local_Pause";
    public static string LocalizedText_Local_PriceWithGoldIcon = "Local_PriceWithGoldIcon";
    public static string LocalizedText_Local_PrivacyPolicy = "Local_PrivacyPolicy";
    public static string LocalizedText_Local_PromotionTimeRemaining = "Local_PromotionTimeRemaining";
    public static string LocalizedText_Local_Purchase = "Local_Purchase";
    /// <summary>
    /// Local_PurchaseCompleted and Local_PurchaseSuccessed are two distinct items, so choosing one
    /// where the other is meant shows different text without any error.
    /// </summary>
    public static string LocalizedText_Local_PurchaseCompleted = "Local_PurchaseCompleted";
    public static string LocalizedText_Local_PurchaseFailed = "Local_PurchaseFailed";
    /// <summary>
    /// The recovery keys are a base item plus two outcome items, _Failed and _Succeed, each with
    /// its own text.
    /// </summary>
    public static string LocalizedText_Local_PurchaseRecovery = "Local_PurchaseRecovery";
    public static string LocalizedText_Local_PurchaseRecovery_Failed = "Local_PurchaseRecovery_Failed";
    public static string LocalizedText_Local_PurchaseRecovery_Succeed = "Local_PurchaseRecovery_Succeed";
    public static string LocalizedText_Local_PurchaseSuccessed = "Local_PurchaseSuccessed";
    /// <summary>
    /// These two warnings differ only in "QuestCompletedAtLeastOnce" versus
    /// "QuestIsNotCompletedAtLeastOnce". Picking the wrong field silently shows the other warning.
    /// </summary>
    public static string LocalizedText_Local_QuestSummaryPopup_StartOverWarningIfQuestCompletedAtLeastOnce = "Local_QuestSummaryPopup_StartOverWarningIfQuestCompletedAtLeastOnce";
    public static string LocalizedText_Local_QuestSummaryPopup_StartOverWarningIfQuestIsNotCompletedAtLeastOnce = "Local_QuestSummaryPopup_StartOverWarningIfQuestIsNotCompletedAtLeastOnce";
    public static string LocalizedText_Local_QuitGame_Desc = "Local_QuitGame_Desc";
    public static string LocalizedText_Local_Reset = "Local_Reset";
    public static string LocalizedText_Local_Reset_Desc = "Local_Reset_Desc";
    public static string LocalizedText_Local_Restore = "Local_Restore";
    public static string LocalizedText_Local_ReviewApp = "Local_ReviewApp";
    public static string LocalizedText_Local_ReviewApp_Desc = "Local_ReviewApp_Desc";
    public static string LocalizedText_Local_RewardWithCrownIcon = "Local_RewardWithCrownIcon";
    public static string LocalizedText_Local_Setting = "Local_Setting";
    public static string LocalizedText_Local_Shop = "Local_Shop";
    public static string LocalizedText_Local_ShortageOfCurrency = "Local_ShortageOfCurrency";
    public static string LocalizedText_Local_ShortageOfCurrency_Desc = "Local_ShortageOfCurrency_Desc";
    public static string LocalizedText_Local_Start = "Local_Start";
    public static string LocalizedText_Local_StartOver = "Local_StartOver";
    public static string LocalizedText_Local_StoryReview = "Local_StoryReview";
    public static string LocalizedText_Local_SyncFailed = "Local_SyncFailed";
    /// <summary>
    /// Local_SyncSuccessed comes before Local_Synchronizing because, at the fifth character, 'S'
    /// (83) sorts below 'h' (104).
    /// </summary>
    public static string LocalizedText_Local_SyncSuccessed = "Local_SyncSuccessed";
    public static string LocalizedText_Local_Synchronizing = "Local_Synchronizing";
    public static string LocalizedText_Local_SystemMessage_AllDataResetDone = "Local_SystemMessage_AllDataResetDone";
    public static string LocalizedText_Local_TapToStart = "Local_TapToStart";
    public static string LocalizedText_Local_TermsOfService = "Local_TermsOfService";
    public static string LocalizedText_Local_ToMainMenu = "Local_ToMainMenu";
    public static string LocalizedText_Local_ToMainMenu_Desc = "Local_ToMainMenu_Desc";
    public static string LocalizedText_Local_Unlock = "Local_Unlock";
    public static string LocalizedText_Local_Use = "Local_Use";
    public static string LocalizedText_Local_Warning = "Local_Warning";
    public static string LocalizedText_Local_WatchAds = "Local_WatchAds";
    // ProductReward_Repeatable
    public static string ProductReward_Repeatable_RepeatableRewardProduct_Ads = "RepeatableRewardProduct_Ads";
    // ProductVM_Consumable
    public static string ProductVM_Consumable_ConsumableVMProduct_Hint = "ConsumableVMProduct_Hint";
    // Sprite
    public static string Sprite_Sprite_Minigame_BackgroundLetter = "Sprite_Minigame_BackgroundLetter";
    /// <summary>
    /// Sprite fields start with Sprite_Sprite_ because the schema name Sprite is put in front of
    /// item names that already begin with Sprite_. For example, Sprite_Sprite_QTE_Mask holds
    /// "Sprite_QTE_Mask".
    /// </summary>
    public static string Sprite_Sprite_Minigame_BackgroundNewspaper = "Sprite_Minigame_BackgroundNewspaper";
    public static string Sprite_Sprite_Minigame_Letter = "Sprite_Minigame_Letter";
    public static string Sprite_Sprite_Minigame_Newspaper = "Sprite_Minigame_Newspaper";
    /// <summary>
    /// The fourteen QTE items, Barrel through TrapDoorTorture, are separate sprites. The Tap ones
    /// (TapDoor, TapFrame, TapMirror) have their own items and do not share one with Door, Frame or
    /// Mirror.
    /// </summary>
    public static string Sprite_Sprite_QTE_Barrel = "Sprite_QTE_Barrel";
    public static string Sprite_Sprite_QTE_BoardDressing = "Sprite_QTE_BoardDressing";
    public static string Sprite_Sprite_QTE_Desert = "Sprite_QTE_Desert";
    public static string Sprite_Sprite_QTE_Forest = "Sprite_QTE_Forest";
    public static string Sprite_Sprite_QTE_FrameWindowLouis = "Sprite_QTE_FrameWindowLouis";
    public static string Sprite_Sprite_QTE_Grasshopper = "Sprite_QTE_Grasshopper";
    public static string Sprite_Sprite_QTE_Mask = "Sprite_QTE_Mask";
    public static string Sprite_Sprite_QTE_OldDoor = "Sprite_QTE_OldDoor";
    public static string Sprite_Sprite_QTE_Pillar = "Sprite_QTE_Pillar";
    public static string Sprite_Sprite_QTE_Scorpion = "Sprite_QTE_Scorpion";
    public static string Sprite_Sprite_QTE_TapDoor = "Sprite_QTE_TapDoor";
    public static string Sprite_Sprite_QTE_TapFrame = "Sprite_QTE_TapFrame";
    public static string Sprite_Sprite_QTE_TapMirror = "Sprite_QTE_TapMirror";
    public static string Sprite_Sprite_QTE_TrapDoorTorture = "Sprite_QTE_TrapDoorTorture";
    public static string Sprite_Sprite_SecretDoor_Machine = "Sprite_SecretDoor_Machine";
    public static string Sprite_Sprite_SecretDoor_Mirror = "Sprite_SecretDoor_Mirror";
    public static string Sprite_Sprite_SecretDoor_SkullFrame = "Sprite_SecretDoor_SkullFrame";
    /// <summary>
    /// The Selected page icon is a separate item, not a state of PageIcon. The illustration
    /// PageCircle and SelectedPageCircle below are paired the same way.
    /// </summary>
    public static string Sprite_Sprite_Tutorial_PageIcon = "Sprite_Tutorial_PageIcon";
    public static string Sprite_Sprite_Tutorial_SelectedPageIcon = "Sprite_Tutorial_SelectedPageIcon";
    /// <summary>
    /// Of the CharInfo thumbnails, BtnThumb has both a Silhouette item and an Unknown item,
    /// MiniThumb has only a Silhouette item, and BGThumb has only an Empty item.
    /// </summary>
    public static string Sprite_Sprite_UI_CharInfo_BGThumb_Empty = "Sprite_UI_CharInfo_BGThumb_Empty";
    public static string Sprite_Sprite_UI_CharInfo_BtnThumb_Silhouette = "Sprite_UI_CharInfo_BtnThumb_Silhouette";
    public static string Sprite_Sprite_UI_CharInfo_BtnThumb_Unknown = "Sprite_UI_CharInfo_BtnThumb_Unknown";
    public static string Sprite_Sprite_UI_CharInfo_MiniThumb_Silhouette = "Sprite_UI_CharInfo_MiniThumb_Silhouette";
    /// <summary>
    /// Caption buttons come as separate Open and Close items rather than one sprite flipped.
    /// </summary>
    public static string Sprite_Sprite_UI_Illust_CaptionCloseButton = "Sprite_UI_Illust_CaptionCloseButton";
    public static string Sprite_Sprite_UI_Illust_CaptionOpenButton = "Sprite_UI_Illust_CaptionOpenButton";
    public static string Sprite_Sprite_UI_Illust_PageCircle = "Sprite_UI_Illust_PageCircle";
    public static string Sprite_Sprite_UI_Illust_SelectedPageCircle = "Sprite_UI_Illust_SelectedPageCircle";
    /// <summary>
    /// ShopLock and StoryLock each have a plain item and an _IAP item, four distinct keys in all.
    /// </summary>
    public static string Sprite_Sprite_UI_Illust_ShopLock = "Sprite_UI_Illust_ShopLock";
    public static string Sprite_Sprite_UI_Illust_ShopLock_IAP = "Sprite_UI_Illust_ShopLock_IAP";
    public static string Sprite_Sprite_UI_Illust_StoryLock = "Sprite_UI_Illust_StoryLock";
    public static string Sprite_Sprite_UI_Illust_StoryLock_IAP = "Sprite_UI_Illust_StoryLock_IAP";
    public static string Sprite_Sprite_UI_Menubar_Close = "Sprite_UI_Menubar_Close";
    public static string Sprite_Sprite_UI_Menubar_Open = "Sprite_UI_Menubar_Open";
    /// <summary>
    /// The progress board has one item per state, Disabled and Normal.
    /// </summary>
    public static string Sprite_Sprite_UI_QuestSelection_ProgressBoard_Disabled = "Sprite_UI_QuestSelection_ProgressBoard_Disabled";
    public static string Sprite_Sprite_UI_QuestSelection_ProgressBoard_Normal = "Sprite_UI_QuestSelection_ProgressBoard_Normal";
    public static string Sprite_Sprite_UI_TriggerIcon_Character = "Sprite_UI_TriggerIcon_Character";
    public static string Sprite_Sprite_UI_TriggerIcon_Item = "Sprite_UI_TriggerIcon_Item";
    // UserInfo_Deletable
    public static string UserInfo_Deletable_UserInfoDeletable = "UserInfoDeletable";
    // UserInfo_NonDeletable
    public static string UserInfo_NonDeletable_UserInfoNonDeletable = "UserInfoNonDeletable";
    }
}
