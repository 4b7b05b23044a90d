/*
 * Drives the in-game pause panel. The pause button toggles GameController.instance.bPause, and the
 * continue, rules, menu, music and effects buttons act while paused. SetPauseIcon reads bPause to
 * pick the icon, and the pause and continue handlers call it after changing that flag. Pause
 * events logged with the flag true are closed by EndTimdEvent under the same path when play
 * resumes. Events for a user with a null userID are logged from methods that Invoke runs a moment
 * later.
 */
using UnityEngine;

public class PauseController : MenuPieceController {
	
	public MJUIButton btnPause;
	public GameObject pauseIcon;
	public GameObject resumeIcon;
	
	public MJUIButton btnContinuar;
	public MJUIButton btnRegras;
	public MJUIButton btnMenu;
	
	public MJUIToggleButton btnSFX;
	public MJUIToggleButton btnMusic;
	
	public GameObject goBG;
	
	void Start()
	{
		// All handlers are attached here, so the buttons do nothing before Start runs;
		// SetPauseIcon then matches the icon to the current bPause.
		btnPause.OnRelease += HandleBtnPauseOnRelease;
		btnContinuar.OnRelease += HandleBtnContinuarOnRelease;
		btnRegras.OnRelease += HandleBtnRegrasOnRelease;
		btnMenu.OnRelease += HandleBtnMenuOnRelease;
		btnSFX.OnRelease += HandleBtnSFXOnRelease;
		btnMusic.OnRelease += HandleBtnMusicOnRelease;
		SetPauseIcon();
	}
	
	/// <summary>
	/// Opens the panel from code other than the pause button. Unlike HandleBtnPauseOnRelease, it
	/// logs a per-mode pause event and updates neither the icon nor the sound toggles.
	/// </summary>
	public override void Show()
	{
		goBG.SetActiveRecursively(true);
		GameController.instance.bPause = true;			
		base.Show();
		
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			EvleVioManager.LogEvent("Multijogador/Online/Jogar/Pause", true);
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
			EvleVioManager.LogEvent("Macaco rápido/Grupo/Número de Jogadores/Jogar/Pause",true);
		else if(Global.gameType == GameController.GameType.RAPIDO_SINGLE)
			EvleVioManager.LogEvent("Macaco rápido/Individual/Número de Jogadores/Jogar/Pause", true);
		
		// Workaround para não logar usuário não logado
		Invoke("ShowLogDelay", 0.7f);
	}
	
	private void ShowLogDelay()
	{
		if(EvleVio.GlobalData.userID == null) EvleVioManager.LogEvent("Pula Macaco/Usuário não logado/Jogar/Pause", true);
	}
	
	
	private void HandleBtnMusicOnRelease(MJUIButton target)
	{
		// Music toggles between 0 and 0.5, and effects between 0 and 1; any non-zero value counts
		// as on, so the next press mutes it. UpdateAudiosVolumes applies the change, and Continuar
		// or Menu saves it.
		if(ApplicationData.instance.fMusicVolume == 0)
			ApplicationData.instance.fMusicVolume = .5f;
		else
			ApplicationData.instance.fMusicVolume = 0.0f;
		
		MJAudioManager.instance.UpdateAudiosVolumes();
	}
	
	private void HandleBtnSFXOnRelease(MJUIButton target)
	{	
		if(ApplicationData.instance.fFXVolume == 0)
			ApplicationData.instance.fFXVolume = 1f;
		else
			ApplicationData.instance.fFXVolume = 0f;
			
		MJAudioManager.instance.UpdateAudiosVolumes();
	}
	
	/// <summary>
	/// Online modes disconnect and destroy the multiplayer objects before logging; after that,
	/// settings are saved and the menu scene loads.
	/// </summary>
	public void HandleBtnMenuOnRelease(MJUIButton target)
	{
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON
			|| Global.gameType == GameController.GameType.CLASSICO_MULTI_ON)
		{
			MultiplayerClient.instance.Disconnect();
			MultiplayerController.instance.DisableMultiplayer();
			Destroy(MultiplayerClient.instance.gameObject);
			Destroy(MultiplayerController.instance.gameObject);
		}
		
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			EvleVioManager.LogEvent("Multijogador/Online/Jogar/Pause/Menu");
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
			EvleVioManager.LogEvent("Macaco rápido/Grupo/Número de Jogadores/Jogar/Pause/Menu");
		else if(Global.gameType == GameController.GameType.RAPIDO_SINGLE)
			EvleVioManager.LogEvent("Macaco rápido/Individual/Número de Jogadores/Jogar/Pause/Menu");
		
		// Workaround para não logar usuário não logado
		Invoke("HandleBtnMenuOnReleaseLog", 0.7f);
		
		ApplicationData.instance.Save();
		ScenesController.instance.LoadScene(ScenesController.Scenes.SceneMenu);	
	}
	
	private void HandleBtnMenuOnReleaseLog()
	{
		if(EvleVio.GlobalData.userID == null) EvleVioManager.LogEvent("Pula Macaco/Usuário não logado/Jogar/Pause/Menu");
	}
	
	private void HandleBtnRegrasOnRelease(MJUIButton target)
	{
		// HideAll also hides this pause panel, so the background and bPause are set again to keep
		// the game paused behind the rules.
		InGameInterfaceController.instance.HideAll();
		InGameInterfaceController.instance.regrasController.Show();
		goBG.SetActiveRecursively(true);
		GameController.instance.bPause = true;
		
		if(EvleVio.GlobalData.userID == null) EvleVioManager.LogEvent("Pula Macaco/UsuarioNaologado/Jogar/Pause/Regras");
		else EvleVioManager.LogEvent("Pula Macaco/UsuarioLogado/Jogar/Pause/Regras");
		
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
			EvleVioManager.LogEvent("Macaco rápido/Grupo/Número de Jogadores/Jogar/Pause/Regras");
		else if(Global.gameType == GameController.GameType.RAPIDO_SINGLE)
			EvleVioManager.LogEvent("Macaco rápido/Individual/Número de Jogadores/Jogar/Pause/Regras");
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			EvleVioManager.LogEvent("Multijogador/Online/Jogar/Pause/Regras");
	}
	
	private void HandleBtnContinuarOnRelease(MJUIButton target)
	{		
		if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
		{
			// Each mode ends the timed pause event that Show started under the same path, then
			// logs the continue choice.
			EvleVioManager.EndTimdEvent("Macaco rápido/Grupo/Número de Jogadores/Jogar/Pause");
			EvleVioManager.LogEvent("Macaco rápido/Grupo/Número de Jogadores/Jogar/Pause/Continuar");
		}
		else if(Global.gameType == GameController.GameType.RAPIDO_SINGLE)
		{
			EvleVioManager.EndTimdEvent("Macaco rápido/Individual/Número de Jogadores/Jogar/Pause");
			EvleVioManager.LogEvent("Macaco rápido/Individual/Número de Jogadores/Jogar/Pause/Continuar");
		}
		else if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
		{
			EvleVioManager.EndTimdEvent("Multijogador/Online/Jogar/Pause");
			EvleVioManager.LogEvent("Multijogador/Online/Jogar/Pause/Continuar");
		}
		
		// Workaround para não logar usuário não logado
		Invoke("HandleBtnContinuarLogDelay", 0.3f);
		
		
		// Closes only this panel and unpauses; any volume changes made while paused are saved
		// here.
		Hide();
		goBG.SetActiveRecursively(false);
		GameController.instance.bPause = false;
		SetPauseIcon();
		ApplicationData.instance.Save();
	}
	
	private void HandleBtnContinuarLogDelay()
	{
		if(EvleVio.GlobalData.userID == null)
		{
			EvleVioManager.EndTimdEvent("Pula Macaco/Usuário não logado/Jogar/Pause");
			EvleVioManager.LogEvent("Pula Macaco/Usuário não logado/Jogar/Pause/Continuar");
		}
	}
	
	public void HandleBtnPauseOnRelease(MJUIButton target)
	{
		// bPause is flipped first and the branch follows its new value, so a press while paused
		// resumes play.
		GameController.instance.bPause = !GameController.instance.bPause;
		
		if(GameController.instance.bPause)
		{
			// Calls the base Show directly, which skips this class's Show override and its
			// per-mode logging.
			base.Show();
			
			Debug.Log("HandleBtnPauseOnRelease");
			goBG.SetActiveRecursively(true);
			
			// A selected toggle means that channel is muted: it is selected exactly when its
			// volume is 0 or less.
			if(ApplicationData.instance.fMusicVolume > 0)	btnMusic.selected = false;
			else btnMusic.selected = true;
	
			if(ApplicationData.instance.fFXVolume > 0) btnSFX.selected = false;
			else btnSFX.selected = true;
			
			if(EvleVio.GlobalData.userID == null) EvleVioManager.LogEvent("Pula Macaco/Usuário não logado/Jogar/Pause", true);
			else EvleVioManager.LogEvent("Pula Macaco/UsuarioLogado/Jogar/Pause", true);
		}
		else
		{
			// HideAll closes every panel, including the rules panel if it is open, before the
			// background is removed.
			InGameInterfaceController.instance.HideAll();
			goBG.SetActiveRecursively(false);
			GameController.instance.bPause = false;
			if(EvleVio.GlobalData.userID == null) EvleVioManager.EndTimdEvent("Pula Macaco/Usuário não logado/Jogar/Pause");
			else EvleVioManager.EndTimdEvent("Pula Macaco/UsuarioLogado/Jogar/Pause");
		}
		
		SetPauseIcon();	
	}
	
	private void SetPauseIcon()
	{
		// Exactly one icon is active: pause while the game runs, resume while it is paused.
		pauseIcon.SetActiveRecursively(!GameController.instance.bPause);
		resumeIcon.SetActiveRecursively(GameController.instance.bPause);
	}
}
