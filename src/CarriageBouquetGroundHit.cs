/*
 * Slides a pooled ground bouquet left along y = 0 and returns it to its pool once it passes the
 * off-camera x limit. Its own pooled shadow projector follows it, or
 * shadowProjectorTransformToFollow when that is set, and uses the field of view the falling
 * bouquet left in shadowProjectorFov.
 */
using UnityEngine;

public class CarriageBouquetGroundHit : MonoBehaviour
{
	private SpawnPoolObject spawnPoolObject;
	public float movementSpeed = -8f;
	public FallingProjectileShadowProjector shadowProjectorPrefab;
	public Transform shadowProjectorTransformToFollow;
	private FallingProjectileShadowProjector spawnedShadowProjector;
	
	/// <summary>
	/// -1 means no size was handed over; Update only applies values above 0.
	/// </summary>
	[HideInInspector]
	public float shadowProjectorFov = -1f; //used to store the fov of the shadow at the moment the bouquet hit the ground
	
	private void Awake()
	{
		Animation animationComponent = GetComponentInChildren<Animation>();
		// ClampForever holds the clip on its last frame once it has played.
		animationComponent.clip.wrapMode = WrapMode.ClampForever;
		
		spawnPoolObject = GetComponent<SpawnPoolObject>();
	}
	
	private void OnSpawned()
	{
		if(shadowProjectorPrefab)
		{
			Transform spawnedObject = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(shadowProjectorPrefab.transform, transform.position, transform.rotation);
			if(spawnedObject)
			{
				spawnedShadowProjector = spawnedObject.GetComponent<FallingProjectileShadowProjector>();
				spawnedShadowProjector.UpdatePosition(transform);
			}
		}
		
		// Clears any size from an earlier use of this pooled object.
		shadowProjectorFov = -1f;
	}
	
	private void OnDespawned(bool preload)
	{
		if(spawnedShadowProjector)
		{
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
		}
	}
	
	private void Update()
	{
		Vector3 newPosition = transform.position;
		newPosition.x += movementSpeed*Time.deltaTime;
		newPosition.y = 0; //force it to be at ground level;
		transform.position = newPosition;
		
		// The despawn uses the pool name recorded on the SpawnPoolObject component fetched in
		// Awake.
		if(transform.position.x < GlobalValues.xNegativeValueOffCamera)
		{
			PoolManager.Pools[spawnPoolObject.spawnedPoolName].Despawn(transform);
		}
		
		// Pushes the handed-over size only when the projector's current value differs from it, so
		// repeated frames do not reapply the same FOV.
		if(spawnedShadowProjector && shadowProjectorFov > 0f && !Mathf.Approximately(spawnedShadowProjector.currentFieldOfView, shadowProjectorFov))
		{
			spawnedShadowProjector.UpdateFOV(shadowProjectorFov);
		}
	}
	
	private void LateUpdate()
	{
		if(spawnedShadowProjector)
		{
			// Falls back to this object's transform when no follow target is set.
			spawnedShadowProjector.UpdatePosition(shadowProjectorTransformToFollow ? shadowProjectorTransformToFollow : transform);
		}
	}
}
