/*
 * Opens the shop by activating the panel and its UI items and letting each assigned game icon
 * refresh its buttons. It then runs the menu panel's TransitionIn to refresh the balance and login
 * buttons. TransitionOut deactivates the whole panel.
 */
using UnityEngine;

public class ShoppingPanel : MJDisplayState {

	public GameIconBox iconBancoImobiliario;
	public GameIconBox iconPulaMacaco;
	public GameIconBox iconCilada;
	public GameIconBox iconAutorama;

    public GameObject goUIItems;

    public ShoppingMenuPanel menuPanel;

    public override void TransitionIn() {

        gameObject.SetActiveRecursively(true);
        
        goUIItems.SetActiveRecursively(true);
        
		// Icons left unassigned are skipped, so a scene may list fewer games.
		if (iconBancoImobiliario != null) {
			iconBancoImobiliario.CheckButtons();
		}
				
		if (iconPulaMacaco != null) {
			iconPulaMacaco.CheckButtons();
		}


		if (iconCilada != null) {
			iconCilada.CheckButtons();
		}
		
		if (iconAutorama != null) {
			iconAutorama.CheckButtons();
		}
		
        menuPanel.TransitionIn();
    }

    public override void TransitionOut() {
        base.TransitionOut();

        gameObject.SetActiveRecursively(false);
    }
}
