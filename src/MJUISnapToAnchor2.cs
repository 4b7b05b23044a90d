using UnityEngine;

// Places its object at a screen anchor plus pixel offsets, seen through uiCamera (Camera.main when unset).
public class MJUISnapToAnchor2 : MonoBehaviour
{
	public Camera uiCamera;
	public exPlane.Anchor anchor;
	public float fXOffset;
	public float fYOffset;

	public void SnapToScreen()
	{
		string anchorName = anchor.ToString();
		float x = anchorName.EndsWith("Left") ? 0 : anchorName.EndsWith("Right") ? Screen.width : Screen.width / 2f;
		float y = anchorName.StartsWith("Top") ? Screen.height : anchorName.StartsWith("Bot") ? 0 : Screen.height / 2f;

		Camera cam = uiCamera != null ? uiCamera : Camera.main;
		Ray ray = cam.ScreenPointToRay(new Vector3(x + fXOffset, y + fYOffset, 0));
		float distance = (transform.position.z - ray.origin.z) / ray.direction.z;
		transform.position = ray.origin + ray.direction * distance;
	}
}
