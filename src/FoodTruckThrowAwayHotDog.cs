using UnityEngine;

/// <summary>
/// Hotdog that eases onto a followed transform, or slides left off screen when forced to.
/// </summary>
public class FoodTruckThrowAwayHotDog : MonoBehaviour
{
	private Transform _transformToFollow;		//transform that we should be following to set position and rotation

	public float translateOffScreenSpeed = 5;	//speed to translate hotdog off screen 
	private Transform cachedTransform;
	[HideInInspector] public bool forceTranslateOffScreen;
	
	/// <summary>
	/// Over 0.1 s the lerp ratio climbs to 1, then the hotdog locks onto the target.
	/// </summary>
	private float interpolationTime = 0.1f;		//value in secs to automatically interpolate to fixed transform
	private float timeFollowing;
	
	private string spawnPoolName;				//to keep track when flagged to translate offscreen

	

	public Transform transformToFollow
	{
		get { return _transformToFollow; }
		set
		{
			_transformToFollow = value;
			
			//reset time flag to interpolate
			timeFollowing = 0;
		}
	}


	#region MonoBehaviour
	void Awake()
	{
		cachedTransform = transform;
	}


	void OnSpawned(string poolName)
	{
		forceTranslateOffScreen = false;
		spawnPoolName = poolName;
	}
	
	void OnDespawned(bool preload)
	{
		transformToFollow = null;
	}


	void Update()
	{
		timeFollowing += Time.deltaTime;

		//check flag to translate directly
		if (forceTranslateOffScreen)
		{
			Vector3 currentPosition = cachedTransform.position;
			// Moves only along x. The despawn check uses the new x from this frame.
			currentPosition.x -= translateOffScreenSpeed * Time.deltaTime;
			cachedTransform.position = currentPosition;

			//despawn it if is far away
			if (currentPosition.x < GlobalValues.xNegativeValueOffCamera)
			{
				PoolManager.Pools[spawnPoolName].Despawn(transform);
			}
		}
	}

	//update position and rotation
	//force to complete the interpolation on LateUpdate()
	void LateUpdate()
	{
		if (transformToFollow && !forceTranslateOffScreen)
		{
			//do the magic of interpolation here using the palyer position as a target
			float interpolationRatio = Mathf.Min(timeFollowing / interpolationTime, 1.0f);
			
			Vector3 currentPosition = cachedTransform.position;
			Quaternion currentRotation = cachedTransform.rotation;
			Vector3 newPosition = Vector3.Lerp(currentPosition, transformToFollow.position, interpolationRatio);
			Quaternion newRotation = Quaternion.Lerp(currentRotation, transformToFollow.rotation, interpolationRatio);
			
			cachedTransform.position = newPosition;
			cachedTransform.rotation = newRotation;
			// Scale snaps to the target; only position and rotation are eased.
			cachedTransform.localScale = transformToFollow.localScale;
		}
	}
	#endregion	//MonoBehaviour
}
