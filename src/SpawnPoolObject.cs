/*
 * Parks and restores a pooled object's animated child. Awake caches the child's parent, local
 * pose, Animation and renderers. OnDespawned moves the child under a far-off-screen container,
 * hides its renderers and stops its animation. OnSpawned moves it back to its saved place, shows
 * it, replays the default clip and stores the pool name that the kill scripts use to despawn the
 * object.
 */
using UnityEngine;

public class SpawnPoolObject : MonoBehaviour
{
	// cache this when spawn/despawn
    [HideInInspector]
	public Transform cachedTransform;
	
	/// <summary>
	/// Until OnSpawned sets it, KillObjectWhenAnimEnd and KillWhenParticleSystemDone destroy the
	/// object rather than despawn it whenever this equals string.Empty.
	/// </summary>
	[HideInInspector]
	public string spawnedPoolName;

    public GameObject animationObject;
    private Animation animationObjectAnimComponent;
	
	public bool setDefaultAnimClipLooping = false;

    /// <summary>
    /// Awake first saves where the child sat. Each OnDespawned refreshes the values just before
    /// parking, so OnSpawned returns the child to its most recent place.
    /// </summary>
    private Transform animationObjectParent;
    private Vector3 localAnimationObjectPosition;
    private Vector3 localAnimationObjectRotation;
    
    private MeshRenderer[] animationObjectMeshArray;
    private SkinnedMeshRenderer[] animationObjectSkinnedMeshArray;


	public bool isHudObject = false;

	void Awake()
	{
        cachedTransform = gameObject.transform;
        
        if (animationObject)
        {
            animationObjectAnimComponent = animationObject.GetComponent(typeof(Animation)) as Animation;
            if (animationObjectAnimComponent && animationObjectAnimComponent.clip && setDefaultAnimClipLooping)
            {
                // Only the default clip's state is set to loop, and only once, in Awake.
                animationObjectAnimComponent[animationObjectAnimComponent.clip.name].wrapMode = WrapMode.Loop;
            }
            
            animationObjectParent = animationObject.transform.parent;
            localAnimationObjectPosition = animationObject.transform.localPosition;
            localAnimationObjectRotation = animationObject.transform.localEulerAngles;
            
            animationObjectSkinnedMeshArray = animationObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            
            animationObjectMeshArray = animationObject.GetComponentsInChildren<MeshRenderer>();
        }
		
	}

	void OnEnable()
	{
	}
    
    private void EnableMeshArray(bool enabled)
    {
        if (animationObjectMeshArray != null && animationObjectMeshArray.Length > 0)
        {
            foreach (MeshRenderer meshItem in animationObjectMeshArray)
            {
                meshItem.enabled = enabled;
            }
        }
        
        if (animationObjectSkinnedMeshArray != null && animationObjectSkinnedMeshArray.Length > 0)
        {
            foreach (SkinnedMeshRenderer meshItem in animationObjectSkinnedMeshArray)
            {
				meshItem.enabled = enabled;
            }
        }        
    }

	void OnSpawned(string poolName)
	{
		spawnedPoolName = poolName;
		
        if (animationObject)
        {
            // Undo the parking done in OnDespawned before the renderers are shown again.
            animationObject.transform.parent = animationObjectParent;
            animationObject.transform.localPosition = localAnimationObjectPosition;
            animationObject.transform.localEulerAngles = localAnimationObjectRotation;
            
            EnableMeshArray(true);
            
            // An Animation with playAutomatically off is left stopped after spawning.
            if (animationObjectAnimComponent && animationObjectAnimComponent.clip && animationObjectAnimComponent.playAutomatically)
            {
                animationObjectAnimComponent.Play();
            }
        }

		// HUD objects are reset to their parent's origin with unit scale on every spawn.
		if (isHudObject)
		{
			// just put it back to 0
			cachedTransform.localPosition = Vector3.zero;
			cachedTransform.localEulerAngles = Vector3.zero;
			cachedTransform.localScale = Vector3.one;
		}
    }

	void OnDespawned(bool preload)
	{
        // sample first animation frame on preload to avoid weird artifacts
        if (animationObject)
        {
            if (preload)
            {
                // probably not needed
                if (animationObjectAnimComponent)
                {
                    animationObjectAnimComponent.Sample();
                }

                // sample the first frame to avoid weird artifacts like shadow popping
                if (animationObjectAnimComponent && animationObjectAnimComponent.clip)
                {
                    // Enable the default clip's state at time 0 and sample once, so the child is
                    // posed at its first frame. Then restore the state's previous enabled flag and
                    // time, leaving its playback settings unchanged.
                    AnimationState state = animationObjectAnimComponent[animationObjectAnimComponent.clip.name];
                    
                    bool oldStateEnabled = state.enabled;
                    float oldTime = state.time;
                    
                    state.enabled = true;
                    state.time = 0f;
                    animationObjectAnimComponent.Sample();
                    state.enabled = oldStateEnabled;
                    state.time = oldTime;
                }
            }

            // Save the pose before parking. The order matters, because after the next lines the
            // transform holds the container and zero values.
            animationObjectParent = animationObject.transform.parent;
            localAnimationObjectPosition = animationObject.transform.localPosition;
            localAnimationObjectRotation = animationObject.transform.localEulerAngles;
            
            animationObject.transform.parent = GlobalPointer.farOffscreenObjectContainerTransform;
            animationObject.transform.localPosition = Vector3.zero;
            animationObject.transform.localEulerAngles = Vector3.zero;
            
            EnableMeshArray(false);
            
            if (animationObjectAnimComponent)
            {
                animationObjectAnimComponent.Stop();
            }
        }
	}
}   
