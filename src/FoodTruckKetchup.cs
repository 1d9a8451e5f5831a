/*
 * Drives a pooled ketchup bottle through four states. While spraying, it follows
 * transformToAttachTo and can spawn spray attacks and a floor puddle on request. Setting detached
 * moves it to throwing, where it flies up at a fixed velocity until it reaches endThrowingAtY. It
 * then waits, reappears at one of two drop points picked at random, and falls until the floor or a
 * low y despawns it; touching the player despawns it in any state. A shadow projector spawned with
 * it tracks its position, narrowing its field of view on the way up and widening it on the way
 * down.
 */
using UnityEngine;
using System.Collections;

public class FoodTruckKetchup : MonoBehaviour 
{
	public Transform fxSpawnTransform;
	
	public GameObject ketchupSprayAttackPrefab;
	public GameObject ketchupSprayDownAttackPrefab;
	
	public FoodTruckKetchupPuddle ketchupPuddlePrefab;
	
	[HideInInspector]
	public Transform 					transformToAttachTo;
	
	private bool _detached;
	public bool detached
	{
		get { return _detached; }
		set
		{
			// Only a true value changes the state: it enters throwing and resets the velocity to
			// (initialXSpeed, initialYSpeed, 0), which is (-7, 9, 0) by default. Setting false, as
			// OnSpawned does, leaves the state alone.
			_detached = value;
			
			if (_detached)
			{
				currentKetchupState 	= KetchupState.throwing;
				throwSpeed.x 			= initialXSpeed;
				throwSpeed.y			= initialYSpeed;
				throwSpeed.z			= 0;
			}
		}
	}
	
	// Shadow
	public FallingProjectileShadowProjector shadowProjectorPrefab;
	private FallingProjectileShadowProjector spawnedShadowProjector;
	public float shadowFovSpeedDecreaseWhenGoingUp = 30.0f;
	public float shadowFovSpeedIncreaseWhenGoingDown = 35.0f;
	
	private enum KetchupState
	{
		spraying,
		throwing,
		waitingForDrop,
		falling,
	}
	private KetchupState 				currentKetchupState;
	
	private string spawnPoolName;
	
	public float initialXSpeed 			= -7;
	public float initialYSpeed			= 9;
	public float fallingSpeed			= -6;
	private Vector3						throwSpeed			= Vector3.zero;
	public float endThrowingAtY			= 7;
	public float timeToWaitBeforeDrop	= 0.5f;// In seconds

	public Vector3 leftDropInitialPosition 	= new Vector3(-0.45f, 6, 0);
	public Vector3 rightDropInitialPosition = new Vector3(0.45f, 6, 0);
	
	void Start()
	{
	
	}
	
	void Awake()
	{
		if ( !fxSpawnTransform )
		{
			fxSpawnTransform = transform;
		}
	}
	
	void OnSpawned( string poolName)
	{
		spawnPoolName = poolName;
		
		// Reset to starting state
		currentKetchupState = KetchupState.spraying;
		// The state is set first because setting detached to false does not reset it.
		detached = false;
		
		// Spawn shadow projector
		if ( shadowProjectorPrefab )
		{
			Transform spawnedCopy = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn( shadowProjectorPrefab.transform, transform.position, transform.rotation );
			
			if ( spawnedCopy )
			{
				spawnedShadowProjector = spawnedCopy.GetComponent<FallingProjectileShadowProjector>();
				spawnedShadowProjector.UpdatePosition(transform);
			}
		}
	}
	
	void OnDespawned( bool preload )
	{	
		// Despawn shadow projector
		if ( spawnedShadowProjector )
		{
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn( spawnedShadowProjector.transform );
		}
	}
	
	void Update()
	{
		// Run each attack state
		switch ( currentKetchupState )
		{
		case KetchupState.spraying:
			break;
		case KetchupState.throwing:
			// At the default velocity, y climbs 9 units per second, so from y 2 the threshold of 7
			// is passed after about 0.56 s. The check uses the position before this frame's move,
			// which LateUpdate applies.
			if (transform.position.y >= endThrowingAtY)
			{
				GoToWaitForDropState();
			}
			
			// Shrink FOV
			if (spawnedShadowProjector && detached)
			{
				// The field of view shrinks by 30 per second at the default, with no lower bound
				// here.
				float newFOV = spawnedShadowProjector.currentFieldOfView - shadowFovSpeedDecreaseWhenGoingUp * Time.deltaTime;
				spawnedShadowProjector.UpdateFOV(newFOV);
			}
			
			break;
		case KetchupState.waitingForDrop:
			break;
		case KetchupState.falling:
			// From a drop point at y 6 with fallingSpeed -6, the bottle takes about 1.05 s to
			// reach the -0.3 cut-off below.
			Vector3 newPosition = transform.position;
		
			// going down
			newPosition.y += fallingSpeed * Time.deltaTime;
			
			transform.position = newPosition;
			
			// Grow FOV
			if (spawnedShadowProjector)
			{
				float newFOV = spawnedShadowProjector.currentFieldOfView + shadowFovSpeedIncreaseWhenGoingDown * Time.deltaTime;
				// Capped so the shadow never grows past the field of view it started with.
				newFOV = Mathf.Min(newFOV, spawnedShadowProjector.initialFieldOfView);
				
				spawnedShadowProjector.UpdateFOV(newFOV);
			}
			
			// Off camera?
			if ( detached )
			{
				if (transform.position.y <= -0.3f )
				{
					PoolManager.Pools[spawnPoolName].Despawn( transform );
				}
			}
			break;
		}
	}
	
	void LateUpdate()
	{
		// Only these two states move the bottle here. In waitingForDrop it holds its last
		// position, and in falling Update moves it.
		if ( currentKetchupState == KetchupState.spraying || currentKetchupState == KetchupState.throwing )
		{
			if ( !detached && transformToAttachTo != null )
			{
				transform.position = transformToAttachTo.position;
				transform.rotation = transformToAttachTo.rotation;
				transform.localScale = transformToAttachTo.localScale;
			}
			
			if (detached)
			{
				Vector3 newPosition = transform.position;
			
				// going in the defined direction
				newPosition += throwSpeed * Time.deltaTime;
			
				transform.position = newPosition;
			}
		}
		
		if ( spawnedShadowProjector )
		{
			spawnedShadowProjector.UpdatePosition(transform);
		}
	}
	
	public void SprayKetchupUp()
	{
		if ( ketchupSprayAttackPrefab )
		{
			// Play the attack sauce
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn( ketchupSprayAttackPrefab.transform, fxSpawnTransform.position, ketchupSprayAttackPrefab.transform.rotation );
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, 2);
		}	
	}
	public void SprayKetchupDown()
	{
		if ( ketchupSprayDownAttackPrefab )
		{
			// Play the attack sauce
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn( ketchupSprayDownAttackPrefab.transform, fxSpawnTransform.position, ketchupSprayDownAttackPrefab.transform.rotation );
		}
		
		if ( ketchupPuddlePrefab )
		{
			// This is the prefab's own transform, used for its floor height and rotation; the pool
			// creates the copy.
			Transform spawnedPuddle = ketchupPuddlePrefab.transform;
			// Move the puddle to the position of the player, but make sure it goes to the floor
			Vector3 puddlePosition = fxSpawnTransform.position;
			// Keeps the x and z of the spray point but takes y from the prefab, which sets the
			// floor height.
			puddlePosition.y = spawnedPuddle.position.y;
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn( spawnedPuddle, puddlePosition, spawnedPuddle.rotation );
		}
	}
	
	private void GoToWaitForDropState()
	{
		currentKetchupState = KetchupState.waitingForDrop;
		// Changing the state first stops Update from calling this again on later frames while the
		// coroutine waits.
		StartCoroutine( waitForDrop() );
	}
	
	private IEnumerator waitForDrop()
	{
		yield return new WaitForSeconds( timeToWaitBeforeDrop );
		
		// Set properties to falling right away
		if (Random.value < 0.5f)
		{
			transform.position = leftDropInitialPosition;
		}
		else
		{
			transform.position = rightDropInitialPosition;
		}
		// Turns the bottle to face -z for the drop.
		transform.rotation = Quaternion.LookRotation( new Vector3(0, 0, -1) );
		
		currentKetchupState = KetchupState.falling;
	}
	
	void OnTriggerEnter( Collider other )
	{
		if ( other.tag == GlobalValues.playerBoneTag )
		{
			GlobalPointer.runnerDefenseLogic.FoodTruckKetckupBottleHit( transform );
			
			// Despawn the sauce
			PoolManager.Pools[spawnPoolName].Despawn( transform );
		}
		else if ( other.tag == GlobalValues.floorColliderTag )
		{
			// Floor contact only counts while falling, so the bottle can touch the floor collider
			// while attached or thrown without despawning.
			if ( currentKetchupState == KetchupState.falling )
			{
				// Despawn the sauce
				PoolManager.Pools[spawnPoolName].Despawn( transform );
			}
		}
	}
}
