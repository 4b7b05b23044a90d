/**
 * <StoreServiceAndroidImpl>
 **/
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProductInfo = EvleVio.ProductInfo;
using EvleVio;
using MiniJSON;
using Prime31;

/// <summary>
/// Android store service using the Prime31 Google IAB plugin. AppGetParameters checks billing
/// support under a timeout, then queries inventory; every success, failure and timeout path ends in
/// base.AppGetParameters. Purchases start via GoogleIAB.purchaseProduct, and a success or consume
/// event maps the product ID back to the coin-type string and calls base.BuyCoins.
/// </summary>
public class StoreServiceAndroidImpl : BaseStoreService, IEvleVioService
{
	#region Members
	protected bool isAppGetParametersReady = false;
	protected bool isBillingReady = false;
	/// <summary>
	/// Set before init and never cleared in this class, so a later AppGetParameters call does not
	/// start Google IAB initialisation again.
	/// </summary>
	protected bool isBillingRequested = false;
	/// <summary>
	/// The three product IDs queried once billing is reported supported.
	/// </summary>
	protected string[] skus;
	#endregion

	#region Constructors
	public StoreServiceAndroidImpl(EvleVioManager center) : base(center) {}
	#endregion

	#region Methods
	public override void AppGetParameters() {
		GlobalData.IMEI = SystemInfo.deviceUniqueIdentifier;
		Debug.Log("Android - Unique Device Identifier: " + GlobalData.IMEI);
		
		// The timeout started next falls back to HandleGoogleIABTimeout unless one of the billing
		// events stops it first.
		EvleVioManager.currentFailureCallback = HandleGoogleIABTimeout;
		EvleVioManager.StartCheckingTimeout();
		
		skus = new string[] { AndroidCoinsType.COINS_10, AndroidCoinsType.COINS_50, AndroidCoinsType.COINS_100 };
		// Without connectivity no init happens, and the timeout started above is not stopped on
		// this path.
		if (Application.internetReachability != NetworkReachability.NotReachable && isBillingRequested == false)
		{
			isBillingRequested = true;
			// Verify IAB support
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			
			Debug.Log("Initializing GoogleIAB: " + EvleVioManager.instance.androidPublicKey);
			GoogleIAB.init(EvleVioManager.instance.androidPublicKey);
		}
	}
	
	protected void HandleGoogleIABTimeout(int pErrorCode, string pMessage) {
		// Detaches the init handlers so a late billing response after the timeout does not run the
		// init flow again.
		RemoveInitListeners();
		EvleVioManager.hasBillingSupport = false;
		if (EvleVioManager.debugMode) {
			Debug.Log("HandleGoogleIABTimeout: " + EvleVioManager.hasBillingSupport + ", " + pMessage);
			center.OnDebugMessageCallback("HandleGoogleIABTimeout: " + EvleVioManager.hasBillingSupport + ", " + pMessage);
		}
		// isBillingReady means the billing check has finished, not that billing works; it is set
		// on this failure path too.
		isBillingReady = true;
		base.AppGetParameters();
	}
	
	protected void SetupPurchaseListeners()
	{
		Debug.Log("SetupPurchaseListeners");
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	protected void RemovePurchaseListeners()
	{
		Debug.Log("RemovePurchaseListeners");
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	protected void RemoveInitListeners()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	}
	
	protected void RemoveAllListeners()
	{
		RemoveInitListeners();
		RemovePurchaseListeners();
	}
	
	public override void BuyCoins(string coinsType)
	{
		if (!EvleVioManager.hasBillingSupport) {
			InformativePanel.instance.Open("Ops...", "Não foi possível realizar sua compra no momento, tente novamente mais tarde.", true);
			return;
		}
		// Subscribed per purchase; the success and failure handlers detach them again.
		SetupPurchaseListeners();
		// Purchase IAB product
		Debug.Log("BuyCoins: " + coinsType);
		// A coinsType other than the three known strings subscribes the listeners but starts no
		// purchase.
		if (coinsType == "10_COINS")
		{
			Debug.Log("Trying to purchase Tier1: " + AndroidCoinsType.COINS_10);
			GoogleIAB.purchaseProduct(AndroidCoinsType.COINS_10);
		}
		else if (coinsType == "50_COINS")
		{
			Debug.Log("Trying to purchase Tier2: " + AndroidCoinsType.COINS_50);
			GoogleIAB.purchaseProduct(AndroidCoinsType.COINS_50);
		}
		else if (coinsType == "100_COINS")
		{
			Debug.Log("Trying to purchase Tier3: " + AndroidCoinsType.COINS_100);
			GoogleIAB.purchaseProduct(AndroidCoinsType.COINS_100);
		}
	}
	
	#endregion
	
	#region Callback
	protected override void AppGetParametersCallback(Hashtable pResponse)
	{
		SetupGames (pResponse);
		// Every path in this class that calls base.AppGetParameters sets isBillingReady first, so
		// the center is notified once parameters arrive.
		if (isBillingReady) { center.OnAppGetParameterCallback(); }
	}
	#endregion

	#region EventHandlers
	// Billing
    private void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
		EvleVioManager.StopCheckingTimeout();
		EvleVioManager.hasBillingSupport = true;
		if (EvleVioManager.debugMode) {
			Debug.Log("HandleIABAndroidManagerbillingSupportedEvent: " + EvleVioManager.hasBillingSupport);
			center.OnDebugMessageCallback("HandleIABAndroidManagerbillingSupportedEvent: " + EvleVioManager.hasBillingSupport);
		}
		isBillingReady = true;
		Debug.Log("GoogleIAB - queryInventory: " + skus);
		// base.AppGetParameters is deferred until the inventory query succeeds or fails.
		GoogleIAB.queryInventory(skus);
    }

    private void billingNotSupportedEvent(string error)
    {
		Debug.Log("billingNotSupportedEvent: " + error);
		EvleVioManager.StopCheckingTimeout();
		EvleVioManager.hasBillingSupport = false;
		if (EvleVioManager.debugMode) {
			Debug.Log("HandleIABAndroidManagerbillingSupportedEvent: " + EvleVioManager.hasBillingSupport + ", " + error);
			center.OnDebugMessageCallback("HandleIABAndroidManagerbillingSupportedEvent: " + EvleVioManager.hasBillingSupport + ", " + error);
		}
		isBillingReady = true;
		base.AppGetParameters();
	}

    /// <summary>
    /// The skus parameter holds the query result and hides the field of the same name.
    /// </summary>
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log("queryInventorySucceededEvent");
		EvleVioManager.StopCheckingTimeout();
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);
		base.AppGetParameters();
    }

    private void queryInventoryFailedEvent(string error)
    {
		Debug.Log("queryInventoryFailedEvent: " + error);
		// A failed query turns billing off even though support was reported, so later BuyCoins
		// calls show the unavailable dialog.
		EvleVioManager.hasBillingSupport = false;
		EvleVioManager.StopCheckingTimeout();
		base.AppGetParameters();
    }
	
	// Purchases
    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        // Only logged; coins are credited from purchaseSucceededEvent.
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }

    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
		// Detached first so each purchase is handled once.
		RemovePurchaseListeners();
        Debug.Log("purchaseSucceededEvent: " + purchase);
		if (EvleVioManager.debugMode) {
			Debug.Log("HandleIABAndroidManagerpurchaseSucceededEvent: " + purchase.productId + ", " + purchase);
			center.OnDebugMessageCallback("HandleIABAndroidManagerpurchaseSucceededEvent: " + purchase.productId + ", " + purchase);
		}
		
		// Maps the Google product ID back to the coin-type string callers use; an unknown ID
		// credits nothing.
		if (purchase.productId == AndroidCoinsType.COINS_10)
		{
			base.BuyCoins("10_COINS");
		}
		else if (purchase.productId == AndroidCoinsType.COINS_50)
		{
			base.BuyCoins("50_COINS");
		}
		else if (purchase.productId == AndroidCoinsType.COINS_100)
		{
			base.BuyCoins("100_COINS");
		}
    }

    private void purchaseFailedEvent(string error)
    {
		Debug.Log("purchaseFailedEvent: " + error);
		RemovePurchaseListeners();
		if (EvleVioManager.debugMode) {
			Debug.Log("HandleIABAndroidManagerpurchaseFailedEvent: " + error);
			center.OnDebugMessageCallback("HandleIABAndroidManagerpurchaseFailedEvent: " + error);
		}
		// Purchase and consume failures are both reported through DefaultFailureCallback with the
		// same code, 9100.
		DefaultFailureCallback(9100, error);
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent");
		if (EvleVioManager.debugMode) {
			Debug.Log("consumePurchaseSucceededEvent: " + purchase.productId);
			center.OnDebugMessageCallback("consumePurchaseSucceededEvent: " + purchase.productId);
		}
		
		// Same product-to-coin-type mapping as purchaseSucceededEvent, also ending in
		// base.BuyCoins.
		if (purchase.productId == AndroidCoinsType.COINS_10)
		{
			base.BuyCoins("10_COINS");
		}
		else if (purchase.productId == AndroidCoinsType.COINS_50)
		{
			base.BuyCoins("50_COINS");
		}
		else if (purchase.productId == AndroidCoinsType.COINS_100)
		{
			base.BuyCoins("100_COINS");
		}
    }

    private void consumePurchaseFailedEvent(string error)
    {
		Debug.Log("consumePurchaseFailedEvent: " + error);
		RemovePurchaseListeners();
		if (EvleVioManager.debugMode) {
			Debug.Log("HandleIABAndroidManagerpurchaseFailedEvent: " + error);
			center.OnDebugMessageCallback("HandleIABAndroidManagerpurchaseFailedEvent: " + error);
		}
		DefaultFailureCallback(9100, error);
    }
	#endregion
}
