// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its object (or, failing that, of the
// first widget below it) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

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

	float alpha
	{
		get { return widget != null ? widget.alpha : 0f; }
		set
		{
			if (widget != null)
			{
				widget.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	// Tweens go's alpha from its current value to `alpha` over `duration` seconds.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
