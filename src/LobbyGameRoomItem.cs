/*
 * A selectable row in the room list. Clicking it clears every row's highlight through the
 * find-game controller, then reports this room's name as selected and shows its background sprite.
 */
using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;

public class LobbyGameRoomItem : MonoBehaviour {

    public UILabel fntName;
    public UILabel fntPlayersNumber;
    public UISprite sprBG;
    public LobbyFindGameController lobbyFindGameController;
    public RoomInfo roomInfo;


    public void HandleSelectButton()
    {
        lobbyFindGameController.UnSelectAll();
        Select();
    }

    public void Select()
    {
        lobbyFindGameController.SetSelectedRoom(roomInfo.Name);
        sprBG.gameObject.active = true;
    }

    public void UnSelect()
    {
        sprBG.gameObject.active = false;
    }
    
}
