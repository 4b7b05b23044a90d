/*
 * Fades the attached exSprite to opaque white in 0.08 seconds on TransitionIn and to fully
 * transparent white in 0.15 seconds on TransitionOut. Before either fade it reactivates the object
 * if it is inactive, and it then signals completion through MJDisplayState.
 */
using UnityEngine;



using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class FadeTransition : MJDisplayState 
{
    public exSprite sprObj;
	protected override void OnAwake()
    {
	    base.OnAwake();
        sprObj = GetComponent<exSprite>();
    }

    public override void TransitionIn ()
	{
        // Fetched again in case sprObj is still unset when a transition is requested.
        if(sprObj == null)
            sprObj = GetComponent<exSprite>();

		if(!gameObject.active)
			gameObject.SetActiveRecursively(true);

		HOTween.Kill(sprObj);
		HOTween.To(sprObj, 0.08f, new TweenParms().Prop("color", Color.white).OnComplete(TransitionInComplete));
	}
	
	public override void TransitionOut()
	{
        if(sprObj == null)
            sprObj = GetComponent<exSprite>();

		if(!gameObject.active)
			gameObject.SetActiveRecursively(true);

		HOTween.Kill(sprObj);
        HOTween.To(sprObj, 0.15f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).OnComplete(TransitionOutComplete));
	}
}
