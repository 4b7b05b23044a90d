/*
 * Each time the accumulated time passes half a second, it spawns a bubble prefab under this object
 * and resets the timer.
 */
using UnityEngine;

public class BubblesController : MonoBehaviour {
	public GameObject bubblePrefab;
	
	private float _deltaTime = 0;
	
	void Start () {
	
	}
	
	void Update () {
		_deltaTime += Time.deltaTime;
		if (_deltaTime > 0.5f) {
			CreateNewBubble();
			_deltaTime = 0;
		}
	}
	
	void CreateNewBubble() {
		GameObject instance = Instantiate(bubblePrefab) as GameObject;
		instance.transform.parent = this.transform;
	}
}
