using UnityEngine;

/// <summary>
/// Landed bottle that rolls left along the ground and despawns once it is off camera.
/// </summary>
public class FoodTruckMustardGroundHit : MonoBehaviour
{
	private SpawnPoolObject spawnPoolObject;

	public FallingProjectileShadowProjector shadowProjectorPrefab;
	public Transform shadowProjectorTransformToFollow;
	private FallingProjectileShadowProjector spawnedShadowProjector;
 
	public float movementSpeed = -8;	//how fast will this projectile move
	/// <summary>
	/// A value of -1 or less means unset, and Update then leaves the shadow FOV alone. The thrower
	/// sets it right after spawning.
	/// </summary>
	[HideInInspector] public float shadowProjectorFov = -1;		//need to set this explicit because at least on Unity4.2.1 it ignores shader properties from pooled gameobjects

	#region MonoBehaviour
	void Awake()
	{
		Animation animationComponent = GetComponentInChildren<Animation>();
		// Changes the shared clip asset. This throws if there is no child Animation or clip.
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
		// Y is pinned to 0 each frame, whatever height the bottle landed at.
		currentPosition.y = 0;									//ensure Y is fixed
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
