/*
 * On TransitionIn, tweens the local x to 30 and the exSprite to gray; on TransitionOut, tweens x
 * to -30 and the sprite to white, each over 0.2 seconds. Only the position tween reports
 * completion, and without an exSprite neither tween runs.
 */
using UnityEngine;



using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class ToggleTransition : MJDisplayState 
{
    exSprite tSprite;

    protected override void OnAwake()
    {
        tSprite = GetComponent<exSprite>();
        base.OnAwake();
    }

    public override void TransitionIn ()
	{
        if(tSprite)
        {
            HOTween.To(transform, 0.2f, new TweenParms().Prop("localPosition", new PlugVector3X(30.0f)).OnComplete (TransitionInComplete));
            HOTween.To(tSprite, 0.2f, new TweenParms().Prop("color", Color.gray));
        }
	}
	
	public override void TransitionOut ()
	{
        if(tSprite)
        {
            HOTween.To(transform, 0.2f, new TweenParms().Prop("localPosition", new PlugVector3X(-30.0f)).OnComplete (TransitionOutComplete));
            HOTween.To(tSprite, 0.2f, new TweenParms().Prop("color", Color.white));
        }
	}
}
