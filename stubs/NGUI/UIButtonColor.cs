// Stand-in for NGUI's UIButtonColor: tweens the colour of tweenTarget (its own object unless set) to hover, pressed or back to the default colour it started with.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.85f, 0.85f, 0.85f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	Color mColor;
	bool mInit;

	public Color defaultColor
	{
		get { Init(); return mColor; }
		set { Init(); mColor = value; }
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		mColor = w != null ? w.color : Color.white;
	}

	// Once the default colour is known, the colour for the current state is applied (OnEnable ran before it was).
	protected void Start() { Init(); OnEnable(); }

	protected virtual void OnEnable() { if (mInit) TweenTo(mColor); }

	protected virtual void OnHover(bool isOver) { Init(); TweenTo(isOver ? hover : mColor); }

	protected virtual void OnPress(bool isPressed) { Init(); TweenTo(isPressed ? pressed : mColor); }

	void TweenTo(Color c)
	{
		if (enabled && tweenTarget != null) TweenColor.Begin(tweenTarget, duration, c);
	}
}
