/**
 * <StoreServiceWebImpl>
 **/
using UnityEngine;
using EvleVio;
using ProductID = EvleVio.ProductID;
using MiniJSON;
using P31RestKit;

public class StoreServiceWebImpl : BaseStoreService, IEvleVioService
{

	#region Constructors
	public StoreServiceWebImpl(EvleVioManager center) : base(center) {}
	#endregion

	#region Methods
	public override void BuyCoins(string coinsType)
	{
		Debug.Log ("BuySADAKJSDACoins: "+coinsType);
		// Web purchases always take the base class's BuyCoinsPagSeguro path, with the coin-type
		// string passed through unchanged.
		BuyCoinsPagSeguro (coinsType);
	}
	#endregion

}
