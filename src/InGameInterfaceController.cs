/*
 * Sets up the in-game interface on start. Input is limited to the interface camera and the
 * "Interface" layer, the background and the pause, rules, score and online pause panels are
 * hidden, and the loop music starts. Other code reaches these panels through the static instance.
 */
using UnityEngine;
using BravaRel.Factory;

public class InGameInterfaceController : MonoBehaviour {
	
	public Camera interfaceCamera;

	public PauseController pauseController;
	public OnlinePauseController onlinePauseController;
	public RegrasController regrasController;
	public FeedbackContainer feedbackContainer;
	public PlacarController placarController;
	public ScoreScreenController scorescreenController;
	public BarraEnergiaController barraenergiaController;
	public WaitingScreen waitingScreen;
	public DisconnectScreen discScreen;
	
	public GameObject goBG;

	public static InGameInterfaceController instance
	{
		get
		{
			return MJSingleton.GetSingleton<InGameInterfaceController>(false);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		MJInput.SetActiveCameras(new Camera[]{interfaceCamera});
		MJInput.SetLayerMask(new string[]{ "Interface" });
		goBG.SetActiveRecursively(false);
		HideAll();
		MJAudioManager.instance.PlayBackgroundMusic("musica_pula_macaco_loop30s0");
	}
	
	public void HideAll()
	{
		pauseController.Hide();
		regrasController.Hide();
		scorescreenController.Hide();
		onlinePauseController.Hide();
	}
	
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape toggles pause like the pause button until bWin is set; after that it acts
			// like the menu button.
			if(!GameController.instance.bWin) pauseController.HandleBtnPauseOnRelease(pauseController.btnPause);
			else 	pauseController.HandleBtnMenuOnRelease(pauseController.btnMenu);
		}
	}
}
