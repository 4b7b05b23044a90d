/*
 * Lists the open rooms of the lobby as LobbyGameRoomItem rows, rebuilt every second while the
 * screen is shown; the selected room stays selected across rebuilds. Entering joins the selected
 * room and opens the room screen, which waits for the game server; back returns to the lobby home.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

public class LobbyFindGameController : LobbyMenuBase
{
	public Transform roomsHolder;

	public List<LobbyGameRoomItem> arrRooms = new List<LobbyGameRoomItem>();

	/// <summary>
	/// Name of the selected room, or null when none is.
	/// </summary>
	string strSelectedRoom;

	public override void Show()
	{
		base.Show();
		lobbyController.currentState = LobbyController.State.FIND_GAME;
		strSelectedRoom = null;
		InvokeRepeating("UpdateRooms", 0, 1f);
	}

	public override void Hide()
	{
		CancelInvoke("UpdateRooms");
		base.Hide();
	}

	/// <summary>
	/// Rows stack 85 units apart from y=110 like the player rows; each shows the room name before
	/// '#' and its players, e.g. "1/4".
	/// </summary>
	public void UpdateRooms()
	{
		foreach (LobbyGameRoomItem item in arrRooms)
		{
			Destroy(item.gameObject);
		}
		arrRooms.Clear();

		int i = 0;
		foreach (RoomInfo room in MultiplayerClient.instance.RoomInfoList.Values)
		{
			if (!room.IsOpen)
			{
				continue;
			}

			GameObject goRoom = Instantiate(lobbyController.prefabGameRoomItem) as GameObject;
			goRoom.transform.parent = roomsHolder;
			goRoom.transform.localScale = Vector3.one;
			goRoom.transform.localPosition = new Vector3(0, 110 - i * 85, -1);

			LobbyGameRoomItem item = goRoom.GetComponent<LobbyGameRoomItem>();
			item.roomInfo = room;
			item.lobbyFindGameController = this;
			item.fntName.text = room.Name.Substring(0, room.Name.IndexOf('#'));
			item.fntPlayersNumber.text = room.PlayerCount + "/" + room.MaxPlayers;
			if (room.Name == strSelectedRoom)
			{
				item.Select();
			}
			else
			{
				item.UnSelect();
			}

			arrRooms.Add(item);
			i++;
		}
	}

	public void UnSelectAll()
	{
		strSelectedRoom = null;
		foreach (LobbyGameRoomItem item in arrRooms)
		{
			item.UnSelect();
		}
	}

	public void SetSelectedRoom(string pRoomName)
	{
		strSelectedRoom = pRoomName;
	}

	public void HandleEntrarButton()
	{
		if (strSelectedRoom == null)
		{
			return;
		}

		EvleVioManager.LogEvent("Online/Encontrar Jogo/Entrar");
		MultiplayerClient.instance.OpJoinRoom(strSelectedRoom);
		lobbyController.gameRoomController.Show();

		// Shown after the room screen, whose Show runs HideAll.
		lobbyController.messageController.fntText.text = "Entrando no jogo...";
		lobbyController.messageController.Show();
	}

	public void HandleVoltarButton()
	{
		EvleVioManager.LogEvent("Online/Encontrar Jogo/Voltar");
		lobbyController.homeController.Show();
	}
}
