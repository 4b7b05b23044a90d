// Stand-in for ex2D's exSpriteFont: a text sprite whose boundingRect is measured from its text (fixed glyph size) times its scale, placed by its anchor.
using System;
using UnityEngine;

public class exSpriteFont : exSpriteBase
{
	const float GlyphWidth = 16f, LineHeight = 32f;

	public string text = "";

	public Rect boundingRect
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			float w = longest * GlyphWidth * Math.Abs(scale.x), h = lines.Length * LineHeight * Math.Abs(scale.y);
			int col = (int)anchor % 3, row = (int)anchor / 3;
			return new Rect(-w * col / 2f, -h * (2 - row) / 2f, w, h);
		}
	}
}
