using UnityEngine;
using BravaRel.Factory;

// Turns a mouse press and release over the same MJUIButton (a collider on the chosen layers,
// seen by one of the active cameras) into that button's events.
public class MJInput : MonoBehaviour
{
	protected static Camera[] _activeCameras = new Camera[0];
	protected static int _layerMask = -1;

	protected MJUIButton _pressedButton;

	public static void SetActiveCameras(Camera[] pCameras)
	{
		_activeCameras = pCameras;
		MJSingleton.GetSingleton<MJInput>(true);
	}

	public static void SetLayerMask(string[] pLayers)
	{
		_layerMask = 0;
		foreach (string layer in pLayers)
			_layerMask |= 1 << LayerMask.NameToLayer(layer);
		MJSingleton.GetSingleton<MJInput>(true);
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
			_pressedButton = ButtonUnderMouse();

		if (Input.GetMouseButtonUp(0))
		{
			MJUIButton button = ButtonUnderMouse();
			if (button != null && button == _pressedButton) button.Release();
			_pressedButton = null;
		}
	}

	protected MJUIButton ButtonUnderMouse()
	{
		RaycastHit hit;
		foreach (Camera cam in _activeCameras)
		{
			if (cam == null || !cam.enabled || !cam.gameObject.active) continue;
			if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, _layerMask))
				return hit.collider.GetComponent<MJUIButton>();
		}
		return null;
	}
}
