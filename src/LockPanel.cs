/*
 * Singleton busy overlay that shows a message while a request runs. Open and Close work like the
 * informative dialog, including the overlay hide delayed by 0.3 s.
 */
using UnityEngine;

public class LockPanel : MonoBehaviour
{
	public static LockPanel instance;
	
	public UILabel fntMessage;
	public TweenTransform contentTween;
	public TweenColor contentTween2;
	public TweenColor overlayTween;
	
	private void Awake()
	{
		instance = this;
		Close();
	}

	public void Open(string pMessage)
	{
		// This stops a pending hide, so a quick Close followed by Open leaves the overlay on.
		CancelInvoke("HideOverlay");
		
		gameObject.SetActiveRecursively(true);
		
		fntMessage.text 	= pMessage;
		
		contentTween.Play(true);
		contentTween2.Play(true);
		overlayTween.Play(true);
		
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
