/*
 * Writes the lobby version to a label in the editor. At play time Awake deactivates the object, so
 * the label is not shown.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LobbyVersion : MonoBehaviour {

	public static string LOBBY_VERSION = "1.0.5";	
	public UILabel label;
	
	void Awake(){
		if(Application.isPlaying){
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void  OnGUI () {
		label.text = "LobbyVersion: v" + LOBBY_VERSION;
	}
}
