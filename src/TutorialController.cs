/*
 * When enabled while ApplicationData's tutorial flag is set, shows the touch instructions and
 * pauses the game. Closing clears and saves the flag, unpauses and deactivates the panel.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour 
{
	public MJUIButton btnFechar;
	
	public GameObject sprTouch;
	public GameObject txtTouch;

	public GameObject sprMouse;
	public GameObject txtMouse;

    public void OnEnable()
    {
        if (ApplicationData.instance.bTutorial)
        {
            GameController.instance.bPause = true;

            sprTouch.SetActiveRecursively(true);
            txtTouch.SetActiveRecursively(true);

            //Buttons Setup
            btnFechar.OnRelease += HandleBtnFecharOnRelease;
        }
        else
        {
            // With the flag cleared, the panel hides at once, which also sets bPause to false.
            Hide();
        }
    }

    void HandleBtnFecharOnRelease(MJUIButton target)
    {
        ApplicationData.instance.bTutorial = false;
        ApplicationData.instance.Save();
        Hide();
    }

	void Hide()
	{
		GameController.instance.bPause = false;
		gameObject.SetActiveRecursively(false);
	}
}
