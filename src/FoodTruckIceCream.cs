/*
 * Runs a pooled two-part ice cream projectile that follows transformToAttachTo until detached,
 * then drifts along negative x while dropping toward a ground height. When the intact model
 * touches the floor, it is swapped for a smushed model that plays its animation, speeds up along
 * x, spawns a splat and hints an upward swipe. Only the smushed model reports player hits, at most
 * once per spawn. Trigger handlers on both models and a following shadow projector are attached on
 * each spawn and released on each despawn.
 */
using UnityEngine;

public class FoodTruckIceCream : MonoBehaviour 
{
	public GameObject originalIceCream;
	private PhysicsDelegate originalIceCreamPhysicComponent;
	
	public GameObject smushedIceCream;
	private Animation smushedIceCreamAnimComponent;
	private PhysicsDelegate smushedIceCreamPhysicComponent;
	
	[HideInInspector]
	public Transform 					transformToAttachTo;
	public float						movementSpeedWhileFalling 		= -2;
	public float						movementSpeed 	= -8;
	public float						fallSpeed 		= -4;
	public float						groundPosition	= 0.12f;
	
	// Shadow
	public ProjectileShadowProjector shadowProjectorPrefab;
	private ProjectileShadowProjector spawnedShadowProjector;
	
	[HideInInspector]
	public bool detached;
	private string spawnPoolName;
	private Quaternion initialRotation;
	
	// Effects
	public GameObject hitEffectPrefab;
	public GameObject splatEffectPrefab;
	
	// Sounds
	public AudioClip splatSFX;
	public AudioClip takeHitSFX;
	
	private bool alreadyHit;
	
	void Awake()
	{
		originalIceCreamPhysicComponent = originalIceCream.GetComponent<PhysicsDelegate>();
		
		// Set to ClampForever so the smush animation holds its last frame instead of returning to
		// the first.
		smushedIceCreamAnimComponent = smushedIceCream.animation;
		smushedIceCreamPhysicComponent = smushedIceCream.GetComponent<PhysicsDelegate>();
		if (smushedIceCreamAnimComponent)
		{
			smushedIceCreamAnimComponent.wrapMode = WrapMode.ClampForever;
		}
		
		// Kept so the smushed model can be set back to the rotation captured here when it lands,
		// whatever rotation the attached phase left.
		initialRotation = transform.rotation;
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		
	}
	
	void OnSpawned( string poolName )
	{
		spawnPoolName 	= poolName;
		detached 		= false;
		alreadyHit		= false;
		
		// Reset visuals
		originalIceCream.SetActiveRecursively(true);
		smushedIceCream.SetActiveRecursively(false);
		
		// Set delegates
		originalIceCreamPhysicComponent.onTriggerEnter += OnTriggerEnterOriginalIceCream;
		smushedIceCreamPhysicComponent.onTriggerEnter += OnTriggerEnterSmushedIceCream;
		
		// Spawn shadow projector
		if ( shadowProjectorPrefab )
		{
			Transform spawnedCopy = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn( shadowProjectorPrefab.transform, shadowProjectorPrefab.transform.position, shadowProjectorPrefab.transform.rotation );
			
			if ( spawnedCopy )
			{
				spawnedShadowProjector = spawnedCopy.GetComponent<ProjectileShadowProjector>();
				spawnedShadowProjector.transformToFollow = transform;
				spawnedShadowProjector.UpdatePosition();
			}
		}
	}
	void OnDespawned( bool preload )
	{
		// Reset delegates
		originalIceCreamPhysicComponent.onTriggerEnter -= OnTriggerEnterOriginalIceCream;
		smushedIceCreamPhysicComponent.onTriggerEnter -= OnTriggerEnterSmushedIceCream;
		
		// Despawn shadow projector
		if ( spawnedShadowProjector )
		{
			spawnedShadowProjector.transformToFollow = null;
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn( spawnedShadowProjector.transform );
		}
	}
	
	void Update()
	{
		if ( detached )
		{
			Vector3 newPosition = transform.position;
		
			// going down
			if (originalIceCream.active)
			{
				newPosition.x += movementSpeedWhileFalling * Time.deltaTime;
			}
			else // going in the defined direction
			{	
				newPosition.x += movementSpeed * Time.deltaTime;
			}
			
			// It falls at 4 units per second. From a y of 2.12 it would reach the 0.12 ground in
			// 0.5 s and then stay there because of the cap below.
			newPosition.y += fallSpeed * Time.deltaTime;
			
			// cap to the ground position
			if (newPosition.y < groundPosition)
			{
				newPosition.y = groundPosition;	
			}
		
			transform.position = newPosition;
		}
		
		if ( transform.position.x < GlobalValues.xNegativeValueOffCamera )
		{
			PoolManager.Pools[spawnPoolName].Despawn( transform );
		}
	}
	
	void LateUpdate()
	{
		if ( !detached && transformToAttachTo != null )
		{
			transform.position = transformToAttachTo.position;
			transform.rotation = transformToAttachTo.rotation;
			transform.localScale = transformToAttachTo.localScale;
		}
		
		if ( spawnedShadowProjector )
		{
			spawnedShadowProjector.UpdatePosition();
		}
	}
	
	void OnTriggerEnterOriginalIceCream( Collider other )
	{
		// Floor contact is ignored while the ice cream is still attached, so touching the floor
		// during the truck's animation does not smush it.
		if ( detached && other.tag == GlobalValues.floorColliderTag )
		{
			// Hide original ice cream, display the smushed one
			originalIceCream.SetActiveRecursively(false);
			// Restores the rotation captured in Awake so the smushed model lies as authored.
			transform.rotation = initialRotation;
			smushedIceCream.SetActiveRecursively(true);
			
			if ( smushedIceCreamAnimComponent )
			{
				smushedIceCreamAnimComponent.Rewind();
				smushedIceCreamAnimComponent.Play();
			}
			if ( splatEffectPrefab )
			{
				Quaternion up = Quaternion.identity;
				// A look rotation along +y points the splat effect up from the ground.
				up.SetLookRotation( new Vector3(0,1,0) );
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn( splatEffectPrefab.transform, transform.position, up );
			}
			
			// Play the sound
			if (splatSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(splatSFX);
			}
			
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Up, 2);
		}
	}
	
	void OnTriggerEnterSmushedIceCream( Collider other )
	{
		// The smushed model is inactive until landing, so this handler can only fire after the
		// swap.
		if ( !alreadyHit && other.tag == GlobalValues.playerBoneTag )
		{
			GlobalPointer.runnerDefenseLogic.FoodTruckIceCreamAttackHit();
			
			// Play hit effect
			if ( hitEffectPrefab )
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn( hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation );
			}
			if ( splatEffectPrefab )
			{
				Quaternion up = Quaternion.identity;
				up.SetLookRotation( new Vector3(0,1,0) );
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn( splatEffectPrefab.transform, transform.position, up );
			}
			
			// Play the sound
			if (takeHitSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(takeHitSFX);
			}
			
			// Set last so later contacts with the same or another bone during this spawn are
			// ignored.
			alreadyHit = true;
		}
	}
}
