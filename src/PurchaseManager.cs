/*
 * Connects the game to Unity IAP: it registers thirteen products (five boosters and four island
 * unlocks as non-consumables, four gold tiers as consumables), starts purchases by product ID and
 * turns finished purchases into PlayerPrefs flags and callbacks on GameManager or MainMenuManager.
 * The store controller and extension provider are static and are set only in OnInitialized, which
 * arrives after the asynchronous UnityPurchasing.Initialize. Until then, SetPublicPrices,
 * CheckBoughtProducts and CheckBoughtIslands return at once and BuyProductID only logs.
 * ProcessPurchase writes flags when a purchase completes, and the two Check methods rebuild the
 * non-consumable flags from store receipts when one of them is run later.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so every instance and the static helpers share one controller; it stays null until
    /// OnInitialized stores it, and each store-dependent method tests it first.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
	/// <summary>
	/// Set by the first Awake; later copies destroy their own GameObject in Awake, so this keeps
	/// pointing at the first instance.
	/// </summary>
	public static PurchaseManager Instance { get; private set; }

    //Products
    public static string PRODUCT_100_CHANCE_TO_FLEE = "enchanted_chance_to_flee_100_booster";
    /// <summary>
    /// Each ID is passed unchanged to the builder in InitializePurchasing and matched ordinally
    /// (case-sensitive) in ProcessPurchase, so renaming one here changes both the ID requested from
    /// the store and the branch that handles it.
    /// </summary>
    public static string PRODUCT_MERCENARIES_BOOSTER_50 = "enchanted_mercenaries_50_booster";
    public static string PRODUCT_CHANCE_TO_FIND_NORMAL_ITEM = "enchanted_chance_to_find_normal_booster";
    public static string PRODUCT_DOUBLE_INCOME = "enchanted_double_income";
    public static string PRODUCT_CARAVAN_SPEED_BOOSTER = "caravan_speed_booster";
    public static string PRODUCT_GOLD_TIER1 = "gold_tier1";
    public static string PRODUCT_GOLD_TIER2 = "gold_tier2";
    public static string PRODUCT_GOLD_TIER3 = "gold_tier3";
    public static string PRODUCT_GOLD_TIER4 = "gold_tier4";
    public static string PRODUCT_UNLOCK_ISLAND2 = "island2_unlocker";
    public static string PRODUCT_UNLOCK_ISLAND3 = "island3_unlocker";
    public static string PRODUCT_UNLOCK_ISLAND4 = "island4_unlocker";
    public static string PRODUCT_UNLOCK_ISLAND5 = "island5_unlocker";
    /// <summary>
    /// Localized price strings for the gold tiers. They stay null until SetPublicPrices runs while
    /// the controller is set, so readers should expect null before that.
    /// </summary>
    public static string PRICE_GOLD_TIER1 { get; set; }
    public static string PRICE_GOLD_TIER2 { get; set; }
    public static string PRICE_GOLD_TIER3 { get; set; }
    public static string PRICE_GOLD_TIER4 { get; set; }
 
    /// <summary>
    /// Keeps one instance: the first Awake claims Instance, and any later copy, such as one in a
    /// scene loaded again, destroys its GameObject.
    /// </summary>
    void Awake()
	{
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroy if we already have an Instance
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// InitializePurchasing only starts an asynchronous setup. The IsInitialized test below passes
    /// only if the controller is already set when Start reaches it, for example from an earlier
    /// instance, because the field is static. Otherwise the checks are skipped and Start does not
    /// try them again.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        if (IsInitialized())
        {
            // Runs before the island check, but both only read receipts and write independent
            // PlayerPrefs keys, so their order does not change the result.
            CheckBoughtProducts();

            SetPublicPrices();
			CheckBoughtIslands ();
        }
        else
        {
            // Reached on a first launch when the initialization callback has not yet arrived; it
            // logs False.
            Debug.Log("IsInitialized() returned " + IsInitialized());
        }
        // Keeps the manager, and with it the IStoreListener passed to UnityPurchasing.Initialize,
        // alive across scene loads.
        DontDestroyOnLoad(this);
    }

	/// <summary>
	/// Copies each gold tier's localized price string from the store metadata into the public
	/// properties. All four IDs are registered in InitializePurchasing, so WithID finds them once
	/// the controller exists.
	/// </summary>
	public static void SetPublicPrices()
    {
        if (m_StoreController == null)
            return;

        PRICE_GOLD_TIER1 = m_StoreController.products.WithID(PRODUCT_GOLD_TIER1).metadata.localizedPriceString;
        PRICE_GOLD_TIER2 = m_StoreController.products.WithID(PRODUCT_GOLD_TIER2).metadata.localizedPriceString;
        PRICE_GOLD_TIER3 = m_StoreController.products.WithID(PRODUCT_GOLD_TIER3).metadata.localizedPriceString;
        PRICE_GOLD_TIER4 = m_StoreController.products.WithID(PRODUCT_GOLD_TIER4).metadata.localizedPriceString;
    }

    /// <summary>
    /// For each booster, it sets the flag only if the key is missing and the store reports a
    /// receipt. For example, with a receipt for the double income product and no
    /// "ProductBoughtDoubleIncome" key, it writes that key and, if still missing,
    /// "ProductBoughtRemoveBanner". A key that already exists is never overwritten, whatever its
    /// value. Gold tiers are not checked, since they are consumables.
    /// </summary>
    public static void CheckBoughtProducts()
    {
        if (m_StoreController == null)
            return;

        // The HasKey test comes first, so the receipt lookup runs only for flags that are still
        // unset.
        if (!PlayerPrefs.HasKey("ProductBoughtChanceToFlee100") && m_StoreController.products.WithID(PRODUCT_100_CHANCE_TO_FLEE).hasReceipt)
        {
            PlayerPrefs.SetString("ProductBoughtChanceToFlee100", "true");

            // Any restored booster also sets the banner-removal flag; the inner test stops a
            // second booster from writing it again.
            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }


        if (!PlayerPrefs.HasKey("ProductBoughtMercenariesBooster50") && m_StoreController.products.WithID(PRODUCT_MERCENARIES_BOOSTER_50).hasReceipt)
        {
            PlayerPrefs.SetString("ProductBoughtMercenariesBooster50", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }


        if (!PlayerPrefs.HasKey("ProductBoughtChanceToFindNormalItem") && m_StoreController.products.WithID(PRODUCT_CHANCE_TO_FIND_NORMAL_ITEM).hasReceipt)
        {
            PlayerPrefs.SetString("ProductBoughtChanceToFindNormalItem", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }


        if (!PlayerPrefs.HasKey("ProductBoughtDoubleIncome") && m_StoreController.products.WithID(PRODUCT_DOUBLE_INCOME).hasReceipt)
        {
            PlayerPrefs.SetString("ProductBoughtDoubleIncome", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }

        if (!PlayerPrefs.HasKey("ProductBoughtCaravanSpeedBooster") && m_StoreController.products.WithID(PRODUCT_CARAVAN_SPEED_BOOSTER).hasReceipt)
        {
            PlayerPrefs.SetString("ProductBoughtCaravanSpeedBooster", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }
    }

	/// <summary>
	/// Works like CheckBoughtProducts for the four island unlocks and writes "UnlockedIslandN" and
	/// the banner flag. Unlike the island branches of ProcessPurchase, it does not write the
	/// "IslandN" keys.
	/// </summary>
	public static void CheckBoughtIslands()
    {
        if (m_StoreController == null)
            return;

        if (!PlayerPrefs.HasKey("UnlockedIsland2") && m_StoreController.products.WithID(PRODUCT_UNLOCK_ISLAND2).hasReceipt)
        {
            PlayerPrefs.SetString("UnlockedIsland2", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }

		if (!PlayerPrefs.HasKey("UnlockedIsland3") && m_StoreController.products.WithID(PRODUCT_UNLOCK_ISLAND3).hasReceipt)
        {
            PlayerPrefs.SetString("UnlockedIsland3", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }

		if (!PlayerPrefs.HasKey("UnlockedIsland4") && m_StoreController.products.WithID(PRODUCT_UNLOCK_ISLAND4).hasReceipt)
        {
            PlayerPrefs.SetString("UnlockedIsland4", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }

		if (!PlayerPrefs.HasKey("UnlockedIsland5") && m_StoreController.products.WithID(PRODUCT_UNLOCK_ISLAND5).hasReceipt)
        {
            PlayerPrefs.SetString("UnlockedIsland5", "true");

            if (!PlayerPrefs.HasKey("ProductBoughtRemoveBanner"))
            {
                PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            }
        }
    }

    /// <summary>
    /// Builds the product catalogue and hands it to UnityPurchasing, which then calls OnInitialized
    /// or OnInitializeFailed on this instance. The IsInitialized guard stops a second
    /// initialization once both references are set.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Add products that will be purchasable and indicate its type.
        builder.AddProduct(PRODUCT_100_CHANCE_TO_FLEE, ProductType.NonConsumable);
        // Non-consumables can be restored through receipts, which is what the Check methods and
        // RestorePurchases rely on.
        builder.AddProduct(PRODUCT_MERCENARIES_BOOSTER_50, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_CHANCE_TO_FIND_NORMAL_ITEM, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_DOUBLE_INCOME, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_CARAVAN_SPEED_BOOSTER, ProductType.NonConsumable);
        // Consumables carry no lasting ownership, so their effect comes only from the GameManager
        // callbacks in ProcessPurchase.
        builder.AddProduct(PRODUCT_GOLD_TIER1, ProductType.Consumable);
        builder.AddProduct(PRODUCT_GOLD_TIER2, ProductType.Consumable);
        builder.AddProduct(PRODUCT_GOLD_TIER3, ProductType.Consumable);
        builder.AddProduct(PRODUCT_GOLD_TIER4, ProductType.Consumable);
        // Each island unlock is handled in ProcessPurchase by setting both "UnlockedIslandN" and
        // "IslandN".
        builder.AddProduct(PRODUCT_UNLOCK_ISLAND2, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCK_ISLAND3, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCK_ISLAND4, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCK_ISLAND5, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so in practice they are both null or both
    /// set.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Each Buy method passes one product ID to BuyProductID. The outcome arrives later through
    /// ProcessPurchase or OnPurchaseFailed, not as a return value.
    /// </summary>
    public void Buy100ChanceToFlee()
    {
        BuyProductID(PRODUCT_100_CHANCE_TO_FLEE);
    }

    public void BuyMercenariesBooster50()
    {
        BuyProductID(PRODUCT_MERCENARIES_BOOSTER_50);
    }

    public void BuyChanceToFindNormalBooster()
    {
        BuyProductID(PRODUCT_CHANCE_TO_FIND_NORMAL_ITEM);
    }

    public void BuyDoubleIncome()
    {
        BuyProductID(PRODUCT_DOUBLE_INCOME);
    }

    public void BuyCaravanSpeedBooster()
    {
        BuyProductID(PRODUCT_CARAVAN_SPEED_BOOSTER);
    }

    /// <summary>
    /// Gold purchases are credited only through GameManager's answer methods, called from
    /// ProcessPurchase.
    /// </summary>
    public void BuyGoldTier1()
    {
        BuyProductID(PRODUCT_GOLD_TIER1);
    }

    public void BuyGoldTier2()
    {
        BuyProductID(PRODUCT_GOLD_TIER2);
    }

    public void BuyGoldTier3()
    {
        BuyProductID(PRODUCT_GOLD_TIER3);
    }

    public void BuyGoldTier4()
    {
        BuyProductID(PRODUCT_GOLD_TIER4);
    }

    /// <summary>
    /// The unlock is reported through MainMenuManager's answer method when a MainMenuManager is in
    /// the scene.
    /// </summary>
    public void BuyUnlockIsland2()
    {
        BuyProductID(PRODUCT_UNLOCK_ISLAND2);
    }

    public void BuyUnlockIsland3()
    {
        BuyProductID(PRODUCT_UNLOCK_ISLAND3);
    }

    public void BuyUnlockIsland4()
    {
        BuyProductID(PRODUCT_UNLOCK_ISLAND4);
    }

    public void BuyUnlockIsland5()
    {
        BuyProductID(PRODUCT_UNLOCK_ISLAND5);
    }

    /// <summary>
    /// Starts a purchase only when the store is ready and the product exists and is available;
    /// every failure path only logs, so callers get no error signal.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Returns at once; the store later calls ProcessPurchase on success or
                // OnPurchaseFailed on failure.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Only iPhone and macOS players run a restore, through the Apple extension; restored
    /// non-consumables come back through ProcessPurchase. On every other platform it only logs.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The result flag reports whether the restore request finished, not whether any
            // purchase was found, as the log text notes.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// The only place the static store references are set. It does not run the Check or price
    /// methods itself.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs the reason; the references stay null, so later purchase and restore calls fail
    /// through IsInitialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the purchased ID against each known product. It persists flags in PlayerPrefs, then
    /// notifies whichever scene managers exist. Booster and island branches test the cached lookups
    /// before calling, and the calls themselves look the objects up again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        GameManager check = GameObject.FindObjectOfType<GameManager>();
        MainMenuManager check2 = GameObject.FindObjectOfType<MainMenuManager>();

        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_100_CHANCE_TO_FLEE, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The flag is written before GameManager is notified, so the purchase is still
            // recorded in a scene without a GameManager, and the Check methods will not overwrite
            // it.
            PlayerPrefs.SetString("ProductBoughtChanceToFlee100", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_Buy100ChanceToFlee_Answer();
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_MERCENARIES_BOOSTER_50, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("ProductBoughtMercenariesBooster50", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_BuyMercenariesBooster50_Answer();
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_CHANCE_TO_FIND_NORMAL_ITEM, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("ProductBoughtChanceToFindNormalItem", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_BuyChanceToFindNormalBooster_Answer();
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_DOUBLE_INCOME, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("ProductBoughtDoubleIncome", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_BuyDoubleIncome_Answer();
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_CARAVAN_SPEED_BOOSTER, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("ProductBoughtCaravanSpeedBooster", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_BuyCaravanSpeedBooster_Answer();
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_GOLD_TIER1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Gold branches call GameManager without testing the lookup and write no PlayerPrefs
            // flag, so the credit depends entirely on a GameManager being present.
            GameObject.FindObjectOfType<GameManager>().IAP_BuyGoldTier1_Answer();
            GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_GOLD_TIER2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameObject.FindObjectOfType<GameManager>().IAP_BuyGoldTier2_Answer();
            GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_GOLD_TIER3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameObject.FindObjectOfType<GameManager>().IAP_BuyGoldTier3_Answer();
            GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_GOLD_TIER4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Among the gold tiers, only tier 4 writes the banner-removal flag; tiers 1 to 3 only
            // call GameManager.
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true"); 
            GameObject.FindObjectOfType<GameManager>().IAP_BuyGoldTier4_Answer();
            GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK_ISLAND2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Writes both "UnlockedIsland2" and "Island2" together with the banner flag;
            // CheckBoughtIslands later sets only the first.
            PlayerPrefs.SetString("UnlockedIsland2", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
            PlayerPrefs.SetString("Island2","true");
            if (check2 != null)
            {
                GameObject.FindObjectOfType<MainMenuManager>().IAP_BuyUnlockIsland2_Answer();
            }
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
			// Called for every island unlock, independent of which scene managers are present.
			AdMobBanner.instance.HideBanner();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK_ISLAND3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("UnlockedIsland3", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
			PlayerPrefs.SetString("Island3","true");
            if (check2 != null)
            {
                GameObject.FindObjectOfType<MainMenuManager>().IAP_BuyUnlockIsland3_Answer();
            }
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
			AdMobBanner.instance.HideBanner();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK_ISLAND4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("UnlockedIsland4", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
			PlayerPrefs.SetString("Island4","true");
            if (check2 != null)
            {
                GameObject.FindObjectOfType<MainMenuManager>().IAP_BuyUnlockIsland4_Answer();
            }
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
			AdMobBanner.instance.HideBanner();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK_ISLAND5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString("UnlockedIsland5", "true");
            PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");
			PlayerPrefs.SetString("Island5","true");
            if (check2 != null)
            {
                GameObject.FindObjectOfType<MainMenuManager>().IAP_BuyUnlockIsland5_Answer();
            }
            if (check != null)
            {
                GameObject.FindObjectOfType<GameManager>().IAP_RemoveBanner_Answer();
            }
			AdMobBanner.instance.HideBanner();
        }
        else
        {
            // Unknown IDs are only logged, and the purchase is still reported as complete below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every product, unknown ones included, so the store treats each
        // transaction as finished and will not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID, not the general ID used in the product constants.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
