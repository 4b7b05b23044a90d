/*
 * Player-count panel. Play stores the count taken from the radio group, marks a game as loading,
 * and loads the gameplay scene. It then logs an analytics event that carries the count. Back logs
 * its own event and returns to the game-mode panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumeroDeJogadoresController : MenuPieceController {
    public MJUIButton btnVoltar;
    public MJUIButton btnJogar;
    public MJUIRadioGroup btnTotalPlayers;
    public exSpriteFont jogadoresFont;
	
    // Use this for initialization
    void Start () {
        // Bound once in Start, never removed.
        btnVoltar.OnRelease += HandleBtnVoltarOnRelease;
        btnJogar.OnRelease += HandleBtnJogarOnRelease;
    }
	
    public override void Show() {
        base.Show();
        mainmenuController.goOpcoesBG.active = true;
		
        if (Global.gameType == GameController.GameType.RAPIDO_SINGLE) {
            jogadoresFont.scale = new Vector2(1, 1);
            jogadoresFont.text = "adversários";
        } else {
            jogadoresFont.scale = new Vector2(1, 1);
            jogadoresFont.text = "adversários";
        }
    }
	
    void HandleBtnTotalPlayersOnRelease(MJUIButton target) {
    }
	
    void HandleBtnJogarOnRelease(MJUIButton target) {
        // The index is offset by two. For example, index 0 gives 2 players and index 2 gives 4.
        Global.numberOfPlayers = btnTotalPlayers.selectedIndex + 2;
        Global.bLoadingGame    = true;
        ScenesController.instance.LoadScene(ScenesController.Scenes.SceneGameplay);

        EvleVioManager.EndTimdEvent("Evlevio/Entrar");
        
        // RAPIDO_MULTI_OFF uses the Individual event name, and every other game type uses the
        // Grupo name.
        if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF) {
            string gaName = "Macaco rápido/Individual/Número de Jogadores/Jogar";
            Dictionary<string, string> details = new Dictionary<string, string>();
            details.Add("jogadores", Global.numberOfPlayers.ToString());
            EvleVioManager.LogEvent(gaName, details, true);

        }else{

            string gaName = "Macaco rápido/Grupo/Número de Jogadores/Jogar";
            Dictionary<string, string> details = new Dictionary<string, string>();
            details.Add("jogadores", Global.numberOfPlayers.ToString());
            EvleVioManager.LogEvent(gaName, details, true);
        }
        
    }

    public void HandleBtnVoltarOnRelease(MJUIButton target) {
        // Uses the same game-type split as the play event.
        if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF) {
            EvleVioManager.LogEvent("Macaco rápido/Individual/Número de Jogadores/Voltar");
        }else{
            EvleVioManager.LogEvent("Macaco rápido/Grupo/Número de Jogadores/Voltar");
        }
		
        mainmenuController.HideAll();
        mainmenuController.modoDeJogoController.Show();
    }
}
