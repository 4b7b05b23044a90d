// The start's second player: another client in this process on the Photon stand-in (the game's own
// LobbyClient), typed as `peer <command>`. It sends the messages of the game's protocol (event code =
// message type, value under that code). As the game does, it reports its platform whenever the room's
// count changes, echoes ping 96 as 95, leaves when kicked and answers a READY it had not counted once
// it is ready itself. It prints what it gets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Msg = MultiplayerController.MessageType;

public class Peer : LobbyClient
{
	public const string Help = "peer join|create [ANDROID|IOS|CHROME|FACEBOOK] | start | kick <id> | ready | throw <force> | grab <monkey> <collider> | tree <angle> | replay | leave | show";

	static Peer current;
	// The last value of each code received (under 254, the ID of a player who left).
	public readonly Dictionary<byte, object> Got = new Dictionary<byte, object>();
	readonly List<int> readyIds = new List<int>();
	bool ready;
	int players;

	public static Peer Instance
	{
		get
		{
			if (!current)
			{
				GameObject go = new GameObject("Peer");
				DontDestroyOnLoad(go);
				current = go.AddComponent<Peer>();
			}
			return current;
		}
	}

	// The seat (launcher) as the game numbers it: the row index by player ID.
	public int Seat
	{
		get { return CurrentRoom == null ? -1 : CurrentRoom.Players.Keys.Count(id => id < LocalPlayer.ID); }
	}

	public static string Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Peer p = Instance;
		Hashtable h = new Hashtable();
		Platform platform;
		if (w.Length < 2 || !Enum.TryParse(w[1], true, out platform)) platform = Platform.ANDROID;
		switch (w.Length > 0 ? w[0] : "show")
		{
			case "join": return p.Enter(false, platform);
			case "create": return p.Enter(true, platform);
			case "start":
				p.CurrentRoom.IsOpen = p.CurrentRoom.IsVisible = false;
				p.Send((byte)LobbyMessageType.LOBBY_STARTGAME, (byte)0);
				break;
			case "kick": p.Send((byte)LobbyMessageType.LOBBY_KICK, int.Parse(w[1])); break;
			case "ready":
				p.ready = true;
				p.Send((byte)Msg.READY, p.LocalPlayer.ID);
				break;
			case "throw":
				h[(byte)0] = p.Seat;
				h[(byte)1] = Num(w[1]);
				p.Send((byte)Msg.MONKEY_LAUNCH, h);
				break;
			case "grab":
				h[(byte)0] = p.Seat;
				h[(byte)1] = int.Parse(w[1]);
				h[(byte)2] = int.Parse(w[2]);
				p.Send((byte)Msg.MONKEY_COLISION, h);
				break;
			case "tree":
				h[(byte)0] = Num(w[1]);
				p.Send((byte)Msg.SYNC_TREE, h);
				break;
			case "replay":
				p.ready = false;
				p.readyIds.Clear();
				p.Send((byte)Msg.REPLAY, p.LocalPlayer.ID);
				break;
			case "leave":
				if (p.IsHost()) p.Send((byte)LobbyMessageType.LOBBY_KICK, -1);
				p.OpLeaveRoom();
				break;
			case "show": break;
			default: return Help;
		}
		return p.Describe();
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// Connects (the stand-in answers on the next services), then creates a room or joins the first
	// open one.
	string Enter(bool create, Platform platform)
	{
		if (CurrentRoom != null) return "peer: already in a room";
		Connect();
		Service();
		Service();
		if (State != ClientState.JoinedLobby) return "peer: cannot connect to " + RoomServer.Address;
		PlayerName = "Peer";
		currentPlatform = platform;
		SetHost(create);
		if (create) OpCreateRoom("Peer#" + DateTime.Now.Ticks, true, true, (byte)iMaxPlayersPerGame, null, null);
		else
		{
			RoomInfo open = RoomInfoList.Values.FirstOrDefault(r => r.IsOpen);
			if (open == null) return "peer: no open room";
			OpJoinRoom(open.Name);
		}
		Service();
		return CurrentRoom == null ? "peer: refused" : Describe();
	}

	protected override void Update()
	{
		base.Update();
		int n = CurrentRoom == null ? 0 : CurrentRoom.PlayerCount;
		if (n > 0 && n != players) Send((byte)LobbyMessageType.LOBBY_PLATFORM, currentPlatform);
		players = n;
	}

	void Send(byte code, object value)
	{
		Hashtable data = new Hashtable();
		data[code] = value;
		loadBalancingPeer.OpRaiseEvent(code, data, true, 0);
	}

	public override void OnEvent(EventData e)
	{
		base.OnEvent(e);
		Hashtable content = e[ParameterCode.CustomEventContent] as Hashtable;
		object value = content != null ? content[e.Code] : e[ParameterCode.ActorNr];
		Got[e.Code] = value;
		if (e.Code == 96) Send(95, value);
		if (e.Code == 96 || e.Code == (byte)Msg.SYNC_TREE) return;
		if (e.Code == (byte)LobbyMessageType.LOBBY_KICK && ((int)value == -1 || (int)value == LocalPlayer.ID)) OpLeaveRoom();
		if (e.Code == (byte)Msg.READY && !readyIds.Contains((int)value))
		{
			readyIds.Add((int)value);
			if (ready) Send((byte)Msg.READY, LocalPlayer.ID);
		}
		string name = e.Code == EventCode.Leave ? "LEAVE" : e.Code < 100 ? ((Msg)e.Code).ToString() : ((LobbyMessageType)e.Code).ToString();
		Console.WriteLine("peer got " + name + " " + Text(value));
	}

	static string Text(object value)
	{
		Hashtable h = value as Hashtable;
		if (h == null) return Convert.ToString(value, CultureInfo.InvariantCulture);
		return "{" + string.Join(", ", h.Keys.Cast<byte>().OrderBy(k => k).Select(k => k + ": " + Text(h[k]))) + "}";
	}

	public string Describe()
	{
		if (CurrentRoom == null) return "peer: " + State;
		return "peer: ID " + LocalPlayer.ID + ", seat " + Seat + (IsHost() ? ", host" : "") + ", room " + CurrentRoom.Name + " with "
			+ CurrentRoom.PlayerCount + " players" + (Got.ContainsKey((byte)Msg.SYNC_TREE) ? ", tree " + Text(Got[(byte)Msg.SYNC_TREE]) : "");
	}
}
