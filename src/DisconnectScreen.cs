/*
 * Tells that a player left an online match. It starts hidden; MultiplayerController shows it, and
 * it hides itself after fTempo seconds while the match goes on.
 */
using UnityEngine;

public class DisconnectScreen : MenuPieceController {

	public float fTempo = 3f;

	protected override void Awake() {
		base.Awake();
		Hide();
	}

	public override void Show() {
		base.Show();
		gameObject.SetActiveRecursively(true);
		Invoke("Hide", fTempo);
	}

	public override void Hide() {
		base.Hide();
		gameObject.SetActiveRecursively(false);
	}
}
