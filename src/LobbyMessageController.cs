/*
 * A message overlay whose Show skips HideAll, so it appears on top of the current screen.
 */
using UnityEngine;

public class LobbyMessageController : LobbyMenuBase {
	
	public UILabel fntText;
	
	public override void Show (){	  		
	  	gameObject.SetActiveRecursively(true);
	}	
}
