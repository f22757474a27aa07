/*
 * Keeps the player's currency, the bought and rewarded product ids and the promotion/ad dates in
 * ObscuredPrefs under the keys of ObscuredPrefKey, so they are stored obscured and survive a data
 * reset of the GDE and Dialogue System saves. Each product list is one string of ids joined by
 * '/', the form CloudServiceUIController merges with the cloud copy. NCRM lists the real-money
 * bundles bought in the store, NCVM the quests and illustrations unlocked with currency or by a
 * bundle, and the rewarded list the non-repeatable SNS rewards already taken. Every change of the
 * currency publishes CurrencyChangedEvent on the uFrame event aggregator; whoever replaces the
 * lists wholesale (cloud restore, patches) publishes EncryptedStorageRefreshedEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using uFrame.Kernel;

public static class EncryptedStorage
{
    /// <summary>
    /// Published after every change of the stored currency; listeners read the new amount with
    /// GetCurrency.
    /// </summary>
    public struct CurrencyChangedEvent { }

    /// <summary>
    /// Published by whoever replaced stored product lists, so views re-read what is purchased.
    /// </summary>
    public struct EncryptedStorageRefreshedEvent { }

    private const char PRODUCT_SEPARATOR = '/';

    /// <summary>
    /// How long each timed key stays running after the date stored under it: the wait between two
    /// rewarded ads (shown as minutes:seconds) and the length of a promotion (shown as
    /// hours:minutes:seconds).
    /// </summary>
    private static readonly Dictionary<string, TimeSpan> _timedKeyDurations = new Dictionary<string, TimeSpan>
    {
        { ObscuredPrefKey.OP_KEY_LAST_WATCH_ADS_DATE, TimeSpan.FromMinutes(10) },
        { ObscuredPrefKey.OP_KEY_ALL_IN_ONE_PROMOTION_START_DATE, TimeSpan.FromHours(24) },
        { ObscuredPrefKey.OP_KEY_EARLYBIRD_PROMOTION_DATE, TimeSpan.FromHours(24) },
    };

    #region Currency
    public static int GetCurrency()
    {
        int currency;
        if (!ObscuredPrefs.HasKey(ObscuredPrefKey.OP_KEY_CURRENCY)
            || !int.TryParse(ObscuredPrefs.GetString(ObscuredPrefKey.OP_KEY_CURRENCY), NumberStyles.Integer, CultureInfo.InvariantCulture, out currency))
            return 0;

        return currency;
    }

    public static bool IsCurrencyPayble(int price)
    {
        return price >= 0 && GetCurrency() >= price;
    }

    public static void IncreaseCurrency(int amount)
    {
        SetCurrency(GetCurrency() + amount);
    }

    /// <summary>
    /// Takes the amount only when the player has it; returns whether it was taken.
    /// </summary>
    public static bool DecreaseCurrency(int amount)
    {
        if (!IsCurrencyPayble(amount))
            return false;

        SetCurrency(GetCurrency() - amount);
        return true;
    }

    public static void ResetCurrency()
    {
        SetCurrency(0);
    }

    private static void SetCurrency(int currency)
    {
        ObscuredPrefs.SetString(ObscuredPrefKey.OP_KEY_CURRENCY, currency.ToString(CultureInfo.InvariantCulture));
        uFrameKernel.EventAggregator.Publish(new CurrencyChangedEvent());
    }
    #endregion

    #region Non-consumable real-money products (store bundles)
    public static bool IsNCRMPurchased(string rmProductID)
    {
        return ContainsProduct(ObscuredPrefKey.OP_KEY_PURCHASED_NC_RM_PRODUCT, rmProductID);
    }

    public static void AddProductToPurchasedNCRMProductList(string rmProductID)
    {
        AddProduct(ObscuredPrefKey.OP_KEY_PURCHASED_NC_RM_PRODUCT, rmProductID);
    }

    public static string GetPurchasedNCRMProductList()
    {
        return GetProductList(ObscuredPrefKey.OP_KEY_PURCHASED_NC_RM_PRODUCT);
    }

    public static void MergeWithPurchasedNCRMProduct(string productList)
    {
        MergeProductList(ObscuredPrefKey.OP_KEY_PURCHASED_NC_RM_PRODUCT, productList);
    }
    #endregion

    #region Non-consumable virtual-money products (quests, illustrations)
    public static bool IsNCVMPurchased(string vmProductID)
    {
        return ContainsProduct(ObscuredPrefKey.OP_KEY_PURCHASED_NC_VM_PRODUCT, vmProductID);
    }

    public static void AddProductToPurchasedNCVMProductList(string vmProductID)
    {
        AddProduct(ObscuredPrefKey.OP_KEY_PURCHASED_NC_VM_PRODUCT, vmProductID);
    }

    public static string GetPurchasedNCVMProductList()
    {
        return GetProductList(ObscuredPrefKey.OP_KEY_PURCHASED_NC_VM_PRODUCT);
    }

    public static void MergeWithPurchasedNCVMProduct(string productList)
    {
        MergeProductList(ObscuredPrefKey.OP_KEY_PURCHASED_NC_VM_PRODUCT, productList);
    }

    /// <summary>
    /// The ProductVM_NonConsumable record whose productID is vmProductID (for example "Quest_4" or
    /// "Illust_1"), or null when the data has none.
    /// </summary>
    public static GDEProductVM_NonConsumableData GetNCVMProductInfo(string vmProductID)
    {
        List<string> keys;
        if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.ProductVM_NonConsumable, out keys) || keys == null)
            return null;

        for (int i = 0; i < keys.Count; i++)
        {
            var data = new GDEProductVM_NonConsumableData(keys[i]);
            if (string.Equals(data.productID, vmProductID))
                return data;
        }

        return null;
    }

    /// <summary>
    /// Pays the product's price and unlocks it; returns false, leaving everything as it was, when
    /// the product is unknown, already bought or the currency is short.
    /// </summary>
    public static bool PurchaseNCVMProduct(string vmProductID)
    {
        var info = GetNCVMProductInfo(vmProductID);
        if (info == null || IsNCVMPurchased(vmProductID))
            return false;

        if (!DecreaseCurrency(info.price))
            return false;

        AddProductToPurchasedNCVMProductList(vmProductID);
        return true;
    }
    #endregion

    #region Non-repeatable reward products (SNS rewards)
    public static bool DidGetReward(string rewardProductID)
    {
        return ContainsProduct(ObscuredPrefKey.OP_KEY_REWARDED_NR_REWARD_PRODUCT, rewardProductID);
    }

    /// <summary>
    /// The ProductReward_NonRepeatable record whose productID is rewardProductID, or null.
    /// </summary>
    public static GDEProductReward_NonRepeatableData GetNRRewardProductInfo(string rewardProductID)
    {
        List<string> keys;
        if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.ProductReward_NonRepeatable, out keys) || keys == null)
            return null;

        for (int i = 0; i < keys.Count; i++)
        {
            var data = new GDEProductReward_NonRepeatableData(keys[i]);
            if (string.Equals(data.productID, rewardProductID))
                return data;
        }

        return null;
    }

    /// <summary>
    /// Gives the reward's currency once: a reward already taken, or unknown, gives nothing.
    /// </summary>
    public static void GetNonRepeatableProductReward(string rewardProductID)
    {
        if (DidGetReward(rewardProductID))
            return;

        var info = GetNRRewardProductInfo(rewardProductID);
        if (info == null)
            return;

        AddProduct(ObscuredPrefKey.OP_KEY_REWARDED_NR_REWARD_PRODUCT, rewardProductID);
        IncreaseCurrency(info.rewardVirtualMoney);
    }

    public static string GetRewardedProductList()
    {
        return GetProductList(ObscuredPrefKey.OP_KEY_REWARDED_NR_REWARD_PRODUCT);
    }

    public static void MergeWithRewardedNRRewardProduct(string productList)
    {
        MergeProductList(ObscuredPrefKey.OP_KEY_REWARDED_NR_REWARD_PRODUCT, productList);
    }
    #endregion

    /// <summary>
    /// Forgets every bought and rewarded product (debug menu); the currency is kept.
    /// </summary>
    public static void ResetAllSavedProductList()
    {
        ObscuredPrefs.DeleteKey(ObscuredPrefKey.OP_KEY_PURCHASED_NC_RM_PRODUCT);
        ObscuredPrefs.DeleteKey(ObscuredPrefKey.OP_KEY_PURCHASED_NC_VM_PRODUCT);
        ObscuredPrefs.DeleteKey(ObscuredPrefKey.OP_KEY_REWARDED_NR_REWARD_PRODUCT);
    }

    #region Dates
    public static void SetDateTime(string key, DateTime dateTime)
    {
        ObscuredPrefs.SetString(key, dateTime.ToString("o", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Time left of the timed key's duration since the date stored under it, never negative. A
    /// promotion whose start date was never stored starts now; an ad never watched has no wait.
    /// </summary>
    public static TimeSpan GetTimeRemainingTimespan(string key)
    {
        TimeSpan duration;
        if (string.IsNullOrEmpty(key) || !_timedKeyDurations.TryGetValue(key, out duration))
            return TimeSpan.Zero;

        DateTime startDate;
        if (!TryGetDateTime(key, out startDate))
        {
            if (key == ObscuredPrefKey.OP_KEY_LAST_WATCH_ADS_DATE)
                return TimeSpan.Zero;

            startDate = DateTime.Now;
            SetDateTime(key, startDate);
        }

        TimeSpan remaining = duration - (DateTime.Now - startDate);
        return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
    }

    private static bool TryGetDateTime(string key, out DateTime dateTime)
    {
        dateTime = default(DateTime);
        return ObscuredPrefs.HasKey(key)
            && DateTime.TryParse(ObscuredPrefs.GetString(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dateTime);
    }
    #endregion

    #region Product lists
    private static List<string> GetProducts(string key)
    {
        var products = new List<string>();
        string list = GetProductList(key);
        if (string.IsNullOrEmpty(list))
            return products;

        foreach (string product in list.Split(PRODUCT_SEPARATOR))
        {
            if (!string.IsNullOrEmpty(product) && !products.Contains(product))
                products.Add(product);
        }
        return products;
    }

    private static string GetProductList(string key)
    {
        return ObscuredPrefs.HasKey(key) ? ObscuredPrefs.GetString(key) : string.Empty;
    }

    private static bool ContainsProduct(string key, string product)
    {
        return !string.IsNullOrEmpty(product) && GetProducts(key).Contains(product);
    }

    private static void AddProduct(string key, string product)
    {
        if (string.IsNullOrEmpty(product))
            return;

        var products = GetProducts(key);
        if (products.Contains(product))
            return;

        products.Add(product);
        ObscuredPrefs.SetString(key, string.Join(PRODUCT_SEPARATOR.ToString(), products.ToArray()));
    }

    /// <summary>
    /// Adds every id of a '/'-joined list (for example the cloud copy) to the stored list; ids
    /// already stored are kept once.
    /// </summary>
    private static void MergeProductList(string key, string productList)
    {
        if (string.IsNullOrEmpty(productList))
            return;

        foreach (string product in productList.Split(PRODUCT_SEPARATOR))
            AddProduct(key, product);
    }
    #endregion
}
