using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Script to be used on the Shadow projector object to update its size depending on object that it
/// need to projector a shadow from
/// </summary>
public class PizzaShadowProjector : MonoBehaviour 
{
	// plane y position
	public float shadowPlaneYPosition = 0.0f;

	// Position at the which the projector will be casting downward
	public float projectorYPosition = 3.8f;
	
	// Default field of view value for this projector
	public float initialFieldOfView = 20f;
	
	// Read only to see what the field of view currently is
	[HideInInspector] public float currentFieldOfView = 0.0f;
	
	// pizza shadow plane
	private PizzaShadowPlane pizzaShadowPlane;
	private Projector projectorComponent;

	/// <summary>
	/// Called when this component will be enable, before start, meaning component will run it's code
	/// </summary>
	void Awake() 
	{
		pizzaShadowPlane = GetComponentInChildren<PizzaShadowPlane>();
		projectorComponent = GetComponent<Projector>();
	}

	/// <summary>
	/// Called when this component will be enable, before start, meaning component will run it's code
	/// </summary>
	void OnEnable() 
	{
	}
	
	/// <summary>
	/// Called when this component will be disable, meaning component will not be running anymore
	/// its code
	/// </summary>
	void OnDisable() 
	{
	}
	
	/// <summary>
	/// Called when the particle spawn is spawned by the pool manager
	/// </summary>
	/// <param name="poolName"></param>
	void OnSpawned(string poolName)
	{
		// Each spawn from the pool resets the shadow size, so a reused projector does not keep the
		// last caller's field of view.
		UpdateFOV(initialFieldOfView);
	}
	
	/// <summary>
	/// Called when the particle spawn is despawned by the pool manager
	/// </summary>
	/// <param name="preload"></param>
	void OnDespawned(bool preload)
	{
	}
	
	/// <summary>
	/// Use this function for initialization
	/// </summary>
	void Start() 
	{	
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
	}
	
	/// <summary>
	/// Position and attach this object and plane to new transform
	/// </summary>
	/// <param name="transformToAttachTo"></param>
	public void UpdatePosition(Transform transformToAttachTo) 
	{
		// attach projector to new transform
		Vector3 newpos = transformToAttachTo.position;
		// The projector sits at a fixed height above the target and looks straight down, whatever
		// the target's own height.
		newpos.y = projectorYPosition;
		transform.position = newpos;
		transform.rotation = Quaternion.LookRotation(Vector3.down);

		if(pizzaShadowPlane)
		{
			// attach plane to projector
			Vector3 shadowPlanePos = transform.position;
			// The plane shares the projector's x and z but stays at its own fixed height to
			// receive the shadow.
			shadowPlanePos.y = shadowPlaneYPosition;
			pizzaShadowPlane.transform.position = shadowPlanePos;
			pizzaShadowPlane.transform.rotation = Quaternion.LookRotation(Vector3.up, Vector3.right);
		}
	}
	
	/// <summary>
	/// Update field of view, clamped between 0 and 180 degrees
	/// </summary>
	public void UpdateFOV (float newFov)
	{
		// Values outside 0 to 180 degrees are pinned, so 200 becomes 180 and -5 becomes 0.
		float newFovPercentClamp = Mathf.Clamp(newFov, 0.0f, 180.0f);
		
		if (projectorComponent)
		{
			// set field of view
			projectorComponent.fieldOfView = newFovPercentClamp;
			
			if(projectorComponent.enabled)
			{
				// A field of view of zero disables the projector and hides the shadow plane
				// instead of drawing an empty projection.
				if(Mathf.Approximately(0.0f, newFovPercentClamp))
				{
					projectorComponent.enabled = false;
					if(pizzaShadowPlane)
					{
						pizzaShadowPlane.renderer.enabled = false;
					}
				}
			}
			else
			{
				// Re-enabling needs more than 0.1, so values between 0 and 0.1 leave a disabled
				// projector and plane still off.
				if(newFovPercentClamp > 0.1f)
				{
					projectorComponent.enabled = true;
					if(pizzaShadowPlane)
					{
						pizzaShadowPlane.renderer.enabled = true;
					}
				}
			}
		}
		
		// Always holds the clamped value, even when no Projector component is present.
		currentFieldOfView = newFovPercentClamp;
	}
}
