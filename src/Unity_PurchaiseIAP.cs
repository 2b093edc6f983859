/*
 * Runs the game's store purchases through Unity IAP from one component kept across scene loads.
 * Start registers every product id with the store, and the store answers later through
 * OnInitialized or OnInitializeFailed. Until OnInitialized has stored the controller and the
 * extension provider, every buy or restore call only logs and returns. Each Buy_* method goes
 * through BuyProductID, which keeps one pending product id and callback. ProcessPurchase or
 * OnPurchaseFailed consumes and clears that pair.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's in-app purchase manager, kept across scene loads. Each Buy_* call starts a store
/// purchase and hands the product id to the caller's callback only from the store's successful
/// ProcessPurchase; a declined or failed purchase grants nothing. No-ads is likewise set only there,
/// also when a restore replays it.
/// </summary>
public class Unity_PurchaiseIAP : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first Awake. Any later copy destroys its own GameObject.
    /// </summary>
    public static Unity_PurchaiseIAP Instance;

    // Coin packs of the money shop, from 5000 (lvl1) to 250000 coins (lvl6).
    public const string lvl1 = "coins_5000";
    public const string lvl2 = "coins_15000";
    public const string lvl3 = "coins_35000";
    public const string lvl4 = "coins_60000";
    public const string lvl5 = "coins_100000";
    public const string lvl6 = "coins_250000";

    /// <summary>
    /// Buying either of these two ids clears uew in ProcessPurchase.
    /// </summary>
    public const string IAP_NO_ADS = "no_ads";
    public const string IAP_NO_ADS_DISCOUNT = "no_ads_discount";

    private const string IAP_100_gold = "gold_100";

    // Packs of the pack panel (BuyPackManager).
    public const string PRODUCT_Stater_Pack = "starter_pack";
    public const string PRODUCT_Expert_Pack = "expert_pack";
    public const string PRODUCT_Treasure_Chest = "treasure_chest";
    public const string PRODUCT_Coins_x2 = "coins_x2";
    public const string PRODUCT_Pack_35000_coins_x2 = "pack_35000_coins_x2";
    public const string PRODUCT_Pack_60000_coins_x2 = "pack_60000_coins_x2";
    public const string PRODUCT_Pack_100000_coins = "pack_100000_coins";
    public const string PRODUCT_Pack_250000_coins = "pack_250000_coins";
    public const string PRODUCT_Pack_250000_coins_x2 = "pack_250000_coins_x2";

    /// <summary>
    /// Stays null until OnInitialized. IsInitialized needs both this field and the extension
    /// provider.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Holds a single slot. A second BuyProductID before the store answers overwrites the first
    /// pair, so the first purchase's callback is dropped and its success takes ProcessPurchase's
    /// other branch.
    /// </summary>
    private string m_PendingProductId;
    private Action<string> m_PurchaseCallback;

    /// <summary>
    /// True while ads are shown, i.e. no ad removal has been bought. Only ProcessPurchase clears it.
    /// </summary>
    public bool uew { get; private set; } = true;

    public bool IsPurchasedAdRemoval
    {
        get { return !uew; }
    }

    /// <summary>
    /// Becomes true on any processed purchase, consumables and restores included. Nothing in this
    /// class sets it back to false.
    /// </summary>
    public bool HasLicense { get; private set; }

    public static string GetLvl2()
    {
        return lvl2;
    }

    public static string GetLvl5()
    {
        return lvl5;
    }

    public static string GetMyIAP_100_gold()
    {
        return IAP_100_gold;
    }

    private void Awake()
    {
        // Unity's bool conversion treats a destroyed instance as absent, so a fresh copy can take
        // its place.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroys the whole duplicate object, not just this component.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Destroy takes effect only later in the frame, so a duplicate can still reach Start. The
        // Instance check keeps it from initializing a second store, and the null check stops a
        // repeated initialization.
        if (Instance == this && m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The six coin levels and the five pack_* ids are consumable and can be bought again. Ad
        // removal, starter, expert, treasure and coins_x2 are non-consumable, so the store can
        // restore them.
        builder.AddProduct(lvl1, ProductType.Consumable);
        builder.AddProduct(lvl2, ProductType.Consumable);
        builder.AddProduct(lvl3, ProductType.Consumable);
        builder.AddProduct(lvl4, ProductType.Consumable);
        builder.AddProduct(lvl5, ProductType.Consumable);
        builder.AddProduct(lvl6, ProductType.Consumable);
        builder.AddProduct(IAP_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(IAP_NO_ADS_DISCOUNT, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Stater_Pack, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Expert_Pack, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Treasure_Chest, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Coins_x2, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Pack_35000_coins_x2, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Pack_60000_coins_x2, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Pack_100000_coins, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Pack_250000_coins, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Pack_250000_coins_x2, ProductType.Consumable);
        // The answer comes asynchronously. On OnInitializeFailed the controller stays null, and
        // every later buy or restore call logs and returns.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    private void BuyProductID(string productId, Action<string> callback)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized: " + productId);
            return;
        }

        // WithID gives null for an id that InitializePurchasing did not register.
        var product = m_StoreController.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            Debug.Log("BuyProductID FAIL. Product is not available: " + productId);
            return;
        }

        // The callback waits for the store's answer; it runs only from ProcessPurchase.
        m_PendingProductId = productId;
        m_PurchaseCallback = callback;
        // The result arrives later, through ProcessPurchase on success or OnPurchaseFailed
        // otherwise.
        m_StoreController.InitiatePurchase(product);
    }

    public void Buy_5000coins(Action<string> callback)
    {
        BuyProductID(lvl1, callback);
    }

    public void Buy_15000coins(Action<string> callback)
    {
        BuyProductID(lvl2, callback);
    }

    public void Buy_35000coins(Action<string> callback)
    {
        BuyProductID(lvl3, callback);
    }

    public void Buy_60000coins(Action<string> callback)
    {
        BuyProductID(lvl4, callback);
    }

    public void Buy_100000coins(Action<string> callback)
    {
        BuyProductID(lvl5, callback);
    }

    public void Buy_250000coins(Action<string> callback)
    {
        BuyProductID(lvl6, callback);
    }

    public void Buy_no_ads(Action<string> callback)
    {
        BuyProductID(IAP_NO_ADS, callback);
    }

    public void Buy_no_ads_discount(Action<string> callback)
    {
        BuyProductID(IAP_NO_ADS_DISCOUNT, callback);
    }

    public void Buy_pack_start(Action<string> callback)
    {
        BuyProductID(PRODUCT_Stater_Pack, callback);
    }

    public void Buy_pack_middle(Action<string> callback)
    {
        BuyProductID(PRODUCT_Expert_Pack, callback);
    }

    public void Buy_pack_treasure(Action<string> callback)
    {
        BuyProductID(PRODUCT_Treasure_Chest, callback);
    }

    public void Buy_coins_x2(Action<string> callback)
    {
        BuyProductID(PRODUCT_Coins_x2, callback);
    }

    public void Buy_pack_35000coins_ads(Action<string> callback)
    {
        BuyProductID(PRODUCT_Pack_35000_coins_x2, callback);
    }

    public void Buy_pack_60000coins_ads(Action<string> callback)
    {
        BuyProductID(PRODUCT_Pack_60000_coins_x2, callback);
    }

    public void Buy_pack_100000coins(Action<string> callback)
    {
        BuyProductID(PRODUCT_Pack_100000_coins, callback);
    }

    public void Buy_pack_250000coins(Action<string> callback)
    {
        BuyProductID(PRODUCT_Pack_250000_coins, callback);
    }

    public void Buy_pack_250000coins_ads(Action<string> callback)
    {
        BuyProductID(PRODUCT_Pack_250000_coins_x2, callback);
    }

    /// <summary>
    /// Asks the store to replay the bought non-consumables; ad removal comes back only through
    /// ProcessPurchase.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // The completion callback only logs. Each restored product arrives separately through
        // ProcessPurchase.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            Debug.Log("RestorePurchases continuing: " + result);
        });
    }

    /// <summary>
    /// A cloud save that says ads were bought only triggers a restore; the store decides.
    /// </summary>
    public void Bouth_ADS()
    {
        // Skips the store call once ad removal is already known, for example after a second
        // saved-state load.
        if (uew)
        {
            RestorePurchases();
        }
    }

    public void LoadSavedNoAds(int noAdsBuyState)
    {
        // Any value other than 1 does nothing. It never turns ads back on.
        if (noAdsBuyState == 1)
        {
            Bouth_ADS();
        }
    }

    /// <summary>
    /// True once ad removal is bought.
    /// </summary>
    public bool auc()
    {
        return !uew;
    }

    public bool HasProductLicense()
    {
        return HasLicense;
    }

    /// <summary>
    /// Tester command: forgets the ad removal on this device, so ads show again.
    /// </summary>
    public void DeleteBoughtAds()
    {
        uew = true;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Both fields must be set before RestorePurchases, because its IsInitialized check would
        // otherwise stop it.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Bought non-consumables (ad removal) come back from the store, not from a local flag.
        RestorePurchases();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        Debug.Log("ProcessPurchase: PASS. Product: " + productId);
        // Set for every product, consumables and restores alike.
        HasLicense = true;

        bool noAds = productId == IAP_NO_ADS || productId == IAP_NO_ADS_DISCOUNT;
        if (noAds)
        {
            uew = false;
        }

        // Example: Buy_no_ads leaves "no_ads" pending, and a restore then replays "expert_pack".
        // The ids differ and the product is not ad removal, so only HasLicense changes and the
        // pending pair stays for the real answer.
        if (productId == m_PendingProductId && m_PurchaseCallback != null)
        {
            // The pair is copied and cleared before the call. A callback that starts another Buy
            // then sets a fresh pair that nothing erases afterwards.
            var callback = m_PurchaseCallback;
            m_PendingProductId = null;
            m_PurchaseCallback = null;
            callback(productId);
        }
        else if (noAds)
        {
            // A restored ad removal has no buyer waiting; the listeners still hear of it.
            EventManager.OnBuyAdsSuccessful();
        }

        // Complete tells the store the purchase is delivered, so it does not hand this purchase
        // over again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // With a null product the pending id stands in, so such a failure always clears the
        // pending pair.
        string productId = product != null ? product.definition.id : m_PendingProductId;
        Debug.Log("OnPurchaseFailed: FAIL. Product: " + productId + ", PurchaseFailureReason: " + failureReason);
        // A failure for some other product leaves the pending purchase waiting.
        if (productId == m_PendingProductId)
        {
            m_PendingProductId = null;
            m_PurchaseCallback = null;
        }
    }
}
