/// <summary>
/// Holds the string keys for saved settings: currency, first-play and ad-watch dates, promotion
/// dates, purchased and rewarded product records, language, and the GDPR, trigger-warning and
/// policy agreements. Each key must stay unchanged and distinct from the others, or values saved
/// under an earlier key can no longer be read back.
/// </summary>
public static class ObscuredPrefKey
{
    public const string OP_KEY_CURRENCY	= "Key_CurrencyKey";
    public const string OP_KEY_FIRST_PLAY_DATE = "Key_FirstPlayDate";
    public const string OP_KEY_ALL_IN_ONE_PROMOTION_START_DATE = "Key_AllInOnePromotionStartDate";
    public const string OP_KEY_LAST_WATCH_ADS_DATE = "Key_LastWatchAdsDate";
    public const string OP_KEY_EARLYBIRD_PROMOTION_DATE = "Key_EarlybirdPromotionDate";
    public const string OP_KEY_PURCHASED_NC_RM_PRODUCT	= "Key_PurchasedNCRMProduct";
    public const string OP_KEY_PURCHASED_NC_VM_PRODUCT	= "Key_PurchasedNCVMProduct";
    public const string OP_KEY_REWARDED_NR_REWARD_PRODUCT = "Key_RewardedNRRewardProduct";
    public const string OP_KEY_LANGUAGE = "Key_Language";
    public const string OP_KEY_GDPR_AGREEMENT = "Key_GDPRAgreement";
    public const string OP_KEY_TRIGGER_WARNING_AGREEMENT = "Key_TriggerWarningAgreement";
    public const string OP_KEY_POLICY_AGREEMENT = "Key_PolicyAgreement";
}
