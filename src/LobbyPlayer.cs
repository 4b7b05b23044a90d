/*
 * One player row in a game room. It shows the player's platform icon and, when its kick button is
 * used, sends a kick message carrying iID.
 */
using UnityEngine;

public class LobbyPlayer : MonoBehaviour {

	public UILabel fntName;
	public GameObject btnKickar;
	public int iID;
	
	public UISprite sprIcon;
	
	public LobbyGameRoomController lobbyGameRoomController;
	
	/// <summary>
	/// Any platform value without a case here leaves the current sprite unchanged.
	/// </summary>
	public void SetIcon(LobbyClient.Platform pPlatform){
		switch(pPlatform)
		{
			case LobbyClient.Platform.ANDROID:
				sprIcon.spriteName = "sprIconAndroid";
			break;
			
			case LobbyClient.Platform.IOS:
				sprIcon.spriteName = "sprIconApple";
			break;
			
			case LobbyClient.Platform.CHROME:
				sprIcon.spriteName = "sprIconChrome";
			break;
			
			case LobbyClient.Platform.FACEBOOK:
				sprIcon.spriteName = "sprIconFacebook";
			break;
		}
		
	}
	
	public void HandleKickButton(){
		MultiplayerClient.instance.SendLobbyMessage(LobbyClient.LobbyMessageType.LOBBY_KICK, iID);
	}
}
