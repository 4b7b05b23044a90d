// Stand-in for ex2D's sprite classes (exPlane, exSpriteBase, exSprite): anchor, size, scale, colour and the atlas element shown, as data.
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public enum Anchor { TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight }

	public Anchor anchor = Anchor.MidCenter;
	public float width;
	public float height;
}

public class exSpriteBase : exPlane
{
	public Vector2 scale = new Vector2(1f, 1f);
}

public class exSprite : exSpriteBase
{
	public exAtlas atlas;
	public int index = -1;
	public Color color = Color.white;

	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset)
	{
		this.atlas = atlas;
		this.index = index;
	}
}
