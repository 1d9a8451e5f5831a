// Stand-in for NGUI's UISlider, horizontal: holds sliderValue (0 to 1). When the value changes (and once at
// Start) it resizes the foreground (its fillAmount if it is a UIFilledSprite, else its x scale, out of
// fullSize) and moves the thumb to the foreground's end.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public Transform thumb;
	public Vector2 fullSize = Vector2.zero;

	[SerializeField]
	float rawValue = 1f;

	bool mInitDone = false;

	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	void Init()
	{
		mInitDone = true;
		if (foreground != null && fullSize == Vector2.zero)
		{
			fullSize = foreground.localScale;
		}
	}

	void Start()
	{
		Init();
		Set(rawValue, true);
	}

	void Set(float input, bool force)
	{
		if (!mInitDone)
		{
			Init();
		}
		float val = Mathf.Clamp01(input);
		if (val < 0.001f)
		{
			val = 0f;
		}
		float prev = rawValue;
		rawValue = val;
		if (!force && prev == val)
		{
			return;
		}

		Vector3 scale = fullSize;
		scale.x *= val;

		if (foreground != null)
		{
			UIFilledSprite filled = foreground.GetComponent<UIFilledSprite>();
			if (filled != null)
			{
				filled.fillAmount = val;
			}
			else
			{
				foreground.localScale = scale;
			}
		}

		if (thumb != null)
		{
			Vector3 pos = thumb.localPosition;
			pos.x = scale.x;
			thumb.localPosition = pos;
		}
	}
}
