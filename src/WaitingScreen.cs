/*
 * Covers an online match until every player has loaded it. It starts hidden; MultiplayerController
 * shows it when the gameplay scene loads and hides it when the last player reports ready.
 */
using UnityEngine;

public class WaitingScreen : MenuPieceController {

	protected override void Awake() {
		base.Awake();
		Hide();
	}

	public override void Show() {
		base.Show();
		gameObject.SetActiveRecursively(true);
	}

	public override void Hide() {
		base.Hide();
		gameObject.SetActiveRecursively(false);
	}
}
