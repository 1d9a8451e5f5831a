// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite draws from; only its material is used.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}
