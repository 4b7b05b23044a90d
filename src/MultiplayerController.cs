/*
 * Keeps an online match in step. It is made on first use and survives scene loads. When the
 * gameplay scene of an online match loads, it listens to MultiplayerClient's events, shows the
 * waiting screen and reports READY with this player's ID; play starts (bStartedMultiplayer) once
 * every player in the room is ready. A READY from a player not yet counted is answered with this
 * player's READY again, so one sent while the other was still loading is not lost. The other
 * players' throws (MONKEY_LAUNCH: player, force) and grabs (MONKEY_COLISION: player, monkey number,
 * collider index) are replayed on their launchers and monkeys, and the host's tree turn
 * (SYNC_TREE: angle) is copied to the tree. REPLAY messages count towards iReplayCounter, and when
 * every player asked the gameplay scene is loaded again. A player leaving shows the disconnect
 * screen and sets bPlayerDisconnected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerController : MonoBehaviour
{
	/// <summary>
	/// Event codes of the match messages, apart from the lobby's and the ping's (95, 96).
	/// </summary>
	public enum MessageType : byte
	{
		MONKEY_LAUNCH = 1,
		MONKEY_COLISION,
		SYNC_TREE,
		READY,
		REPLAY
	}

	private static MultiplayerController _instance = null;

	public static MultiplayerController instance
	{
		get{
			if (_instance == null)
			{
				new GameObject("MultiplayerController").AddComponent<MultiplayerController>();
			}
			return _instance;
		}
	}

	public bool bPlayerDisconnected;
	public int iReplayCounter;

	/// <summary>
	/// IDs of the players that reported READY, this one included once its scene loaded.
	/// </summary>
	List<int> arrReady = new List<int>();
	bool bLoaded;

	void Awake(){
		DontDestroyOnLoad(gameObject);
		_instance = this;
	}

	void OnLevelWasLoaded(int pLevel){
		if (Application.loadedLevelName == "SceneGameplay" && (Global.gameType == GameController.GameType.RAPIDO_MULTI_ON || Global.gameType == GameController.GameType.CLASSICO_MULTI_ON))
		{
			EnableMultiplayer();
		}
	}

	void EnableMultiplayer(){
		if (!MultiplayerClient.MultiplayerControllerHandlersEnabled())
		{
			MultiplayerClient.OnMultiplayerMessageRecieved += HandleMessage;
			MultiplayerClient.OnPlayerDisconnect += HandlePlayerDisconnect;
		}

		ClearReady();
		bLoaded = true;
		arrReady.Add(MultiplayerClient.instance.LocalPlayer.ID);
		InGameInterfaceController.instance.waitingScreen.Show();
		SendMultiplayerMessage(MessageType.READY);
		CheckReady();
	}

	public void DisableMultiplayer(){
		MultiplayerClient.OnMultiplayerMessageRecieved -= HandleMessage;
		MultiplayerClient.OnPlayerDisconnect -= HandlePlayerDisconnect;
		iReplayCounter = 0;
		ClearReady();
	}

	public void ClearReady(){
		arrReady.Clear();
		bLoaded = false;
	}

	void CheckReady(){
		if (bLoaded && !GameController.instance.bStartedMultiplayer && arrReady.Count >= MultiplayerClient.instance.CurrentRoom.PlayerCount)
		{
			InGameInterfaceController.instance.waitingScreen.Hide();
			GameController.instance.bStartedMultiplayer = true;
		}
	}

	/// <summary>
	/// Sends this player's ID, since a message without a value never reaches the handlers.
	/// </summary>
	public void SendMultiplayerMessage(MessageType pType){
		MultiplayerClient.instance.SendMultiplayerMessage((byte)pType, MultiplayerClient.instance.LocalPlayer.ID);
	}

	public void SendMultiplayerMessage(MessageType pType, Hashtable pSettings, bool pReliable){
		MultiplayerClient.instance.SendMultiplayerMessage((byte)pType, pSettings, pReliable);
	}

	void HandleMessage(byte pType, object pValue){
		Hashtable settings = pValue as Hashtable;

		switch ((MessageType)pType)
		{
			case MessageType.READY:
				int id = (int)pValue;
				if (!arrReady.Contains(id))
				{
					arrReady.Add(id);
					if (bLoaded)
					{
						SendMultiplayerMessage(MessageType.READY);
					}
				}
				CheckReady();
			break;

			case MessageType.MONKEY_LAUNCH:
				GameController.instance.arrLauncher[(int)settings[(byte)0]].Lancar((float)settings[(byte)1]);
			break;

			case MessageType.MONKEY_COLISION:
				Collider coll = GameController.instance.treeBridge.arrColliders[(int)settings[(byte)2]];
				foreach (Monkey monkey in GameController.instance.arrLauncher[(int)settings[(byte)0]].arrMonkeys)
				{
					if (monkey.iMonkeyNumber == (int)settings[(byte)1] && !monkey.bAlreadyOnTree)
					{
						monkey.SendMessage("OnCollisionEnter", new Collision(coll));
						break;
					}
				}
			break;

			case MessageType.SYNC_TREE:
				if (!MultiplayerClient.instance.IsHost())
				{
					Transform tree = GameController.instance.treeBridge.transform;
					tree.eulerAngles = new Vector3(tree.eulerAngles.x, (float)settings[(byte)0], tree.eulerAngles.z);
				}
			break;

			case MessageType.REPLAY:
				iReplayCounter++;
				if (iReplayCounter >= MultiplayerClient.instance.CurrentRoom.PlayerCount)
				{
					DisableMultiplayer();
					Global.bLoadingGame = true;
					ScenesController.instance.LoadScene(ScenesController.Scenes.SceneGameplay);
				}
			break;
		}
	}

	void HandlePlayerDisconnect(int pPlayer){
		bPlayerDisconnected = true;
		arrReady.Remove(pPlayer);
		InGameInterfaceController.instance.discScreen.Show();
		CheckReady();
	}
}
