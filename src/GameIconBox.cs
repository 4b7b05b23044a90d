/*
 * Store icon for one game. On enable it looks up the Game for billingItem and shows the play
 * button if the item is purchased, or the download button if it is not. The play, download and
 * store handlers open the game's URL and log an event, or show a not-found dialog when no Game was
 * matched.
 */
using EvleVio;
using UnityEngine;

public class GameIconBox : MonoBehaviour
{
	public BillingItem billingItem;
	public UIImageButton btnPlay, btnDownload;
	
	protected Game targetGame 	= null;
	
	private void OnEnable()
	{
		CheckButtons();
	}

	public void CheckButtons()
	{
		if(this.gameObject != null)
			this.gameObject.active = true;
		
		// The lookup uses billingItem's string form. A null result is handled later by the button
		// handlers.
		targetGame = Game.getGameByBillingID(billingItem.ToString());
		
		if(Game.IsGamePurchased(billingItem) == true)
		{
			this.btnDownload.gameObject.SetActiveRecursively(false);
			this.btnPlay.gameObject.SetActiveRecursively(true);
		}
		else
		{
			this.btnPlay.gameObject.SetActiveRecursively(false);
			this.btnDownload.gameObject.SetActiveRecursively(true);
		}
	}

	private void HandleBtnPlayhandleOnRelease()
	{
		// The lookup is retried once before falling back to the not-found dialog.
		if(targetGame == null)
		{
			CheckButtons();
		}
		
		Debug.Log("HandleBtnPlayhandleOnRelease1: " + targetGame);
		if(targetGame != null)
			Debug.Log("HandleBtnPlayhandleOnRelease2: " + targetGame.cmd + ", " + targetGame.url);
		
		if(targetGame != null)
		{
			Application.OpenURL(targetGame.url);
			// The event name joins the current game name and the target game's name with a slash.
			EvleVioManager.LogEvent(GlobalData.currentGameName + "/" + targetGame.name);
		}
		else
			InformativePanel.instance.Open("Não foi possível acessar este jogo.", "O jogo não foi encontrado,\ntente baixá-lo diretamente acessando a Loja!", true);
	}
	
	private void OpenStoreToDownloadTheGame()
	{
		if(targetGame != null)
		{
			Application.OpenURL(targetGame.url);
			EvleVioManager.LogEvent(GlobalData.currentGameName + "/" + targetGame.name);
		}
		else
			InformativePanel.instance.Open("Não foi possível acessar este jogo.", "O jogo não foi encontrado,\ntente baixá-lo diretamente acessando a Loja!", true);
	}
	
	private void HandleBtnDownloadhandleOnRelease()
	{
		if(targetGame != null)
		{
			Application.OpenURL(targetGame.url);
			EvleVioManager.LogEvent(GlobalData.currentGameName + "/" + targetGame.name);
		}
		else
			InformativePanel.instance.Open("Não foi possível acessar este jogo.", "O jogo não foi encontrado,\ntente baixá-lo diretamente acessando a Loja!", true);
	}
	
	private void OnApplicationPause(bool pPause)
	{
		// Do nothing
	}
}
