/*
 * Tweens the attached exSprite's color to near-black on TransitionIn and back to white on
 * TransitionOut, 0.2 seconds each, then signals completion.
 */
using UnityEngine;



using Holoville.HOTween;

public class ButtonMenuTransition : MJDisplayState 
{
	exSprite tmpSprite;
	Color tGreyColor = new Color(0.01f, 0.01f, 0.01f);

	void Awake()
	{
        tmpSprite = GetComponent<exSprite>();
	}

	public override void TransitionIn()
	{
        if(tmpSprite)
        {
            // Killing running tweens first stops a half-done opposite fade from overriding this
            // one.
            HOTween.Kill(tmpSprite);
            HOTween.To(tmpSprite, 0.2f, new TweenParms().Prop("color", tGreyColor).OnComplete(TransitionInComplete));
        }
	}
	
	public override void TransitionOut()
	{
        if(tmpSprite)
        {
		    HOTween.Kill(tmpSprite);
		    HOTween.To(tmpSprite, 0.2f, new TweenParms().Prop("color", Color.white).OnComplete(TransitionOutComplete));
        }
	}
}
