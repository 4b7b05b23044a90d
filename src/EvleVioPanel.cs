/*
 * State container for the EvleVio panels that reacts to EvleVioManager events. While the manager
 * is not ready, Open subscribes to it; with no stored user ID it then shows the welcome panel
 * behind a lock message and calls Init. HandleEvleVioInit or HandleCenterError then unsubscribes
 * and decides what comes next. StateChanging switches the containers and cameras between the
 * EvleVio view and the store view and raises the static open and close events. The static
 * firstAttempt flag hides the first connection error and gates the redirects for users with no
 * games.
 */
using System;
using EvleVio;
using UnityEngine;

public class EvleVioPanel : MJDisplayStateContainer
{
	public WelcomePanel welcomePanel;
	public RegisterPanel registerPanel;
	public ShoppingPanel shoppingPanel;
	public EditAccountPanel editAccountPanel;
	public BuyCoinsPanel buyCoinsPanel;
	public BuyGamePanel buyGamesPanel;
	public LoginByIMEIPanel loginByIMEIPanel;
	
	public UIRoot rootCenter;
	public UIRoot rootBilling;
	public Transform tweenTo;
	
	public LockPanel lockPanel;
	public InformativePanel informativePanel;
	
	public EvleVioManager evleVioManager;
	
	public Camera evleVioCamera;
	public Camera torrabexStoreCamera;
	
	public GameObject evleVioContainer;
	public GameObject torrabexStoreContainer;
	public GameObject tweenPanelsAnchor;
	
	public GameObject goLumos;
	public Lumos prefabLumos;

	/// <summary>
	/// Static, so its value persists across panel instances. It becomes false after the first Init
	/// or the first error.
	/// </summary>
	public static bool firstAttempt = true;

	public static event Action OnEvleVioPanelOpen;
	public static event Action OnEvleVioPanelClose;
	public static event Action OnTorrabexShoppingPanelOpen;
	public static event Action OnTorrabexShoppingPanelClose;


	void Start()
	{
		// Screens 540 pixels wide or narrower, and the 766x470 size, get a fixed 540-pixel UIRoot
		// height and a 0.9 scale on tweenTo.
		if(Screen.width <= 540 || (Screen.width == 766 && Screen.height == 470))
		{
			rootCenter.automatic = false;
			rootCenter.manualHeight = 540;
			tweenTo.localScale = new Vector3(0.9f,0.9f,1);
		}
	}

	protected void CreateLumos()
	{
		// The key is set on the prefab before it can be instantiated, so a newly created clone
		// carries it.
		this.prefabLumos.secretKey = EvleVio.GlobalData.LumosID;
		// A Lumos already in the scene is reused, and the prefab is instantiated only when none is
		// found.
		if (this.goLumos == null)
		{
			Lumos lumos = (Lumos)UnityEngine.Object.FindObjectOfType(typeof(Lumos));
			if (lumos != null)
			{
				this.goLumos = lumos.gameObject;
			}
			if (this.goLumos == null)
			{
				this.goLumos = (GameObject)UnityEngine.Object.Instantiate(this.prefabLumos.gameObject);
			}
			this.goLumos.name = "Lumos";
		}
	}

	private void OnEnable()
	{
		shoppingPanel.gameObject.SetActiveRecursively(false);
		buyCoinsPanel.gameObject.SetActiveRecursively(false);
		buyGamesPanel.gameObject.SetActiveRecursively(false);
		editAccountPanel.gameObject.SetActiveRecursively(false);
		informativePanel.gameObject.SetActiveRecursively(false);
		lockPanel.gameObject.SetActiveRecursively(false);
		shoppingPanel.gameObject.SetActiveRecursively(false);
		loginByIMEIPanel.gameObject.SetActiveRecursively(false);
		
		// LockPanel and InformativePanel set instance in Awake, so activating their objects fills
		// the singletons. BuyGamePanel.instance and LockPanel.instance are then closed again.
		if (LockPanel.instance == null || InformativePanel.instance == null)
		{
			Debug.Log("Getting instances...");
			
			buyGamesPanel.gameObject.SetActiveRecursively(true);
			lockPanel.gameObject.SetActiveRecursively(true);
			informativePanel.gameObject.SetActiveRecursively(true);
			
			BuyGamePanel.instance.Close();
			LockPanel.instance.Close();
		}
		
		Open();
		
		rootCenter.gameObject.active = true;
		rootBilling.gameObject.active = true;
		tweenPanelsAnchor.SetActiveRecursively(true);
	}
	
	private void OnDisable()
	{
		RemoveListeners();
	}
	
	private void OnDestroy()
	{
		RemoveListeners();
	}

	public void Open()
	{
		// Listeners are added only while the manager is not ready, so the Init, parameter and
		// error handlers respond to the start-up request.
		if(EvleVioManager.isReady == false)
			SetupListeners();
		
		// There are three cases. When the manager is not ready and no user ID is stored, Init
		// starts behind the welcome panel. When the manager is ready, or not ready but a user ID
		// is stored, control goes straight to the shopping panel.
		if(EvleVioManager.isReady == false && EvleVio.GlobalData.userID == null)
		{
			GoToState(welcomePanel);
			
			Debug.Log("EvleVioPanel Openned - No active sesssions found.");
			
			lockPanel.Open("Conectando ao Torrabex Center...");
			evleVioManager.Init();
		}
		else if(EvleVioManager.isReady == true)
		{
			Debug.Log("EvleVioPanel Openned - No user logged, EvleVio is ready.");
			
			GoToState(shoppingPanel);
		}
		else
		{
			Debug.Log("EvleVioPanel Openned - User logged.");
			
			GoToState(shoppingPanel);
		}

		if(OnEvleVioPanelOpen != null)
			OnEvleVioPanelOpen();
		
		Debug.Log("OnEvleVioPanelOpen");
	}
	
	public void Close()
	{
		RemoveListeners();
		
		LockPanel.instance.Close();
		evleVioCamera.gameObject.SetActiveRecursively(false);
		
		shoppingPanel.gameObject.SetActiveRecursively(false);

		if(OnEvleVioPanelClose != null)
			OnEvleVioPanelClose();
	}

	public override void StateChanging(GameObject pPrevState, GameObject pNewState)
	{
		base.StateChanging(pPrevState, pNewState);
		
		// Leaving the shopping panel for any panel other than the welcome panel calls its
		// TransitionIn and raises the store-close event.
		if(pPrevState == shoppingPanel.gameObject && pNewState != welcomePanel.gameObject)
		{
			shoppingPanel.TransitionIn();

			if(OnTorrabexShoppingPanelClose != null)
				OnTorrabexShoppingPanelClose();
			
			Debug.Log("OnTorrabexShoppingPanelClose");
		}
		
		// Usuario sem jogo cadastrado, direcionar para tela de login/cadastro
		if(pPrevState == shoppingPanel.gameObject && pNewState == registerPanel.gameObject && firstAttempt == false && EvleVio.Game.availableGames.Count == 0)
		{
			// For a user with no games after the first attempt, Open runs again. _currentState is
			// then forced to the register panel before GoToState, and the early return skips the
			// root activation at the end.
			Open();
			
			_currentState = registerPanel.gameObject;
			GoToState(registerPanel);
			return;
		}
		else if(pNewState == shoppingPanel.gameObject)
		{
			evleVioContainer.SetActiveRecursively(false);
			torrabexStoreContainer.active = true;
			
			evleVioCamera.gameObject.active = false;
			torrabexStoreCamera.gameObject.active = true;
			
			if(OnTorrabexShoppingPanelOpen != null)
				OnTorrabexShoppingPanelOpen();
			
			Debug.Log("OnTorrabexShoppingPanelOpen");
		}		
		else if(pNewState == welcomePanel.gameObject)
		{
			evleVioContainer.active = true;
			torrabexStoreContainer.SetActiveRecursively(false);
			
			evleVioCamera.gameObject.active = true;
			torrabexStoreCamera.gameObject.active = false;
			
			// This is the same no-games redirect as above, but it goes back to the welcome panel.
			if(pPrevState == shoppingPanel.gameObject && firstAttempt == false && EvleVio.Game.availableGames.Count == 0)
			{
				Open();
				
				_currentState = welcomePanel.gameObject;
				GoToState(welcomePanel);
				return;
			}
			
			if(OnEvleVioPanelOpen != null)
				OnEvleVioPanelOpen();
			
			Debug.Log("OnEvleVioPanelOpen");
			
			if(OnTorrabexShoppingPanelClose != null)
				OnTorrabexShoppingPanelClose();
			
			Debug.Log("OnTorrabexShoppingPanelClose");
		}
		
		// Every path that does not return early ends with both UI roots and the tween anchor
		// active.
		rootCenter.gameObject.active = true;
		rootBilling.gameObject.active = true;
		tweenPanelsAnchor.SetActiveRecursively(true);
	}
	
	protected void SetupListeners()
	{
		EvleVioManager.OnAppGetParameters += HandleEvleVioAppParameters;
		EvleVioManager.OnInit += HandleEvleVioInit;
		EvleVioManager.OnUserLogout += HandleUserLogout;
		EvleVioManager.OnError += HandleCenterError;
	}
	
	/// <summary>
	/// Each dialog handler calls this first, so a single confirm or cancel clears all dialog and
	/// manager subscriptions together.
	/// </summary>
	protected void RemoveListeners()
	{
		InformativePanel.OnConfirm -= HandleGameOutOfDateConfirm;
		InformativePanel.OnConfirm -= HandleInformativePanelConfirm;
		InformativePanel.OnCancel -= HandleInformativePanelCancel;
		
		EvleVioManager.OnAppGetParameters -= HandleEvleVioAppParameters;
		EvleVioManager.OnInit -= HandleEvleVioInit;
		EvleVioManager.OnUserLogout -= HandleUserLogout;
		EvleVioManager.OnError -= HandleCenterError;
	}
	
	private void HandleUserLogout()
	{
		GlobalData.userID = null;
		GlobalData.userName = null;
		GlobalData.userEmail = null;
		GlobalData.userCurrentPass = null;

		GoToState(welcomePanel);
	}
	
	private void HandleEvleVioAppParameters()
	{
		lockPanel.Open("Verificando dados...");
	}
	
	private void HandleEvleVioInit()
	{
		Debug.Log("HandleEvleVioInit");
		
		// Any Init completion ends the first attempt, including one that goes on to show the
		// out-of-date dialog.
		firstAttempt 								= false;
		
		CreateLumos();
		
		RemoveListeners();

		lockPanel.Close();
		
		// An out-of-date build only gets the update dialog, whose confirm opens the current game's
		// URL. Otherwise a stored user ID leads to the shopping panel, with the IMEI login panel
		// activated.
		if(GlobalData.CURRENT_VERSION < GlobalData.lastValidVersion)
		{
			InformativePanel.OnConfirm += HandleGameOutOfDateConfirm;
			InformativePanel.instance.Open("Atenção!", "Este aplicativo está desatualizado, você deve atualizá-lo para acessar a sua conta.\nClique em \"OK\" para baixar a versão mais recente e divirta-se!", true);
		}
		else if(GlobalData.userID != null)
		{
			loginByIMEIPanel.gameObject.SetActiveRecursively(true);
			GoToState(shoppingPanel);
		}
	}
	
	public void HandleCenterError(int pErrorID, string pMessage)
	{
		lockPanel.Close();
		
		RemoveListeners();
		
		InformativePanel.OnConfirm += HandleInformativePanelConfirm;
		InformativePanel.OnCancel += HandleInformativePanelCancel;
		
		// The first error is hidden after the flag is flipped, yet the dialog handlers subscribed
		// above remain in place.
		if(firstAttempt)
		{
			firstAttempt = false;
			return;
		}
		
		// Two known messages are rewritten and all others pass through unchanged. Every message
		// gets the connectivity hint appended.
		if(pMessage.IndexOf("Resolving host timed out: api.service.example") != -1)
			pMessage 	= "O servidor está temporáriamente indisponível.";
		else if(pMessage.IndexOf("Tempo limite de espera atingido") != -1)
			pMessage 	= "O seguinte erro aconteceu:\n" + pMessage;
		
		InformativePanel.instance.Open("Ops... Algo não saiu como planejado =/", pMessage + "\nVerifique sua conexão com a internet e tente novamente mais tarde.", true);
	}
	
	private void HandleGameOutOfDateConfirm()
	{
		RemoveListeners();
		Application.OpenURL(GlobalData.currentGame.url);
	}
	
	private void HandleInformativePanelConfirm()
	{
		RemoveListeners();
		
		// Confirm moves to the shopping panel only when the manager is not ready, while cancel
		// always does.
		if(EvleVioManager.isReady == false)
			GoToState(shoppingPanel);
	}
	
	private void HandleInformativePanelCancel()
	{
		RemoveListeners();
		GoToState(shoppingPanel);
	}
}
