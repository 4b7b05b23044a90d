/*
 * Shows a modal for unlocking a game with coins and reports the outcome. Open stores the chosen
 * BillingItem, looks up its price and name, plays the show tweens and reveals the info block at
 * the item's index. If no user is logged in, it also raises a login prompt. Confirm subscribes to
 * OnError, starts EvleVioManager.ExpendCoins and hides the panel. The result arrives via
 * OnExpendCoins (subscribed while enabled) or OnError; both close the lock panel and raise
 * OnGameBuyClose, and error 333 offers a jump to the coin screen.
 */
using UnityEngine;
using System;
using EvleVio;
using Game = EvleVio.Game;
using GameInfo = EvleVio.GameInfo;

public class BuyGamePanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake is the one reachable here.
	/// </summary>
	public static BuyGamePanel instance;
	
	public GameObject uiItens;
	public GameObject[] gameInfoItens;
	public UILabel fntPrice;
	public UILabel fntName;
	public UILabel fntPanelBillingBalance;
	public EvleVioPanel evleVioPanel;
	
	// Icons
	public GameIconBox iconAutorama;
	public GameIconBox iconCilada;
	public GameIconBox iconPulaMacaco;
	public GameIconBox iconBanco;
	
	// Tweens
	public TweenTransform contentTween;
	public TweenColor contentTween2;
	public TweenColor overlayTween;
	
	/// <summary>
	/// Written by Open and read by the confirm handler and ActivateInfo, so Open must run before
	/// either.
	/// </summary>
	private BillingItem targetGame;
	
	// Events
	public static event Action OnGameBuyClose;
	
	/**
	 *  Awake
	 **/		 
	private void Awake()
	{
		instance = this;
		// Starts the hide tweens and schedules HideOverlay so the panel begins hidden.
		Close();
	}
	
	/**
	 *  OnEnable
	 **/		 
	void OnEnable()
	{
		EvleVioManager.OnExpendCoins += HandleExpendCoins;
	}
	
	/**
	 *  OnDisable
	 **/		 
	void OnDisable()
	{
		EvleVioManager.OnExpendCoins -= HandleExpendCoins;
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
		// Also removes the OnError and login handlers, which are added outside OnEnable.
		InformativePanel.OnConfirm -= HandleGoToLogin;
	}
		
	/**
	 *  HandleBtnCancelarOnRelease
	 *  Event handler for the release event of btnCancelar.
	 **/		 
	void HandleBtnCancelarOnRelease (GameObject target)
	{
		Close();
	}

	/**
	 *  HandleBtnConfirmarOnRelease
	 *  Event handler for the release event of btnConfirmar.
	 **/ 
	void HandleBtnConfirmarOnRelease (GameObject target) {
		LockPanel.instance.Open("Realizando compra...");
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
		// Removing before adding keeps at most one OnError subscription even if confirm is pressed
		// repeatedly.
		EvleVioManager.OnError += HandleEvleVioManagerOnError;
		EvleVioManager.ExpendCoins(targetGame);
		// Hides the panel right after starting the purchase; the lock panel remains until a result
		// handler closes it.
		Close();
	}

	void HandleGoToLogin ()
	{
		evleVioPanel.GoToState(evleVioPanel.welcomePanel);
	}
	
	/**
	 *  Open
	 *  Show a panel for purchasing a game.
	 **/		 
	public void Open(BillingItem pTargetGame)
	{
		Debug.Log("EvleVio.BillingItem: " + pTargetGame);
		// Cleared first so repeated opens while logged out leave a single login subscription.
		InformativePanel.OnConfirm -= HandleGoToLogin;

		// The login prompt does not return early; the purchase panel still opens behind it.
		if (GlobalData.userID == null) {
			InformativePanel.OnConfirm += HandleGoToLogin;
			InformativePanel.instance.Open("Realize seu login", "Você deve realizar seu login antes de poder desbloquear este jogo", false);
		}
		gameObject.active = true;
		overlayTween.gameObject.SetActiveRecursively(true);
		contentTween.Play(true);
		contentTween2.Play(true);
		overlayTween.Play(true);
		
		targetGame = pTargetGame;

		// The enum name of the item is the billing ID used for the lookup, so a Game must exist
		// for every BillingItem passed in.
		Game tempGame = Game.getGameByBillingID(targetGame.ToString());
		fntPrice.text = tempGame.price.ToString();
		fntName.text = tempGame.name;
		ActivateUI();
		ActivateInfo();
	}
	
	/**
	 *  Close
	 *  Close this panel.
	 **/		 
	public void Close()
	{
		contentTween.Play(false);
		contentTween2.Play(false);
		overlayTween.Play(false);
		
		CancelInvoke("HideOverlay");
		// Cancelling first leaves a single pending HideOverlay when Close is called repeatedly,
		// and the delay lets the hide tweens play for 0.3 seconds before the overlay is
		// deactivated.
		Invoke("HideOverlay", 0.3f);
	}
	
	/**
	 *  ActivateUI
	 **/		 
	private void ActivateUI()
	{
		uiItens.SetActiveRecursively(true);
	}
	
	/**
	 *  ActivateInfo
	 **/		 
	private void ActivateInfo()
	{
		for (int i = 0; i < 4; i++)
		{
			// Exactly one of the four entries is active, the one whose index equals the item's
			// numeric value; e.g. value 2 activates index 2 only. The array needs at least four
			// elements.
			gameInfoItens[i].SetActiveRecursively(i == (int)targetGame);
		}
	}
	
	/**
	 *  HideOverlay
	 **/		 
	protected void HideOverlay()
	{
		overlayTween.gameObject.SetActiveRecursively(false);
	}
	
	/**
	 * HandleExpendCoins
	 */
	private void HandleExpendCoins()
	{
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
		LockPanel.instance.Close();
		fntPanelBillingBalance.text = GlobalData.billingBalance.ToString();
		// A NullReferenceException inside any CheckButtons is logged, and the icons after it are
		// skipped.
		try {
			if (iconBanco != null) { iconBanco.CheckButtons(); }
			if (iconCilada != null) { iconCilada.CheckButtons(); }
			if (iconPulaMacaco != null) { iconPulaMacaco.CheckButtons(); }
			if (iconAutorama != null) { iconAutorama.CheckButtons(); }
		} catch (NullReferenceException ex) {
			Debug.LogWarning(ex);
		}
		PersistentData.instance.gamePurchased = true;
		PersistentData.instance.Save();
		if (OnGameBuyClose != null) { OnGameBuyClose(); }
	}
	
	/**
	 * HandleEvleVioManagerOnError
	 */
	private void HandleEvleVioManagerOnError (int arg1, string arg2)
	{
		// One-shot: the handler unsubscribes itself, so each confirm press handles at most one
		// error.
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
		LockPanel.instance.Close();
		
		// For error 333 the server message gets a question appended, and confirming it leads to
		// the coin-purchase screen through HandleInfoConfirm.
		if (arg1 == 333) {
			InformativePanel.OnConfirm += HandleInfoConfirm;
			InformativePanel.instance.Open("Não foi possível realizar a compra.", 
				arg2 + " Deseja comprar torrabexs agora?", true);
		} else {
			InformativePanel.instance.Open("Não foi possível realizar a compra.", arg2, false);
		}
		
		if (OnGameBuyClose != null) { OnGameBuyClose(); }
	}
	
	private void HandleInfoConfirm ()
	{
		InformativePanel.OnConfirm -= HandleInfoConfirm;
		evleVioPanel.GoToState(evleVioPanel.buyCoinsPanel);
	}
}
