// Stand-in for NGUI's TweenColor: tweens the color of the widget on its object (or, failing that, of the
// first widget below it) from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	UIWidget widget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
				if (mWidget == null)
				{
					mWidget = GetComponentInChildren<UIWidget>();
				}
			}
			return mWidget;
		}
	}

	Color color
	{
		get { return widget != null ? widget.color : Color.black; }
		set
		{
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	// Tweens go's color from its current value to `color` over `duration` seconds.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
