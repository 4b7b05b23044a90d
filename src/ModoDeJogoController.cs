/*
 * Game-mode panel. Each of its four mode buttons writes a game type to Global.gameType and opens
 * the player-count panel. Back returns to the multiplayer select panel.
 */
using UnityEngine;

public class ModoDeJogoController : MenuPieceController {
    public MJUIButton btnVoltar;
    public MJUIButton btnClassicoSingleplayer;
    public MJUIButton btnClassicoMultiplayerOffline;
    public MJUIButton btnRapidoSingleplayer;
    public MJUIButton btnRapidoMultiplayerOffline;
	
    void OnEnable(){
    }

    /// <summary>
    /// Handlers are bound once in Start and never removed, so they stay attached for the object's
    /// lifetime regardless of enable state.
    /// </summary>
    void Start () {
        btnVoltar.OnRelease += HandleBtnVoltarOnRelease;
        btnClassicoSingleplayer.OnRelease += HandleBtnClassicoSingleplayerOnRelease;
        btnClassicoMultiplayerOffline.OnRelease += HandleBtnClassicoMultiplayerOfflineOnRelease;
        btnRapidoSingleplayer.OnRelease += HandleBtnRapidoSingleplayerOnRelease;
        btnRapidoMultiplayerOffline.OnRelease += HandleBtnRapidoMultiplayerOfflineOnRelease;
    }

    void HandleBtnRapidoSingleplayerOnRelease(MJUIButton target) {
        Global.gameType = GameController.GameType.RAPIDO_SINGLE;
        mainmenuController.HideAll();
        mainmenuController.numeroDeJogadoresController.Show();

        // Of the four modes, only fast single-player logs an analytics event.
        EvleVioManager.LogEvent("Macaco rápido/Individual", false);
    }
	
    void HandleBtnClassicoSingleplayerOnRelease(MJUIButton target) {
        Global.gameType = GameController.GameType.CLASSICO_SINGLE;
        mainmenuController.HideAll();
        mainmenuController.numeroDeJogadoresController.Show();
    }
	
    void HandleBtnClassicoMultiplayerOfflineOnRelease(MJUIButton target) {
        Global.gameType = GameController.GameType.CLASSICO_MULTI_OFF;
        mainmenuController.HideAll();
        mainmenuController.numeroDeJogadoresController.Show();
    }
	
    void HandleBtnRapidoMultiplayerOfflineOnRelease(MJUIButton target) {
        Global.gameType = GameController.GameType.RAPIDO_MULTI_OFF;
        mainmenuController.HideAll();
        mainmenuController.numeroDeJogadoresController.Show();
    }
	
    public override void Show() {
        base.Show();
        // HideAll turns this background off, so every Show has to turn it back on after base.Show.
        mainmenuController.goOpcoesBG.active = true;
    }
	
    /// <summary>
    /// Public because MainMenuController calls it for the Escape key, passing btnVoltar.
    /// </summary>
    public void HandleBtnVoltarOnRelease(MJUIButton target) {
        mainmenuController.HideAll();
        mainmenuController.multiplayerSelectController.Show();
    }
}
