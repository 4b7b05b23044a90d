/*
 * Lobby side of the Photon client, base of MultiplayerClient. It keeps this device's platform, the
 * host flag and the seat number, and sends and handles the lobby messages. Each message goes out
 * as an event whose code is the message type, with the value stored under that code. A platform
 * report reaches the room screen's AddPlatform under the sender's ID; a kick with -1 (the host
 * left) or with this player's ID takes this player back to the lobby home; the start message
 * starts the game. The static events tell the menu that the game starts or the lobby closed.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

public class LobbyClient : LoadBalancingClient
{
	public enum Platform
	{
		ANDROID,
		IOS,
		CHROME,
		FACEBOOK
	}

	/// <summary>
	/// Event codes of the lobby messages, apart from MultiplayerController's and the ping's.
	/// </summary>
	public enum LobbyMessageType : byte
	{
		LOBBY_KICK = 100,
		LOBBY_PLATFORM,
		LOBBY_STARTGAME
	}

	public static int iMaxPlayersPerGame = 4;

	public static event System.Action OnStartGame;
	public static event System.Action OnClose;

	public Platform currentPlatform = Platform.CHROME;

	/// <summary>
	/// Seat of the local player, its row index in the room sorted by player ID.
	/// </summary>
	public int iPlayer;

	bool bHost;

	public static bool LobbyControllerHandlersEnabled()
	{
		return OnStartGame != null;
	}

	public void OnStartGameCallback()
	{
		if (OnStartGame != null)
		{
			OnStartGame();
		}
	}

	public void OnCloseCallback()
	{
		if (OnClose != null)
		{
			OnClose();
		}
	}

	public bool IsHost()
	{
		return bHost;
	}

	public void SetHost(bool pHost)
	{
		bHost = pHost;
	}

	public void DetectPlatform()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				currentPlatform = Platform.ANDROID;
			break;

			case RuntimePlatform.IPhonePlayer:
				currentPlatform = Platform.IOS;
			break;

			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.OSXWebPlayer:
				currentPlatform = Platform.FACEBOOK;
			break;

			default:
				currentPlatform = Platform.CHROME;
			break;
		}
	}

	public void SendLobbyMessage(LobbyMessageType pType, object pValue)
	{
		System.Collections.Hashtable data = new System.Collections.Hashtable();
		data.Add((byte)pType, pValue);
		loadBalancingPeer.OpRaiseEvent((byte)pType, data, true, 0);
	}

	public override void OnEvent(EventData photonEvent)
	{
		base.OnEvent(photonEvent);

		System.Collections.Hashtable content = photonEvent[ParameterCode.CustomEventContent] as System.Collections.Hashtable;
		LobbyController lobby = LobbyController.instance;
		// Only the client that owns the lobby screens acts on lobby messages.
		if (content == null || lobby == null || lobby.currentState != LobbyController.State.GAME_ROOM || this != MultiplayerClient.instance)
		{
			return;
		}

		object value = content[photonEvent.Code];
		switch ((LobbyMessageType)photonEvent.Code)
		{
			case LobbyMessageType.LOBBY_PLATFORM:
				int sender = (int)photonEvent[ParameterCode.ActorNr];
				Platform plat = (Platform)System.Convert.ToInt32(value);
				lobby.gameRoomController.AddPlatform(sender, plat);
				// Rows built before the report arrived get their icon now.
				foreach (LobbyPlayer player in lobby.gameRoomController.arrPlayers)
				{
					if (player.iID == sender)
					{
						player.SetIcon(plat);
					}
				}
			break;

			case LobbyMessageType.LOBBY_KICK:
				int id = System.Convert.ToInt32(value);
				if (id == -1 || id == LocalPlayer.ID)
				{
					lobby.gameRoomController.HandleVoltarButton();
				}
			break;

			case LobbyMessageType.LOBBY_STARTGAME:
				lobby.ClickStartGame();
			break;
		}
	}
}
