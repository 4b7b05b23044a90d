/*
 * Drives one thrown monkey: its animation state, its physics when it hits the trunk, grabs a
 * branch or knocks another monkey loose, and its scoring and cleanup. ChangeToState makes the
 * state moves, and OnCollisionEnter decides which move each collision causes, updating
 * GameController, the scoreboard, the feedback icons and, in online quick games, the other
 * players. bAlreadyOnTree keeps a monkey from crashing or scoring twice. CheckInterval runs every
 * second from Start and calls Die once the monkey falls below y -25.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Monkey : MonoBehaviour 
{
	/// <summary>
	/// ChangeToState never stores LAUNCH; it records LOOP instead.
	/// </summary>
	public enum State
	{
		IDLE,
		LAUNCH, //Jump
		LOOP, //1st + In Tree
		CLOSER,
		GRAB,
		HIT_TRONCO,
		LOST,
	}
	
	//Joints
	FixedJoint 			jointHold;
	
	public State ActualState;
	/// <summary>
	/// True once the monkey has hit the trunk or grabbed a branch; it blocks further trunk and
	/// branch handling and, while in GRAB, any state change.
	/// </summary>
	public bool bAlreadyOnTree;
	
	GameObject goMonkey; 

	/// <summary>
	/// Turned on one second after launch by EnabledCollision; a trunk hit makes it a trigger.
	/// </summary>
	public BoxCollider bcSpine;
	public Vector3 hjPosOffset;
	
	/// <summary>
	/// Player index: it selects the sound variant, scoreboard slot, feedback entry and launcher
	/// list.
	/// </summary>
	public int iMonkeyID;
	/// <summary>
	/// Sent with the player index in online collision messages.
	/// </summary>
	public int iMonkeyNumber;
	
	public float fAlturaMonkey;
    
	/// <summary>
	/// SetStyle indexes this list, so pTarget must be below its count.
	/// </summary>
	public List<Material> arrMaterials = new List<Material>();


    void EnabledCollision(){
        bcSpine.enabled = true;
    }

    void Awake()
	{
        // A child named Macaco must exist; SetStyle swaps its material.
        goMonkey = transform.FindChild("Macaco").gameObject; 
		Application.runInBackground = true;
	}

    void Start()
	{
		// The first check runs after one second, then once per second.
		InvokeRepeating("CheckInterval", 1, 1);
	}

	public void SetStyle(int pTarget)
	{
		goMonkey.renderer.material = arrMaterials[pTarget];
	}

	public void ChangeToState(State pTargetState)
	{
		// Requesting the current state does nothing, so its animation is not restarted.
		if(ActualState == pTargetState)
			return;

		// A monkey hanging on a branch stays in GRAB until bAlreadyOnTree is cleared, as the
		// knock-off case of OnCollisionEnter does before it requests CLOSER.
		if(ActualState == State.GRAB && bAlreadyOnTree == true)
			return;

		// Plays exit at double speed, queues fly at four times speed, and turns on the spine
		// collider one second later.
		if(pTargetState == State.LAUNCH)
		{
			Invoke("EnabledCollision",1f);
			animation["exit"].speed = 2.0f;
			animation["fly"].speed = 4.0f;

			animation.Play("exit");
			animation.Play("fly", AnimationPlayMode.Queue);

			//Freeze Rotation
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

			ActualState = State.LOOP;
		}
		else if(pTargetState == State.CLOSER)
		{
			animation.Play("closer");
			ActualState = State.CLOSER;
		}
		else if(pTargetState == State.HIT_TRONCO)
		{
			animation.Play("hit_tronco");
			ActualState = State.HIT_TRONCO;
		} 
		else if(pTargetState == State.GRAB)
		{
			// Stops the current clip, and AnimacaoGalho starts galho_1 0.1 seconds later.
			animation.Stop();
			Invoke("AnimacaoGalho", 0.1f);
			ActualState = State.GRAB;
		}
		else if(pTargetState == State.LOST)
		{
			ActualState = State.LOST;
		}
	}

	void AnimacaoGalho()
	{
		animation.Play("galho_1");
	}

	void OnCollisionEnter(Collision pCollision)
	{
		// A trunk hit spawns an impact effect facing the camera, stops the monkey, makes its spine
		// a trigger and locks rotation and x movement.
		if(pCollision.gameObject.name == "Tronco" && bAlreadyOnTree == false)
		{
			GameObject obj = Instantiate(Resources.Load("PulaMacaco/InGame/HitTroncoAnimation"), transform.position, Quaternion.identity) as GameObject;
			obj.GetComponent<exSprite>().scale = new Vector2(0.1f, 0.1f);
			obj.transform.LookAt(Camera.main.transform);

			rigidbody.velocity = Vector3.zero;

			bcSpine.isTrigger = true;

			//Freeze Rotation
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;

			ChangeToState(State.HIT_TRONCO);
			bAlreadyOnTree = true;

			MJAudioManager.instance.PlaySoundFX("crash_fall" + iMonkeyID.ToString());
		}
		else if(pCollision.gameObject.name == "Galho" && bAlreadyOnTree == false)
		{
			// Set first, so any further branch or trunk contact is ignored.
			bAlreadyOnTree = true;
			
			MJAudioManager.instance.PlaySoundFX("boa_jogada" + iMonkeyID.ToString());
			
			ChangeToState(State.GRAB);
			
			// Parents the monkey to the branch at a fixed offset. If the inherited z rotation is
			// 180 or more, for example 200, z is zeroed and the other offset is used.
			gameObject.transform.parent = pCollision.transform;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localPosition = new Vector3(0.48f, -0.9f, -1.45f);
			
			if(gameObject.transform.eulerAngles.z >= 180)
			{
				gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, 0);
				gameObject.transform.localPosition = new Vector3(-1.56f, 1.1f, -1.45f);
			}
			
			// The monkey is frozen and hinged to the branch; a branch without a rigidbody gets a
			// kinematic, gravity-free one for the joint to connect to.
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
			if(!pCollision.gameObject.GetComponent<Rigidbody>())
			{
				Rigidbody tmpRig = pCollision.gameObject.AddComponent<Rigidbody>();
				tmpRig.isKinematic = true;
				tmpRig.useGravity = false;
			}
			
			HingeJoint hingeJoint = gameObject.AddComponent<HingeJoint>();
			hingeJoint.connectedBody = pCollision.gameObject.rigidbody;
			
			hingeJoint.motor = new JointMotor{force = 1};
			hingeJoint.useMotor = true;
			
			MJAudioManager.instance.PlaySoundFX("gripe" + iMonkeyID.ToString());
			
			// After a win the monkey still attaches, but no score or feedback changes.
			if(GameController.instance.bWin)
				return;
			
			// Quick modes add a banana. Other modes also add the monkey to arrMonkeyOnTree and
			// store its current height in this player's arrAlturaMelhorArremesso slot.
			if(Global.gameType == GameController.GameType.RAPIDO_SINGLE || Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			{
				InGameInterfaceController.instance.placarController.PlusRapidoBanana(iMonkeyID);
			}
			else
			{
				InGameInterfaceController.instance.placarController.PlusMelhorArremessoBanana(iMonkeyID);
				GameController.instance.arrMonkeyOnTree.Add(this);
				GameController.instance.arrAlturaMelhorArremesso[iMonkeyID] = transform.position.y;
			}

			// Single-player shows feedback only for player 0, online quick only for the local
			// player, offline multiplayer for every player.
			if(Global.gameType == GameController.GameType.CLASSICO_SINGLE || Global.gameType == GameController.GameType.RAPIDO_SINGLE)
			{
				if(iMonkeyID == 0)
				{
					InGameInterfaceController.instance.feedbackContainer.arrFeedback[0].ShowPlus();
				}
			}
			
			if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			{
				if(iMonkeyID == MultiplayerClient.instance.iPlayer)
				{
					InGameInterfaceController.instance.feedbackContainer.arrFeedback[iMonkeyID].ShowPlus();
				}
			}
			
			if(Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
			{
				InGameInterfaceController.instance.feedbackContainer.arrFeedback[iMonkeyID].ShowPlus();
			}

			
			if(Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			{
				Hashtable arrMonkeySettings = new Hashtable();
				// Keys 0, 1 and 2 carry the player, the monkey number and the branch collider's
				// index in treeBridge.arrColliders, which is -1 if that collider is not listed.
				arrMonkeySettings.Add((byte)0, iMonkeyID); //Player
				arrMonkeySettings.Add((byte)1, iMonkeyNumber); //Monkey
				arrMonkeySettings.Add((byte)2, GameController.instance.treeBridge.arrColliders.IndexOf(pCollision.collider)); //Collider
				
				MultiplayerController.instance.SendMultiplayerMessage(MultiplayerController.MessageType.MONKEY_COLISION, arrMonkeySettings, true);	
			}

		}
		else if(pCollision.gameObject.name == "MonkeyPrefab(Clone)")
		{
			Monkey tmpMonkey = pCollision.gameObject.GetComponent<Monkey>();
			
			// Only a monkey still hinged to a branch can be knocked loose.
			if(tmpMonkey.bAlreadyOnTree == false || tmpMonkey.hingeJoint == null)
				return;
			
			// Cleared before ChangeToState, because the GRAB guard would otherwise reject CLOSER.
			tmpMonkey.bAlreadyOnTree = false;
			
			tmpMonkey.ChangeToState(State.CLOSER);
			
			Rigidbody tmpRig;
			
			if(!tmpMonkey.GetComponent<Rigidbody>())
				tmpRig = tmpMonkey.gameObject.AddComponent<Rigidbody>();
			else
				tmpRig = tmpMonkey.rigidbody;
			
			// With rotation and the x and z positions frozen, the released monkey can only drop
			// vertically.
			tmpRig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			
			tmpMonkey.hingeJoint.useMotor = false;
			Destroy(tmpMonkey.hingeJoint);
			
			tmpRig.isKinematic = false;
			tmpRig.useGravity = true;
			
			// Both its colliders stay off for one second, until EnableCollider turns them back on.
			tmpMonkey.collider.enabled = false;
			
			tmpMonkey.transform.FindChild("MacacoPelvis/MacacoSpine1/MacacoSpine2").GetComponent<BoxCollider>().enabled = false;

            tmpMonkey.Invoke("EnableCollider", 1f);
			
			// After a win the monkey still falls, but nothing is deducted.
			if(GameController.instance.bWin)
				return;
			
			// The knocked-off monkey's owner loses a banana; outside quick modes the monkey also
			// leaves arrMonkeyOnTree.
			if(Global.gameType == GameController.GameType.RAPIDO_SINGLE || Global.gameType == GameController.GameType.RAPIDO_MULTI_ON)
			{
				InGameInterfaceController.instance.feedbackContainer.arrFeedback[tmpMonkey.iMonkeyID].ShowMinus();
				InGameInterfaceController.instance.placarController.MinusRapidoBanana(tmpMonkey.iMonkeyID);
			}
			else
			{
				Debug.Log(iMonkeyID);
				InGameInterfaceController.instance.feedbackContainer.arrFeedback[tmpMonkey.iMonkeyID].ShowMinus();
				InGameInterfaceController.instance.placarController.MinusMelhorArremessoBanana(tmpMonkey.iMonkeyID);
				GameController.instance.arrMonkeyOnTree.Remove(tmpMonkey);
			}
		}
	}

    void EnableCollider()
    {
        this.collider.enabled = true;
        transform.FindChild("MacacoPelvis/MacacoSpine1/MacacoSpine2").GetComponent<BoxCollider>().enabled = true;
        bAlreadyOnTree = false;
    }
	
	public State GetActualState()
	{
		return ActualState;
	}
	
	/// <summary>
	/// Destruction waits 5 × Time.timeScale seconds, for example 2.5 at half speed, and the fall
	/// check stops.
	/// </summary>
	public void Die()
	{
		ChangeToState(State.LOST);

		GameController.instance.arrLauncher[iMonkeyID].arrMonkeys.Remove(this);
		Destroy(this.gameObject, 5 * Time.timeScale);
		CancelInvoke("CheckInterval");
	}
	
	//Joint Handlers
	public void ReleaseJoint()
	{
		Destroy(jointHold);
	}
	
	/// <summary>
	/// Holds the monkey to pTarget's rigidbody until ReleaseJoint destroys the joint.
	/// </summary>
	public void CreateJoint(GameObject pTarget)
	{
        jointHold  = gameObject.AddComponent<FixedJoint>();
        jointHold.connectedBody = pTarget.rigidbody;
	}

    private void CheckInterval()
    {
        // Below y -25 a leaves effect is spawned facing the camera and the monkey dies.
        if (transform.position.y < -25)
        {
            GameObject obj = Instantiate(Resources.Load("PulaMacaco/InGame/FolhasAnimation"), transform.position, transform.rotation) as GameObject;
            obj.GetComponent<exSprite>().scale = new Vector2(0.04f, 0.04f);
            obj.transform.LookAt(Camera.main.transform);

            Die();
        }
    }
}
