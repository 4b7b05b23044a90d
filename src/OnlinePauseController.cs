/*
 * A pause panel whose only button returns to the menu scene. Show raises the background, sets
 * bPause and logs one pause event, choosing the not-logged-in path whenever userID is null. Hide
 * lowers the background but does not clear bPause.
 */
using UnityEngine;

public class OnlinePauseController : MenuPieceController 
{
	public MJUIButton2 btnMenu;

	public GameObject goBG;
	
	void Start()
	{
		btnMenu.OnRelease += HandleBtnMenuOnRelease;
	}
	
	void HandleBtnMenuOnRelease(MJUIButton target)
	{
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON
			|| Global.gameType == GameController.GameType.CLASSICO_MULTI_ON)
		{
			// Disconnect and DisableMultiplayer run while both instances still exist, and only
			// then are their objects destroyed and the menu scene requested.
			MultiplayerClient.instance.Disconnect();
			MultiplayerController.instance.DisableMultiplayer();
			Destroy(MultiplayerClient.instance.gameObject);
			Destroy(MultiplayerController.instance.gameObject);
		}

		ScenesController.instance.LoadScene(ScenesController.Scenes.SceneMenu);	
	}
	
	public override void Hide()
	{
		base.Hide();
		goBG.SetActiveRecursively(false);
	}
	
	public override void Show()
	{
		base.Show();
		goBG.SetActiveRecursively(true);
		GameController.instance.bPause = true;			

		if(EvleVio.GlobalData.userID == null)	EvleVioManager.LogEvent("Pula Macaco/Usuário não logado/Jogar/Pause", true);
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
			EvleVioManager.LogEvent("Macaco rápido/Grupo/Número de Jogadores/Jogar/Pause",true);
		else if(Global.gameType == GameController.GameType.RAPIDO_SINGLE)
			EvleVioManager.LogEvent("Macaco rápido/Individual/Número de Jogadores/Jogar/Pause", true);
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			EvleVioManager.LogEvent("Multijogador/Online/Jogar/Pause", true);
	}
}
