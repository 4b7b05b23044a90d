/*
 * Base for each scene's controller, which MJFlow finds to run scene transitions; instance resolves
 * through MJSingleton without persistence.
 */
using UnityEngine;
using BravaRel.Factory;

namespace BravaRel.FlowAPI
{
	abstract public class MJSceneController : MJDisplayStateContainer 
	{        
	    public static MJSceneController instance
	    {
	        get {return MJSingleton.GetSingleton<MJSceneController>(false);}
	    }
	    
	    protected override void OnAwake()
	    {
	        base.OnAwake ();
	    }
	}
}       
