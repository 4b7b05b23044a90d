/*
 * Slides a text pop-up into view for three seconds and back out again, with ShowPlus and ShowMinus
 * as the entry points. A show is ignored while a Hide is pending or while isShowing is set.
 * isShowing is cleared by ReenableShow two seconds after Hide, so a new pop-up can start no sooner
 * than five seconds after the previous one. Each move covers 1.1 times the background height
 * divided by its x scale, and isInvert swaps up and down.
 */
using UnityEngine;
using Holoville.HOTween;

public class FeedbackController : MenuPieceController {

	private exSprite sprFeedbackBG;
	private bool isShowing;

	public exSpriteFont sprFeedbackFont;
	public bool isInvert;
	
	protected new void Awake()
	{
		base.Awake();
		// Cached once here; Hide and both Show methods read its height and scale.
		sprFeedbackBG = transform.FindChild("sprBG").GetComponent<exSprite>();
	}

	public void Hide()
	{
		if (!isInvert)
			
		{
			// Example: a background 80 high with x scale 1 moves the pop-up 88 down over one
			// second.
			HOTween.To(this.transform, 1.0f, new TweenParms()
		   .Prop("localPosition", new Vector3(transform.position.x, transform.position.y - ((sprFeedbackBG.height * 1.1f) / sprFeedbackBG.scale.x), transform.position.z ) )
		   .Ease( EaseType.EaseOutCubic));
		}
		else
		{
			HOTween.To(this.transform, 1.0f, new TweenParms()
		   .Prop("localPosition", new Vector3(transform.position.x, transform.position.y + ((sprFeedbackBG.height * 1.1f) / sprFeedbackBG.scale.x), transform.position.z ) )
		   .Ease( EaseType.EaseOutCubic));
		}
		
		Invoke("ReenableShow",2f);
	}
	
	public void ShowPlus()
	{
		Debug.Log("FeedbackController::ShowPlus");
		// This is counted on every call, including calls that the guard below drops.
		Global.acertos++;
		if(!IsInvoking("Hide") && !isShowing)
		{
			sprFeedbackFont.text = "Boa Jogada!";
			isShowing = true;
			
			if (!isInvert)
			
			{
				HOTween.To(this.transform, 1.0f, new TweenParms()
			   .Prop("localPosition", new Vector3(transform.position.x, transform.position.y + ((sprFeedbackBG.height * 1.1f) / sprFeedbackBG.scale.x), transform.position.z ) )
			   .Ease( EaseType.EaseOutCubic));
			}
			else
			{
				HOTween.To(this.transform, 1.0f, new TweenParms()
			   .Prop("localPosition", new Vector3(transform.position.x, transform.position.y - ((sprFeedbackBG.height * 1.1f) / sprFeedbackBG.scale.x), transform.position.z ) )
			   .Ease( EaseType.EaseOutCubic));
			}
			
			Invoke("Hide", 3f);
		}
	}
	
	public void ShowMinus()
	{
		if(!IsInvoking("Hide") && !isShowing)
		{
			sprFeedbackFont.text = "-1 Banana!";
			isShowing = true;
			
			if (!isInvert)
			
			{
				HOTween.To(this.transform, 1.0f, new TweenParms()
			   .Prop("localPosition", new Vector3(transform.position.x, transform.position.y + ((sprFeedbackBG.height * 1.1f) / sprFeedbackBG.scale.x), transform.position.z ) )
			   .Ease( EaseType.EaseOutCubic));
			}
			else
			{
				HOTween.To(this.transform, 1.0f, new TweenParms()
			   .Prop("localPosition", new Vector3(transform.position.x, transform.position.y - ((sprFeedbackBG.height * 1.1f) / sprFeedbackBG.scale.x), transform.position.z ) )
			   .Ease( EaseType.EaseOutCubic));
			}
			Invoke("Hide", 3f);
		}
	}

	private void ReenableShow()
	{
		isShowing = false;
	}
}
