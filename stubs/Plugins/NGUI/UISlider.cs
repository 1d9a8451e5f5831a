// Stand-in for NGUI's UISlider: holds sliderValue (0 to 1). When the value changes (and once at Start) it
// resizes the foreground (its fillAmount if it is a UIFilledSprite, else its scale along the direction,
// out of fullSize), moves the thumb to the foreground's end, and sends functionName to eventReceiver with
// the new value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public Transform foreground;
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public Vector2 fullSize = Vector2.zero;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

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
		if (direction == Direction.Horizontal)
		{
			scale.x *= val;
		}
		else
		{
			scale.y *= val;
		}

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
			if (direction == Direction.Horizontal)
			{
				pos.x = scale.x;
			}
			else
			{
				pos.y = scale.y;
			}
			thumb.localPosition = pos;
		}

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
	}
}
