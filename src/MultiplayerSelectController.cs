/*
 * Online/offline choice panel. Online requires a logged-in user. Without one, it switches the side
 * panel to its shopping state and shows a notice, and confirming the notice returns home. With a
 * user, it sets the online fast game type and a four-player limit, then shows the lobby. Offline
 * opens the game-mode panel.
 */
using UnityEngine;

public class MultiplayerSelectController : MenuPieceController
{
	public MJUIButton btnOnline;
	public MJUIButton btnOffline;
	public MJUIButton btnVoltar;
	public EvleVioPanel evleVio;
	
	void OnEnable() {
		btnVoltar.OnRelease += HandleBtnVoltarOnRelease;
		btnOffline.OnRelease += HandleBtnOfflineOnRelease;
		btnOnline.OnRelease += HandleBtnOnlineOnRelease;
	}
	
	void OnDisable() {
		btnVoltar.OnRelease 	-= HandleBtnVoltarOnRelease;
		btnOffline.OnRelease	-= HandleBtnOfflineOnRelease;
		btnOnline.OnRelease		-= HandleBtnOnlineOnRelease;
		InformativePanel.OnConfirm -= HandleConfirm;
	}
	
	void HandleBtnOnlineOnRelease(MJUIButton target) {
		
		if(EvleVio.GlobalData.userID == null) {
			evleVio.GoToState(evleVio.shoppingPanel);
			// Subscribed only while the notice is pending. HandleConfirm removes itself, and
			// OnDisable removes it too.
			InformativePanel.OnConfirm += HandleConfirm;
			InformativePanel.instance.Open("Atenção!", "Você precisa estar logado na plataforma \"EvleVio\" e " +
			                                                         "ter conexão com a internet para poder jogar online.", false);
			return;
		}
		
        Global.gameType = GameController.GameType.RAPIDO_MULTI_ON;
		LobbyClient.iMaxPlayersPerGame = 4;
		LobbyController.instance.Show();
		// Lobby start and close events are routed through MainMenuController's callbacks from here
		// on.
		mainmenuController.EnableMultiplayerFuncions();
		mainmenuController.HideAll();
		
		EvleVioManager.LogEvent("Modo de Jogo/Online");
	}
	
	void HandleConfirm() {
		InformativePanel.OnConfirm -= HandleConfirm;
		// Passing null is harmless because the back handler never reads its argument.
		HandleBtnVoltarOnRelease(null);
	}
	
	void HandleBtnOfflineOnRelease(MJUIButton target) {
        mainmenuController.HideAll();
		
        mainmenuController.modoDeJogoController.Show();
		
		EvleVioManager.LogEvent("Modo de Jogo/Offline");
	}
	
    public void HandleBtnVoltarOnRelease(MJUIButton target) {
		EvleVioManager.LogEvent("Modo de Jogo/Voltar");
        mainmenuController.HideAll();
        mainmenuController.homeController.Show();
		mainmenuController.homeController.evleVioPanel.Open();
    }
	
	public override void Show() {
		base.Show();
		
		mainmenuController.goOpcoesBG.active = true;
	}
}
