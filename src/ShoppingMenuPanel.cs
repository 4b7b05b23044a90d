/*
 * Shows the store menu bar for the current login state. With no userID it offers login and sign-up
 * and hides the coin display. Otherwise it shows billingBalance with the account and buy-coins
 * buttons. TransitionIn activates the panel and its background, then calls UpdateInfos to pick the
 * button set. Each release handler asks estralaCenterPanel to switch to another panel state, and
 * most of them also log an event named after the current game.
 */
using UnityEngine;

public class ShoppingMenuPanel : MJDisplayState {

    //gui componentes
    public UILabel fntCoins;
    public UIImageButton btnCoins;
    public UIImageButton btnAccount;
    public UIImageButton btnSignUp;
    public UIImageButton btnLogin;

    //referencia
    public GameObject goMoney;
    public GameObject goBG;

    public EvleVioPanel estralaCenterPanel;

    //dados	
    public void UpdateInfos() {
        // A null userID is the only logged-out test. The two branches set the same four buttons
        // and goMoney to opposite states, so any new button must be set in both branches.
        if (EvleVio.GlobalData.userID == null) {
            
            btnLogin.gameObject.SetActiveRecursively(true);
            btnCoins.gameObject.SetActiveRecursively(false);
            btnAccount.gameObject.SetActiveRecursively(false);
            btnSignUp.gameObject.SetActiveRecursively(true);
			goMoney.SetActiveRecursively(false);

        } else {

			Debug.Log("Current coins: " + EvleVio.GlobalData.billingBalance.ToString());
			
			fntCoins.text = EvleVio.GlobalData.billingBalance.ToString();
			btnLogin.gameObject.SetActiveRecursively(false);			
			btnAccount.gameObject.SetActiveRecursively(true);
			btnCoins.gameObject.SetActiveRecursively(true);			
			btnSignUp.gameObject.SetActiveRecursively(false);
			goMoney.SetActiveRecursively(true);

			
        }
        
    }
    
    public override void TransitionIn() {
        gameObject.active = true;
		
        goBG.SetActiveRecursively(true);
		
		// These defaults are overwritten right after by UpdateInfos, which decides the final
		// visibility.
		btnCoins.gameObject.SetActiveRecursively(false);		
		btnAccount.gameObject.SetActiveRecursively(true);
			
        UpdateInfos();

    }
    
    void HandleBtnAccounthandleOnRelease(GameObject target) {
        Debug.Log("HandleBtnAccounthandleOnRelease");
        estralaCenterPanel.GoToState(estralaCenterPanel.editAccountPanel);

		// Event names join the game name and a section, so a game named X logs X/Conta.
		EvleVioManager.LogEvent(EvleVio.GlobalData.currentGameName + "/Conta");
    }
    
    void HandleBtnCoinshandleOnRelease(GameObject target) {
      estralaCenterPanel.GoToState(estralaCenterPanel.buyCoinsPanel);
	   EvleVioManager.LogEvent(EvleVio.GlobalData.currentGameName + "/Torrabexs");
    }

    void HandleBtnLoginhandleOnRelease(GameObject target) {
        Debug.Log("HandleBtnLoginhandleOnRelease");
			
        estralaCenterPanel.GoToState(estralaCenterPanel.welcomePanel);
        
		EvleVioManager.LogEvent(EvleVio.GlobalData.currentGameName + "/Login");

    }
    void HandleBtnSignUpHandleOnRelease(GameObject target) {
       Debug.Log("HandleBtnSignUpHandleOnRelease");
        estralaCenterPanel.registerPanel.gameObject.active = true;
        estralaCenterPanel.GoToState(estralaCenterPanel.registerPanel);
    }

}
