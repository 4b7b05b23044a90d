/*
 * Runs the login screen: it sends email and password to EvleVioManager, requests password
 * recovery, opens the register panel, and moves to the shopping panel when login succeeds. Results
 * come back through static EvleVioManager events, and the panel subscribes to them while it
 * is enabled. Each action changes which OnError handler is attached, and that handler sets the
 * title of the error dialog. When lastValidVersion exceeds CURRENT_VERSION, login and register show an
 * out-of-date notice instead, and confirming it opens the game's URL.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class WelcomePanel : MJDisplayState {

    //views ref
    public UIInput fntEmail;
    public UIInput fntPass;
    public Transform contents;

    public EvleVioPanel evleVioPanel;

    /// <summary>
    /// Subscriptions follow the enabled state, so a disabled panel receives no login or recovery
    /// results.
    /// </summary>
    void OnEnable() {
        SetupListeners();
    }

    void OnDisable() {
        RemoveListeners();
    }

    void OnDestroy() {
        RemoveListeners();
    }

    protected void SetupListeners() {
        EvleVioManager.OnUserLogin += HandleUserLogin;
        EvleVioManager.OnUserForgotPass += HandleForgotPass;
        EvleVioManager.OnInit += HandleCenterInit;
    }

    /// <summary>
    /// Removing a handler that was never added does nothing for C# events, so all three error
    /// handlers can be detached without checks, including the ones added by the buttons.
    /// </summary>
    protected void RemoveListeners() {
        EvleVioManager.OnUserLogin -= HandleUserLogin;
        EvleVioManager.OnUserForgotPass -= HandleForgotPass;
        EvleVioManager.OnInit -= HandleCenterInit;
        EvleVioManager.OnError -= HandleCenterError;
        EvleVioManager.OnError -= HandleCenterLoginError;
        EvleVioManager.OnError -= HandleCenterPassRecoveryError;
    }


    public override void TransitionIn() {
        base.TransitionIn();

        gameObject.SetActiveRecursively(true);

    }

    public override void TransitionOut() {
        base.TransitionOut();
        gameObject.SetActiveRecursively(false);

    }

    void CloseInput() {
        // Killing running tweens on contents first keeps the new tween from competing with an
        // earlier one. The new tween moves the local Y of contents to -0.5 over half a second.
        HOTween.Kill(contents);

        HOTween.To(
               contents,
               0.5f,
               new TweenParms().Prop(
                   "localPosition",
                   new PlugVector3Y(-0.5f))
           );
    }

    void HandleBtnRegisterhandleOnRelease(GameObject target) {

        if (EvleVio.GlobalData.CURRENT_VERSION < EvleVio.GlobalData.lastValidVersion) {
            InformativePanel.OnConfirm += HandleGameOutOfDateConfirm;
            InformativePanel.instance.Open("Atenção!", "Este aplicativo está desatualizado, você deve atualizá-lo para acessar a sua conta.\nClique em confirmar para baixar a versão mais recente e divirta-se!", true);
        } else {


            Debug.Log("HandleBtnRegisterhandleOnRelease: " + target);
            evleVioPanel.registerPanel.gameObject.active = true;
            evleVioPanel.GoToState(evleVioPanel.registerPanel);
        }
		EvleVioManager.LogEvent("Evlevio/Criar Conta");

    }

    void HandleBtnClosehandleOnRelease(GameObject target) {
        // logando sem dados
        evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
    }

    void HandleBtnEsqueceuSenhahandleOnRelease(GameObject target) {
        if (fntEmail.text == string.Empty || fntEmail.text == null) {
            InformativePanel.instance.Open("Digite seu e-mail", "Por favor, forneça seu e-mail.", true);
            return;
        }

        // The generic handler is swapped for the recovery one so that a failure shows the recovery
        // title. LockPanel stays open until HandleForgotPass or the error handler closes it.
        EvleVioManager.OnError -= HandleCenterError;
        EvleVioManager.OnError -= HandleCenterLoginError;
        EvleVioManager.OnError -= HandleCenterPassRecoveryError;
        EvleVioManager.OnError += HandleCenterPassRecoveryError;
        
        LockPanel.instance.Open("Solicitando...");
        EvleVioManager.UserForgotPass(fntEmail.text);
    }

    void HandleBtnLoginhandleOnRelease(GameObject target = null) {
        Debug.Log("HandleBtnLoginhandleOnRelease");

        if (EvleVio.GlobalData.CURRENT_VERSION < EvleVio.GlobalData.lastValidVersion) {
            InformativePanel.OnConfirm += HandleGameOutOfDateConfirm;
            InformativePanel.instance.Open("Atenção!", "Este aplicativo está desatualizado, você deve atualizá-lo para acessar a sua conta.\nClique em confirmar para baixar a versão mais recente e divirta-se!", true);
        } else {

            //remove in case some were added
            EvleVioManager.OnError -= HandleCenterError;
            // Each press removes one copy of every error handler before adding the login one, so
            // repeated presses do not stack login error dialogs.
            EvleVioManager.OnError -= HandleCenterLoginError;
            EvleVioManager.OnError -= HandleCenterPassRecoveryError;

            EvleVioManager.OnError += HandleCenterLoginError;

            if (fntEmail.text == string.Empty || fntEmail.text == null) {
                InformativePanel.instance.Open("Digite seu e-mail", "Por favor, forneça seu e-mail.", true);
                return;
            }
            LockPanel.instance.Open("Entrando...");
            // The typed email and password are stored in GlobalData as typed; only the request
            // gets the lowercased email.
            EvleVio.GlobalData.userCurrentPass = fntPass.text;
            EvleVio.GlobalData.userEmail = fntEmail.text;
            EvleVioManager.UserLogin(fntEmail.text.ToLower(), fntPass.text);
        }
    }

    void HandleGameOutOfDateConfirm() {
        // The handler unsubscribes itself so that a later, unrelated confirm does not open the URL
        // again.
        InformativePanel.OnConfirm -= HandleGameOutOfDateConfirm;
        Application.OpenURL(EvleVio.GlobalData.currentGame.url);
    }

    void HandleCenterInit() {
        // The generic error handler is attached only once the manager reports init. This handler
        // detaches itself, so it runs once per subscription.
        EvleVioManager.OnInit -= HandleCenterInit;
        EvleVioManager.OnError += HandleCenterError;
    }

    void HandleCenterLoginError(int errorID, string message) {
        Debug.Log("HandleCenterError!" + errorID + ", " + message);
        LockPanel.instance.Close();
        InformativePanel.instance.Open("Não foi possível realizar seu login", message, true);
    }

    void HandleCenterError(int errorID, string message) {
        Debug.Log("HandleCenterError!" + errorID + ", " + message);
        LockPanel.instance.Close();
        InformativePanel.instance.Open("Algo não saiu como planejado", message, true);
    }

    void HandleCenterPassRecoveryError(int errorID, string message) {
        Debug.Log("HandleCenterError!" + errorID + ", " + message);
        LockPanel.instance.Close();
        InformativePanel.instance.Open("Não foi possível recuperar a senha", message, true);
    }

    void HandleUserLogin() {
        // Closes the overlay opened by the login button and returns to the shop.
        LockPanel.instance.Close();
        Debug.Log("User logged!" + EvleVio.GlobalData.userName + ", " + EvleVio.GlobalData.userID);

        evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
    }

    void HandleForgotPass() {
        // Closes the overlay from the recovery request and tells the player to check their email.
        LockPanel.instance.Close();
        InformativePanel.instance.Open("Uma nova senha foi enviada para seu e-mail", "Entre em seu e-mail e utilize a senha recebida para realizar o seu login.", true);
    }



}
