// Stand-in for NGUI's UIWidget: the base of the drawn interface elements (sprites, labels, textures).
// It holds what the scripts set (color/alpha, material); its pivot is its center, NGUI's default. Nothing is
// drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField]
	protected Color mColor = Color.white;

	[SerializeField]
	protected Material mMat;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// Offset of the widget's top-left corner from its pivot, the center, in units of its scale (x right,
	// y up).
	public Vector2 pivotOffset
	{
		get { return new Vector2(-0.5f, 0.5f); }
	}

	// Asks for the widget to be redrawn; nothing is drawn here.
	public void MarkAsChanged()
	{
	}
}
