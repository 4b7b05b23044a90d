/*
 * Singleton modal dialog with a title, a description, a confirm button and an optional cancel
 * button. Open sets the text and plays the show tweens, and Close plays them in reverse and hides
 * the overlay 0.3 s later. Both buttons close the dialog first and then raise OnConfirm or
 * OnCancel, which callers subscribe to before opening.
 */
using System;
using UnityEngine;

public class InformativePanel : MonoBehaviour
{
	public static InformativePanel instance;
	
	public UILabel labelTitle;
	public UILabel labelDescription;
	
	public GameObject btnClose;
	public GameObject btnConfirm;
	
	public GameObject background;
	
	public TweenTransform contentTween;
	public TweenColor contentTween2;
	public TweenColor overlayTween;
	
	public static bool isClosed = false;
	
	public static event Action OnConfirm;
	public static event Action OnCancel;
	
	private void Awake()
	{
		instance = this;
		Close();
	}
	
	private void HandleBtnCancelarOnRelease(GameObject target)
	{
		Close();
		
		if(OnCancel != null)
			OnCancel();
	}
	
	private void HandleBtnConfirmarOnRelease(GameObject target)
	{
		Close();
		
		if(OnConfirm != null)
			OnConfirm();
	}
	
	public void Open(string pTitle, string pDescription, bool pShowCancel = true)
	{
		// This stops a pending HideOverlay from a recent Close, so reopening within 0.3 s keeps
		// the overlay visible.
		CancelInvoke("HideOverlay");
		
		gameObject.SetActiveRecursively(true);
		
		labelTitle.text 		= pTitle;
		labelDescription.text 	= pDescription;
		
		// The box grows with the label's relative height. A y of 2 adds 40, giving a background
		// 280 high and the confirm button at y 110.
		float plusSize = 20f * labelDescription.relativeSize.y;
		
		background.transform.localScale 	= new Vector3(846, 240 + plusSize, 1);
		btnConfirm.transform.localPosition 	= new Vector3(276, 150 - plusSize);
		
		contentTween.Play(true);
		contentTween2.Play(true);
		overlayTween.Play(true);
		
		if(pShowCancel == false)
			btnClose.SetActiveRecursively(false);
		else
			btnClose.SetActiveRecursively(true);
		
		overlayTween.gameObject.SetActiveRecursively(true);
	}
	
	public void Close()
	{
		contentTween.Play(false);
		contentTween2.Play(false);
		overlayTween.Play(false);
		
		CancelInvoke("HideOverlay");
		
		Invoke("HideOverlay", 0.3f);
	}
	
	protected void HideOverlay()
	{
		overlayTween.gameObject.SetActiveRecursively(false);
	}
}
