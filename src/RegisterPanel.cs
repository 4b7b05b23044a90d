using UnityEngine;
using System.Text.RegularExpressions;

public class RegisterPanel : MJDisplayStateContainer 
{
	// Campos salvos
	public string strCampoEmail;
	public string strCampoSenha;
	public string strCampoConfSenha;
	public string strCampoNome;
	public string strNickName;

	// Campos de texto
	public UIInput fntCampoSenha;
	public UIInput fntCampoEmail;
	public UIInput fntCampoConfSenha;
	public UIInput fntCampoNome;
	public UIInput fntNickName;
	
	// Botoes
	public UIImageButton btnAceito;
	public UIImageButton btnVoltarRegulamento;
	public UIImageButton btnVoltarCadastro;
	public UIImageButton btnCriar;

	// Radio
	public UICheckbox btnNewsletter;

	// Janelas
	public GameObject goCadastro;

	public GameObject goRegulamento;

	public GameObject goBG;

	public EvleVioPanel evleVioPanel;
	
#region MJDisplayStateContainer overrides

	/// <summary>
	/// Turns on the whole background hierarchy, then shows startState.
	/// </summary>
	public override void TransitionIn() {
		goBG.SetActiveRecursively(true);
		GoToState(startState);
	}
#endregion

	/// <summary>
	/// Puts the preset strings into the inputs each time the panel is enabled, so earlier typing is
	/// replaced and every field starts out counting as unfilled.
	/// </summary>
	void OnEnable() {
		fntCampoConfSenha.text = strCampoConfSenha;
		fntCampoEmail.text = strCampoEmail;
		fntNickName.text = strNickName;
		fntCampoSenha.text = strCampoSenha;
		fntCampoNome.text = strCampoNome;
	}
	
	/// <summary>
	/// Unsubscribing here stops a hidden panel from reacting to later register results or errors.
	/// </summary>
	void OnDisable() {
		RemoveListeners();
	}
	
	/// <summary>
	/// Only called just before a registration request, so the panel hears manager events only while
	/// a request of its own may be pending.
	/// </summary>
	public void SetupListeners() {
		EvleVioManager.OnUserRegister += HandleUserRegister;
		EvleVioManager.OnError += HandleEvleVioManagerOnError;
	}
	
	public void RemoveListeners() {
		EvleVioManager.OnUserRegister -= HandleUserRegister;
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
	}

	/// <summary>
	/// Back from the terms screen leaves this panel for the parent panel's welcome state.
	/// </summary>
	void HandleBtnVoltarRegulamentohandleOnRelease (GameObject target)
	{
		evleVioPanel.GoToState(evleVioPanel.welcomePanel);
		EvleVioManager.LogEvent("Criar conta/Voltar");
	}

	/// <summary>
	/// Back from the form returns to the terms screen.
	/// </summary>
	void HandleBtnVoltarCadastrohandleOnRelease (GameObject target)
	{
		GoToState(goRegulamento);
		EvleVioManager.LogEvent("Criar conta/Aceito/Voltar");
	}

	void HandleBtnAceitohandleOnRelease (GameObject target)
	{
		GoToState(goCadastro);
		EvleVioManager.LogEvent("Criar conta/Aceito");
	}

	/// <summary>
	/// Checks run in a fixed order and stop at the first failure with one message. Name, e-mail,
	/// nickname and password must each differ from their preset string and be at least 5 characters
	/// after Trim, so "  abcd " fails because it trims to 4 characters. The values sent are not
	/// trimmed.
	/// </summary>
	void HandleBtnCriarhandleOnRelease (GameObject target)
	{
		Debug.Log("HandleBtnCriarhandleOnRelease: Editando dados - " + fntCampoNome.text + ", " + strCampoNome);
		EvleVioManager.LogEvent("Criar conta/Aceito/Aceito");
		// Checa nome
		if (fntCampoNome.text == strCampoNome || fntCampoNome.text.Trim().Length < 5) {
			InformativePanel.instance.Open("Preencha seu nome", "Seu nome deve conter no mínimo 5 caracteres.", false);
			return;
		}
	
		// Checa email
		if (fntCampoEmail.text == strCampoEmail || fntCampoEmail.text.Trim().Length < 5) {
			InformativePanel.instance.Open("Preencha seu e-mail", "Informe um e-mail com no mínimo 5 caracteres.", false);
			return;
		}
		
		// Checa nickname
		if ( fntNickName.text == strNickName || fntNickName.text.Trim().Length < 5 ) {
			InformativePanel.instance.Open("Preencha seu nickname", "Informe um nickname com no mínimo 5 caracteres.", false);
			return;
		}
		// Deleting every character that is not a word character, '.' or '_' must leave the text
		// unchanged, so "ana-bel" fails because it becomes "anabel". In .NET, \w also matches
		// accented letters such as "ã".
		if (Regex.Replace(fntNickName.text, @"[^\w\._]", string.Empty) != fntNickName.text) {
			InformativePanel.instance.Open("Preencha seu nickname", "Seu nickname não deve conter caracteres especiais.", false);
			return;
		}
		
		// Checa senha
		if (fntCampoSenha.text == strCampoSenha || fntCampoSenha.text.Trim().Length < 5) {
			InformativePanel.instance.Open("Preencha sua senha", "Informe uma senha com no mínimo 5 caracteres.", false);
			return;
		}
	
		// Compara senhas
		if (fntCampoSenha.text == strCampoSenha || fntCampoSenha.text != fntCampoConfSenha.text) {
			InformativePanel.instance.Open("Senhas diferentes", "As senhas digitadas devem estar iguais.", false);
			return;
		}	
		
		EvleVio.GlobalData.userCurrentPass = fntCampoSenha.text;
		LockPanel.instance.Open("Registrando...");
		// Subscribing before UserRegister means a result raised during that call is not missed.
		RemoveListeners();
		SetupListeners();
		EvleVio.GlobalData.userEmail = fntCampoEmail.text;
		// Nickname and e-mail are sent in lower case. Name and password are sent as typed.
		EvleVioManager.UserRegister(fntCampoNome.text, fntNickName.text.ToLower(), fntCampoEmail.text.ToLower(), fntCampoSenha.text, btnNewsletter.isChecked);
	}

	void HandleUserRegister() {
		Debug.Log("HandleUserRegister");
		LockPanel.instance.Close();
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);	
		InformativePanel.instance.Open("Conta criada com sucesso!", "Memorize seus dados e utilize-os sempre que acessar a Torrabex Center. Agora divirta-se!", false);
	}
	
	void OnPoliticasClick() {
		EvleVioManager.LogEvent("Criar conta/Politicas de privacidade");
		EtceteraAndroid.showWebView("http://store.example/politicas/index.html");
	}

	/// <summary>
	/// Shows the same message whatever code and text arrive, and leaves the listeners subscribed
	/// until the panel is disabled.
	/// </summary>
	void HandleEvleVioManagerOnError (int arg1, string arg2)
	{
		LockPanel.instance.Close();
		InformativePanel.instance.Open("Não foi possível realizar seu cadastro", "Tente novamente em alguns instantes.", true);
		EvleVioManager.LogEvent("Criar conta/Aceito/Aceito/Erro");
	}
}
