// Stand-in for NGUI's UISprite: a widget showing the sprite named spriteName from its atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}
