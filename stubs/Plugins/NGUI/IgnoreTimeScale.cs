// Stand-in for NGUI's IgnoreTimeScale: a MonoBehaviour base that measures the frame's real (unscaled) time,
// so that derived scripts and tweens keep moving while Time.timeScale is 0.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mRt = 0f;
	float mTimeStart = 0f;
	float mTimeDelta = 0f;
	bool mTimeStarted = false;

	// Time.realtimeSinceStartup as of the last UpdateRealTimeDelta call.
	protected float realTime
	{
		get { return mRt; }
	}

	protected virtual void OnEnable()
	{
		mTimeStarted = true;
		mTimeDelta = 0f;
		mTimeStart = Time.realtimeSinceStartup;
	}

	// Call once per frame: returns the real time since the previous call (or since OnEnable).
	protected float UpdateRealTimeDelta()
	{
		mRt = Time.realtimeSinceStartup;
		if (mTimeStarted)
		{
			mTimeDelta = Mathf.Max(0f, mRt - mTimeStart);
			mTimeStart = mRt;
		}
		else
		{
			mTimeStarted = true;
			mTimeDelta = 0f;
		}
		return mTimeDelta;
	}
}
