/*
 * Runs the home menu panel. It attaches its play, unlock, rules and sound toggle handlers when the
 * shopping panel raises its open event, or at once if the manager is already ready. It detaches
 * them on the close event and in OnDisable. It reflects the stored volumes on the toggles. Once
 * the game is purchased, it hides the unlock button and moves play.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeController : MenuPieceController {
    public MJUIButton btnJogar;
    public MJUIButton btnDesbloquear;
    public MJUIButton btnRegras;
    public MJUIToggleButton togFX;
    public MJUIToggleButton togMusic;
    public EvleVioPanel evleVioPanel;

    // Use this for initialization
    void Start () {
    }

    void OnDisable()
    {
        // Mirrors the OnEnable subscriptions. It also drops the purchase-close handler added by
        // the unlock button, then detaches every button handler.
        EvleVioPanel.OnTorrabexShoppingPanelOpen -= this.EnableAllHandles;
        EvleVioPanel.OnTorrabexShoppingPanelClose -= this.DisableAllHandles;
        BuyGamePanel.OnGameBuyClose -= OnPurchaseClose;
        EvleVioPanel.OnTorrabexShoppingPanelOpen -= this.HandleCenterOpen;
        this.DisableAllHandles();
    }

    void OnEnable()
    {
        EvleVioPanel.OnTorrabexShoppingPanelOpen += this.HandleCenterOpen;
        EvleVioPanel.OnTorrabexShoppingPanelOpen += this.EnableAllHandles;
        EvleVioPanel.OnTorrabexShoppingPanelClose += this.DisableAllHandles;

        // When the manager is already ready, the buttons are bound and the unlock state applied
        // now, without waiting for the panel's open event.
        if (EvleVioManager.isReady) {
            print("Torrabex Ready");
            EnableAllHandles();
            SetUnlockGame();
        }
        // Invoke looks the method up by name, so the string must match SetSound exactly.
        Invoke("SetSound", .1f);
    }

    void HandleCenterOpen()
    {
        this.SetUnlockGame();
        print("Desbloquear");
    }

    void OnPurchaseClose()
    {
        print("OnPurchaseClose");
        print("SetUnlockGame");
        this.SetUnlockGame();
    }

    void EnableAllHandles()
    {
        // Removing the handlers first keeps each one attached only once, even though OnEnable and
        // every open event can call this. Removing a handler that is not attached has no effect.
        DisableAllHandles();
        print("EnableAllHandles");
        btnJogar.OnRelease += HandleBtnJogarOnRelease;
        btnDesbloquear.OnRelease += HandleBtnDesbloquearOnRelease;
        btnRegras.OnRelease += HandleBtnRegrasOnRelease;
        togFX.OnRelease += HandleTogFXOnRelease;
        togMusic.OnRelease += HandleTogMusicOnRelease;	
    }

    void DisableAllHandles()
    {
        print("DisableAllHandles");
        btnJogar.OnRelease -= HandleBtnJogarOnRelease;
        btnDesbloquear.OnRelease -= HandleBtnDesbloquearOnRelease;
        btnRegras.OnRelease -= HandleBtnRegrasOnRelease;
        togFX.OnRelease -= HandleTogFXOnRelease;
        togMusic.OnRelease -= HandleTogMusicOnRelease;	
    }

    public void SetSound() {
        // A volume of exactly zero shows the toggle off. Any other value shows it on.
        if (ApplicationData.instance.fMusicVolume == 0.0f) {
            togMusic.selected = false;
        } else {
            togMusic.selected = true;
        }
			
        if (ApplicationData.instance.fFXVolume == 0.0f) {
            togFX.selected = false;
        } else {
            togFX.selected = true;
        }
			
        MJAudioManager.instance.UpdateAudiosVolumes();
    }
	
    void HandleTogMusicOnRelease(MJUIButton target) {
        // Music switches between 0 and 0.5, while FX switches between 0 and 1. UpdateAudiosVolumes
        // then applies the new value.
        if (ApplicationData.instance.fMusicVolume == 0.0f) {
            ApplicationData.instance.fMusicVolume = 0.5f;
        } else {
            ApplicationData.instance.fMusicVolume = 0.0f;
        }
        MJAudioManager.instance.UpdateAudiosVolumes();
    }
	
    void HandleTogFXOnRelease(MJUIButton target) {
        if (ApplicationData.instance.fFXVolume == 0.0f) {
            ApplicationData.instance.fFXVolume = 1.0f;
        } else {
            ApplicationData.instance.fFXVolume = 0.0f;
        }
        MJAudioManager.instance.UpdateAudiosVolumes();
    }

    void SetUnlockGame()
    {
        // Acts only after a purchase. It hides the unlock button and moves play to x 5.5, keeping
        // its y and z.
        if (!PersistentData.instance.gamePurchased) return;
        btnDesbloquear.gameObject.SetActiveRecursively(false);
        btnJogar.transform.localPosition = new Vector3(5.5f, btnJogar.transform.localPosition.y, btnJogar.transform.localPosition.z);
    }

    public override void Show() {
        base.Show();
    }

    void HandleBtnRegrasOnRelease(MJUIButton target) {
        string gaName = "Pula Macaco/Regras";
        Dictionary<string, string> details = new Dictionary<string, string>();
        details.Add("key", "value");
        
        EvleVioManager.LogEvent(gaName, details, false);
        
        print("regras");
        mainmenuController.HideAll();
        mainmenuController.regrasController.Show();
        evleVioPanel.Close();
    }

    void HandleBtnDesbloquearOnRelease(MJUIButton target) {
        // OnPurchaseClose re-runs SetUnlockGame when the buy panel closes, so a completed purchase
        // hides the unlock button.
        BuyGamePanel.OnGameBuyClose += OnPurchaseClose;
        BuyGamePanel.instance.Open(EvleVio.BillingItem.PULAMACACO);
    }

    void HandleBtnJogarOnRelease(MJUIButton target) {
        EvleVioManager.EndTimdEvent("Evlevio/Entrar");
        
        // A null user ID selects the not-logged-in analytics event name.
        if(EvleVio.GlobalData.userID == null) {
            EvleVioManager.LogEvent("Pula Macaco/UsuarioNaoLogado/Jogar", true);
        } else { 
            EvleVioManager.LogEvent("Pula Macaco/UsuarioLogado/Jogar", true);
        }
        
        evleVioPanel.Close();
        
        mainmenuController.HideAll();
        mainmenuController.multiplayerSelectController.Show();
    }
}
