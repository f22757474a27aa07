/*
 * Registers currency packs (consumable) and chapter bundles (non-consumable) with Unity IAP, then
 * reacts to the store's callbacks. Each completed purchase has its receipt checked by the
 * cross-platform validator and is routed by product id. Currency packs raise the stored currency;
 * bundles record quest and illustration ids in EncryptedStorage and publish a purchase event. The
 * store controller and extension provider are static and are set only in OnInitialized, so every
 * static entry point checks IsInitialized first. Initialization is asynchronous, and listeners
 * learn it has finished from IAPHelperInitializedEvent on the uFrame kernel.
 */
using System;
using Welravia;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Random = UnityEngine.Random;

/// <summary>
/// Implements IStoreListener so Unity IAP calls back into the instance passed to
/// UnityPurchasing.Initialize. Store state lives in static fields so the static helpers can reach
/// it without holding an instance.
/// </summary>
public class IAPHelper : IStoreListener
{
    /// <summary>
    /// Assigned only by the Instance getter; a separate new IAPHelper() gets its own listener but
    /// shares the same static store fields.
    /// </summary>
    private static IAPHelper _instance;

    /// <summary>
    /// Both store fields stay null until OnInitialized runs, and IsInitialized requires both to be
    /// set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public IAPHelper()
    {
        Debug.Log("IAPHelper()");

        // Only the controller is checked here; InitializePurchasing repeats the fuller
        // IsInitialized check before building the catalog.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Created on first access, and creating it starts store initialization through the
    /// constructor.
    /// </summary>
    public static IAPHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPHelper();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Returns before the store is ready; the outcome arrives later in OnInitialized or
    /// OnInitializeFailed. While an earlier initialization is still pending the controller is null,
    /// so a second call passes the guard and calls Initialize again.
    /// </summary>
    public void InitializePurchasing()
    {
        Debug.Log("InitializePurchasing");
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Consumables can be bought any number of times; each purchase adds its amount in
        // ProcessPurchase.
        builder.AddProduct("dorvivex.thephantomoftheopera.currency600", ProductType.Consumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.currency1050", ProductType.Consumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.currency2200", ProductType.Consumable);

        // The ids ending in origin are in the catalog, so GetProduct and GetPriceText can look
        // them up, but ProcessPurchase has no case for them and sends them to its default branch.
        builder.AddProduct("dorvivex.thephantomoftheopera.allinonepackage", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.allinonepackagedc", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.allinonepackageorigin", ProductType.NonConsumable);

        builder.AddProduct("dorvivex.thephantomoftheopera.chapter1chapter2package", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.chapter1chapter2packageorigin", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.chapter3package", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.chapter3packageorigin", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.chapter4chapter5package", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.chapter4chapter5packageorigin", ProductType.NonConsumable);

        builder.AddProduct("dorvivex.thephantomoftheopera.earlybird1package", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.thephantomoftheopera.earlybird2package", ProductType.NonConsumable);

        // Passing this makes the current instance the listener for every later store callback.
        UnityPurchasing.Initialize(this, builder);
    }
    /// <summary>
    /// Called when Unity IAP is ready to make purchases.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Lets waiting UI retry price lookups, because GetPriceText and GetProduct return null
        // until this point.
        uFrameKernel.Instance.Publish(new IAPHelperInitializedEvent());

        Debug.Log("IAPHelper Initialization completed");
    }
    /// <summary>
    /// Called when Unity IAP encounters an unrecoverable initialization error.
    ///
    /// Note that this will not be called if Internet is unavailable; Unity IAP
    /// will attempt initialization until it becomes available.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Only starts the purchase flow. The result arrives later through ProcessPurchase or
    /// OnPurchaseFailed, and an uninitialized store or an unavailable product only produces a log
    /// line.
    /// </summary>
    public static void BuyProduct(string productID)
    {
        Debug.Log("productID : " + productID);

        if (IsInitialized())
        {
            // WithID returns null for any id not added in InitializePurchasing.
            Product product = m_StoreController.products.WithID(productID);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Validates the receipt, grants content by product id and reports the purchase to analytics in
    /// release builds. It ends with Complete on every path.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
#region Receipt validation

        // Starts true and is cleared only by IAPSecurityException; any other exception thrown by
        // Validate leaves ProcessPurchase without granting anything.
        bool validPurchase = true;
        {
            // Prepare the validator with the secrets we prepared in the Editor
            // obfuscation window.

            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

            // Validate throws IAPSecurityException for a receipt that fails the check; the loop
            // below only logs the parsed receipts.
            try
            {
                // On Google Play, result will have a single product Id.
                // On Apple stores, receipts contain multiple products.
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);

                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                // An Apple receipt may list several products, and all of them are logged, but only
                // purchasedProduct's id decides what is granted below.
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }
        }

#endregion
        
        if (validPurchase)
        {
            // Currency ids add a fixed amount per purchase, for example currency1050 adds 1050.
            // Bundle ids are forwarded to PurchasedProduct.
            switch( args.purchasedProduct.definition.id )
            {
                // Written first, but by C# switch rules it runs only for ids that match none of
                // the cases.
                default:
                {
                    Debug.LogError("Excluded Product ID");
                    break;
                }
                case "dorvivex.thephantomoftheopera.currency600":
                {
                    EncryptedStorage.IncreaseCurrency(600);
                    break;
                }
                case "dorvivex.thephantomoftheopera.currency1050":
                {
                    EncryptedStorage.IncreaseCurrency(1050);
                    break;
                }
                case "dorvivex.thephantomoftheopera.currency2200":
                {
                    EncryptedStorage.IncreaseCurrency(2200);
                    break;
                }
                // These seven ids must also appear in PurchasedProduct's switch; an id present in
                // this list but missing there is accepted here and then unlocks nothing.
                case "dorvivex.thephantomoftheopera.allinonepackage":
                case "dorvivex.thephantomoftheopera.allinonepackagedc":
                case "dorvivex.thephantomoftheopera.earlybird1package":
                case "dorvivex.thephantomoftheopera.earlybird2package":
                case "dorvivex.thephantomoftheopera.chapter1chapter2package":
                case "dorvivex.thephantomoftheopera.chapter3package":
                case "dorvivex.thephantomoftheopera.chapter4chapter5package":
                {
                    PurchasedProduct(args.purchasedProduct.definition.id);
                    break;
                }
            }
            
            // Analytics are sent only from non-debug builds, so test purchases in development
            // builds are not reported.
            if( !Debug.isDebugBuild )
            {
                // The event id comes from a Dialogue System Lua variable. When
                // MMTools.IsNullOrEmptyOrNil reports it as empty, the purchase is still granted
                // but no analytics event is published.
                string eventId = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastCompletedQuestMainNameByStoryOrder").AsString;

                        if (!MMTools.IsNullOrEmptyOrNil(eventId))
                        {
                            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new AnalyticsIAPPurchaseEvent() { EventID = eventId, ProductID = args.purchasedProduct.definition.id});
                        }
            }
            
            
        }
        else
        {
            // A purchase that fails validation grants nothing and is only logged.
            Debug.Log(string.Format("ProcessPurchase: FAIL. invalid product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Returned on every path, so Unity IAP treats the transaction as finished and does not
        // deliver it again, whether or not content was granted.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Called when a purchase fails.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id rather than the catalog id.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Works only on Apple platforms. Unity IAP delivers restored transactions through
    /// ProcessPurchase, so the same grant logic runs again for each restored product, while the
    /// callback result here only picks which popup text is shown.
    /// </summary>
    public static void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // OSXPlayer is included because the Mac App Store uses the same Apple extension.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions(
                (result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result +
                                ". If no further messages, no purchases available to restore.");

                    // Result reflects whether the restore request itself succeeded, not whether
                    // any product was found, so the success popup can appear when nothing was
                    // restored.
                    if (result)
                    {
                        uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand() { Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_PurchaseRecovery), Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_PurchaseRecovery_Succeed), Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close) });
                    }
                    else
                    {
                        uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand() { Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_PurchaseRecovery), Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_PurchaseRecovery_Failed), Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close) });
                    }
                }
            );
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    /// <summary>
    /// Before initialization this starts it and returns null, so callers must handle null and try
    /// again after IAPHelperInitializedEvent.
    /// </summary>
    public static Product GetProduct(string rmProductID)
    {
        if (!IsInitialized())
        {
            Instance.InitializePurchasing();
            return null;
        }

        return m_StoreController.products.WithID(rmProductID);
    }
    public static string GetPriceText(string rmProductID)
    {
        if (!IsInitialized())
        {
            Instance.InitializePurchasing();
            return null;
        }

        // An id not in the catalog gives null, which is logged and passed back to the caller as
        // null.
        Product iapProduct = m_StoreController.products.WithID(rmProductID);

        if (iapProduct == null)
        {
            Debug.LogWarning("this product is null. please check productID : " + rmProductID);
            return null;
        }

        // ToString formats the decimal price using the current culture. With code USD and price
        // 4.99 the result is the symbol CurrencyHelper returns, a space, then 4.99.
        string localizedPrice = iapProduct.metadata.localizedPrice.ToString();
        string isoCurrencyCode = iapProduct.metadata.isoCurrencyCode;

        string currencySymbol = CurrencyHelper.GetCurrencySymbol(isoCurrencyCode);

        return string.Format("{0} {1}", currencySymbol, localizedPrice);
    }
    /// <summary>
    /// Null and unrecognized ids do nothing, so this can be called with any id without side effects
    /// beyond logging.
    /// </summary>
    public static void PurchasedProduct(string rmProductID)
    {
        Debug.Log("productID : " + rmProductID);

        if (rmProductID != null)
        {
            switch( rmProductID )
            {
                default:
                {
                    break;
                }
                // The all-in-one, dc and both earlybird ids all unlock all five chapters; only the
                // recorded id and the published event differ between them.
                case "dorvivex.thephantomoftheopera.allinonepackage":
                case "dorvivex.thephantomoftheopera.allinonepackagedc":
                case "dorvivex.thephantomoftheopera.earlybird1package":
                case "dorvivex.thephantomoftheopera.earlybird2package":
                    {
                        PurchasedAllInOnePackage(rmProductID);
                        break;
                    }
                case "dorvivex.thephantomoftheopera.chapter1chapter2package":
                    {
                        PurchasedChapter1Chapter2Package();
                        break;
                    }
                case "dorvivex.thephantomoftheopera.chapter3package":
                    {
                        PurchasedChapter3Package();
                        break;
                    }
                case "dorvivex.thephantomoftheopera.chapter4chapter5package":
                    {
                        PurchasedChapter4Chapter5Package();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Unlocks every chapter's content first, then records the bought id and publishes it, so
    /// listeners can tell which all-in-one variant was bought.
    /// </summary>
    private static void PurchasedAllInOnePackage(string rmProductID)
    {
        Debug.Log("PurchasedAllInOnePackage");

        AddChapter1ToPurchasedNCRMProductList();
        AddChapter2ToPurchasedNCRMProductList();
        AddChapter3ToPurchasedNCRMProductList();
        AddChapter4ToPurchasedNCRMProductList();
        AddChapter5ToPurchasedNCRMProductList();

        EncryptedStorage.AddProductToPurchasedNCRMProductList(rmProductID);

        uFrame.Kernel.uFrameKernel.Instance.Publish(new PurchasedNCRMProductEvent() { RMProductID = rmProductID });
    }
    /// <summary>
    /// Records the bundle id on the NCRM list, unlocks chapter 1 and 2 content on the NCVM list,
    /// then notifies listeners.
    /// </summary>
    private static void PurchasedChapter1Chapter2Package()
    {
        Debug.Log("PurchasedChater1Chapter2Package");
        EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.chapter1chapter2package");

        AddChapter1ToPurchasedNCRMProductList();
        AddChapter2ToPurchasedNCRMProductList();

        uFrame.Kernel.uFrameKernel.Instance.Publish(new PurchasedNCRMProductEvent() { RMProductID = "dorvivex.thephantomoftheopera.chapter1chapter2package" });
    }
    /// <summary>
    /// Same pattern for chapter 3 alone: record the bundle id, unlock the content, publish the
    /// event.
    /// </summary>
    private static void PurchasedChapter3Package()
    {
        Debug.Log("PurchasedChater3Package");
        EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.chapter3package");
        AddChapter3ToPurchasedNCRMProductList();

        uFrame.Kernel.uFrameKernel.Instance.Publish(new PurchasedNCRMProductEvent() { RMProductID = "dorvivex.thephantomoftheopera.chapter3package" });
    }

    /// <summary>
    /// Same pattern covering chapters 4 and 5 together.
    /// </summary>
    private static void PurchasedChapter4Chapter5Package()
    {
        Debug.Log("PurchasedChapter4Chapter5Package");
        EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.chapter4chapter5package");

        AddChapter4ToPurchasedNCRMProductList();
        AddChapter5ToPurchasedNCRMProductList();

        uFrame.Kernel.uFrameKernel.Instance.Publish(new PurchasedNCRMProductEvent() { RMProductID = "dorvivex.thephantomoftheopera.chapter4chapter5package" });
    }

    /// <summary>
    /// Each chapter helper adds quest ids and one illustration id to the NCVM list, not the NCRM
    /// list that holds product ids. The all-in-one bundle calls all five helpers in chapter order.
    /// </summary>
    private static void AddChapter1ToPurchasedNCRMProductList()
    {
        // static quests
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_4");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_5");

        // illust scene
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Illust_1");
    }
    private static void AddChapter2ToPurchasedNCRMProductList()
    {
        // static quests
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_9");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_10");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_12");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_13");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_19");

        // illust scene
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Illust_2");
    }
    private static void AddChapter3ToPurchasedNCRMProductList()
    {
        // static quests
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_23");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_25");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_26");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_28");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_31");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_32");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_33");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_35");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_36");

        // illust scene
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Illust_10");
    }
    /// <summary>
    /// Chapter 4 unlocks six quests plus one illustration scene.
    /// </summary>
    private static void AddChapter4ToPurchasedNCRMProductList()
    {
        // static quests
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_40");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_46");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_47");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_48");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_50");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_53");

        // illust scene
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Illust_11");
    }
    /// <summary>
    /// Chapter 5 unlocks two quests plus one illustration scene.
    /// </summary>
    private static void AddChapter5ToPurchasedNCRMProductList()
    {
        // static quests
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_59");
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_60");

        // illust scene
        EncryptedStorage.AddProductToPurchasedNCVMProductList("Illust_12");
    }

    /// <summary>
    /// An empty marker struct published once in OnInitialized; it carries no data, so subscribers
    /// must call IsInitialized or the static getters themselves.
    /// </summary>
    public struct IAPHelperInitializedEvent { }
}
