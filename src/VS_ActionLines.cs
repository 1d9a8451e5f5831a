using UnityEngine;

/// <summary>
/// Scrolls a strip horizontally in a loop once a delay has passed, using real time unless
/// ignoreTimeScale is off.
/// </summary>
public class VS_ActionLines : IgnoreTimeScale
{
    private Vector3 initialPosition;

    // current time elapsed since level start
    private Transform cachedTransform;
    private float timeSinceStart;

    public float delay = 0.45f;
    public float speed = -10f;
    public float xBoundary = -480f;
    public float xSize = 960;
    public bool ignoreTimeScale = true;

	void Awake()
	{
        cachedTransform = transform;
        initialPosition = cachedTransform.localPosition;
	}

    protected override void OnEnable()
    {
        base.OnEnable();

        // Restarts from the original position and delay each time the object is enabled.
        cachedTransform.localPosition = initialPosition;
        timeSinceStart = 0f;
    }

	void OnDisable()
	{
	}

	void Start()
	{
	}
    
    void Update()
    {
        // UpdateRealTimeDelta keeps the lines moving even when the time scale is 0.
        float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;

        // increase the variable when the game is playing
        timeSinceStart += delta;
 
        // once the elapsed time exceeds the delay the item will be moved
        if (timeSinceStart > delay)
        {
            Vector3 scrollPos = cachedTransform.localPosition;
            scrollPos.x += delta * speed;
            
            // background scrolling
            float rest = 0;

            // The wrap depends on direction. With the default boundary of -480 and size of 960, a
            // strip moving left wraps when x drops below -1440. It reappears at -480 plus the
            // overshoot, so the spacing stays exact.
            if (speed < 0)
            {
                // we check if our background has reached the left edge of the screen
                if (scrollPos.x < xBoundary - xSize)
                {
                    // amount that an element has exceeded the screen
                    // we will use this variable to give more precision to the amount of background travel
                    rest = scrollPos.x - (xBoundary - xSize);
                    // if we see a element is off the screen we place the start position outside the screen
                    // to produce the cycle adding rest for more accuracy
                    scrollPos.x = xBoundary + rest;
                }
            }
            else
            {
                // we check if our background has reached the right edge of the screen
                if (scrollPos.x > xBoundary + xSize)
                {
                    // amount that an element has exceeded the screen
                    // we will use this variable to give more precision to the amount of background travel
                    rest = scrollPos.x - (xBoundary + xSize);
                    // if we see a element is off the screen we place the start position outside the screen
                    // to produce the cycle adding rest for more accuracy
                    scrollPos.x = xBoundary + rest;
                }
            }

            cachedTransform.localPosition = scrollPos;
        }
    }
}
