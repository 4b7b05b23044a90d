/*
 * Runs the lobby home screen. On Show it checks the client state every 0.1 s until the lobby is
 * joined, then starts pinging. If the timeout passes first, it shows an error and closes. The find
 * and create buttons copy the global nickname into the client and set the host flag before opening
 * the next screen. Closing stops the ping, disconnects and hides every menu.
 */
using UnityEngine;
using System.Collections;

public class LobbyHomeController : LobbyMenuBase
{
	/// <summary>
	/// Seconds spent polling; Show resets it, so a reopened screen gets the full timeout again.
	/// </summary>
	float fTimeOut = 0;
	float fMaxTimeout = 7.5f;
	
	public void HandleFecharButton(){
		
		lobbyController.currentState = LobbyController.State.CLOSED;
		
		MultiplayerClient.instance.StopPing();
		MultiplayerClient.instance.Disconnect();
		
		lobbyController.HideAll();
		MultiplayerClient.instance.OnCloseCallback();
	}
	
	public override void Show (){
		base.Show();
		fTimeOut = 0;
		CancelInvoke("HandleFecharButton");
		
		lobbyController.currentState = LobbyController.State.HOME;
		if(MultiplayerClient.instance.State == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ClientState.JoinedLobby)
		{
			lobbyController.messageController.Hide();
		}else{
			InvokeRepeating("JoinLobby", 0.1f, 0.1f);
			lobbyController.messageController.fntText.text = "Conectando...";
	        lobbyController.messageController.Show();
		}
	}
	
	public void JoinLobby()
	{
		// Each call adds 0.1, so with the 7.5 limit the error appears after roughly 75 polls,
		// about 7.5 seconds.
		fTimeOut += 0.1f;
		if(MultiplayerClient.instance.State == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ClientState.JoinedLobby)
		{
			CancelInvoke("JoinLobby");
			
			lobbyController.messageController.Hide();
			MultiplayerClient.instance.StartPing();
			return;
		}
		
		if(fTimeOut > fMaxTimeout)
		{
			CancelInvoke("JoinLobby");
			
			lobbyController.messageController.fntText.text = "Erro ao conectar...";
			lobbyController.messageController.Show();
			
			// Leaves the error visible for 2.5 s, then closes the lobby.
			Invoke ("HandleFecharButton", 2.5f);
		}
	}
	
	public void HandleFindGameButton(){
		
		EvleVioManager.LogEvent("Online/Encontrar Jogo");
		MultiplayerClient.instance.PlayerName = EvleVio.GlobalData.userNickName;
		MultiplayerClient.instance.SetHost(false);		
		lobbyController.findGameController.Show();
	}
	
	public void HandleCreateGameButton(){
		EvleVioManager.LogEvent("Online/Criar Novo Jogo");
		string userNick = EvleVio.GlobalData.userNickName;
		MultiplayerClient.instance.PlayerName = userNick;
		
		Hashtable hashtable = new Hashtable();
		// The tick count keeps names apart even for the same nickname; the name is also stored in
		// the room properties under "roomName".
		string roomUnique = userNick + "#" + System.DateTime.Now.Ticks;
		Debug.Log(roomUnique);
        hashtable.Add("roomName", roomUnique);
        MultiplayerClient.instance.OpCreateRoom(roomUnique, true, true, (byte) LobbyClient.iMaxPlayersPerGame, hashtable, null);
        MultiplayerClient.instance.SetHost(true);		
		lobbyController.gameRoomController.Show();
		
        // This message is shown after the room screen so that the HideAll call inside that Show
        // runs first and cannot hide it.
        lobbyController.messageController.fntText.text = "Criando jogo...";
        lobbyController.messageController.Show();
	}
	
}
