/*
 * Loads the gameplay or menu scene asynchronously, chosen by Global.bLoadingGame, while spinning a
 * loading light every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreenController : MonoBehaviour {

	public exSprite loadingLight;
	
	AsyncOperation async;
	Vector3 rotatePos;

	void Awake()
	{
		// The pivot sits 4 units left of and 1 unit below the light's start, so the light orbits
		// that point.
		rotatePos = loadingLight.transform.localPosition;
		rotatePos.x -= 4;
		rotatePos.y -= 1;
	}
	
    // The target scene is loaded into memory with Application.LoadLevelAsync
	IEnumerator Start()
	{
        if(Global.bLoadingGame)
            async = Application.LoadLevelAsync("SceneGameplay");
        else
            async = Application.LoadLevelAsync("SceneMenu");
        
		// Cleared so the next load through this screen defaults to the menu.
		Global.bLoadingGame = false;
		
		yield return async;
	}

	void Update()
	{
		loadingLight.transform.RotateAround(rotatePos, Vector3.forward, -10);
	}
}
