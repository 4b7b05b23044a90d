/*
 * Drives the coin-purchase screen. Each pack button subscribes to EvleVioManager's result events,
 * opens the lock panel and logs an analytics event. It then either calls EvleVioManager.BuyCoins
 * directly or, when pagSeguroPaymentNeeded is set, first shows a redirection notice. That notice
 * wires one pack-specific confirm handler plus a cancel handler onto InformativePanel's static
 * events, and both paths remove all of them. Purchase outcomes come back through OnBuyCoins,
 * OnBuyCoinsPagSeguro or OnError, which close the lock panel and show a result dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProductID = EvleVio.ProductID;
using Prime31;
using EvleVio;

public class BuyCoinsPanel : MJDisplayState 
{
	/// <summary>
	/// Used only to navigate back to the shopping state.
	/// </summary>
	public EvleVioPanel evleVioPanel;
	/// <summary>
	/// Refreshed after a direct purchase succeeds so its displayed balance matches
	/// GlobalData.billingBalance.
	/// </summary>
	public ShoppingMenuPanel shoppingMenuPanel;
	public UILabel txtPrice1;
	public UILabel txtPrice2;
	public UILabel txtPrice3;
	
	/**
	 *  Constructor
	 **/		 
	public BuyCoinsPanel() {}
	
	/**
	 *  OnEnable
	 **/		 
	private void OnEnable() {
	}
	
	/**
	 *  OnDisable
	 **/		 
	private void OnDisable() {
		// Drops the EvleVioManager subscriptions made when a pack button was pressed, so a
		// disabled panel no longer shows purchase dialogs.
		RemoveListeners();
	}
	
	/**
	 *  TransitionIn
	 **/		 
	public override void TransitionIn()
	{
		base.TransitionIn();
	}
	
	/**
	 *  SetupListeners
	 *  Setup listeners for this class.
	 **/		 
	protected void SetupListeners()
	{
		// Subscribed from the button handlers rather than from OnEnable, so results are only
		// handled after the user has started a purchase.
		EvleVioManager.OnBuyCoins += HandleBuyCoins;
		EvleVioManager.OnBuyCoinsPagSeguro += HandleBuyCoinsPagSeguro;
		EvleVioManager.OnError += HandleEvleVioManagerOnError;
	}
	
	/**
	 *  RemoveListeners
	 *  Remove listeners for this class.
	 **/		 
	protected void RemoveListeners()
	{
		EvleVioManager.OnBuyCoins -= HandleBuyCoins;
		EvleVioManager.OnBuyCoinsPagSeguro -= HandleBuyCoinsPagSeguro;
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
	}
	
	/**
	 * HandleEvleVioManagerOnError
	 */
	private void HandleEvleVioManagerOnError (int errorID, string message)
	{
		Debug.Log("HandleEvleVioManagerOnError: " + errorID + ", " + message);
		// Known error fragments are swapped for user-facing Portuguese text and anything else is
		// shown unchanged, e.g. "Null data returned" becomes "Compra não efetuada.". The fragments
		// are checked in order, and message must be non-null because IndexOf is called on it.
		if (message.IndexOf("products have not yet been") != -1) {
			message = "No momento, a compra de torrabexs está indisponível.";
		} else if (message.IndexOf("Null data") != -1) {
			message = "Compra não efetuada.";
		}
		// Closes the lock panel opened by the button handler before the error dialog replaces it.
		LockPanel.instance.Close();
		InformativePanel.instance.Open("Não foi possível realizar sua compra...", message, true);
	}

	/// <summary>
	/// An unrecognised pCoinType adds no confirm handler, but the cancel handler is still wired and
	/// the notice still opens.
	/// </summary>
	private void ShowPagSeguroDisclaimer(string pCoinType) {
		LockPanel.instance.Close();
		switch (pCoinType) {
		case "10_COINS":
			InformativePanel.OnConfirm += HandleBtn10CoinsPagSegurohandleOnRelease;
			break;
		case "50_COINS":
			InformativePanel.OnConfirm += HandleBtn50CoinsPagSegurohandleOnRelease;
			break;
		case "100_COINS":
			InformativePanel.OnConfirm += HandleBtn100CoinsPagSegurohandleOnRelease;
			break;
		}
		// Registered for every coin type so the notice can always be dismissed with its
		// subscriptions cleared.
		InformativePanel.OnCancel += HandleCancelPagSeguroOnRelease;
		InformativePanel.instance.Open("Atenção!", "Você está deixando a EvleVio e será redirecionado ao PagSeguro para efetivar sua compra.", true);
	}

	private void HandleCancelPagSeguroOnRelease() {
		InformativePanel.OnCancel -= HandleCancelPagSeguroOnRelease;
		// All three confirm handlers are removed because the chosen pack is not stored; removing a
		// delegate that was never added leaves a C# event unchanged.
		InformativePanel.OnConfirm -= HandleBtn10CoinsPagSegurohandleOnRelease;
		InformativePanel.OnConfirm -= HandleBtn50CoinsPagSegurohandleOnRelease;
		InformativePanel.OnConfirm -= HandleBtn100CoinsPagSegurohandleOnRelease;
		InformativePanel.instance.Close();
	}

	/**
	 * HandleBuyCoins
	 */
	private void HandleBuyCoins ()
	{
		Debug.Log("HandleBuyCoins");
		LockPanel.instance.Close();
		// Reads the balance when the success event fires, so it shows whatever value
		// GlobalData.billingBalance holds at that moment.
		InformativePanel.instance.Open("Parabéns!", "Sua compra foi realizada com sucesso!\nSeu saldo atual é de " + GlobalData.billingBalance.ToString() + " torrabexs", false);
		shoppingMenuPanel.UpdateInfos();
	}

	private void HandleBuyCoinsPagSeguro () {
		LockPanel.instance.Close();
		// Same unsubscription as the cancel path, but the dialog is reopened with the waiting
		// message instead of being closed.
		InformativePanel.OnCancel -= HandleCancelPagSeguroOnRelease;
		InformativePanel.OnConfirm -= HandleBtn10CoinsPagSegurohandleOnRelease;
		InformativePanel.OnConfirm -= HandleBtn50CoinsPagSegurohandleOnRelease;
		InformativePanel.OnConfirm -= HandleBtn100CoinsPagSegurohandleOnRelease;
		InformativePanel.instance.Open("Aguarde!", "Caso sua compra tenha sido realizada com sucesso,\nseu saldo será atualizado dentro de instantes. Aguarde alguns minutos e confira", false);

	}
	
	/**
	 *  HandleBtnVoltarhandleOnRelease
	 *  Event handler for the release event on btnVoltar.
	 **/		 
	private void HandleBtnVoltarhandleOnRelease() {
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
	}	
	
	/**
	 * HandleBtn100CoinshandleOnRelease
	 * Event handler for the release event on btn100Coins
	 */
	private void HandleBtn100CoinshandleOnRelease ()
	{
		SetupListeners();
		// Stays open until a result handler or ShowPagSeguroDisclaimer closes it.
		LockPanel.instance.Open("Processando compra");

		if (EvleVioManager.pagSeguroPaymentNeeded == true) {
			ShowPagSeguroDisclaimer ("100_COINS");
		} else {
			EvleVioManager.BuyCoins("100_COINS");
			
		}


		// Logged as soon as the button is pressed, before the outcome is known and even if the
		// redirection notice is later cancelled.
		string eventName = "Torrabexs/Comprartorrabexs";
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		// The 100-coin pack is reported as pack 3; the 50- and 10-coin handlers use packs 2 and 1.
		eventParams.Add("item", "Coins Pack 3");
		EvleVioManager.LogEvent(eventName, eventParams);
	}
	
	/**
	 * HandleBtn50CoinshandleOnRelease
	 * Event handler for the release event on btn50Coins
	 */
	private void HandleBtn50CoinshandleOnRelease ()
	{
		SetupListeners();
		LockPanel.instance.Open("Processando compra");
		
		if (EvleVioManager.pagSeguroPaymentNeeded == true) {
			ShowPagSeguroDisclaimer ("50_COINS");
		} else {
			EvleVioManager.BuyCoins("50_COINS");
			
		}
		
		string eventName = "Torrabexs/Comprartorrabexs";
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("item", "Coins Pack 2");
		EvleVioManager.LogEvent(eventName, eventParams);
	}
	
	/**
	 * HandleBtn10CoinshandleOnRelease
	 * Event handler for the release event on btn10Coins
	 */
	private void HandleBtn10CoinshandleOnRelease ()
	{
		SetupListeners();
		LockPanel.instance.Open("Processando compra");
		
		if (EvleVioManager.pagSeguroPaymentNeeded == true) {
			ShowPagSeguroDisclaimer ("10_COINS");
		} else {
			EvleVioManager.BuyCoins ("10_COINS");
			
		}

		
		string eventName = "Torrabexs/Comprartorrabexs";
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("item", "Coins Pack 1");
		EvleVioManager.LogEvent(eventName, eventParams);
	}

	/**
	 * HandleBtn100CoinsPagSegurohandleOnRelease
	 * Event handler for the release event on btn100Coins
	 */
	private void HandleBtn100CoinsPagSegurohandleOnRelease ()
	{
		// Clears the notice's subscriptions first so this confirm runs once, then shows the
		// waiting message before the purchase starts; the result arrives through the listeners
		// added when the pack button was pressed.
		HandleCancelPagSeguroOnRelease ();
		InformativePanel.instance.Open("Aguarde!", "Caso sua compra tenha sido realizada com sucesso,\nseu saldo será atualizado dentro de instantes. Aguarde alguns minutos e confira.", false);
		EvleVioManager.BuyCoins("100_COINS");
	}

	/**
	 * HandleBtn50CoinsPagSegurohandleOnRelease
	 * Event handler for the release event on btn50Coins
	 */
	private void HandleBtn50CoinsPagSegurohandleOnRelease ()
	{
		HandleCancelPagSeguroOnRelease ();
		InformativePanel.instance.Open("Aguarde!", "Caso sua compra tenha sido realizada com sucesso,\nseu saldo será atualizado dentro de instantes. Aguarde alguns minutos e confira.", false);
		EvleVioManager.BuyCoins("50_COINS");
	}

	/**
	 * HandleBtn10CoinsPagSegurohandleOnRelease
	 * Event handler for the release event on btn10Coins
	 */
	private void HandleBtn10CoinsPagSegurohandleOnRelease ()
	{
		HandleCancelPagSeguroOnRelease ();
		InformativePanel.instance.Open("Aguarde!", "Caso sua compra tenha sido realizada com sucesso,\nseu saldo será atualizado dentro de instantes. Aguarde alguns minutos e confira.", false);
		EvleVioManager.BuyCoins("10_COINS");
	}
}
