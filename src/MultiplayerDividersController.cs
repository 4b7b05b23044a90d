/*
 * Shows only the divider matching Global.numberOfPlayers in local multiplayer and hides all three
 * in every other mode; a count outside 2 to 4 leaves all of them hidden.
 */
using UnityEngine;

public class MultiplayerDividersController : MonoBehaviour {

	public GameObject divTwoPlayers;
	public GameObject divThreePlayers;
	public GameObject divFourPlayers;

	public Camera p1Camera;
	public Camera p2Camera;

	// Use this for initialization
	void Start () {
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
		{
			divTwoPlayers.SetActiveRecursively(Global.numberOfPlayers == 2);
			divThreePlayers.SetActiveRecursively(Global.numberOfPlayers == 3);
			divFourPlayers.SetActiveRecursively(Global.numberOfPlayers == 4);
		}
		else
		{
			divTwoPlayers.SetActiveRecursively(false);
			divThreePlayers.SetActiveRecursively(false);
			divFourPlayers.SetActiveRecursively(false);
		}
	}
}
