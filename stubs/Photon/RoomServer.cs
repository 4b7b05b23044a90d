// Stand-in for the Photon master and game servers: one in-process room server shared by every client in the process.
using System.Collections;
using System.Collections.Generic;
using System.Net;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public static class RoomServer
	{
		// The address clients connect to; only this machine answers.
		public static string Address = "127.0.0.1:5055";

		internal static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

		public static void Reset()
		{
			rooms.Clear();
		}

		// Address names a loopback address, "localhost" or the host's own name.
		internal static bool IsThisMachine()
		{
			string address = Address ?? "";
			string host = address.StartsWith("[") ? address.Substring(1, address.IndexOf(']') - 1) : address.Split(':')[0];
			IPAddress ip;
			return host == "localhost" || host == Dns.GetHostName() || (IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip));
		}
	}

	public class RoomInfo
	{
		public readonly string Name;
		public bool IsOpen;
		public bool IsVisible;
		public byte MaxPlayers;
		public Hashtable CustomProperties = new Hashtable();
		internal readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();

		internal RoomInfo(string name)
		{
			Name = name;
		}

		public int PlayerCount
		{
			get { return players.Count; }
		}
	}

	public class Room : RoomInfo
	{
		int lastActor;

		internal Room(string name, bool isVisible, bool isOpen, byte maxPlayers, Hashtable properties) : base(name)
		{
			IsVisible = isVisible;
			IsOpen = isOpen;
			MaxPlayers = maxPlayers;
			if (properties != null) CustomProperties = (Hashtable)properties.Clone();
		}

		// Actor numbers count up from 1 and are never reused within the room.
		public Dictionary<int, PhotonPlayer> Players
		{
			get { return players; }
		}

		internal void Add(PhotonPlayer player)
		{
			player.ID = ++lastActor;
			players[player.ID] = player;
		}

		// Removes the player and queues event 254 with its actor number to everyone still in the room.
		internal void Remove(PhotonPlayer player)
		{
			players.Remove(player.ID);
			if (players.Count == 0) RoomServer.rooms.Remove(Name);
			foreach (PhotonPlayer other in players.Values)
			{
				EventData leave = new EventData();
				leave.Code = EventCode.Leave;
				leave[ParameterCode.ActorNr] = player.ID;
				other.client.inbox.Enqueue(leave);
			}
			player.ID = -1;
		}
	}

	public class PhotonPlayer
	{
		public int ID = -1;
		public string Name = "";
		internal readonly LoadBalancingClient client;

		internal PhotonPlayer(LoadBalancingClient client)
		{
			this.client = client;
		}
	}
}
