/*
 * Moves a landed pizza left along the ground at y = 0, with a pooled shadow projector that trails
 * it, and despawns it once it passes the left edge of the view. The projector's field of view is
 * left alone until another component writes a positive shadowProjectorFov after spawning.
 */
using UnityEngine;

public class PizzaGuyGroundHit : MonoBehaviour 
{
	public PizzaShadowProjector pizzaShadowProjectorPrefab;
	public Transform pizzaShadowProjectorTransformToFollow;
	private PizzaShadowProjector spawnedPizzaShadowProjector;
	
	public float movementSpeed = -8.0f;
	
	private SpawnPoolObject spawnPoolObject;
	
	/// <summary>
	/// A negative value means no width was handed over. OnSpawned resets it to -1, and only
	/// positive values reach the projector.
	/// </summary>
	[HideInInspector]
	public float shadowProjectorFov = -1.0f;

	#region Unity methods
	void Awake()
	{	
		Animation animationComponent = GetComponentInChildren<Animation>();
	
		// ClampForever holds the clip on its last frame instead of looping it.
		animationComponent.clip.wrapMode = WrapMode.ClampForever;
		
		spawnPoolObject = GetComponent<SpawnPoolObject>();
	}
	
	void OnSpawned()
	{	//pizza spawned
		if(pizzaShadowProjectorPrefab)
		{
			Transform spawned = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(pizzaShadowProjectorPrefab.transform, transform.position, transform.rotation);
	
			if(spawned)
			{
				spawnedPizzaShadowProjector = spawned.GetComponent<PizzaShadowProjector>();
			
				spawnedPizzaShadowProjector.UpdatePosition(transform);
			}
		}
		
		shadowProjectorFov = -1.0f;
	}
	
	void OnDespawned(bool preload)
	{
		if(spawnedPizzaShadowProjector)
		{	
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedPizzaShadowProjector.transform);
		}
	}
	
	void Update()
	{
		//UPDATE NORMAL
		Vector3 tempPos = transform.position;

		tempPos.x += movementSpeed * Time.deltaTime;
		tempPos.y = 0f;
		
		transform.position = tempPos;
		
		if(transform.position.x < GlobalValues.xNegativeValueOffCamera) // Despawn and put in pool when out of game window
		{
			PoolManager.Pools[spawnPoolObject.spawnedPoolName].Despawn(transform);
		}
		
		// The Approximately check skips the UpdateFOV call once the projector already has this
		// width.
		if(spawnedPizzaShadowProjector && shadowProjectorFov > 0.0f && !Mathf.Approximately(spawnedPizzaShadowProjector.currentFieldOfView, shadowProjectorFov))
		{
			spawnedPizzaShadowProjector.UpdateFOV(shadowProjectorFov);
		}
	}	
	
	void LateUpdate()
	{
		if(spawnedPizzaShadowProjector)
		{
			// The projector follows the optional pizzaShadowProjectorTransformToFollow and falls
			// back to this object's own transform.
			spawnedPizzaShadowProjector.UpdatePosition(pizzaShadowProjectorTransformToFollow? pizzaShadowProjectorTransformToFollow : transform);
		}
	}
	#endregion	
}
