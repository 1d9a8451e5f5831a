using UnityEngine;

// Unity has a bug where it's never sampled the first frame - this script will force Unity to sample an animation on awake.
public class ForceAnimSampleOnAwake : MonoBehaviour
{
	/// <summary>
	/// Samples the default clip at time 0 and then puts back its enabled flag and time, so only the
	/// pose changes.
	/// </summary>
	void Awake()
	{	
		if (animation && animation.clip)
		{
			bool oldEnabled = animation[animation.clip.name].enabled;
			float oldTime = animation[animation.clip.name].time;
			
			animation[animation.clip.name].enabled = true;
			animation[animation.clip.name].time = 0f;
			animation.Sample();
			
			animation[animation.clip.name].enabled = oldEnabled;
			animation[animation.clip.name].time = oldTime;
		}
		else
		{
			// Needs an Animation component with a default clip.
			Debug.LogError("ForceAnimSampleOnAwake require an animation component with a default clip");
		}
	}
	
	void OnEnable()
	{	
	}
	
	void OnDisable()
	{
	}

	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
