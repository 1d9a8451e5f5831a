// Stand-in for NGUI's UIWidget: the base of the drawn interface elements (sprites, labels, textures).
// It holds what the scripts set (color/alpha, material, pivot); nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField]
	protected Color mColor = Color.white;

	[SerializeField]
	protected Pivot mPivot = Pivot.Center;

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

	// Offset of the widget's top-left corner from its pivot, in units of its scale (x right, y up):
	// (0, 0) for TopLeft, (-0.5, 0.5) for Center, (-1, 1) for BottomRight.
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom)
			{
				v.x = -0.5f;
			}
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight)
			{
				v.x = -1f;
			}
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right)
			{
				v.y = 0.5f;
			}
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight)
			{
				v.y = 1f;
			}
			return v;
		}
	}

	// Asks for the widget to be redrawn; nothing is drawn here.
	public void MarkAsChanged()
	{
	}
}
