/*
 * Spins the tree about its y axis and changes a monkey's state when its spine collider enters or
 * leaves this trigger. Monkey looks up branch colliders in arrColliders by index for multiplayer
 * messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeBridge : MonoBehaviour 
{
	public List<Collider> arrColliders = new List<Collider>();
	
	public float fSpin = 0.1f;

	void OnTriggerEnter(Collider pColl) 
	{
		if (pColl.gameObject.name == "MacacoSpine2"){
            // MacacoSpine2 lies at MacacoPelvis/MacacoSpine1/MacacoSpine2 under the Monkey root,
            // so three parent steps reach the component.
            Monkey tmpMonkey = pColl.transform.parent.parent.parent.GetComponent<Monkey>();
            tmpMonkey.ChangeToState(Monkey.State.CLOSER);
		}
	}
	
	void OnTriggerExit(Collider pColl) 
	{
        if (pColl.gameObject.name == "MacacoSpine2"){
            Monkey tmpMonkey = pColl.transform.parent.parent.parent.GetComponent<Monkey>();
            tmpMonkey.ChangeToState(Monkey.State.LOST);
        }
	}
    void Update()
    {
        // Online, only the host rotates the tree, and only once multiplayer has started. Otherwise
        // it turns (fSpin + 0.01) × timeScale degrees per frame, 0.11 with the default at normal
        // speed.
        if(Global.gameType == GameController.GameType.CLASSICO_MULTI_ON || Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
        {
            if(MultiplayerClient.instance.IsHost() && GameController.instance.bStartedMultiplayer)
            {
                transform.Rotate(new Vector3(0, (fSpin+0.01f)*Time.timeScale, 0));
            }
        }
        else
        {
            transform.Rotate(new Vector3(0, (fSpin+0.01f)*Time.timeScale, 0));
        }
    }
}
