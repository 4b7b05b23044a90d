// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite): their colour, text and sprite name as data; a label's relativeSize grows with its lines.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";

	// Printed size in units of the font size: half a unit per character of the longest line, one unit per line.
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}
