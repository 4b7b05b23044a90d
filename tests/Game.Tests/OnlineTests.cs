/*
 * Exercises the online lobby and networked match against a second client, Peer. Peer is driven by
 * text commands and read back through its received messages (peer.Got, keyed by byte codes), its
 * room and its seat. Online registers a fresh account through the register form and opens the
 * online lobby, and FindAndEnter joins the first listed room. HostStart and HostMatch build the
 * hosting side up to a running match, and Throw has the peer launch and then grab with one monkey.
 * Assertions combine the described scene with what the peer received.
 */
using System;
using System.Collections;
using System.Linq;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
	static Peer peer => Peer.Instance;

	static string Shown() => Scenes.Describe();

	/// <summary>
	/// Gives the platform icon sprite of each occupied seat, in seat order.
	/// </summary>
	static string[] Icons() => LobbyController.instance.gameRoomController.arrPlayers.Select(p => p.sprIcon.spriteName).ToArray();

	/// <summary>
	/// Kept so that CreatedRoomShowsRowsAndIconsAndStartsWithTwo can check that the room is named
	/// after the player.
	/// </summary>
	static string nick;

	// A new account, then home Play -> Online: the lobby home.
	static void Online()
	{
		// A random six-hex-digit suffix keeps nicks from clashing between tests on the shared
		// service; the email below is random for the same reason.
		nick = "ana" + Guid.NewGuid().ToString("N").Substring(0, 6);
		StartGame();
		Play.Press("BtnRegister");
		Play.Press("BtnAceito");
		Play.Type("Register/Nome", "Ana Silva");
		Play.Type("Register/Email", Guid.NewGuid().ToString("N") + "@x.com");
		Play.Type("Register/Nickname", nick);
		Play.Type("Register/Senha", "segredo1");
		Play.Type("Register/ConfSenha", "segredo1");
		Play.Press("BtnCriar");
		// Gives the registration time to reach the service before its confirmation is dismissed.
		Wait(1.5f);
		Play.Press("BtnConfirm");
		Play.Press("BtnJogar");
		Play.Press("BtnOnline");
		Wait(0.5f);
	}

	static void FindAndEnter()
	{
		Play.Press("BtnFindGame");
		Wait(0.3f);
		Play.Press("GameRoomItem(Clone)");
		Play.Press("BtnEntrar");
		Wait(0.5f);
	}

	// The game hosts, the peer joins and the match loads.
	static void HostStart()
	{
		Online();
		Play.Press("BtnCreateGame");
		Wait(0.3f);
		// The peer joins only after the room exists, 0.3 s after creating it.
		Peer.Command("join");
		Wait(0.3f);
		Play.Press("BtnStartGame");
		// Three seconds cover the load into the gameplay scene.
		Wait(3f);
	}

	// ... then both are ready and the tutorial is closed.
	static void HostMatch()
	{
		HostStart();
		Peer.Command("ready");
		Wait(0.3f);
		Play.Press("BtnFechar");
	}

	static void Throw(string force, int monkey)
	{
		// The peer throws with the given force, then its monkey grabs branch 2, with 0.2 s for
		// each message to arrive.
		Peer.Command("throw " + force);
		Wait(0.2f);
		Peer.Command("grab " + monkey + " 2");
		Wait(0.2f);
	}

	[Fact]
	public void CreatedRoomShowsRowsAndIconsAndStartsWithTwo()
	{
		Online();
		Assert.Contains("panel Lobby/LobbyHome", Shown());
		Play.Press("BtnCreateGame");
		Wait(0.5f);
		string s = Shown();
		Assert.Contains("panel Lobby/LobbyGameRoom", s);
		Assert.Contains("RoomName: " + nick, s);
		// A lone host sees 1 of 4, the minimum-players notice, and neither start nor kick.
		Assert.Contains("PlayerAmount: 1 DE 4", s);
		Assert.Contains("MinPlayers: Mínimo de 2 jogadores", s);
		Assert.DoesNotContain("BtnStartGame", s);
		Assert.DoesNotContain("BtnKickar", s);

		Peer.Command("join IOS");
		Wait(0.5f);
		s = Shown();
		Assert.Contains("PlayerAmount: 2 DE 4", s);
		Assert.Contains("Name: Peer", s);
		Assert.Contains("BtnKickar BtnVoltar BtnStartGame", s);
		Assert.DoesNotContain("MinPlayers", s);
		// The local seat shows Android, as set in the constructor, ahead of the peer's iOS seat.
		Assert.Equal(new[] { "sprIconAndroid", "sprIconApple" }, Icons());
		// The local platform reaches the peer as a LOBBY_PLATFORM message, and the peer sits in
		// seat 1.
		Assert.Equal(LobbyClient.Platform.ANDROID, peer.Got[(byte)LobbyClient.LobbyMessageType.LOBBY_PLATFORM]);
		Assert.Equal(1, peer.Seat);

		Play.Press("BtnStartGame");
		Wait(3f);
		Assert.Equal(Scenes.Gameplay, Application.loadedLevelName);
		Assert.True(peer.Got.ContainsKey((byte)LobbyClient.LobbyMessageType.LOBBY_STARTGAME));
		// Starting closes the room to new players, and gameplay opens on the waiting screen.
		Assert.False(peer.CurrentRoom.IsOpen);
		Assert.Contains("panel InterfaceController/WaitingScreen", Shown());
		Assert.Contains("Placar1: 0", Shown());
		// With two players only seats 0 and 1 get score labels.
		Assert.DoesNotContain("Placar2", Shown());
	}

	[Fact]
	public void JoinerFindsRoomIsKickedAndFollowsHostOut()
	{
		Online();
		Peer.Command("create IOS");
		Play.Press("BtnFindGame");
		Wait(0.3f);
		string s = Shown();
		Assert.Contains("panel Lobby/LobbyFindGame", s);
		Assert.Contains("Name: Peer", s);
		Assert.Contains("Players: 1/4", s);
		Play.Press("GameRoomItem(Clone)");
		Play.Press("BtnEntrar");
		Wait(0.5f);
		s = Shown();
		Assert.Contains("panel Lobby/LobbyGameRoom", s);
		Assert.Contains("RoomName: Peer", s);
		Assert.Contains("PlayerAmount: 2 DE 4", s);
		Assert.DoesNotContain("BtnStartGame", s);
		Assert.DoesNotContain("BtnKickar", s);
		Assert.DoesNotContain("Entrando no jogo", s);
		// Here the peer hosts, so Apple comes first, and the local player sits in seat 1.
		Assert.Equal(new[] { "sprIconApple", "sprIconAndroid" }, Icons());
		Assert.Equal(1, MultiplayerClient.instance.iPlayer);

		// Kicking by the local player's ID sends it back to lobby home and leaves the peer alone
		// in its room.
		Peer.Command("kick " + MultiplayerClient.instance.LocalPlayer.ID);
		Wait(0.5f);
		Assert.Contains("panel Lobby/LobbyHome", Shown());
		Assert.Equal(1, peer.CurrentRoom.PlayerCount);

		FindAndEnter();
		Assert.Contains("PlayerAmount: 2 DE 4", Shown());
		// When the host leaves, the joiner leaves too and holds no room.
		Peer.Command("leave");
		Wait(0.5f);
		Assert.Contains("panel Lobby/LobbyHome", Shown());
		Assert.Null(MultiplayerClient.instance.CurrentRoom);
	}

	[Fact]
	public void HostKicksThenLeavesAndClosesLobby()
	{
		Online();
		Play.Press("BtnCreateGame");
		Wait(0.3f);
		Peer.Command("join");
		Wait(0.5f);
		Play.Press("BtnKickar");
		Wait(0.5f);
		// The kick takes the peer out of the room, and the host's view drops back to one icon.
		Assert.Null(peer.CurrentRoom);
		string s = Shown();
		Assert.Contains("PlayerAmount: 1 DE 4", s);
		Assert.Contains("MinPlayers", s);
		Assert.Single(Icons());

		Peer.Command("join");
		Wait(0.5f);
		Assert.Equal(2, Icons().Length);

		// A third player's ping is echoed back to that player alone.
		LobbyClient third = new GameObject("Third").AddComponent<LobbyClient>();
		third.Connect();
		Wait(0.2f);
		third.OpJoinRoom(peer.CurrentRoom.Name);
		Wait(0.2f);
		// The third client raises event 96 on its own connection, outside the lobby UI, and the
		// peer must then have nothing under code 95.
		third.loadBalancingPeer.OpRaiseEvent(96, new Hashtable { { (byte)96, 5L } }, true, 0);
		Wait(0.3f);
		Assert.False(peer.Got.ContainsKey(95));
		UnityEngine.Object.Destroy(third.gameObject);
		Play.Press("LobbyGameRoom/BtnVoltar");
		Wait(0.5f);
		// The host leaving through Voltar sends the peer a LOBBY_KICK valued -1, and both end up
		// without a room.
		Assert.Equal(-1, peer.Got[(byte)LobbyClient.LobbyMessageType.LOBBY_KICK]);
		Assert.Null(peer.CurrentRoom);
		Assert.Null(MultiplayerClient.instance.CurrentRoom);
		Assert.Contains("panel Lobby/LobbyHome", Shown());

		Play.Press("BtnFechar");
		Wait(0.3f);
		Assert.Contains("panel MultiplayerSelect", Shown());
		Assert.DoesNotContain("panel Lobby", Shown());
		// Closing the lobby disconnects the multiplayer client.
		Assert.Equal(LoadBalancingClient.ClientState.Disconnected, MultiplayerClient.instance.State);
	}

	[Fact]
	public void ConnectAndJoinTimeOut()
	{
		// With an unreachable server, "Conectando..." turns into an error within 8 s and then
		// falls back to multiplayer select. Fresh resets this static through RoomServer.Reset.
		RoomServer.Address = "photon.invalid:5055";
		Online();
		Assert.Contains("Text: Conectando...", Shown());
		Wait(8f);
		Assert.Contains("Text: Erro ao conectar...", Shown());
		Wait(3f);
		Assert.Contains("panel MultiplayerSelect", Shown());
		Assert.DoesNotContain("panel Lobby", Shown());

		RoomServer.Address = "127.0.0.1:5055";
		Play.Press("BtnOnline");
		Wait(0.5f);
		Assert.DoesNotContain("Conectando", Shown());
		Peer.Command("create");
		Play.Press("BtnFindGame");
		Wait(0.3f);
		Play.Press("GameRoomItem(Clone)");
		// The peer starts its game after the room is picked but before BtnEntrar, so the join
		// shows the entering message and then an error.
		Peer.Command("start");
		Play.Press("BtnEntrar");
		Wait(0.5f);
		Assert.Contains("Text: Entrando no jogo...", Shown());
		Wait(8f);
		Assert.Contains("Text: Erro ao criar jogo...", Shown());
		Wait(3f);
		Assert.Contains("panel Lobby/LobbyHome", Shown());
		Assert.DoesNotContain("Erro", Shown());
	}

	[Fact]
	public void MatchKeepsLaunchesGrabsTreeAndPingInStep()
	{
		HostMatch();
		Assert.DoesNotContain("WaitingScreen", Shown());
		Assert.True(GameController.instance.bStartedMultiplayer);

		Play.Hold(0);
		Wait(0.5f);
		Play.Release();
		Wait(0.3f);
		// MONKEY_LAUNCH carries the seat under key 0 and the force under key 1, expected between
		// 0.1 and 1.
		Hashtable launch = (Hashtable)peer.Got[(byte)MultiplayerController.MessageType.MONKEY_LAUNCH];
		Assert.Equal(0, launch[(byte)0]);
		Assert.InRange((float)launch[(byte)1], 0.1f, 1f);

		Peer.Command("throw 0.7");
		Wait(0.2f);
		// The peer's throw puts seat 1's first monkey in LOOP, and its grab switches it to GRAB
		// and scores for seat 1.
		Assert.Equal(Monkey.State.LOOP, GameController.instance.arrLauncher[1].arrMonkeys[0].GetActualState());
		Peer.Command("grab 0 2");
		Wait(0.2f);
		Assert.Equal(Monkey.State.GRAB, GameController.instance.arrLauncher[1].arrMonkeys[0].GetActualState());
		Assert.Contains("Placar1: 1", Shown());
		Assert.Contains("Placar0: 0", Shown());

		Wait(1.5f);
		float sent = (float)((Hashtable)peer.Got[(byte)MultiplayerController.MessageType.SYNC_TREE])[(byte)0];
		Assert.True(sent > 0);
		// The local tree may lead the last SYNC_TREE angle sent by up to 3 degrees, as it keeps
		// turning after sending.
		Assert.InRange(GameController.instance.treeBridge.transform.eulerAngles.y - sent, 0f, 3f);
		Assert.Contains("PingVerde: PingVerde", Shown());
	}

	[Fact]
	public void JoinerPlaysSeatOneAndFollowsHostTree()
	{
		Online();
		Peer.Command("create");
		FindAndEnter();
		Peer.Command("start");
		Wait(3f);
		Assert.Equal(Scenes.Gameplay, Application.loadedLevelName);
		Peer.Command("ready");
		Wait(0.3f);
		Play.Press("BtnFechar");
		Assert.True(GameController.instance.bStartedMultiplayer);

		Play.Hold(0);
		Wait(0.5f);
		Play.Release();
		Wait(0.3f);
		// As joiner, the local hold launches seat 1's monkey, so the message carries 1.
		Assert.Equal(1, ((Hashtable)peer.Got[(byte)MultiplayerController.MessageType.MONKEY_LAUNCH])[(byte)0]);
		Assert.Equal(Monkey.State.LOOP, GameController.instance.arrLauncher[1].arrMonkeys[0].GetActualState());

		Peer.Command("tree 45");
		Wait(0.5f);
		// A tree command from the host sets the joiner's tree to 45 degrees within 0.1.
		Assert.InRange(GameController.instance.treeBridge.transform.eulerAngles.y, 44.9f, 45.1f);
	}

	[Fact]
	public void PlayerLeavingShowsNoticeAndLeavesOnlyExit()
	{
		HostStart();
		Peer.Command("leave");
		Wait(0.5f);
		Play.Press("BtnFechar");
		// The match starts even though the peer left, showing a disconnect notice instead of the
		// waiting screen.
		Assert.True(GameController.instance.bStartedMultiplayer);
		Assert.DoesNotContain("WaitingScreen", Shown());
		Assert.Contains("panel InterfaceController/DisconnectScreen", Shown());
		Assert.Contains("Texto: Um jogador saiu do jogo", Shown());
		Wait(3.5f); // the notice's 3 s of game time, which the tutorial had held
		Assert.DoesNotContain("DisconnectScreen", Shown());

		for (int i = 0; i < 3; i++)
		{
			Play.Hold(0);
			Wait(0.3f);
			Play.Release();
			Wait(0.2f);
			Play.Hit("monkey0", "Galho");
			Wait(1f);
		}
		Wait(2f);
		Assert.Contains("Label2: VENCEU!", Shown());
		// Once the other player has gone, the score screen has no BtnJogar, so looking it up
		// throws; only BtnSair remains.
		Assert.Throws<ArgumentException>(() => Play.Press("BtnJogar"));
		Play.Press("BtnSair");
		Wait(3f);
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
		Play.Press("BtnJogar");
		Play.Press("BtnOnline");
		Wait(0.5f);
		Play.Press("BtnCreateGame");
		Wait(0.5f);
		// A new room afterwards holds only the local player, so nothing from the old room is left
		// over.
		Assert.Contains("PlayerAmount: 1 DE 4", Shown());
		Assert.Single(Icons());
	}

	[Fact]
	public void ReplayRestartsWhenBothAsk()
	{
		HostMatch();
		// Three peer throws with grabs give seat 1 three points, so the local player loses.
		Throw("0.7", 0);
		Throw("0.8", 1);
		Throw("0.9", 2);
		Wait(2.5f);
		Assert.Contains("Label2: PERDEU...", Shown());
		Play.Press("BtnJogar");
		Wait(0.3f);
		Assert.Contains("Label2: ESPERANDO...", Shown());
		// Asking to replay sends REPLAY with the local player's ID and keeps waiting in the
		// gameplay scene.
		Assert.Equal(MultiplayerClient.instance.LocalPlayer.ID, peer.Got[(byte)MultiplayerController.MessageType.REPLAY]);
		Assert.Equal(Scenes.Gameplay, Application.loadedLevelName);

		// The peer's replay and ready together restart the match with zeroed scores.
		Peer.Command("replay");
		Peer.Command("ready");
		Wait(3f);
		Assert.DoesNotContain("WaitingScreen", Shown());
		Assert.Contains("Placar1: 0", Shown());
		Assert.True(GameController.instance.bStartedMultiplayer);
		Play.Press("BtnPause");
		Play.Press("BtnMenu");
		Wait(3f);
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
		// Leaving through the pause menu takes the local player out of the room, so the peer is
		// left alone and got a Leave event valued 1.
		Assert.Equal(1, peer.CurrentRoom.PlayerCount);
		Assert.Equal(1, peer.Got[ExitGames.Client.Photon.LoadBalancing.EventCode.Leave]);
		Assert.Empty(EngineHost.Exceptions);
	}
}
