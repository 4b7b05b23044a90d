/*
 * Keeps one Photon client alive across scenes and turns room events into static C# events. Code
 * 254 raises OnPlayerDisconnect; any other code goes to OnMultiplayerMessageRecieved with the
 * value stored under that code. It also measures latency: StartPing sends the local time under
 * code 96 every second, and a receiver echoes that value back to its sender under code 95. Subtracting the
 * echoed time from the current time gives the round trip, which goes to PingViewer together with
 * Photon's RoundTripTime.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerClient : LobbyClient
{
    private const float pingInterval = 1f;
	public static bool bKeepPinging = false;
	
    private static MultiplayerClient _instance = null;

    public List<string> arrPlayersName = new List<string>();

    public static MultiplayerClient instance
    {
        get{
            // Until Awake has run this returns null, with only a log line as warning.
            if (_instance == null)
            {
				Debug.Log("Multiplayer error");
            }
            return _instance;
        }
    }

    public void OnApplicationQuit(){
        _instance = null;
    }

    private void Awake(){
        // The newest instance wins: an older one is destroyed along with its game object, and this
        // one survives scene loads.
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
            Destroy(_instance);
        }
        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    public static bool MultiplayerControllerHandlersEnabled(){
        if (OnMultiplayerMessageRecieved != null)
        {
            return true;
        }
        return false;
    }


    public static event System.Action<byte, object> OnMultiplayerMessageRecieved;
    public static event System.Action<int> OnPlayerDisconnect;
	
	#region PHOTON EVENTS

		public override void OnEvent(EventData photonEvent)
		{	
			base.OnEvent(photonEvent);
			
			System.Collections.Hashtable content = photonEvent[ParameterCode.CustomEventContent] as System.Collections.Hashtable;
            byte key = photonEvent.Code; 
            if (key == EventCode.Leave){
                int player = 0;
                // The player number is read only when present; otherwise handlers receive 0.
                if (photonEvent.Parameters.ContainsKey(ParameterCode.ActorNr))
                {
                    player = (int)photonEvent[ParameterCode.ActorNr];
                }

                if (OnPlayerDisconnect != null)
                {
                    OnPlayerDisconnect(player);
                }
            }else{

                if (OnMultiplayerMessageRecieved != null)
                {
					// With a content table, handlers fire only when it holds a non-null value
					// under the event code; with no table they receive null.
					if (content != null)
					{
						if (content[key] != null){
						    OnMultiplayerMessageRecieved(key, content[key]);
						}
					}
		            else
		            {
		                OnMultiplayerMessageRecieved(key, null);
		            }
                }
            }    
			
            if (key == 96)
            {
                // Echoes the received timestamp unchanged to its sender alone, so the difference
                // is later taken against that sender's own time.
                long sentTime = (long)content[key];
                System.Collections.Hashtable echo = new System.Collections.Hashtable();
                echo.Add((byte)95, sentTime);
                loadBalancingPeer.OpRaiseEvent(95, echo, true, 0, new int[] { (int)photonEvent[ParameterCode.ActorNr] });
				
            }else if(key == 95){
                ShowPing((long)content[key]);
            }
		}

	#endregion

    public void StartPing()
    {
        // The guard stops repeated calls from stacking several one-second schedules.
        if (!IsInvoking("MultiplayerPing"))
        {
            InvokeRepeating("MultiplayerPing", pingInterval, pingInterval);
        }
    }

    public void StopPing()
    {
        CancelInvoke("MultiplayerPing");
    }

    public void MultiplayerPing(){
        long time = GetTime();
        SendMultiplayerMessage(96, time);
    }

    public void ShowPing(long ms)
    {
		// Example: a 96 stamped 1000000 ms whose 95 echo arrives at 1000180 ms gives 180 ms.
		long pingValue = GetTime() - ms;
		
		if(GameObject.Find("PingViewer")){
			PingViewer.instance.SetPing(pingValue, loadBalancingPeer.RoundTripTime);
		}
    }

    public void SendMultiplayerMessage(byte pType, object msg)
    {
        SendMultiplayerMessage(pType, msg, true);
    }

    public void SendMultiplayerMessage(byte pType, object msg, bool pRealible)
    {
        System.Collections.Hashtable data = new System.Collections.Hashtable();
        // The payload is keyed by the event code itself, which is how OnEvent finds it again with
        // content[key].
        data.Add(pType, msg);
        loadBalancingPeer.OpRaiseEvent(pType, data, pRealible, 0);
    }
	static System.DateTime JanFirst1970 = new System.DateTime(1970, 1, 1);

	public static long GetTime(){
		// Milliseconds elapsed since the JanFirst1970 reference, measured in UTC.
		return (long) (System.DateTime.Now.ToUniversalTime() - JanFirst1970).TotalMilliseconds;
	}
}
