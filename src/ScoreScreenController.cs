/*
 * Runs the end-of-round screen and exposes it as a singleton. ShowScoreScreen logs throws and
 * hits, sets the monkey material, and sets the result text and animation from the game type and
 * winner index. After two seconds it calls Show, which moves the screen into view and disables the
 * pause button and launchers. Replay reloads gameplay; online, it waits until the replay counter
 * reaches the room's player count. Exit tears down the online objects and loads the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreScreenController : MonoBehaviour {
	
	public exSpriteFont label1;
	public exSpriteFont label2;
	public MJUIButton btnJogar;
	public MJUIButton btnSair;
	public GameObject goBG;
	public Animation macacoWinLose;
	public Material[] monkeyTextures;
	public SkinnedMeshRenderer macacoWinLoseMeshRenderer;
	public GameObject goLatinha;
	public GameObject goCooler;
	
	private static ScoreScreenController _instance = null;
	/// <summary>
	/// When no instance is set, the getter only logs and still returns null.
	/// </summary>
	public static ScoreScreenController instance {
		get {
			if (_instance == null) {
            	Debug.Log("ScoreScreenController no instance");
			}

            return _instance;
		}
	}
	
	int CountFantaWin = 0;
	
	/// <summary>
	/// Both the handlers and _instance are set in Awake, so the most recently awakened screen
	/// becomes the instance.
	/// </summary>
	void Awake() {
		btnJogar.OnRelease += HandleBtnJogarOnRelease;
		btnSair.OnRelease  += HandleBtnSairOnRelease;
		goLatinha.SetActiveRecursively(true);
		_instance = this;
	}
	
	void HandleBtnSairOnRelease(MJUIButton target) {
		if (Global.gameType == GameController.GameType.RAPIDO_MULTI_ON ||
			Global.gameType == GameController.GameType.CLASSICO_MULTI_ON) {
				MultiplayerClient.instance.Disconnect();
				MultiplayerController.instance.DisableMultiplayer();
				// Online modes only: the client disconnects and multiplayer is disabled before
				// both singletons and their GameObjects are destroyed. Other modes go straight to
				// the menu.
				Destroy(MultiplayerClient.instance.gameObject);
				Destroy(MultiplayerClient.instance);
				Destroy(MultiplayerController.instance.gameObject);
				Destroy(MultiplayerController.instance);
		} 
		
		ScenesController.instance.LoadScene(ScenesController.Scenes.SceneMenu);
	}
	
	void HandleBtnJogarOnRelease(MJUIButton target) {
		if (Global.gameType == GameController.GameType.RAPIDO_MULTI_ON ||
			Global.gameType == GameController.GameType.CLASSICO_MULTI_ON) {
			MultiplayerController.instance.iReplayCounter++;
			MultiplayerController.instance.SendMultiplayerMessage(MultiplayerController.MessageType.REPLAY);
			// The counter goes up once per local press. For example, in a three-player room the
			// scene reloads only once the counter reaches 3.
			if (MultiplayerController.instance.iReplayCounter >= MultiplayerClient.instance.CurrentRoom.PlayerCount)
			{
				MultiplayerController.instance.DisableMultiplayer();
				Global.bLoadingGame = true;
				ScenesController.instance.LoadScene(ScenesController.Scenes.SceneGameplay);
			}
			else
			{
				// Until then, it shows a waiting message, centres the exit button and moves play
				// to x 1500.
				label1.text = " ";
				label2.text = "ESPERANDO...";
				label2.scale = new Vector2(0.5f, 0.5f);
				btnSair.transform.localPosition = new Vector3(0.0f, btnSair.transform.localPosition.y, btnSair.transform.localPosition.z);
				btnJogar.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
			}
		} else {
			Global.bLoadingGame = true;
			ScenesController.instance.LoadScene(ScenesController.Scenes.SceneGameplay);
		}
	}
	
	public void ShowScoreScreen(int pIndex) {
		
		string gaName = "Jogo/Número de Macacos";
		Dictionary<string, string> details = new Dictionary<string, string>();
		
		details.Add("arremessos",Global.arremessos.ToString());
		details.Add("acertos",Global.acertos.ToString());

		EvleVioManager.LogEvent(gaName, details, false);

		Debug.Log(("ScoreScreenController: monkeyTextures = "+ monkeyTextures[pIndex]) + " | Global.gameType = "+ Global.gameType);
		// pIndex indexes monkeyTextures directly, so it must lie within the array.
		macacoWinLoseMeshRenderer.material = monkeyTextures[pIndex];
		
		if (Global.gameType == GameController.GameType.RAPIDO_MULTI_ON) {
			if (MultiplayerClient.instance.IsHost()) {
				// Online, the host stops the repeating SyncTree invoke once the round ends.
				GameController.instance.CancelInvoke("SyncTree");
			}
			
			label1.text = "VOCÊ";
			
			// Win is judged against the local player's index. On a loss, the material switches to
			// the local player's monkey instead of the winner's.
			if (pIndex == MultiplayerClient.instance.iPlayer) {
				label2.text = "VENCEU!";
				macacoWinLose.Stop("win");
				
			} else {
				label2.text = "PERDEU...";
				macacoWinLose.Play("lose");
				
				goLatinha.SetActiveRecursively(false);
				goCooler.SetActiveRecursively(false);
				macacoWinLoseMeshRenderer.material = monkeyTextures[MultiplayerClient.instance.iPlayer];
			}
			
			MultiplayerController.instance.ClearReady();
			
			// If a player disconnected, replay is moved to x 1500 and exit is centred, leaving
			// exit as the only option.
			if(MultiplayerController.instance.bPlayerDisconnected) {
				btnJogar.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
				btnSair.transform.localPosition = new Vector3(0.0f, btnSair.transform.localPosition.y, btnSair.transform.localPosition.z);
			}
			
		} else if (Global.gameType == GameController.GameType.RAPIDO_SINGLE ||
				   Global.gameType == GameController.GameType.TRIAL) {
			label1.text = "VOCÊ";
			// In single-player and trial modes, index 0 counts as the local player's win.
			if (pIndex == 0) {
				label2.text = "VENCEU!";
				macacoWinLose.Stop("win");
				goLatinha.SetActiveRecursively(true);
				Debug.Log("ScoreScreenController: GameType.RAPIDO_SINGLE > macacoWinLose.gameObject.SetActiveRecursively(false)");
			} else {
				label2.text = "PERDEU...";
				macacoWinLose.Play("lose");
				
				goCooler.SetActiveRecursively(false);
				goLatinha.SetActiveRecursively(false);
				macacoWinLoseMeshRenderer.material = monkeyTextures[0];
			}
		} else {
			// Other modes show a 1-based winner number; for example, pIndex 1 gives "Player 2".
			label1.text = "Player " + (pIndex + 1);
			label2.text = "VENCEU!";
			macacoWinLose.Stop("win");
			Debug.Log("ScoreScreenController: Nenhuma das Condiçoes > macacoWinLose.gameObject.SetActiveRecursively(false)");
		}
		
		// Invoke finds Show by name, so the string must match it.
		Invoke("Show", 2.0f);
	}
	
	private void moveFantaWin(){
		Debug.Log(System.DateTime.Now + " moveFantaWin" + " > cont: "+ instance.CountFantaWin);
		
		for(var i=0;i<3;i++) {
			if(instance.CountFantaWin>1){
				macacoWinLose.Stop("win");
				macacoWinLose.SyncLayer(0);
				instance.CountFantaWin = 0;
			}else{
				macacoWinLose.Play("win");
				instance.CountFantaWin++;
			}
		}
	}
	
	
	private void fantaWin() {
		Debug.Log(System.DateTime.Now + " fantaWin");
		macacoWinLose.Play("win");
	}
	
	private void fantaLoser() {
		Debug.Log(System.DateTime.Now + " fantaLoser");
		macacoWinLose.Stop("win");
		macacoWinLose.SyncLayer(0);
	}
	
	public void Show() {
		// Brings the screen in at z -10. Hide moves it to 500 units past the screen width.
		transform.position = new Vector3(0, 0, -10);
		InGameInterfaceController.instance.pauseController.btnPause.gameObject.SetActiveRecursively(false);
		GameController.instance.DeactivateLaunchers();
		goBG.SetActiveRecursively(true);
	}
	
	public void Hide() {
		transform.position = new Vector3(Screen.width + 500, 0, 0);
	}
}
