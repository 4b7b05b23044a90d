// Stand-in for Photon's LoadBalancingClient and LoadBalancingPeer: an engine component whose Service() (run from Update) talks to the in-process RoomServer.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public class LoadBalancingClient : MonoBehaviour
	{
		public enum ClientState
		{
			Uninitialized,
			ConnectingToMasterserver,
			ConnectedToMaster,
			JoinedLobby,
			ConnectingToGameserver,
			ConnectedToGameserver, // in a room
			Disconnected
		}

		public ClientState State { get; protected set; }
		public LoadBalancingPeer loadBalancingPeer;
		public Room CurrentRoom { get; private set; }
		public PhotonPlayer LocalPlayer { get; private set; }

		internal readonly Queue<EventData> inbox = new Queue<EventData>();
		readonly Queue<System.Action> operations = new Queue<System.Action>();

		public LoadBalancingClient()
		{
			loadBalancingPeer = new LoadBalancingPeer(this);
			LocalPlayer = new PhotonPlayer(this);
		}

		public string PlayerName
		{
			get { return LocalPlayer.Name; }
			set { LocalPlayer.Name = value; }
		}

		// The visible rooms, while in the lobby.
		public Dictionary<string, RoomInfo> RoomInfoList
		{
			get
			{
				Dictionary<string, RoomInfo> list = new Dictionary<string, RoomInfo>();
				if (State == ClientState.JoinedLobby)
				{
					foreach (Room room in RoomServer.rooms.Values)
					{
						if (room.IsVisible) list[room.Name] = room;
					}
				}
				return list;
			}
		}

		// Connects to RoomServer.Address on the next updates: ConnectedToMaster, then JoinedLobby.
		public bool Connect()
		{
			if (State != ClientState.Uninitialized && State != ClientState.Disconnected) return false;
			State = ClientState.ConnectingToMasterserver;
			return true;
		}

		public void Disconnect()
		{
			if (CurrentRoom != null) Leave();
			operations.Clear();
			State = ClientState.Disconnected;
		}

		public bool OpCreateRoom(string roomName, bool isVisible, bool isOpen, byte maxPlayers, Hashtable customRoomProperties, string[] propsListedInLobby)
		{
			return Enter(roomName, delegate(Room room)
			{
				if (room != null) return "already exists";
				RoomServer.rooms[roomName] = new Room(roomName, isVisible, isOpen, maxPlayers, customRoomProperties);
				return null;
			});
		}

		public bool OpJoinRoom(string roomName)
		{
			return Enter(roomName, delegate(Room room)
			{
				if (room == null) return "does not exist";
				if (!room.IsOpen) return "is closed";
				if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers) return "is full";
				return null;
			});
		}

		// Leaving goes back through the master server to the lobby on the next updates.
		public bool OpLeaveRoom()
		{
			if (CurrentRoom == null) return false;
			Leave();
			State = ClientState.ConnectingToMasterserver;
			return true;
		}

		public bool OpSetCustomPropertiesOfRoom(Hashtable propertiesToSet)
		{
			return OpSetPropertiesOfRoom(propertiesToSet);
		}

		public bool OpSetPropertiesOfRoom(Hashtable gameProperties)
		{
			if (CurrentRoom == null) return false;
			foreach (DictionaryEntry entry in gameProperties) CurrentRoom.CustomProperties[entry.Key] = entry.Value;
			return true;
		}

		// Runs the connection steps, the answers to the operations sent since the last call, then
		// hands each event that arrived to OnEvent.
		public void Service()
		{
			if (State == ClientState.ConnectedToMaster)
			{
				State = ClientState.JoinedLobby;
			}
			else if (State == ClientState.ConnectingToMasterserver)
			{
				State = RoomServer.IsThisMachine() ? ClientState.ConnectedToMaster : ClientState.Disconnected;
			}
			for (int n = operations.Count; n > 0; n--) operations.Dequeue()();
			loadBalancingPeer.Answered();
			while (inbox.Count > 0) OnEvent(inbox.Dequeue());
		}

		protected virtual void Update()
		{
			Service();
		}

		protected virtual void OnDestroy()
		{
			Disconnect();
		}

		public virtual void OnEvent(EventData photonEvent)
		{
		}

		// Create and join: the server checks the room on the next update; a refusal leaves the
		// client in the lobby.
		bool Enter(string roomName, System.Func<Room, string> check)
		{
			if (State != ClientState.JoinedLobby && State != ClientState.ConnectedToMaster) return false;
			State = ClientState.ConnectingToGameserver;
			operations.Enqueue(delegate
			{
				Room room;
				RoomServer.rooms.TryGetValue(roomName, out room);
				string refusal = check(room);
				if (refusal == null)
				{
					CurrentRoom = RoomServer.rooms[roomName];
					CurrentRoom.Add(LocalPlayer);
					State = ClientState.ConnectedToGameserver;
				}
				else
				{
					Debug.Log("Photon: room " + roomName + " " + refusal);
					State = ClientState.JoinedLobby;
				}
			});
			return true;
		}

		void Leave()
		{
			inbox.Clear();
			CurrentRoom.Remove(LocalPlayer);
			CurrentRoom = null;
		}
	}

	public class LoadBalancingPeer
	{
		readonly LoadBalancingClient client;
		long sentAt;

		internal LoadBalancingPeer(LoadBalancingClient client)
		{
			this.client = client;
		}

		// Milliseconds from a send to the sender's next Service, which takes the server's answer.
		public int RoundTripTime { get; private set; }

		// Queues a copy of the data, with the sender's actor number, to the other players in the room.
		public bool OpRaiseEvent(byte eventCode, Hashtable evData, bool sendReliable, byte channelId)
		{
			return OpRaiseEvent(eventCode, evData, sendReliable, channelId, null);
		}

		// ... or to the players with the given actor numbers only.
		public bool OpRaiseEvent(byte eventCode, Hashtable evData, bool sendReliable, byte channelId, int[] targetActors)
		{
			Room room = client.CurrentRoom;
			if (room == null) return false;
			foreach (PhotonPlayer player in room.Players.Values)
			{
				if (player == client.LocalPlayer || (targetActors != null && System.Array.IndexOf(targetActors, player.ID) < 0)) continue;
				EventData ev = new EventData();
				ev.Code = eventCode;
				ev[ParameterCode.ActorNr] = client.LocalPlayer.ID;
				ev[ParameterCode.CustomEventContent] = Copy(evData);
				player.client.inbox.Enqueue(ev);
			}
			if (sentAt == 0) sentAt = System.Diagnostics.Stopwatch.GetTimestamp();
			return true;
		}

		internal void Answered()
		{
			if (sentAt == 0) return;
			RoundTripTime = (int)((System.Diagnostics.Stopwatch.GetTimestamp() - sentAt) * 1000 / System.Diagnostics.Stopwatch.Frequency);
			sentAt = 0;
		}

		static object Copy(object value)
		{
			Hashtable table = value as Hashtable;
			if (table == null) return value;
			Hashtable copy = new Hashtable();
			foreach (DictionaryEntry entry in table) copy[entry.Key] = Copy(entry.Value);
			return copy;
		}
	}
}
