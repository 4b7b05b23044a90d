/*
 * Account-editing screen. On enable it fills the name, email and nickname inputs from GlobalData.
 * Save validates the edits, and logout is a separate request; each one sends a call to
 * EvleVioManager and waits for its static events. Listeners are added just before each request and
 * removed on success, on error, on disable and on destroy. The logout path swaps the generic error
 * handler for HandleLogoutError, so a failed logout still clears the local session. Every
 * completed request returns to the shopping panel through evleVioPanel.
 */
using System;
using System.Text.RegularExpressions;
using EvleVio;
using UnityEngine;

public class EditAccountPanel : MJDisplayState
{
	/// <summary>
	/// Input text is compared against these strings in HandleBtnSalvarhandleOnRelease, and an input
	/// equal to its matching string counts as not filled in.
	/// </summary>
	public string strCampoEmail;
	public string strCampoSenha;
	public string strCampoConfSenha;
	public string strCampoNome;
	public string strNickName;
	
	public UIInput fntCampoSenha;
	public UIInput fntCampoEmail;
	public UIInput fntCampoConfSenha;
	public UIInput fntCampoNome;
	
	public UIInput fntNickName;
	public UIInput fntLoginSenha;
	public UIInput fntLoginEmail;
	
	public UIImageButton btnLogout;
	public UIImageButton btnVoltarCadastro;
	public UIImageButton btnSalvar;
	
	public UICheckbox btnNewsletter;
	
	public EvleVioPanel evleVioPanel;
	public GameObject uiElements;
	
	/// <summary>
	/// Password sent with the last UserEdit request. It is copied to GlobalData.userCurrentPass
	/// only when OnUserEdit reports success, so a failed edit leaves the stored password as it was.
	/// </summary>
	protected string strEditingPass;

	private void OnEnable()
	{
		fntCampoNome.text = EvleVio.GlobalData.userName;
		fntCampoEmail.text = EvleVio.GlobalData.userEmail;
		fntNickName.text = EvleVio.GlobalData.userNickName;
	}

	private void OnDisable()
	{
		RemoveListeners();
	}
	
	private void OnDestroy()
	{
		RemoveListeners();
	}
	
	public void SetupListeners()
	{
		EvleVioManager.OnUserEdit += HandleUserEdit;
		EvleVioManager.OnUserLogout += HandlerUserLogout;
		EvleVioManager.OnError += HandleEvleVioManagerOnError;
	}
	
	private void HandleEvleVioManagerOnError (int arg1, string arg2)
	{
		RemoveListeners();
		LockPanel.instance.Close();
		InformativePanel.instance.Open("Ops, algo não saiu como esperado!",arg2,false);
	}
	
	public void RemoveListeners()
	{
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
	
		EvleVioManager.OnUserEdit -= HandleUserEdit;
		EvleVioManager.OnUserLogout -= HandlerUserLogout;
		// This also drops HandleLogoutError, which only the logout path adds, so one call clears
		// every handler this panel subscribes.
		EvleVioManager.OnError -= HandleLogoutError;
	}

	public override void TransitionIn()
	{
		base.TransitionIn();
		gameObject.SetActiveRecursively(true);
	}
	
	public override void TransitionOut()
	{
		base.TransitionOut();
		gameObject.SetActiveRecursively(false);
	}
	
	private void HandleUserEdit()
	{
		LockPanel.instance.Close();
		InformativePanel.instance.Open("Dados salvos", "Seus dados foram atualizados com sucesso.", false);
		GlobalData.userCurrentPass = strEditingPass;
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
	}
	
	private void HandlerUserLogout()
	{
		RemoveListeners();
		
		fntLoginEmail.text = null;
		fntLoginSenha.text = null;
		
		GlobalData.UserLogout();
		
		LockPanel.instance.Close();
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
	}
	
	private void HandleBtnLogouthandleOnRelease(GameObject target)
	{
		SetupListeners();
		// SetupListeners adds the generic error handler, and it is swapped here for
		// HandleLogoutError so that a failed logout still ends the local session.
		EvleVioManager.OnError -= HandleEvleVioManagerOnError;
		EvleVioManager.OnError += HandleLogoutError;
		LockPanel.instance.Open("Desconectando...");
		EvleVioManager.UserLogout();
		EvleVioManager.LogEvent("Editar Conta/Logout");
	}
	
	private void HandleLogoutError (int arg1, string arg2)
	{
		RemoveListeners();
		// Unlike the other paths, this re-subscribes the generic error handler after
		// RemoveListeners, and it stays subscribed until the next RemoveListeners call.
		EvleVioManager.OnError += HandleEvleVioManagerOnError;
		LockPanel.instance.Close();
		
		// Error code -31 skips the dialog, but the local logout and the return to the shopping
		// panel below still happen for every error code.
		if(arg1 != -31)
			InformativePanel.instance.Open("Atenção",arg2,false);
		fntLoginEmail.text = null;
		fntLoginSenha.text = null;

		GlobalData.UserLogout();
		
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
	}
	
	private void HandleBtnVoltarCadastrohandleOnRelease (GameObject target)
	{
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
	}
	
	private void HandleBtnSalvarhandleOnRelease (GameObject target)
	{
		// Checks run in order, and the first failure shows its message and stops, so nothing is
		// sent. Example: the name "Ana" trims to 3 characters, which is below 5, so only the name
		// message appears.
		if(fntCampoNome.text == strCampoNome || fntCampoNome.text.Trim().Length < 5)
		{
			InformativePanel.instance.Open("Preencha seu nome", "Seu nome deve conter no mínimo 5 caracteres.", false);
		}		
		else if(fntNickName.text == strNickName || fntNickName.text.Trim().Length < 5)
		{
			InformativePanel.instance.Open("Preencha seu nickname", "Informe um nickname com no mínimo 5 caracteres.", false);
		}
		else if(Regex.Replace( fntNickName.text, @"[^\w\._]", string.Empty ) != fntNickName.text)
		{
			// The regex deletes every character that is not a word character, dot or underscore.
			// If that changes the text, the nickname contained such a character: "joe-99x" loses
			// the '-' and fails.
			InformativePanel.instance.Open("Preencha seu nickname", "Seu nickname não deve conter caracteres especiais.", false);
		}
		else if(fntCampoEmail.text == strCampoEmail || fntCampoEmail.text.Trim().Length < 5)
		{
			InformativePanel.instance.Open("Preencha seu e-mail", "Informe um e-mail com no mínimo 5 caracteres.", false);			
		}
		else if(fntCampoConfSenha.text != strCampoConfSenha && fntCampoConfSenha.text.Trim().Length > 0)
		{
			// A non-empty fntCampoConfSenha sends that value together with fntCampoSenha.
			// fntCampoSenha must be filled in and at least 5 characters long after trimming.
			if(fntCampoSenha.text == strCampoSenha || fntCampoSenha.text.Trim().Length < 5)
				InformativePanel.instance.Open("Preencha sua senha atual", "Informe sua senha atual, ela deve conter no mínimo 5 caracteres.", false);		
			else
			{
				LockPanel.instance.Open("Salvando dados");
				
				SetupListeners();
				EvleVioManager.UserEdit(fntCampoNome.text,fntNickName.text.ToLower(), fntCampoEmail.text.ToLower(), btnNewsletter.isChecked, fntCampoConfSenha.text, fntCampoSenha.text);
				
				strEditingPass = fntCampoConfSenha.text;
			}
		}
		else if(GlobalData.userCurrentPass != null)
		{
			LockPanel.instance.Open("Salvando dados");
				
			SetupListeners();
			// With no new value in the confirmation field and a stored session password, the
			// stored value fills both password arguments, so it does not need to be typed again.
			EvleVioManager.UserEdit(fntCampoNome.text,fntNickName.text.ToLower(), fntCampoEmail.text.ToLower(), btnNewsletter.isChecked, GlobalData.userCurrentPass, GlobalData.userCurrentPass);
			
			strEditingPass = GlobalData.userCurrentPass;
		}
		else if(fntCampoSenha.text == strCampoSenha || fntCampoSenha.text.Trim().Length < 5)
		{
			// Reached only when GlobalData holds no password, so the typed password is required
			// before saving.
			InformativePanel.instance.Open("Preencha sua senha atual", "Informe sua senha atual, ela deve conter no mínimo 5 caracteres.", false);		
		}
		else
		{
			LockPanel.instance.Open("Salvando dados");
			
			SetupListeners();
			EvleVioManager.UserEdit(fntCampoNome.text,fntNickName.text.ToLower(), fntCampoEmail.text.ToLower(), btnNewsletter.isChecked, fntCampoSenha.text, fntCampoSenha.text);
			
			strEditingPass = fntCampoSenha.text;
		}
	}
}
