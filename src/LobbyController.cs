/*
 * Holds the lobby screens and the prefabs their rows are made from. Awake hands itself to each
 * screen through SequencialStart and hides them all. Show connects the client to the master
 * server and opens the lobby home, which waits for the lobby. ClickStartGame closes the lobby and
 * tells the menu that the game starts.
 */
using UnityEngine;

public class LobbyController : MonoBehaviour {

	public enum State
	{
		CLOSED,
		HOME,
		FIND_GAME,
		GAME_ROOM
	}

	public static LobbyController instance;

	public State currentState = State.CLOSED;

	public LobbyHomeController homeController;
	public LobbyFindGameController findGameController;
	public LobbyGameRoomController gameRoomController;
	public LobbyMessageController messageController;

	public GameObject prefabPlayerInLobby;
	public GameObject prefabGameRoomItem;

	void Awake(){
		instance = this;

		homeController.SequencialStart(this);
		findGameController.SequencialStart(this);
		gameRoomController.SequencialStart(this);
		messageController.SequencialStart(this);

		HideAll();
	}

	/// <summary>
	/// Connect does nothing while the client is already connected or connecting.
	/// </summary>
	public void Show(){
		MultiplayerClient.instance.Connect();
		homeController.Show();
	}

	public void HideAll(){
		homeController.Hide();
		findGameController.Hide();
		gameRoomController.Hide();
		messageController.Hide();
	}

	public void ClickStartGame(){
		HideAll();
		currentState = State.CLOSED;
		MultiplayerClient.instance.OnStartGameCallback();
	}
}
