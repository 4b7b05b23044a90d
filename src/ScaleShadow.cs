/*
 * Stretches this sprite to screen size. Below 640 pixels tall, it multiplies by 640/height; for
 * example, 480 gives about 1.333.
 */
using UnityEngine;

public class ScaleShadow : MonoBehaviour {
	private UISprite sprShadow;

	void Awake() {
		sprShadow = gameObject.GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start () {
		if (sprShadow != null) {
			float scale = 1.0f;

			if (Screen.height < 640) {
				scale = 640.0f/Screen.height;
			}

			sprShadow.transform.localScale = new Vector3(Screen.width * scale, Screen.height * scale, 1.0f);
		}
	}
}
