/*
 * Repositions the feedback pop-ups at start for local multiplayer, based on
 * Global.numberOfPlayers; other modes and counts keep the prefab placement. Pop-ups at the top of
 * the screen get isInvert, which makes FeedbackController slide them the other way.
 */
using UnityEngine;

public class FeedbackContainer : MonoBehaviour {

	public FeedbackController[] arrFeedback = new FeedbackController[4];
	
	void Start () {	
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
		{
			switch(Global.numberOfPlayers)
			{
				case 2:
					arrFeedback[0].transform.position = new Vector3(-283, -510, 0);
					arrFeedback[1].transform.position = new Vector3(283, -510, 0);
					break;
				
				case 3:
					// Three players: pop-ups 0 and 2 sit low at x -350 and x 350, and pop-up 1
					// sits at the top centre, where a scale of (-0.7, -0.7) shrinks it and turns
					// it half a turn.
					arrFeedback[0].transform.position = new Vector3(-350, -510, -100);
					arrFeedback[0].transform.localScale = new Vector3(.7f, .7f, 1);
					arrFeedback[1].isInvert = true;
					arrFeedback[1].transform.position = new Vector3(0, 510, -100);
					arrFeedback[1].transform.localScale = new Vector3(-.7f, -.7f, 1);
					arrFeedback[2].transform.position = new Vector3(350, -510, -100);
					arrFeedback[2].transform.localScale = new Vector3(.7f, .7f, 1);
					break;
				
				case 4:
					// The four-player order matches the energy bar corners: 0 top-right, 1
					// top-left, 2 bottom-left, 3 bottom-right.
					arrFeedback[0].isInvert = true;
					arrFeedback[0].transform.position = new Vector3(283, 510, 0);
					arrFeedback[0].transform.localScale = new Vector3(-.7f, -.7f, 1);
					arrFeedback[1].isInvert = true;
					arrFeedback[1].transform.position = new Vector3(-283, 510, 0);
					arrFeedback[1].transform.localScale = new Vector3(-.7f, -.7f, 1);
					arrFeedback[2].transform.position = new Vector3(-283, -510, 0);
					arrFeedback[2].transform.localScale = new Vector3(.7f, .7f, 1);
					arrFeedback[3].transform.position = new Vector3(283, -510, 0);
					arrFeedback[3].transform.localScale = new Vector3(.7f, .7f, 1);
					break;
			}
		}
	}
}
