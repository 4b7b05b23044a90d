/*
 * Rules menu piece that shows or hides its whole object tree and sends the back button either to
 * the main menu home screen or to the in-game pause screen.
 */
using UnityEngine;

public class RegrasController : MenuPieceController {
	public MJUIButton btnVoltar;
	
	private SlideController _slideController;
	private PageCounterController _pageCounterController;
	
	void Start() {
		btnVoltar.OnRelease += HandleBtnVoltarOnRelease;
	}
	
	public override void Show() {
		base.Show();
		
		if ( mainmenuController != null ) {
			mainmenuController.goOpcoesBG.active = true;
		}
		
		gameObject.SetActiveRecursively(true);
	}
	
	public override void Hide() {
		base.Hide();
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void HandleBtnVoltarOnRelease(MJUIButton target) {
		// Without a main menu controller, back goes through the in-game interface singleton to its
		// pause screen.
		if ( mainmenuController != null ) {
			mainmenuController.HideAll();
			mainmenuController.homeController.Show();
			mainmenuController.homeController.evleVioPanel.Open();
		} else {
			InGameInterfaceController.instance.HideAll();
			InGameInterfaceController.instance.pauseController.Show();
		}
		
	}
}
