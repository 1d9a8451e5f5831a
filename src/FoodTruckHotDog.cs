/*
 * Drives a pooled hot dog projectile. While not detached, it copies the pose of
 * transformToAttachTo in every LateUpdate. Once detached, it loops its animation, turns toward a
 * fixed throw orientation and slides along negative x until it leaves the screen or touches a
 * trigger. Each spawn resets it to attached and spawns a shadow projector that follows it, and
 * each despawn returns that projector to its pool. A touch on a player bone reports the hit and
 * spawns an effect before the hot dog despawns.
 */
using UnityEngine;

public class FoodTruckHotDog : MonoBehaviour 
{
	private PhysicsDelegate physicObject;
	
	[HideInInspector]
	public Transform 					transformToAttachTo;
	public float						movementSpeed 			= -8;
	
	private string spawnPoolName = string.Empty;
	
	private bool _detached;
	/// <summary>
	/// Setting this flag is what switches behaviour: false stops the animation, and true starts the
	/// clip looping and asks the gesture manager to favour a downward swipe. Update and LateUpdate
	/// read it every frame.
	/// </summary>
	public bool detached
	{
		get { return _detached; }
		set
		{
			_detached = value;
			if ( _detached == false )
			{
				// Stop the hot dog animation
				if ( animationComponent )
				{
					animationComponent.Stop();
				}
			}
			else
			{
				// Start the hot dog animation
				if ( animationComponent && animationComponent.clip )
				{
					animationComponent.clip.wrapMode = WrapMode.Loop;
					animationComponent.Play(animationComponent.clip.name);
				}
				
				GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, 2);
			}
		}
	}
	
	// Shadow
	public ProjectileShadowProjector shadowProjectorPrefab;
	private ProjectileShadowProjector spawnedShadowProjector;
	
	// Animation
	private Animation animationComponent;
	
	// Effects
	public GameObject hitEffectPrefab;
	
	// Rotation
	private float throwTimeInterpolating;
	
	private Quaternion throwQuaternion;
	public Vector3 throwViewVector		= new Vector3(0, 1, 0);
	public Vector3 throwUpVector		= new Vector3(0, 0, 1);
	public float throwInterpolationTime = 0.1f;
	
	void Awake()
	{
		animationComponent 	= GetComponentInChildren<Animation>();
		physicObject = GetComponentInChildren<PhysicsDelegate>();
		
		// Set the throw orientation
		throwQuaternion = Quaternion.identity;
		// This is computed once in Awake, so later changes to the two vectors do not affect it.
		// The default view (0,1,0) with up (0,0,1) gives a rotation looking along +y.
		throwQuaternion.SetLookRotation( throwViewVector, throwUpVector );
	}
	
	void OnEnable()
	{
		// It is added on enable and removed on disable, so a pooled instance that is disabled and
		// enabled again does not gain a second handler.
		physicObject.onTriggerEnter += OnTriggerEnter;
	}
	
	void OnDisable()
	{
		physicObject.onTriggerEnter -= OnTriggerEnter;
	}
	
	void OnSpawned( string poolName )
	{
		spawnPoolName = poolName;
		
		// Reset
		detached = false;
		
		// Orientation
		throwTimeInterpolating = 0;
		
		// Animation
		if ( animationComponent )
		{
			animationComponent.Stop();
		}
		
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
		if ( spawnedShadowProjector )
		{
			spawnedShadowProjector.transformToFollow = null;
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn( spawnedShadowProjector.transform );
		}
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		if ( detached )
		{
			// Interpolate any rotation
			Quaternion desiredRotation = throwQuaternion;
			throwTimeInterpolating += Time.deltaTime;
			// Each frame lerps from the current rotation toward throwQuaternion by elapsed time
			// divided by interpolation time. With the default 0.1 s, the factor at 0.05 s is 0.5.
			// Once 0.1 s has passed, the rotation is set to throwQuaternion outright.
			if ( throwTimeInterpolating < throwInterpolationTime )
			{
				desiredRotation = Quaternion.Lerp( transform.rotation, throwQuaternion, throwTimeInterpolating / throwInterpolationTime );	
			}
			transform.rotation = desiredRotation;
			
			Vector3 newPosition = transform.position;
		
			// At the default of -8, this moves 8 units per second toward negative x, about 0.13
			// units per frame at 60 fps.
			newPosition.x += movementSpeed * Time.deltaTime;
		
			transform.position = newPosition;
		}
		
		// This is checked whether the hot dog is attached or not, and returns it to the pool named
		// in OnSpawned.
		if ( transform.position.x < GlobalValues.xNegativeValueOffCamera )
		{
			PoolManager.Pools[spawnPoolName].Despawn( transform );
		}
	}
	
	void LateUpdate()
	{
		// Done in LateUpdate so the copy sees the attach transform after this frame's animation
		// has posed it.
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
	
	void OnTriggerEnter( Collider other )
	{
		if ( other.tag == GlobalValues.playerBoneTag )
		{
			GlobalPointer.runnerDefenseLogic.FoodTruckHotDogAttackHit( transform );
			
			// Play hit effect
			if ( hitEffectPrefab )
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn( hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation );
			}
		}
		
		// Any trigger contact despawns the hot dog, not only a player hit.
		PoolManager.Pools[spawnPoolName].Despawn( transform );	
	}
}
