/**
 * <StoreServiceIPhoneImpl>
 **/
using System.Collections;
using UnityEngine;
using EvleVio;
using ProductID = EvleVio.ProductID;
using MiniJSON;
using Prime31;

/// <summary>
/// iPhone store service in which the billing check completes immediately. Parameter loading reports
/// through center.OnInitCallback, not the OnAppGetParameterCallback used on Android.
/// </summary>
public class StoreServiceIPhoneImpl : BaseStoreService, IEvleVioService
{
	#region Members
	protected bool isAppGetParametersReady = false;
	protected bool isBillingReady = false;
	#endregion

	#region Constructors
	public StoreServiceIPhoneImpl(EvleVioManager center) : base(center) {}
	#endregion

	#region Methods
	public override void AppGetParameters() {
		GlobalData.IMEI = SystemInfo.deviceUniqueIdentifier;
		// Set before the base call so AppGetParametersCallback always finds it true, whenever it
		// runs.
		isBillingReady = true;
		base.AppGetParameters();
		Debug.Log("iPhone - Unique Device Identifier: " + GlobalData.IMEI);
	}

	protected void SetupPurchaseListeners()
	{
	}
	
	protected void RemovePurchaseListeners()
	{
	}
	
	protected void RemoveListeners()
	{
		RemovePurchaseListeners();
	}
	
	public override void BuyCoins(string coinsType)
	{
		SetupPurchaseListeners();
		// With billing support off, the user sees the unavailable dialog and no purchase is
		// attempted.
		if (EvleVioManager.hasBillingSupport == false)
		{
			InformativePanel.instance.Open("Ops...", "Não foi possível realizar sua compra no momento, tente " +
				"novamente mais tarde.", true);
			return;
		}
	}
	#endregion
	
	#region Callback
	protected override void AppGetParametersCallback(Hashtable pResponse)
	{
		Debug.Log ("AppGetParametersCallback");
		SetupGames (pResponse);
		isAppGetParametersReady = true;
		if (isBillingReady) { center.OnInitCallback(); }
	}
	#endregion
}
