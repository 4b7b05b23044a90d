// Stand-in for NGUI's layout pieces (UIRoot, UIPanel, UIGrid): root height settings, the panel clip range, and a grid that lines its active children up by cellWidth.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.active) continue;
			t.localPosition = new Vector3(cellWidth * n++, 0f, t.localPosition.z);
		}
	}
}
