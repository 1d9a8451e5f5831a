using UnityEngine;

/// <summary>
/// Shows the splash. The tweens start one frame after activation, and the splash hides itself after
/// onScreenDuration.
/// </summary>
public class VS_Screen : MonoBehaviour
{
	public delegate void vsScreenDoneDelegate();
    private UITweener[] allTweenObjectArray;

    public float onScreenDuration = 3.0f;

    // objects inside
    public GameObject vsBg;
    public GameObject vsCenter;
    public GameObject vsGirl;
    public GameObject vsEnemy;

    private bool finishActivationNextUpdate = false;
    private int activationFrameStart = 0;

    public AudioClip vsScreenAudio;
	
	public vsScreenDoneDelegate onVSScreenDoneDelegate;

	void Awake()
	{
	}

    void OnEnable()
	{
		finishActivationNextUpdate = false;
		activationFrameStart = 0;
	}
	
	void OnDisable()
	{
		// Rewinds the tweens and cancels any pending OnScreenTimeDone, so a deactivated splash
		// never fires its done callback late.
		ResetTweenObjects(false);
		CancelInvoke();
	}

	void Start()
	{	
	}

	void ResetTweenObjects(bool playAfterReset)
	{
		if (allTweenObjectArray != null && allTweenObjectArray.Length > 0)
		{
			foreach (UITweener twenObj in allTweenObjectArray)
			{
				if (twenObj)
				{
					twenObj.Reset();
					// Samples at 0 so the widgets sit at their start pose before the first
					// rendered frame.
					twenObj.Sample(0f, false);
					if (playAfterReset)
					{
						twenObj.Play(true);
					}
				}
			}
		}
	}

    // Update is called once per frame
    void Update()
    {
		if (finishActivationNextUpdate)
		{
			// Waits at least one frame after activation, so the activated children and rebound
			// textures are in place before the tweens play.
			if (Time.frameCount > activationFrameStart)
			{
				ResetTweenObjects(true);

				if (vsScreenAudio)
				{
					GlobalPointer.audioListenerManager.PlaySFX(vsScreenAudio);
				}
				
				// A duration of 0 or less ends the splash immediately, within this same frame.
				if (onScreenDuration > 0)
				{
					Invoke("OnScreenTimeDone", onScreenDuration);
				}
				else
				{
					OnScreenTimeDone();
				}
							
				finishActivationNextUpdate = false;
				activationFrameStart = 0;
			}
		}
    }
	
	void OnScreenTimeDone()
	{
		// Deactivates before calling the delegate, because the manager destroys this object inside
		// the callback.
		NGUITools.SetActive(this.gameObject, false);
		
		// let other class the manager know the screennn hide.
		if (onVSScreenDoneDelegate != null)
		{
			onVSScreenDoneDelegate();
		}
	}
    
	public bool IsActive()
	{
		return this.gameObject.active;
	}
	
    public void Activate_VS_Screen()
    {	
		// An already active object is turned off first, so the switch to active sends the enable
		// messages again.
		if (this.gameObject.active)
		{	
			// see if the object is deactivated half way or not - if so it would have trouble show up. need to deactivate it first
			NGUITools.SetActive(this.gameObject, false);
		}
		
		// let NGUI know to activate it in case it forgot
		this.gameObject.active = true;
		
        if (vsBg)
        {
            NGUITools.SetActive(vsBg, true);
        }

        if (vsCenter)
        {
            NGUITools.SetActive(vsCenter, true);
        }

        if (vsGirl)
        {
            NGUITools.SetActive(vsGirl, true);
        }

        if (vsEnemy)
        {
            NGUITools.SetActive(vsEnemy, true);
        }

		// Texture binding is a bit different than other resources. Need to call again after everything is done.
		// THIS MUST BE CALLED BEFORE THE TWEEN OBJECTS (OR ANY MASKS-ASSOCIATED WITH THEM) TAKE THEIR PLACE.
		UISprite[] vsAllSprite = GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in vsAllSprite)
		{
			// Setting the atlas texture to null and back forces it to rebind, which is done before
			// the tweens sample.
			Texture2D temp = sprite.atlas.spriteMaterial.mainTexture as Texture2D;
			sprite.atlas.spriteMaterial.mainTexture = null;
			sprite.atlas.spriteMaterial.mainTexture = temp;
		}

		// Gathers the tweens only after the children are active.
		allTweenObjectArray = GetComponentsInChildren<UITweener>();
		ResetTweenObjects(false);
		
        finishActivationNextUpdate = true;
		// Records the frame so that Update can wait for the next one.
		activationFrameStart = Time.frameCount;
    }
}
