// Stand-in for NGUI's UICheckbox: holds isChecked. At Start it takes startsChecked (eventReceiver defaults
// to its own object) and sends functionName to eventReceiver with the state; afterwards every change of
// isChecked sends it again. A click (OnClick, see UICamera.HostClick) toggles it. isStarted tells whether
// Start has run.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	public bool isStarted
	{
		get { return mStarted; }
	}

	void Awake()
	{
		mChecked = startsChecked;
	}

	void Start()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
		}
		else if (mChecked != state)
		{
			mChecked = state;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
