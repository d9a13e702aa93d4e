/*
 * Runs the game's in-app store on Unity IAP. A single MonoBehaviour, kept as a static singleton,
 * registers every badge, coin pack, ad-removal item and subscription under a store-neutral ID
 * mapped to separate App Store and Google Play IDs, and receives all IStoreListener callbacks.
 * Other code calls InitAfterStampRetrieval to start the store and BuyItem to buy; a purchase
 * requested before the store is ready is parked, then replayed from OnInitialized or failed from
 * OnInitializeFailed. ProcessPurchase validates each receipt, records the item's numeric
 * StoreItemCode, grants it through DataControl and writes PlayerPrefs markers for ad removal and
 * subscriptions. A successful init reads premium and subscription state from existing Google Play
 * receipts; a failed init reads those markers back instead.
 */
using System;
using UnityEngine;
using System.Text;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first Start to run; any later copy removes its own component, so every caller
    /// reaches the same object through this field.
    /// </summary>
    [HideInInspector] public static PurchaseManager instance = null;

    // PRODUCT IDENTIFIERS //
    // KEEP CONSISTENT WITH SCRIPTABLE OBJECT DEFINITIONS!
    public static string ProductBadge_Wildcard = "BADGE_WILDCARD";
    /// <summary>
    /// Each product is declared as a triple: a public store-neutral ID, which must equal a
    /// StoreItemCode member name because BuyItem and AddToProductsBlob convert between them with
    /// ToString and Enum.Parse, plus one ID per store that InitializePurchasing maps it to.
    /// </summary>
    private static string ProductBadge_Wildcard_Apple = "org.bravitia.badge.wildcard";
    private static string ProductBadge_Wildcard_GooglePlay = "org.baikoh.badge.wildcard";

    public static string ProductBadge_GetLucky = "BADGE_GETLUCKY";
    private static string ProductBadge_GetLucky_Apple = "org.bravitia.badge.getlucky";
    private static string ProductBadge_GetLucky_GooglePlay = "org.baikoh.badge.getlucky";

    public static string ProductBadge_Double = "BADGE_DOUBLE";
    private static string ProductBadge_Double_Apple = "org.bravitia.badge.double";
    private static string ProductBadge_Double_GooglePlay = "org.baikoh.badge.double";

    public static string ProductBadge_Quad = "BADGE_QUAD";
    private static string ProductBadge_Quad_Apple = "org.bravitia.badge.quad";
    private static string ProductBadge_Quad_GooglePlay = "org.baikoh.badge.quad";

    public static string ProductBadge_CreditCard = "BADGE_CREDITCARD";
    private static string ProductBadge_CreditCard_Apple = "org.apple.baikoh.badge.creditcard";
    private static string ProductBadge_CreditCard_GooglePlay = "org.baikoh.badge.creditcard";

    public static string ProductBadge_Tank = "BADGE_TANK";
    private static string ProductBadge_Tank_Apple = "org.bravitia.badge.tank";
    private static string ProductBadge_Tank_GooglePlay = "org.baikoh.badge.tank";

    public static string ProductBadge_BouncingBall = "BADGE_BASKETBALL";
    private static string ProductBadge_BouncingBall_Apple = "org.bravitia.badge.bouncingball";
    private static string ProductBadge_BouncingBall_GooglePlay = "org.baikoh.badge.bouncingball";

    public static string ProductBadge_Pinball = "BADGE_PINBALL";
    private static string ProductBadge_Pinball_Apple = "org.bravitia.badge.pinball";
    private static string ProductBadge_Pinball_GooglePlay = "org.baikoh.badge.pinball";

    public static string ProductBadge_Chomp = "BADGE_CHOMP";
    private static string ProductBadge_Chomp_Apple = "org.bravitia.badge.chomp";
    private static string ProductBadge_Chomp_GooglePlay = "org.baikoh.badge.chomp";

    public static string ProductBadge_GoodBoy = "BADGE_GOODBOY";
    private static string ProductBadge_GoodBoy_Apple = "org.bravitia.badge.goodboy";
    private static string ProductBadge_GoodBoy_GooglePlay = "org.baikoh.badge.goodboy";

    public static string ProductBadge_FirstAid = "BADGE_FIRSTAID";
    private static string ProductBadge_FirstAid_Apple = "org.bravitia.badge.firstaid";
    private static string ProductBadge_FirstAid_GooglePlay = "org.baikoh.badge.firstaid";

    public static string ProductBadge_HealingShield = "BADGE_HEALINGSHIELD";
    private static string ProductBadge_HealingShield_Apple = "org.bravitia.badge.healingshield";
    private static string ProductBadge_HealingShield_GooglePlay = "org.baikoh.badge.healingshield";

    public static string ProductBadge_Cutter = "BADGE_CUTTER";
    private static string ProductBadge_Cutter_Apple = "org.bravitia.badge.cutter";
    private static string ProductBadge_Cutter_GooglePlay = "org.baikoh.badge.cutter";

    public static string ProductBadge_StackBonus = "BADGE_STACKBONUS";
    private static string ProductBadge_StackBonus_Apple = "org.bravitia.badge.stackbonus";
    private static string ProductBadge_StackBonus_GooglePlay = "org.baikoh.badge.stackbonus";

    public static string ProductBadge_LifeSaver = "BADGE_LIFESAVER";
    private static string ProductBadge_LifeSaver_Apple = "org.bravitia.badge.lifesaver";
    private static string ProductBadge_LifeSaver_GooglePlay = "org.baikoh.badge.lifesaver";

    public static string ProductBadge_BigBoom = "BADGE_BIGBOOM";
    private static string ProductBadge_BigBoom_Apple = "org.bravitia.badge.bigboom";
    private static string ProductBadge_BigBoom_GooglePlay = "org.baikoh.badge.bigboom";

    public static string ConsumableBaikoins_tier1 = "BAIKOINS_TIER1";
    private static string ConsumableBaikoins_tier1_Apple = "org.bravitia.consumable.baikoins.tier1";
    private static string ConsumableBaikoins_tier1_GooglePlay = "org.baikoh.consumable.baikoins.tier1";

    public static string ConsumableBaikoins_tier2 = "BAIKOINS_TIER2";
    private static string ConsumableBaikoins_tier2_Apple = "org.bravitia.consumable.baikoins.tier2";
    private static string ConsumableBaikoins_tier2_GooglePlay = "org.baikoh.consumable.baikoins.tier2";

    public static string ConsumableBaikoins_tier3 = "BAIKOINS_TIER3";
    private static string ConsumableBaikoins_tier3_Apple = "org.bravitia.consumable.baikoins.tier3";
    private static string ConsumableBaikoins_tier3_GooglePlay = "org.baikoh.consumable.baikoins.tier3";

    public static string ConsumableBaikoins_tier4 = "BAIKOINS_TIER4";
    private static string ConsumableBaikoins_tier4_Apple = "org.bravitia.consumable.baikoins.tier4";
    private static string ConsumableBaikoins_tier4_GooglePlay = "org.baikoh.consumable.baikoins.tier4";

    public static string Special_RemoveAds = "SPECIAL_REMOVEADS";
    /// <summary>
    /// Unlike the badge and coin IDs, the store-specific IDs for ad removal and both subscriptions
    /// are public; OnInitialized compares Google Play receipt product IDs against them.
    /// </summary>
    public static string Special_RemoveAds_Apple = "org.bravitia.special.remove_ads";
    public static string Special_RemoveAds_GooglePlay = "org.baikoh.ads.noads";

    public static string Subscription_Month = "SUBSCRIPTION_MONTH";
    public static string Subscription_Month_Apple = "org.bravitia.subscription.month";
    public static string Subscription_Month_GooglePlay = "org.baikoh.subscription.month";

    public static string Subscription_Unlimited = "SUBSCRIPTION_UNLIMITED";
    public static string Subscription_Unlimited_Apple = "org.bravitia.subscription.unlimited";
    public static string Subscription_Unlimited_GooglePlay = "org.baikoh.subscription.unlimited";

    //////////////////////////////

    public bool buyingProduct;

    /// <summary>
    /// Static, so the controller and extension provider outlive this component and are shared by
    /// any instance; IsInitialized requires both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// One-shot callback, run at the end of OnInitialized or OnInitializeFailed and then cleared,
    /// so it fires once after the subscription flags have been set.
    /// </summary>
    public System.Action ActiveSubscriptionCallback;
    /// <summary>
    /// Comma-terminated list of owned numeric StoreItemCodes, appended only by AddToProductsBlob;
    /// recording codes 3 and then 5 gives "3,5,".
    /// </summary>
    public StringBuilder productsOwnedBlob;

    /// <summary>
    /// Holds the same codes as productsOwnedBlob as a list, used for duplicate checks and by
    /// BadgeHasValidRecipt.
    /// </summary>
    private List<int> productsOwnedNumCodes;
    /// <summary>
    /// WillTryBuy marks a purchase requested before initialization finished, with ProductToTryBuy
    /// holding its code; FailedToInit is set by OnInitializeFailed.
    /// </summary>
    private bool WillTryBuy = false, FailedToInit = false;
    /// <summary>
    /// While true, ProcessPurchase logs every purchase as RestoredPurchaseData; BuyProductID clears
    /// it as soon as the user starts a real purchase.
    /// </summary>
    private bool restoringPurchases = false;
    private StoreItemCode ProductToTryBuy;
    /// <summary>
    /// Formatted prices keyed by store-neutral product ID, filled by GetAllPrices; null until that
    /// runs, which GetLocalizedPrice checks before using it.
    /// </summary>
    private Dictionary<string, string> ItemPrices;
    /// <summary>
    /// Reused analytics payload; each event clears it before adding its own keys.
    /// </summary>
    private Dictionary<string, object> LogData;

    /// <summary>
    /// Only the first instance creates the collections; a duplicate destroys this component and
    /// returns before touching shared state.
    /// </summary>
    private void Start()
    {
        if (instance == null)
            instance = this;
        else
        {
            Destroy(this);
            return;
        }

        productsOwnedBlob = new StringBuilder();
        productsOwnedNumCodes = new List<int>();
        LogData = new Dictionary<string, object>();

        // On an Android device's first session, purchases that reach ProcessPurchase before the
        // user buys anything are logged as restored rather than as new buys.
        if (DataControl.Instance.isFirstSession)
            if (Application.platform.Equals(RuntimePlatform.Android))
                restoringPurchases = true;
    }

    /// <summary>
    /// Starts the store; TryInit only initializes when no controller exists yet, so repeated calls
    /// after a successful init do nothing.
    /// </summary>
    public void InitAfterStampRetrieval()
    {
        TryInit();
    }

    /// <summary>
    /// Returns the display price for a store-neutral ID, or "-" when the store is not ready, the
    /// product is unknown, the price is empty or formatting throws. A value cached by GetAllPrices
    /// is returned directly; otherwise the raw localized string is formatted on each call and not
    /// cached.
    /// </summary>
    public string GetLocalizedPrice(string product)
    {
        if (m_StoreController == null || m_StoreController.products.WithID(product) == null)
            return "-";
        string price = string.Empty;
        if (ItemPrices != null && ItemPrices.TryGetValue(product, out price))
            return price;
        else
        {
            price = m_StoreController.products.WithID(product).metadata.localizedPriceString;
            if (string.IsNullOrEmpty(price))
                return "-";
            try
            {
                return FormattedPrice(price);
            }
            catch
            {
                // The raw string is included in the report so the unformattable price can be seen;
                // the user sees a dash.
                Bugsnag.Notify(new Exception("Failed to format the string \"" + price + "\" into a formatted price."));
                return "-";
            }
        }
    }

    /// <summary>
    /// Caches a formatted price for every product, run by Invoke shortly after OnInitialized.
    /// Dictionary.Add throws on an ID already present, and any exception ends the loop in the
    /// catch, leaving later products uncached; GetLocalizedPrice formats those on demand instead.
    /// </summary>
    private void GetAllPrices()
    {
        if (ItemPrices == null)
            ItemPrices = new Dictionary<string, string>();
        if (!IsInitialized())
            return;
        Product[] allProducts = m_StoreController.products.all;
        if (allProducts == null || allProducts.Length < 1)
            return;
        int refVal = 0;
        try
        {
            for (int i = 0; i < allProducts.Length; i++)
            {
                ItemPrices.Add(allProducts[i].definition.id, FormattedPrice(allProducts[i].metadata.localizedPriceString));
                refVal = i;
            }
        }
        catch
        {
            refVal += 1;
        }
    }

    /// <summary>
    /// Checking the static controller keeps products from being registered again after a successful
    /// init.
    /// </summary>
    private void TryInit()
    {
        if (m_StoreController == null)
            InitializePurchasing();
    }

    /// <summary>
    /// Registers all products and starts Unity IAP, which answers later through OnInitialized or
    /// OnInitializeFailed. When already initialized it only replays a parked purchase and returns.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            if (WillTryBuy)
            {
                WillTryBuy = false;
                BuyItem(ProductToTryBuy);
            }
            return;
        }
        // StandardPurchasingModule selects the store for the running platform. Each AddProduct
        // maps one store-neutral ID to its App Store and Google Play IDs, and that store-neutral
        // ID is what products.WithID and definition.id use everywhere else here.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Non-consumable badges
        builder.AddProduct(ProductBadge_Wildcard, ProductType.NonConsumable, new IDs { { ProductBadge_Wildcard_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Wildcard_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_GetLucky, ProductType.NonConsumable, new IDs { { ProductBadge_GetLucky_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_GetLucky_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_Double, ProductType.NonConsumable, new IDs { { ProductBadge_Double_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Double_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_Quad, ProductType.NonConsumable, new IDs { { ProductBadge_Quad_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Quad_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_CreditCard, ProductType.NonConsumable, new IDs { { ProductBadge_CreditCard_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_CreditCard_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_Tank, ProductType.NonConsumable, new IDs { { ProductBadge_Tank_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Tank_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_BouncingBall, ProductType.NonConsumable, new IDs { { ProductBadge_BouncingBall_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_BouncingBall_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_Pinball, ProductType.NonConsumable, new IDs { { ProductBadge_Pinball_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Pinball_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_Chomp, ProductType.NonConsumable, new IDs { { ProductBadge_Chomp_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Chomp_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_GoodBoy, ProductType.NonConsumable, new IDs { { ProductBadge_GoodBoy_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_GoodBoy_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_FirstAid, ProductType.NonConsumable, new IDs { { ProductBadge_FirstAid_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_FirstAid_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_HealingShield, ProductType.NonConsumable, new IDs { { ProductBadge_HealingShield_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_HealingShield_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_Cutter, ProductType.NonConsumable, new IDs { { ProductBadge_Cutter_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_Cutter_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_StackBonus, ProductType.NonConsumable, new IDs { { ProductBadge_StackBonus_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_StackBonus_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_LifeSaver, ProductType.NonConsumable, new IDs { { ProductBadge_LifeSaver_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_LifeSaver_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ProductBadge_BigBoom, ProductType.NonConsumable, new IDs { { ProductBadge_BigBoom_Apple, AppleAppStore.Name },
                                                                                       { ProductBadge_BigBoom_GooglePlay, GooglePlay.Name } });
        // Consumables
        builder.AddProduct(ConsumableBaikoins_tier1, ProductType.Consumable, new IDs { { ConsumableBaikoins_tier1_Apple, AppleAppStore.Name },
                                                                                       { ConsumableBaikoins_tier1_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ConsumableBaikoins_tier2, ProductType.Consumable, new IDs { { ConsumableBaikoins_tier2_Apple, AppleAppStore.Name },
                                                                                       { ConsumableBaikoins_tier2_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ConsumableBaikoins_tier3, ProductType.Consumable, new IDs { { ConsumableBaikoins_tier3_Apple, AppleAppStore.Name },
                                                                                       { ConsumableBaikoins_tier3_GooglePlay, GooglePlay.Name } });
        builder.AddProduct(ConsumableBaikoins_tier4, ProductType.Consumable, new IDs { { ConsumableBaikoins_tier4_Apple, AppleAppStore.Name },
                                                                                       { ConsumableBaikoins_tier4_GooglePlay, GooglePlay.Name } });
        // Special
        builder.AddProduct(Special_RemoveAds, ProductType.NonConsumable, new IDs { { Special_RemoveAds_Apple, AppleAppStore.Name },
                                                                                       { Special_RemoveAds_GooglePlay, GooglePlay.Name } });
        // Subscription
        builder.AddProduct(Subscription_Month, ProductType.Subscription, new IDs { { Subscription_Month_Apple, AppleAppStore.Name },
                                                                                       { Subscription_Month_GooglePlay, GooglePlay.Name } });
        // The unlimited subscription is registered as NonConsumable, so it is a one-time owned
        // item; only the monthly product uses ProductType.Subscription.
        builder.AddProduct(Subscription_Unlimited, ProductType.NonConsumable, new IDs { { Subscription_Unlimited_Apple, AppleAppStore.Name },
                                                                                       { Subscription_Unlimited_GooglePlay, GooglePlay.Name } });

        // Asynchronous: the result arrives later through this object's IStoreListener callbacks.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Starts a purchase from a StoreItemCode whose name must be a registered store-neutral ID. If
    /// the store is not ready, the code is parked, initialization starts and OnInitialized retries
    /// it. While a purchase is parked, further calls are ignored, so only the first requested item
    /// is kept.
    /// </summary>
    public void BuyItem(StoreItemCode code)
    {
        if (WillTryBuy)
        {
            Debug.Log("waiting for init callback");
            return;
        }

        if (!IsInitialized())
        {
            WillTryBuy = true;
            ProductToTryBuy = code;
            Debug.Log("Store object not initialized, initializing...");
            TryInit();
            return;
        }

        LogData.Clear();
        StorePurchaseEvent evnt = StorePurchaseEvent.None;
        // The code's hash is compared against numeric bands to choose the analytics event: 2000
        // logs the remove-ads event, 2001 or 2002 the subscription event, 1004 to 1007 the coin
        // event and 1 to 18 the badge event; anything else logs nothing. For example, 1005 falls
        // inside the exclusive 1003–1008 band and logs BuyBaikoinsBtnPressed.
        int codeCode = code.GetHashCode();

        // Log events for analytics
        if (codeCode.Equals(2000))
            evnt = StorePurchaseEvent.BuyRemoveAdsBtnPressed;
        else if (codeCode.Equals(2001) || codeCode.Equals(2002))
            evnt = StorePurchaseEvent.BuySubscriptionBtnPressed;
        else if (codeCode > 1003 && codeCode < 1008)
            evnt = StorePurchaseEvent.BuyBaikoinsBtnPressed;
        else if (codeCode > 0 && codeCode < 19)
            evnt = StorePurchaseEvent.BuyBadgeBtnPressed;

        LogData.Add("storeItemCode", code.ToString());
        if (!evnt.Equals(StorePurchaseEvent.None))
            DataControl.Instance.LogStoreEvent(evnt, LogData);

        // ToString gives the enum member name, which BuyProductID looks up as the product ID.
        BuyProductID(code.ToString());
    }

    /// <summary>
    /// Asks the store to buy a product by store-neutral ID. An unknown or unavailable product, or a
    /// store that is not initialized, is reported to DataControl.PurchaseFailed with NONE instead.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                // ProcessPurchase or OnPurchaseFailed clears this again once the store answers.
                buyingProduct = true;

                // A user-started purchase ends restore mode, so its ProcessPurchase is logged as a
                // real purchase.
                if (restoringPurchases)
                    restoringPurchases = false;

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: " + productId + " FAILED. Not purchasing product, either is not found or is not available for purchase");
                DataControl.Instance.PurchaseFailed(StoreItemCode.NONE);
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            DataControl.Instance.PurchaseFailed(StoreItemCode.NONE);
        }
    }

    /// <summary>
    /// Only iOS performs a restore, through IAppleExtensions.RestoreTransactions, and restored
    /// items then arrive through ProcessPurchase. An uninitialized store or any other platform just
    /// finishes without restoring.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Only when DataControl reports scene index 9 is the StoreManager on the main camera
            // told that restoring finished; other scenes get no notification.
            if (DataControl.Instance.GetCurSceneIndex().Equals(9))
            {
                Camera.main.GetComponent<StoreManager>().RestoreTransactionsFinished();
            }
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS
            Debug.Log("RestorePurchases started ...");
            // Makes the ProcessPurchase calls caused by this restore log RestoredPurchaseData.
            restoringPurchases = true;
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Runs once the restore request completes, whether or not anything was restored;
            // result reports whether the request itself succeeded.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
                if (DataControl.Instance.GetCurSceneIndex().Equals(9))
                {
                    Camera.main.GetComponent<StoreManager>().RestoreTransactionsFinished();
                }
            });
        }
        else
        {
            // Android
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            // Any platform other than iPhone, Android included, takes this branch and restores
            // nothing.
            if (DataControl.Instance.GetCurSceneIndex().Equals(9))
            {
                Camera.main.GetComponent<StoreManager>().RestoreTransactionsFinished();
            }
        }
    }

    /// <summary>
    /// Stores the controller and extensions, schedules price caching, then rebuilds ownership and
    /// subscription state from receipts before passing badges to DataControl, firing the pending
    /// callback and replaying a parked purchase. The order matters: AssertOwnedBadges needs the
    /// list filled by the receipt loop, and the replayed BuyItem needs IsInitialized to be true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Init object prices
        Invoke("GetAllPrices", 0.2f);

        // On Google Play, result has a single product ID.
        // On Apple stores, receipts contain multiple products.
        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);

        // Check Google Play receipt for subscription status
        bool hasValidOrMultiMonthSub = false, hasValidMonthlySub = false, hasValidUnlimitedSub = false;

        // Only GooglePlayReceipt results change state here; other receipt types fail the cast, so
        // on iOS every flag stays false and no code is added to the owned list.
        foreach (Product availableProduct in m_StoreController.products.all)
        {
            // Assert if the user has a receipt
            if (availableProduct.hasReceipt)
            {
                try
                {
                    // Validate throws IAPSecurityException for a receipt that fails its checks;
                    // that product is reported and skipped, and the loop moves on to the next.
                    IPurchaseReceipt[] result = validator.Validate(availableProduct.receipt);
                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        // Check if cancelled
                        if (google != null && google.purchaseState == GooglePurchaseState.Purchased)
                        {
                            // Every purchased Google receipt records its product, separately from
                            // the special-item checks below.
                            AddToProductsBlob(availableProduct.definition.id);
                            // Each match sets one flag and breaks out of the inner receipt loop;
                            // the remove-ads receipt is the only one that sets
                            // hasValidOrMultiMonthSub, the premium status passed to
                            // AppodealManager.
                            if (String.Equals(google.productID, Special_RemoveAds_GooglePlay, StringComparison.Ordinal))
                            {
                                Debug.Log("Google no-ads receipt is valid.");
                                hasValidOrMultiMonthSub = true;
                                break;
                            }
                            else if (String.Equals(google.productID, Subscription_Unlimited_GooglePlay, StringComparison.Ordinal))
                            {
                                Debug.Log("Google unlimited sub receipt is valid.");
                                hasValidUnlimitedSub = true;
                                break;
                            }
                            else if (String.Equals(google.productID, Subscription_Month_GooglePlay, StringComparison.Ordinal))
                            {
                                Debug.Log("Google subscription receipt is valid.");
                                hasValidMonthlySub = true;
                                break;
                            }
                        }
                    }
                }
                catch (IAPSecurityException reason)
                {
                    Bugsnag.Notify(reason);
                }
            }
        }
        // Notify the Appodeal plugin
        if (AppodealManager.instance)
            AppodealManager.instance.SetUserAsPremium(hasValidOrMultiMonthSub);

        // Notify Data Control of valid subscription status
        DataControl.Instance.userHasActiveSubscription = hasValidMonthlySub;
        // The flags are assigned rather than combined, so a successful init sets them to false
        // when no matching receipt was found.
        DataControl.Instance.userHasUnlimitedSubscription = hasValidUnlimitedSub;

        // update user with saved badges that are owned
        DataControl.Instance.AssertOwnedBadges(productsOwnedNumCodes);

        // Fire Subscription stand confirm callback if needed
        if (ActiveSubscriptionCallback != null)
        {
            // Cleared after running so a later init does not call it again.
            ActiveSubscriptionCallback();
            ActiveSubscriptionCallback = null;
        }

        // If player had initiated a purchase, we do so now
        if (WillTryBuy)
        {
            // The flag is cleared before replaying because BuyItem returns early while WillTryBuy
            // is true.
            WillTryBuy = false;
            BuyItem(ProductToTryBuy);
        }
    }

    // Failed to init Unity IAP
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Falls back to the PlayerPrefs markers written by ProcessPurchase: ad removal, the
        // monthly subscription with its timestamp, and the unlimited subscription. A marker counts
        // only if IsSaltyGuidValid accepts it.
        FailedToInit = true;
        Debug.Log("Unity IAP failed to init.");
        // Check if user had purchased ads free before
        string check = PlayerPrefs.GetString("goodPasta", string.Empty);
        // A missing or malformed ad-removal marker sets premium to false.
        if (!string.IsNullOrEmpty(check) && IsSaltyGuidValid(check))
            AppodealManager.instance.SetUserAsPremium(true);
        else
            AppodealManager.instance.SetUserAsPremium(false);

        // Check for subscription status
        check = PlayerPrefs.GetString("bakedPasta", string.Empty);
        if (!string.IsNullOrEmpty(check) && IsSaltyGuidValid(check))
        {
            // is that user still subscribed ???
            long refVal = 0;
            // The stored monthly purchase time is parsed as a number and added as milliseconds to
            // DataControl.EpochStart, and the subscription counts only if
            // DataControl.PurchasedThisMonth accepts that date. A missing or non-numeric value
            // leaves the flag unchanged.
            check = PlayerPrefs.GetString("stampyPasta", string.Empty);
            if (Int64.TryParse(check, out refVal))
            {
                if (DataControl.Instance.PurchasedThisMonth(DataControl.EpochStart.AddMilliseconds(refVal)))
                    DataControl.Instance.userHasActiveSubscription = true;
            }
        }

        // Fire Subscription stand confirm callback if needed
        if (ActiveSubscriptionCallback != null)
        {
            ActiveSubscriptionCallback();
            ActiveSubscriptionCallback = null;
        }

        // Check for multi-month sub
        check = PlayerPrefs.GetString("dryPasta", string.Empty);
        // A valid unlimited marker only ever sets the flag to true; nothing here clears it.
        if (!string.IsNullOrEmpty(check) && IsSaltyGuidValid(check))
            DataControl.Instance.userHasUnlimitedSubscription = true;

        // A parked purchase cannot proceed without a store, so it is dropped and reported as
        // failed with NONE.
        if (WillTryBuy)
        {
            WillTryBuy = false;
            ProductToTryBuy = StoreItemCode.NONE;
            DataControl.Instance.PurchaseFailed(StoreItemCode.NONE);
        }
    }

    /// <summary>
    /// Handles each completed transaction: validates the receipt, records and grants the item by
    /// store-neutral ID, writes markers for specials and logs the outcome. It returns Complete on
    /// every path, so Unity IAP treats the transaction as finished even when nothing was granted.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("Recieved Purchase callback on Product: '{0}'", args.purchasedProduct.definition.id));

        // logOk stays true only for a valid receipt of a recognized product.
        bool receiptIsValid = true, logOk = true;

        LogData.Clear();
        LogData.Add("storeItemCode", args.purchasedProduct.definition.id);

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);

        // Only the exception matters here; the returned receipts are not inspected, so any receipt
        // that validates unlocks the purchased product.
        try
        {
            // On Google Play, result will have a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Purchase receipt is valid.");
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            receiptIsValid = false;
        }

        if (receiptIsValid)
        {
            // Recorded before granting, so BadgeHasValidRecipt already reports the new item. After
            // that, an exact ordinal match on definition.id picks the grant: coins go to
            // PurchasedBaikoins, badges to PurchasedBadge and the three specials to
            // PurchasedSpecial.
            AddToProductsBlob(args.purchasedProduct.definition.id);
            // Grant Baikoins
            if (String.Equals(args.purchasedProduct.definition.id, ConsumableBaikoins_tier1, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBaikoins(StoreItemCode.BAIKOINS_TIER1);
            else if (String.Equals(args.purchasedProduct.definition.id, ConsumableBaikoins_tier2, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBaikoins(StoreItemCode.BAIKOINS_TIER2);
            else if (String.Equals(args.purchasedProduct.definition.id, ConsumableBaikoins_tier3, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBaikoins(StoreItemCode.BAIKOINS_TIER3);
            else if (String.Equals(args.purchasedProduct.definition.id, ConsumableBaikoins_tier4, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBaikoins(StoreItemCode.BAIKOINS_TIER4);
            // Grant Badges
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Wildcard, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_WILDCARD);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_GetLucky, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_GETLUCKY);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Double, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_DOUBLE);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Quad, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_QUAD);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_CreditCard, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_CREDITCARD);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Tank, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_TANK);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_BouncingBall, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_BASKETBALL);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Pinball, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_PINBALL);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Chomp, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_CHOMP);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_GoodBoy, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_GOODBOY);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_FirstAid, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_FIRSTAID);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_HealingShield, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_HEALINGSHIELD);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_Cutter, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_CUTTER);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_StackBonus, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_STACKBONUS);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_LifeSaver, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_LIFESAVER);
            else if (String.Equals(args.purchasedProduct.definition.id, ProductBadge_BigBoom, StringComparison.Ordinal))
                DataControl.Instance.PurchasedBadge(StoreItemCode.BADGE_BIGBOOM);
            // Grant special items
            else if (String.Equals(args.purchasedProduct.definition.id, Special_RemoveAds, StringComparison.Ordinal))
            {
                // A fresh encoded GUID marks ad removal for OnInitializeFailed; Save writes it to
                // storage at once rather than waiting for the app to quit.
                PlayerPrefs.SetString("goodPasta", GetNewSaltyGuid());
                PlayerPrefs.Save();
                DataControl.Instance.PurchasedSpecial(StoreItemCode.SPECIAL_REMOVEADS);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Subscription_Month, StringComparison.Ordinal))
            {
                PlayerPrefs.SetString("bakedPasta", GetNewSaltyGuid());
                // The purchase time from DataControl.GetCurUnixStamp is stored beside the marker;
                // OnInitializeFailed reads it back as milliseconds past DataControl.EpochStart.
                PlayerPrefs.SetString("stampyPasta", DataControl.Instance.GetCurUnixStamp().ToString());
                PlayerPrefs.Save();
                DataControl.Instance.PurchasedSpecial(StoreItemCode.SUBSCRIPTION_MONTH);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Subscription_Unlimited, StringComparison.Ordinal))
            {
                // Writes the marker that OnInitializeFailed checks for the unlimited subscription.
                PlayerPrefs.SetString("dryPasta", GetNewSaltyGuid());
                PlayerPrefs.Save();
                DataControl.Instance.PurchasedSpecial(StoreItemCode.SUBSCRIPTION_UNLIMITED);
            }
            // Fallback
            else
            {
                // A validated receipt for an ID that matches none of the products above grants
                // nothing and is logged as a failure.
                logOk = false;
                LogData.Add("failureReason", "UnrecognizedProduct");
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                DataControl.Instance.PurchaseFailed(StoreItemCode.NONE);
            }
        }
        else
        {
            logOk = false;
            // Invalid receipts are reported with the store-specific ID and logged with
            // SignatureInvalid as the reason.
            LogData.Add("failureReason", PurchaseFailureReason.SignatureInvalid);
            Bugsnag.Notify(new Exception("Purchased product " + args.purchasedProduct.definition.storeSpecificId
                        + " recipt is not valid, not unlocking the content"));
            DataControl.Instance.PurchaseFailed(StoreItemCode.NONE);
        }

        // Log event
        DataControl.Instance.LogStoreEvent(restoringPurchases
            ? StorePurchaseEvent.RestoredPurchaseData : logOk
            ? StorePurchaseEvent.PurchaseSucceeded : StorePurchaseEvent.PurchaseFailed, LogData);

        // The event logged just above is RestoredPurchaseData in restore mode whatever the
        // outcome, and otherwise PurchaseSucceeded or PurchaseFailed according to logOk; either
        // way the buy is over.
        buyingProduct = false;
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Reports the failure to DataControl, mapping UserCancelled to USER_CANCELLED and every
        // other reason to PURCHAEE_FAILED, then logs the reason and ends the buy.
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        DataControl.Instance.PurchaseFailed(failureReason.Equals(PurchaseFailureReason.UserCancelled)
            ? StoreItemCode.USER_CANCELLED : StoreItemCode.PURCHAEE_FAILED);

        LogData.Clear();
        LogData.Add("storeItemCode", product.definition.id);
        LogData.Add("failureReason", failureReason.ToString());

        DataControl.Instance.LogStoreEvent(StorePurchaseEvent.PurchaseFailed, LogData);

        buyingProduct = false;
    }

    /// <summary>
    /// Encodes a new random GUID as 80 digits by adding 5640 * (i + 2) to byte i, so each byte
    /// becomes exactly five digits: byte 0 with value 7 gives 11287, and byte 15 with value 255
    /// gives 96135.
    /// </summary>
    string GetNewSaltyGuid()
    {
        byte[] guidBytes = Guid.NewGuid().ToByteArray();
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < guidBytes.Length; i++)
            result.Append((guidBytes[i] + (5640 + 5640 * (i + 1))).ToString());
        return result.ToString();
    }

    /// <summary>
    /// Accepts a string only if its first 80 characters split into sixteen five-digit groups that
    /// each give 0 to 255 after subtracting the same offset GetNewSaltyGuid added. Input that is
    /// too short, non-numeric or out of range throws and returns false, and characters beyond the
    /// first 80 are ignored.
    /// </summary>
    bool IsSaltyGuidValid(string salt)
    {
        try
        {
            byte[] guidBytes = new byte[16];
            for (int i = 0; i < guidBytes.Length; i++)
                guidBytes[i] = byte.Parse((int.Parse(salt.Substring(i * 5, 5)) - (5640 + 5640 * (i + 1))).ToString());
            Guid check = new Guid(guidBytes);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Converts a store-neutral ID to its StoreItemCode number and records it once; codes of zero
    /// or below are skipped. Enum.Parse throws ArgumentException for a name that is not a member,
    /// which is logged and ignored.
    /// </summary>
    void AddToProductsBlob(string productId)
    {
        try
        {
            int numCode = (int)Enum.Parse(typeof(StoreItemCode), productId);

            if (numCode > 0)
                if (!productsOwnedNumCodes.Contains(numCode))
                {
                    productsOwnedBlob.Append(numCode + ",");
                    productsOwnedNumCodes.Add(numCode);
                }
        }
        catch (ArgumentException reason)
        {
            Debug.Log(reason.ToString());
        }
    }

    /// <summary>
    /// True once a receipt in OnInitialized or a purchase in ProcessPurchase has recorded this
    /// numeric code; false before Start has created the list.
    /// </summary>
    public bool BadgeHasValidRecipt(int badge)
    {
        return productsOwnedNumCodes != null && productsOwnedNumCodes.Contains(badge);
    }

    /// <summary>
    /// Wraps one character of a localized price in a color tag. When the fourth character is a
    /// letter, digit, dot or comma, the first character that is none of these is chosen; otherwise
    /// the fourth is. Strings under five characters, or with no such character, come back
    /// unchanged. For example, "US$4.99" has '4' fourth, the scan stops at '$' at index 2, and the
    /// result is "US &lt;color=#58F99D&gt;$&lt;/color&gt;4.99".
    /// </summary>
    string FormattedPrice(string rawPrice)
    {
        string formatted = string.Empty;
        int price = -1;
        if (rawPrice.Length < 5)
            return rawPrice;
        // Check that pattern matches |CURRENCY|NUMBERS|
        if (Regex.IsMatch(rawPrice.Substring(3, 1), @"[a-zA-Z0-9\.\,]"))
        {
            for (int i = 0; i < rawPrice.Length; i++)
            {
                if (!Regex.IsMatch(rawPrice.Substring(i, 1), @"[a-zA-Z0-9\.\,]"))
                {
                    price = i;
                    break;
                }
            }
            if (price < 0)
                return rawPrice;
        }
        else
            price = 3;

        // Keeps the slice after the marked character in range; with price below the length,
        // Substring(price + 1) is at worst empty.
        if (price >= rawPrice.Length)
            return rawPrice;

        formatted = rawPrice.Substring(0, price) + " <color=#58F99D>" + rawPrice.Substring(price, 1) + "</color>" + rawPrice.Substring(price + 1);
        return string.IsNullOrEmpty(formatted) ? rawPrice : formatted;
    }
}
