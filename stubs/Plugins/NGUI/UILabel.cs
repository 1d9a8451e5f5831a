// Stand-in for NGUI's UILabel: a widget showing `text`.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	string mText = "";

	// Setting null is ignored, as in NGUI.
	public string text
	{
		get { return mText; }
		set
		{
			if (value != null)
			{
				mText = value;
			}
		}
	}

	// Sets the label's color from its components.
	public void UpdateColor(float r, float g, float b, float a)
	{
		color = new Color(r, g, b, a);
	}
}
