/*
 * Runs one pooled cake projectile that swaps between three child visuals. The whole cake shows
 * while held and thrown, a smashed cake after it lands, and a smushed cake after the player runs
 * into the smashed one. While not detached it copies the attach transform each LateUpdate. Once
 * detached it slides left and down to groundPosition, gives one upward swipe hint, and is
 * despawned past the off-camera x limit. Trigger handlers on the whole and smashed children are
 * added on spawn and removed on despawn, and a pooled shadow projector follows the cake
 * throughout.
 */
using UnityEngine;

public class CarriageCake : MonoBehaviour
{	
	[HideInInspector]
	public Transform transformToAttachTo;
	
	public GameObject originalCake;
	private PhysicsDelegate originalCakePhysicComponent;
	
	public GameObject smashedCake;
	private Animation smashedCakeAnimComponent;
	private PhysicsDelegate smashedCakePhysicComponent;
	
	public GameObject smushedCake;
	private Animation smushedCakeAnimComponent;
	
	public ProjectileShadowProjector shadowProjectorPrefab;
	private ProjectileShadowProjector spawnedShadowProjector;
	
	public float movementSpeed = -8;
	public float fallSpeed = -4;
	public float groundPosition = 0.12f;
	
	[HideInInspector]
	public bool detached = false;
	
	private string spawnPoolName;
	
	public GameObject hitEffectPrefab;
	public GameObject hitSplatterEffectPrefab;
	
	public AudioClip cakeSplatSFX;
	public AudioClip cakeTakeHitSFX;
	
	private bool alreadyGaveRunnerDirectionHint = false;
	
	private void Awake()
	{
		originalCakePhysicComponent = originalCake.GetComponent<PhysicsDelegate>();
		
		smashedCakeAnimComponent = smashedCake.animation;
		smashedCakePhysicComponent = smashedCake.GetComponent<PhysicsDelegate>();
		
		smushedCakeAnimComponent = smushedCake.animation;
		
		// ClampForever leaves each break animation on its last frame.
		smashedCakeAnimComponent.wrapMode = WrapMode.ClampForever;
		smushedCakeAnimComponent.wrapMode = WrapMode.ClampForever;
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	/// <summary>
	/// Each reuse restores the whole cake, hides the other two, and clears detached and the hint
	/// flag.
	/// </summary>
	private void OnSpawned(string poolName)
	{
		spawnPoolName = poolName;
		
		detached = false;
		alreadyGaveRunnerDirectionHint = false;
		
		originalCake.SetActiveRecursively(true);
		smashedCake.SetActiveRecursively(false);
		smushedCake.SetActiveRecursively(false);
		
		originalCakePhysicComponent.onTriggerEnter += OnTriggerEnterOriginalCake;
		// The smashed child starts inactive, so its player trigger can only fire after the whole
		// cake has hit the floor.
		smashedCakePhysicComponent.onTriggerEnter += OnTriggerEnterSmashedCake;
		
		if(shadowProjectorPrefab)
		{
			// The projector appears at its prefab's own position and is then snapped to the cake
			// through transformToFollow and UpdatePosition.
			Transform spawnedObject = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(shadowProjectorPrefab.transform, shadowProjectorPrefab.transform.position, shadowProjectorPrefab.transform.rotation);
			if(spawnedObject)
			{
				spawnedShadowProjector = spawnedObject.GetComponent<ProjectileShadowProjector>();
				spawnedShadowProjector.transformToFollow = transform;
				spawnedShadowProjector.UpdatePosition();
			}
		}
	}
	
	private void OnDespawned(bool preload)
	{
		// Pairs with the subscriptions in OnSpawned, so reuse does not stack handlers.
		originalCakePhysicComponent.onTriggerEnter -= OnTriggerEnterOriginalCake;
		smashedCakePhysicComponent.onTriggerEnter -= OnTriggerEnterSmashedCake;
		
		if(spawnedShadowProjector)
		{
			// Clears the follow target before the projector goes back to its pool.
			spawnedShadowProjector.transformToFollow = null;
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
		}
	}
	
	private void Update()
	{
		if(detached)
		{
			Vector3 newPosition = transform.position;
			newPosition.x += movementSpeed*Time.deltaTime;
			newPosition.y += fallSpeed*Time.deltaTime;
			
			// y is clamped at groundPosition: with defaults, a cake released at y = 2.12 lands
			// after 0.5 s, having moved 4 units left.
			if(newPosition.y < groundPosition)
			{
				newPosition.y = groundPosition;
			}
			
			transform.position = newPosition;
			
			//give a swipe direction hint to the player
			if(!alreadyGaveRunnerDirectionHint)
			{
				GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Up, 2f);
				
				alreadyGaveRunnerDirectionHint = true;
			}
		}
		
		// This off-camera check also runs while the cake is still attached.
		if(transform.position.x < GlobalValues.xNegativeValueOffCamera)
		{
			PoolManager.Pools[spawnPoolName].Despawn(transform);
		}
	}
	
	private void LateUpdate()
	{
		//move to attach bone
		if(!detached && transformToAttachTo != null)
		{
			transform.position = transformToAttachTo.position;
			transform.rotation = transformToAttachTo.rotation;
			transform.localScale = transformToAttachTo.localScale;
		}
		
		if(spawnedShadowProjector)
		{
			spawnedShadowProjector.UpdatePosition();
		}
	}
	
	private void OnTriggerEnterOriginalCake(Collider other)
	{
		// Floor contact before release is ignored.
		if(detached && other.tag == GlobalValues.floorColliderTag)
		{
			originalCake.SetActiveRecursively(false);
			smashedCake.SetActiveRecursively(true);
			
			smashedCakeAnimComponent.Rewind();
			smashedCakeAnimComponent.Play();
			
			if(hitSplatterEffectPrefab)
			{
				Quaternion spawnRotation = Quaternion.identity;
				spawnRotation.SetLookRotation(new Vector3(0f,1f,0f));
				
				Vector3 spawnPosition = transform.position;
				// The splatter sits on y = 0 rather than at the cake's height.
				spawnPosition.y = 0f;
				
				//impact effect
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitSplatterEffectPrefab.transform, spawnPosition, spawnRotation);
			}
			
			if(cakeSplatSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(cakeSplatSFX);
			}
		}
	}
	
	private void OnTriggerEnterSmashedCake(Collider other)
	{
		if(other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.CarriageCakeAttackHit();
			
			smashedCake.SetActiveRecursively(false);
			smushedCake.SetActiveRecursively(true);
			
			smushedCakeAnimComponent.Rewind();
			smushedCakeAnimComponent.Play();
			
			if(hitEffectPrefab)
			{
				//impact effect
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation);
			}
			
			if(hitSplatterEffectPrefab)
			{
				Quaternion spawnRotation = Quaternion.identity;
				spawnRotation.SetLookRotation(new Vector3(0f,1f,0f));
				
				//impact effect
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitSplatterEffectPrefab.transform, transform.position, spawnRotation);
			}
			
			if(cakeTakeHitSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(cakeTakeHitSFX);
			}
		}
	}
}
