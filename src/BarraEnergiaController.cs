/*
 * Places the energy bars for up to four players once the scene starts, choosing a layout from
 * Global.gameType and, in local multiplayer, Global.numberOfPlayers. Start runs SetupValues a
 * single time, and after that SetAlturaEnergia is the only entry point. Each layout sets an anchor
 * and pixel offsets on a bar's MJUISnapToAnchor2 and then calls SnapToScreen, so the offsets must
 * be assigned before that call. Bars the layout does not use are deactivated.
 */
using UnityEngine;
using Holoville.HOTween;

public class BarraEnergiaController : MonoBehaviour {

	/// <summary>
	/// One bar per player slot, indexed 0 to 3 by player number. Each entry needs an
	/// MJUISnapToAnchor2 component and an "sprBG" child holding an exSprite, and the three- and
	/// four-player layouts also expect a "gauge" child.
	/// </summary>
	public GameObject[] arrBarraEnergia = new GameObject[4];

	void Awake () {
	
	}
	
	void Start () {
		SetupValues();
	}

    private void SetupValues()
    {
		// Single-player modes and both classic multiplayer modes share one bar, centred and then
		// shifted 200 right and 130 down.
		if(Global.gameType == GameController.GameType.CLASSICO_SINGLE ||
			Global.gameType == GameController.GameType.RAPIDO_SINGLE ||
			Global.gameType == GameController.GameType.CLASSICO_MULTI_OFF ||
			Global.gameType == GameController.GameType.CLASSICO_MULTI_ON)
		{
			arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.MidCenter;
			arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fXOffset = 200;
			arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fYOffset = -130;
			arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
			arrBarraEnergia[1].SetActiveRecursively(false);
			arrBarraEnergia[2].SetActiveRecursively(false);
			arrBarraEnergia[3].SetActiveRecursively(false);
		}
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
		{
			// Every bar is turned off first, and only the local player's slot is turned back on.
			// MultiplayerClient.instance.iPlayer must therefore be 0 to 3, or the indexing throws.
			arrBarraEnergia[0].SetActiveRecursively(false);
			arrBarraEnergia[1].SetActiveRecursively(false);
			arrBarraEnergia[2].SetActiveRecursively(false);
			arrBarraEnergia[3].SetActiveRecursively(false);
			arrBarraEnergia[MultiplayerClient.instance.iPlayer].SetActiveRecursively(true);
			arrBarraEnergia[MultiplayerClient.instance.iPlayer].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.MidCenter;
			arrBarraEnergia[MultiplayerClient.instance.iPlayer].GetComponent<MJUISnapToAnchor2>().fXOffset = 150;
			arrBarraEnergia[MultiplayerClient.instance.iPlayer].GetComponent<MJUISnapToAnchor2>().fYOffset = -130;
			arrBarraEnergia[MultiplayerClient.instance.iPlayer].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
		}
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
		{
			// A player count other than 2, 3 or 4 matches no case, so all four bars stay active at
			// their prefab positions.
			switch(Global.numberOfPlayers)
			{
				case 2:
					// Two players: bar 0 sits 30 in from the left edge and bar 1 sits 30 in from
					// the right edge, both 130 below mid-height.
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.MidLeft;
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fXOffset = 30;
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fYOffset = -130;
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
					
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.MidRight;
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().fXOffset = -30;
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().fYOffset = -130;
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
					
					arrBarraEnergia[2].SetActiveRecursively(false);
					arrBarraEnergia[3].SetActiveRecursively(false);
					break;
					
				case 3:
					// Three players: bars 0 and 2 take the left and right edges as in the
					// two-player layout, and bar 1 moves up to the top centre.
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.MidLeft;
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fXOffset = 30;
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fYOffset = -130;
					arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
					
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.TopCenter;
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().fXOffset = -140;
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().fYOffset = -270;
					arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
					
					arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.MidRight;
					arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().fXOffset = -30;
					arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().fYOffset = -130;
					arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
					
					arrBarraEnergia[3].SetActiveRecursively(false);
					// The top bar is turned upside down in two parts. sprBG is re-anchored at its
					// bottom centre and moved to local y -114, and the gauge is mirrored with a y
					// scale of -1 at local y +114. The two offsets are equal in size and opposite
					// in sign.
					arrBarraEnergia[1].transform.FindChild( "sprBG" ).GetComponent< exSprite >().anchor = exPlane.Anchor.BotCenter;
					arrBarraEnergia[1].transform.Find( "sprBG" ).transform.localPosition = new Vector3( 0.0f, -114.0f, -2.0f );

					arrBarraEnergia[1].transform.FindChild( "gauge" ).GetComponent< exSprite >().scale = new Vector2( 1.0f, -1.0f );
					arrBarraEnergia[1].transform.FindChild( "gauge" ).transform.localPosition = new Vector3(0.0f, 114.0f, -1.0f);
					break;			
			case 4:
				// Four players: bars 0 and 1 take the top-right and top-left corners and get the
				// same upside-down sprBG and gauge changes as the three-player top bar. Bars 2 and
				// 3 take the bottom-left and bottom-right corners with a +200 y offset, and every
				// bar is halved in x and y.
				arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.TopRight;
				arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fXOffset = -30;
				arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().fYOffset = -200;
				arrBarraEnergia[0].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
				arrBarraEnergia[0].transform.FindChild( "sprBG" ).GetComponent< exSprite >().anchor = exPlane.Anchor.BotCenter;
				arrBarraEnergia[0].transform.FindChild( "sprBG" ).transform.localPosition = new Vector3( 0.0f, -114.0f, -2.0f );

				arrBarraEnergia[0].transform.FindChild( "gauge" ).GetComponent< exSprite >().scale = new Vector2( 1.0f, -1.0f );
				arrBarraEnergia[0].transform.FindChild( "gauge" ).transform.localPosition = new Vector3(0.0f, 114.0f, -1.0f);
				arrBarraEnergia[0].transform.localScale = new Vector3(.5f, .5f, 1);
				
				arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.TopLeft;
				arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().fXOffset = 30;
				arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().fYOffset = -200;
				arrBarraEnergia[1].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
				arrBarraEnergia[1].transform.FindChild( "sprBG" ).GetComponent< exSprite >().anchor = exPlane.Anchor.BotCenter;
				arrBarraEnergia[1].transform.FindChild( "sprBG" ).transform.localPosition = new Vector3( 0.0f, -114.0f, -2.0f );

				arrBarraEnergia[1].transform.FindChild( "gauge" ).GetComponent< exSprite >().scale = new Vector2( 1.0f, -1.0f );
				arrBarraEnergia[1].transform.FindChild( "gauge" ).transform.localPosition = new Vector3(0.0f, 114.0f, -1.0f);
				arrBarraEnergia[1].transform.localScale = new Vector3(.5f, .5f, 1);
				
				arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.BotLeft;
				arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().fXOffset = 30;
				arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().fYOffset = 200;
				arrBarraEnergia[2].GetComponent<MJUISnapToAnchor2>().SnapToScreen();
				arrBarraEnergia[2].transform.localScale = new Vector3(.5f, .5f, 1);
				
				arrBarraEnergia[3].GetComponent<MJUISnapToAnchor2>().anchor = exPlane.Anchor.BotRight;
				arrBarraEnergia[3].GetComponent<MJUISnapToAnchor2>().fXOffset = -30;
				arrBarraEnergia[3].GetComponent<MJUISnapToAnchor2>().fYOffset = 200;
				arrBarraEnergia[3].GetComponent<MJUISnapToAnchor2>().SnapToScreen();	
				arrBarraEnergia[3].transform.localScale = new Vector3(.5f, .5f, 1);
				break;
			}
		}
    }

	public void SetAlturaEnergia(float pHeight, int pID)
	{
		// Only the "sprBG" sprite is resized; the "gauge" child is left untouched. pID must be 0
		// to 3.
		exSprite lSprBar = arrBarraEnergia[pID].transform.FindChild("sprBG").GetComponent<exSprite>();
		lSprBar.height			=	pHeight;
	}
}
