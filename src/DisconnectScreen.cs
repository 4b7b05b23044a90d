/*
 * Tells that a player left an online match. It starts hidden, like the waiting screen;
 * MultiplayerController shows it, and it hides itself after fTempo seconds while the match goes on.
 */
using UnityEngine;

public class DisconnectScreen : WaitingScreen {

	public float fTempo = 3f;

	public override void Show() {
		base.Show();
		Invoke("Hide", fTempo);
	}
}
