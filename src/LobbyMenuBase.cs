/*
 * Base class for the lobby screens. SequencialStart caches whichever anchor children exist under
 * the fixed names and stores the LobbyController. Show and the subclasses use that controller, so
 * SequencialStart must run before the first Show.
 */
using UnityEngine;

public class LobbyMenuBase : MonoBehaviour {
	
	protected GameObject AnchorCenter;
	protected GameObject AnchorLeft;
	protected GameObject AnchorRight;	
	protected GameObject AnchorTop;
	protected GameObject AnchorTopLeft;
	protected GameObject AnchorTopRight;
	protected GameObject AnchorBottom;	
	protected GameObject AnchorBottomLeft;
	protected GameObject AnchorBottomRight;
	
	public LobbyController lobbyController;
	
	public virtual void SequencialStart(LobbyController pLobbyController){
		
		// An anchor missing from the hierarchy stays null, so subclasses must check it before use.
		if(transform.FindChild("Anchor-Center")){
			AnchorCenter = transform.FindChild("Anchor-Center").gameObject;
		}
		
		if(transform.FindChild("Anchor-Left")){
			AnchorLeft = transform.FindChild("Anchor-Left").gameObject;
		}
		
		if(transform.FindChild("Anchor-Right")){
			AnchorRight = transform.FindChild("Anchor-Right").gameObject;
		}
		
		if(transform.FindChild("Anchor-Top")){
			AnchorTop = transform.FindChild("Anchor-Top").gameObject;
		}
		
		if(transform.FindChild("Anchor-TopLeft")){
			AnchorTopLeft = transform.FindChild("Anchor-TopLeft").gameObject;
		}
		
		if(transform.FindChild("Anchor-TopRight")){
			AnchorTopRight = transform.FindChild("Anchor-TopRight").gameObject;
		}
		
		if(transform.FindChild("Anchor-Bottom")){
			AnchorBottom = transform.FindChild("Anchor-Bottom").gameObject;
		}
		
		if(transform.FindChild("Anchor-BottomLeft")){
			AnchorBottomLeft = transform.FindChild("Anchor-BottomLeft").gameObject;
		}
		
		if(transform.FindChild("Anchor-BottomRight")){
			AnchorBottomRight = transform.FindChild("Anchor-BottomRight").gameObject;
		}	
		
		lobbyController = pLobbyController;
	}
	
	public virtual void Hide (){
		gameObject.SetActiveRecursively(false);		
	}	
	
	public virtual void Show (){
		
		MultiplayerClient.instance.DetectPlatform();
		lobbyController.HideAll();
	  	// Activation comes after HideAll, so this screen ends up on even if HideAll deactivates
	  	// it.
	  	gameObject.SetActiveRecursively(true);
	}	
}
