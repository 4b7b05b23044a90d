/*
 * Shows one of three sprites as a connection indicator, chosen from the server round-trip time.
 * The player ping is only stored. All three sprites stay hidden until the first SetPing, which
 * MultiplayerClient calls when a ping echo arrives.
 */
using UnityEngine;

public class PingViewer : MonoBehaviour {
	
	private static PingViewer _instance = null;
	
	public UISprite pingSprite0;
	public UISprite pingSprite1;
	public UISprite pingSprite2;
	
	/// <summary>
	/// Limits in milliseconds; both comparisons against the server ping are inclusive.
	/// </summary>
	private const float PingVerde = 300;
	private const float PingAmarelo = 420;
	
	public float fPingServer;
	public float fPingPlayer;
	
	public static PingViewer instance{
	  get{  
	    MJSingletonManager.FindOrCreateSingletonFor<PingViewer>(ref _instance, false);
	    return _instance;
	  }
	}
	  
	private void OnApplicationQuit () {
	    _instance = null;
	}
	
	private void OnDestroy () {
	    
	}
	
	void Start(){
		pingSprite0.gameObject.SetActiveRecursively(false);
		pingSprite1.gameObject.SetActiveRecursively(false);
		pingSprite2.gameObject.SetActiveRecursively(false);
	}
	
	public void SetPing(long pPing, long pServerPing) {
		
		 fPingServer = pServerPing;
		 fPingPlayer = pPing;
		
		// Example: a server ping of 350 is above 300 but not above 420, so only pingSprite1 is
		// shown; 421 or more shows only pingSprite2.
		if(pServerPing <= PingVerde){
			pingSprite0.gameObject.SetActiveRecursively(true);
			pingSprite1.gameObject.SetActiveRecursively(false);
			pingSprite2.gameObject.SetActiveRecursively(false);
		}else if(pServerPing <= PingAmarelo){
			pingSprite0.gameObject.SetActiveRecursively(false);
			pingSprite1.gameObject.SetActiveRecursively(true);
			pingSprite2.gameObject.SetActiveRecursively(false);
			
		}else {
			pingSprite0.gameObject.SetActiveRecursively(false);
			pingSprite1.gameObject.SetActiveRecursively(false);
			pingSprite2.gameObject.SetActiveRecursively(true);	
		}
	}
}
