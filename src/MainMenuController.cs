/*
 * Root of the menu scene. On start it keeps the screen awake, limits input to the interface camera
 * and layer, shows only the home panel, and starts menu music after 0.3 s. Escape sends back the
 * first active panel in a fixed order, or quits. Lobby callbacks are subscribed only while an
 * online match is pending.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public Camera interfaceCamera;
	public HomeController homeController;
	public ModoDeJogoController modoDeJogoController;
	public NumeroDeJogadoresController numeroDeJogadoresController;
	public RegrasController regrasController;
	public MultiplayerSelectController multiplayerSelectController;

	public GameObject goOpcoesBG;

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		MJInput.SetActiveCameras(new Camera[] { interfaceCamera });
		MJInput.SetLayerMask(new string[] { "Interface" });

		HideAll();

		homeController.Show();
		MJAudioManager.instance.Invoke("PlayMenuMusic", 0.3f);
	}

	public void EnableMultiplayerFuncions() {
		// Returns early when the lobby handlers are already enabled, so repeated calls do not
		// subscribe twice.
		if(LobbyClient.LobbyControllerHandlersEnabled()) {
			return;
		}

		LobbyClient.OnStartGame += HandleOnStartGame;
		LobbyClient.OnClose += HandleOnClose;
	}

	public void DisableMultiplayerFuncions() {
		LobbyClient.OnStartGame -= HandleOnStartGame;
		LobbyClient.OnClose -= HandleOnClose;
	}

	// Lobby callbacks
	void HandleOnClose() {
		// Both lobby callbacks unsubscribe first, so later lobby events no longer reach the menu.
		DisableMultiplayerFuncions();
		multiplayerSelectController.Show();
	}

	void HandleOnStartGame() {
		DisableMultiplayerFuncions();
		MultiplayerController.instance.bPlayerDisconnected = false;
        
		// Only the host sends the start message, with a single zero byte as payload.
		if (MultiplayerClient.instance.IsHost()) {
			MultiplayerClient.instance.SendLobbyMessage(
				LobbyClient.LobbyMessageType.LOBBY_STARTGAME,
				(byte)0
			);
		}

		Global.bLoadingGame = true;
		ScenesController.instance.LoadScene(ScenesController.Scenes.SceneGameplay);
	}

	public void HideAll() {
		// The options background is hidden here. Panels that use it re-enable it in their own
		// Show.
		goOpcoesBG.active = false;
		homeController.Hide();
		modoDeJogoController.Hide();
		numeroDeJogadoresController.Hide();
		regrasController.Hide();
		multiplayerSelectController.Hide();
	}
	
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			// Panels are checked in this order: rules, player count, game mode, multiplayer
			// select. If none is flagged active, the application quits.
			if (regrasController.bActivated){
				regrasController.HandleBtnVoltarOnRelease(regrasController.btnVoltar);
				Debug.Log("voltando de regras");
			} else if (numeroDeJogadoresController.bActivated){
				numeroDeJogadoresController.HandleBtnVoltarOnRelease(numeroDeJogadoresController.btnVoltar);
				Debug.Log("voltando de numero de jogadors");
			} else if (modoDeJogoController.bActivated){
				modoDeJogoController.HandleBtnVoltarOnRelease(modoDeJogoController.btnVoltar);
				Debug.Log("voltando de modo de jogo");
			} else if (multiplayerSelectController.bActivated){
				multiplayerSelectController.HandleBtnVoltarOnRelease(multiplayerSelectController.btnVoltar);
			} else {
				Debug.Log("fechando");
				Application.Quit();
			}
		}
	}
}
