/*
 * Sells in-app currency packs through Unity Purchasing and passes the bought amounts to the game's
 * reward flow. Start registers the instance and calls InitializePurchasing, which registers six
 * consumable products and names this object as the listener. The purchasing system then calls
 * OnInitialized or OnInitializeFailed. Both set the loaded flag that SystemLoaded returns, but
 * only success stores the controller and extension provider that IsInitialized, getPrice,
 * BuyProductID and RestorePurchases rely on. A purchase started by BuyProductID comes back through
 * ProcessPurchase, which maps the product id to a gem or money amount, or through
 * OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class ShopController : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Claimed by the first ShopController whose Start runs. A later one takes it only if the held
	/// object is null or destroyed, because Unity's object truth test treats a destroyed object as
	/// false.
	/// </summary>
	public static ShopController instance;

	private IStoreController m_StoreController;			// The Unity Purchasing system.
	private IExtensionProvider m_StoreExtensionProvider;	// The store-specific Purchasing subsystems.

	/// <summary>
	/// Becomes true once the initialization attempt has ended, whether it succeeded or failed. It
	/// tells waiting code the attempt is over, not that the store can be used; IsInitialized
	/// answers that.
	/// </summary>
	private bool loaded;

	//Gems
	private string kProductID_25Coins = "25_gems";
	private string kProductID_100Coins = "100_gems";
	private string kProductID_500Coins = "500_gems";
	private string kProductID_999Coins = "999_gems";

	//Coins
	private string kProductID_20000Money = "20000_money";
	private string kProductID_300000Money = "300000_money";

	private string kProductIDNonConsumable = "nonconsumable";
	private string kProductIDSubscription = "subscription";

	//Gems
	private string kProductNameApple_25Coins = "25_gems";
	private string kProductNameApple_100Coins = "100_gems";
	private string kProductNameApple_500Coins = "500_gems";
	private string kProductNameApple_999Coins = "999_gems";

	//Money
	private string kProductNameApple_20000Money = "20000_money";
	private string kProductNameApple_300000Money = "300000_money";

	// Apple App Store-specific product identifier for the non-consumable and subscription products.
	private string kProductNameAppleNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
	private string kProductNameAppleSubscription = "com.unity3d.test.services.purchasing.subscription";


	//Gems
	private string kProductNameGooglePlay_25Coins = "25_gems";
	private string kProductNameGooglePlay_100Coins = "100_gems";
	private string kProductNameGooglePlay_500Coins = "500_gems";
	private string kProductNameGooglePlay_999Coins = "999_gems";

	//Money
	private string kProductNameGooglePlay_20000Money = "20000_money";
	private string kProductNameGooglePlay_300000Money = "300000_money";

	// Google Play Store-specific product identifier
	private string kProductNameGooglePlayNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
	private string kProductNameGooglePlaySubscription = "com.unity3d.test.services.purchasing.subscription";

	void Start () {
		if (!instance) instance = this;
		Debug.Log ("Starting Shop");

		// Skipped once OnInitialized has stored a controller on this object, so a later Start does
		// not register the products again.
		if (m_StoreController == null)
		{
			InitializePurchasing ();
		}
	}

    /// <summary>
    /// Returns early when both store objects are already set, so repeated calls do not rebuild the
    /// catalogue. The result arrives later, through OnInitialized or OnInitializeFailed, so nothing
    /// can be bought as soon as this returns.
    /// </summary>
    public void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }
        // StandardPurchasingModule supplies the current platform's store, and the builder collects
        // the product definitions that are passed to Initialize.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each product is registered under its generic id, with an IDs map giving the id each
        // store uses (the same string here for both stores). ProcessPurchase later sees the
        // generic id in definition.id and compares it ordinally, so the match is exact and
        // case-sensitive.
        builder.AddProduct ( kProductID_25Coins, ProductType.Consumable, new IDs
            {
                { kProductNameApple_25Coins, AppleAppStore.Name },
                { kProductNameGooglePlay_25Coins, GooglePlay.Name },
            } );
        builder.AddProduct ( kProductID_100Coins, ProductType.Consumable, new IDs
            {
                { kProductNameApple_100Coins, AppleAppStore.Name },
                { kProductNameGooglePlay_100Coins, GooglePlay.Name },
            } );
        builder.AddProduct ( kProductID_500Coins, ProductType.Consumable, new IDs
            {
                { kProductNameApple_500Coins, AppleAppStore.Name },
                { kProductNameGooglePlay_500Coins, GooglePlay.Name },
            } );
        builder.AddProduct ( kProductID_999Coins, ProductType.Consumable, new IDs
            {
                { kProductNameApple_999Coins, AppleAppStore.Name },
                { kProductNameGooglePlay_999Coins, GooglePlay.Name },
            } );
        
        builder.AddProduct ( kProductID_20000Money, ProductType.Consumable, new IDs
            {
                { kProductNameApple_20000Money, AppleAppStore.Name },
                { kProductNameGooglePlay_20000Money, GooglePlay.Name },
            } );
        
        builder.AddProduct ( kProductID_300000Money, ProductType.Consumable, new IDs
            {
                { kProductNameApple_300000Money, AppleAppStore.Name },
                { kProductNameGooglePlay_300000Money, GooglePlay.Name },
            } );
        
        // Passing this object makes it the IStoreListener that receives the initialization result
        // and every purchase callback.
        UnityPurchasing.Initialize (this, builder);
    }

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Storing both objects is what makes IsInitialized true. Until then getPrice returns the
	/// not-initialized text and BuyProductID refuses to buy.
	/// </summary>
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		loaded = true;
	}

	/// <summary>
	/// On failure the controller stays null, so the shop stays unusable. loaded is still set, so
	/// code that waits on SystemLoaded, such as SocialController's Update, can go on.
	/// </summary>
	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		Analytics.LogException ("OnInitializeFailed InitializationFailureReason:" + error, false);
		loaded = true;
	}

	/// <summary>
	/// The id is checked against each known id in turn, and a currency id grants its amount: a
	/// '500_gems' purchase calls OnPurchaseCoin(500). The non-consumable and subscription ids are
	/// only logged. An unknown id shows the player an error and is logged as an exception. Complete
	/// is returned in every branch, even the unknown one.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (String.Equals (args.purchasedProduct.definition.id, kProductID_25Coins, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			OnPurchaseCoin (25);
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductID_100Coins, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			OnPurchaseCoin (100);
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductID_500Coins, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			OnPurchaseCoin (500);
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductID_999Coins, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			OnPurchaseCoin (999);
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductID_20000Money, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			OnPurchaseMoney (20000);
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductID_300000Money, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			OnPurchaseMoney (300000);
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		} else if (String.Equals (args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		} else {
			Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			MsgManager.show (TextLang.get ("purchase_failed_try_again"), true);
			Analytics.LogException (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id), false);
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Grants gems through the mission reward type: the coin flag is true here for the gem packs
	/// and false in OnPurchaseMoney. process() runs before the reward screen shows the amount. The
	/// amount is then cast to uint for the event increment and sent to analytics.
	/// </summary>
	private void OnPurchaseCoin(int coins) {
		MissionRewardAttr rewards = new MissionRewardAttr ();
		rewards.coin = true;
		rewards.value = coins;
		rewards.process ();
		RewardScreen.show (TextLang.get ("earned"), rewards, Color.black, Color.white);
		// sendEvent returns without sending when the license flag is set, in multiplayer view
		// mode, or when Play Games is not signed in. The grant above happens either way.
		SocialController.instance.sendEvent("CgkI952mk4oOEAIQJA", (uint) coins);
		Analytics.LogEvent ("IAp", "Buy Gems", coins);
	}

	/// <summary>
	/// Same flow as OnPurchaseCoin, with the coin flag false, for the money packs. For example, the
	/// 300000 pack grants 300000, sends that to its own event id and logs 'Buy Coins'.
	/// </summary>
	private void OnPurchaseMoney(int money) {
		MissionRewardAttr rewards = new MissionRewardAttr ();
		rewards.coin = false;
		rewards.value = money;
		rewards.process ();
		RewardScreen.show (TextLang.get ("earned"), rewards, Color.black, Color.white);
		SocialController.instance.sendEvent("CgkI952mk4oOEAIQKA", (uint) money);
		Analytics.LogEvent ("IAp", "Buy Coins", money);
	}

	/// <summary>
	/// Called when a purchase started by BuyProductID does not complete. It shows the failure
	/// reason to the player and logs the store-specific id, not the generic one.
	/// </summary>
	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		MsgManager.show (TextLang.get ("purchase_failed") + ", " + failureReason.ToString (), true);
		Analytics.LogException (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason), false);
	}

	/// <summary>
	/// Returns the store's localized price for a generic id. If the store is not ready, the id is
	/// unknown or the product cannot be bought, it returns the not_initialized text instead, so
	/// callers always get a string to display.
	/// </summary>
	public string getPrice (string productId)
	{
		if (IsInitialized ()) {
			Product product = m_StoreController.products.WithID (productId);
			if (product != null && product.availableToPurchase) {
				return product.metadata.localizedPriceString;
			}
		}
		return TextLang.get ("not_initialized");
	}

	/// <summary>
	/// Returns true only when a restore request was sent on iPhone or macOS. False means the store
	/// is not ready or the platform is another one, and each of these cases is logged to analytics.
	/// </summary>
	public bool RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			Analytics.LogException ("RestorePurchases FAIL. Not initialized.", false);
			return false;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			Analytics.LogException ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, false);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Starts a purchase for a generic id; the outcome arrives later in ProcessPurchase or
	/// OnPurchaseFailed. Each failure path here shows a message and logs the id. Exceptions from
	/// the lookup or from InitiatePurchase are caught, so a caller never sees one.
	/// </summary>
	public void BuyProductID(string productId)
	{
		try
		{
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					m_StoreController.InitiatePurchase(product);
				}
				else
				{
					MsgManager.show (TextLang.get ("purchase_failed_not_available"), true);
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					Analytics.LogException ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase " + productId, false);
				}
			}
			else
			{
				MsgManager.show (TextLang.get ("purchase_failed_system"), true);
				Debug.Log("BuyProductID FAIL. Not initialized.");
				Analytics.LogException ("BuyProductID FAIL. System Not initialized, product " + productId, false);
			}
		}
		catch (Exception e)
		{
			MsgManager.show (TextLang.get ("purchase_failed_exception"), true);
			Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
			Analytics.LogException ("BuyProductID: FAIL. Exception during purchase " + productId, false);
		}
	}

	public bool SystemLoaded() {
		return loaded;
	}
}
