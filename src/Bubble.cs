/*
 * Builds one floating bubble. It gets a random x position, depth, size and opacity, and starts
 * below the screen. HOTween then moves it linearly through an eight-point zigzag path heading
 * upward. When the tween completes, the bubble's GameObject is destroyed.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Bubble : MonoBehaviour {	
	private float _rangeBaseX;
	private float _tweenSpeed;
	private Vector3[] _path 		= new Vector3[8];
	private float _zPos				= -0.5f;
	
	void Start () {
		// RandomizeAttributes must run first, because the path built next reads _rangeBaseX and
		// _zPos.
		RandomizeAttributes();
		RandomizeMovement();
	}
	
	private void RandomizeAttributes() {
		_rangeBaseX 	= Random.Range(-Screen.width/2, Screen.width/2);

		// Create some bubbles at BackCamera range
		if (Random.Range(0, 10) < 2) {
			_zPos = -100;
		}

		Vector3 baseVector 	= new Vector3(_rangeBaseX, -Screen.height/2 - 100, _zPos);
		transform.localPosition = baseVector;	

		float speed 	= Random.Range(0.1f, 1.0f);
		// A speed of 0.1 to 1.0 gives a 6.4 to 10 second tween. For example, 0.5 gives scale 0.5
		// and 8 seconds, so bigger bubbles take longer.
		_tweenSpeed 	= 6 + (speed * 4);
		GetComponent<exSprite>().scale = new Vector2(speed, speed);
		
		float alpha 	= Random.Range(200, 255);
		GetComponent<exSprite>().color = new Color(1, 1, 1, alpha/255);
	}
	
	private void RandomizeMovement() {
		float _currY 	= -Screen.height/2 - 100;
		int mod = Random.Range(0, 2);
		for(int i = 0; i < _path.Length; i++){
			// Randomize horizontal offset
			int offset 	= Random.Range(20, 50);
			_currY += Screen.height/6;
			// mod flips parity every step, so the points alternate left and right of the base x.
			// The starting side is random.
			if(mod % 2 == 0){
				_path[i] 	= new Vector3(_rangeBaseX + offset, 	_currY, _zPos);
			} else {
				_path[i] 	= new Vector3(_rangeBaseX - offset, 	_currY, _zPos);
			}

     		mod++;
     	}	
	

     	HOTween.To(transform, _tweenSpeed,
			new TweenParms()
				.Prop("localPosition", new PlugVector3Path(_path))
				.Ease(EaseType.Linear)
				.OnComplete(Destroy)
		);
          
		HOTween.showPathGizmos = true;	
	}
	
	void Destroy () {
		Destroy(gameObject);
	}
}
