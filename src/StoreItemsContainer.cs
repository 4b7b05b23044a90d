/*
 * Lays out the game icon strip: it removes the icon for the game being played, then sizes the clip
 * area and grid cells to the screen width. CheckIcons runs on enable and again 0.1 s later through
 * Invoke, which finds it by name.
 */
using UnityEngine;

public class StoreItemsContainer : MonoBehaviour {

	public UIPanel panel;
	public UIGrid grid;
	public BoxCollider colider;
	public UIRoot uiRoot;

	public GameObject content;

	public GameIconBox[] gamesIcons;

	protected float numChildren = 3;
	float pad = 260f;
	
	void OnEnable() {
		CheckIcons();
		Invoke("CheckIcons", 0.1f);
	}
	
	public void CheckIcons() {
		transform.localPosition = new Vector3(0, 104.5f, 1);
		
		foreach (GameIconBox giBox in gamesIcons) {
			if (giBox == null) continue;
		    int iconID = (int)giBox.billingItem + 1;
			 
			if ( iconID == EvleVio.GlobalData.GAME_ID && giBox != null) {

				Destroy(giBox.gameObject);
				Destroy(giBox);
			}
			
		}
		
		ReadjustPositions();
			
	}
	
	void ReadjustPositions() {
		 
				
        // Example: manualHeight 720 on a 1280x800 screen gives dif 0.9 and w 1152. That makes the
        // clip width 824 and the cells (1152-330)/3 = 274 wide; anything below 260 uses pad
        // instead.
        float dif = (float)uiRoot.manualHeight / (float)Screen.height;
        float w = Screen.width * dif;
        
		float positionX = w/2 + 32f;
		panel.clipRange = new Vector4 (positionX, panel.clipRange.y, w -328f, 180f);
		
						
			
		float distance = (w - 330f)/numChildren;
		
		if(distance < pad){
		    distance = pad;
		}
		
		//get dist
		if (distance != grid.cellWidth){
			grid.cellWidth = distance;
		}
		
		grid.Reposition();

	}	
	
}
