/*
 * Base for the menu panels. Awake finds the owning controller by scene name. Show and Hide move
 * the panel to x 0 or x 2000 and record the state in bActivated.
 */
using UnityEngine;

public class MenuPieceController : MonoBehaviour {
	protected MainMenuController mainmenuController;
	protected InGameInterfaceController inGameInterfaceController;

	public bool bActivated = true;

	protected virtual void Awake() {
		// In any other scene, both controller references stay null.
		if (Application.loadedLevelName == "SceneMenu") {
			mainmenuController = GameObject.Find("MenuController").GetComponent<MainMenuController>();
		} else if (Application.loadedLevelName == "SceneInGame") {
			inGameInterfaceController = GameObject.Find("InterfaceController").GetComponent<InGameInterfaceController>();
		}
	}

	public virtual void Show() {
		transform.position = new Vector3(0, 0, transform.position.z);
		bActivated = true;
	}
	
	public virtual void Hide() {
		transform.position = new Vector3(2000, 0, transform.position.z);
		bActivated = false;
	}
}
