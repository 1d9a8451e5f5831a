using UnityEngine;

/// <summary>
/// Landed pretzel. It moves left at movementSpeed with y held at 0, and despawns past the
/// off-camera x.
/// </summary>
public class FoodTruckPretzelHitGround : MonoBehaviour
{
	private SpawnPoolObject spawnPoolObject;

	public FallingProjectileShadowProjector shadowProjectorPrefab;
	public Transform shadowProjectorTransformToFollow;
	private FallingProjectileShadowProjector spawnedShadowProjector;

	public float movementSpeed = -8;	//how fast will this projectile move
	/// <summary>
	/// A value of -1 or less means unset. The pretzel sets it right after Spawn.
	/// </summary>
	[HideInInspector] public float shadowProjectorFov = -1;		//need to set this explicit because at least on Unity4.2.1 it ignores shader properties from pooled gameobjects

	#region MonoBehaviour
	void Awake()
	{
		Animation animationComponent = GetComponentInChildren<Animation>();
		// Sets the wrap mode on the shared clip. This requires a child Animation with a clip.
		animationComponent.clip.wrapMode = WrapMode.ClampForever;

		spawnPoolObject = GetComponent<SpawnPoolObject>();
	}


	void OnSpawned()
	{
		//we create the shadow projector on the projectors pool
		if (shadowProjectorPrefab)
		{
			Transform projectorSpawned = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(shadowProjectorPrefab.transform, transform.position, transform.rotation);
			if (projectorSpawned)
			{
				spawnedShadowProjector = projectorSpawned.GetComponent<FallingProjectileShadowProjector>();
				
				//set the follow transform
				spawnedShadowProjector.UpdatePosition(transform);
			}
		}
		
		//reset the fov of the shadow projector
		shadowProjectorFov = -1;
	}
	
	void OnDespawned(bool preload)
	{
		//despawn the shadow too
		if (spawnedShadowProjector)
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
	}


	void Update()
	{
		//movve forward to the target
		Vector3 currentPosition = transform.position;
		currentPosition.x += movementSpeed * Time.deltaTime;	//update X position
		currentPosition.y = 0;									//ensure Y is fixed
		// Y is held at ground level every frame.
		transform.position = currentPosition;					//move this object

		//check if this eneteres the lose trigger
		if (transform.position.x < GlobalValues.xNegativeValueOffCamera)
		{
			//despawn this object
			PoolManager.Pools[spawnPoolObject.spawnedPoolName].Despawn(transform);
		}

		//check fov of the shadow
		if (spawnedShadowProjector && (shadowProjectorFov > 0) && !Mathf.Approximately(spawnedShadowProjector.currentFieldOfView, shadowProjectorFov))
		{
			spawnedShadowProjector.UpdateFOV(shadowProjectorFov);
		}
	}

	//move this later to judge the value of the last frame instead of current frame
	//so we can see if the projectile is in the front or back lane
	void LateUpdate()
	{
		//UPDATE the shadow position
		if (spawnedShadowProjector)
			spawnedShadowProjector.UpdatePosition((shadowProjectorTransformToFollow != null) ? shadowProjectorTransformToFollow : transform);
	}
	#endregion	//MonoBehaviour
}
