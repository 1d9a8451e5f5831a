/*
 * Drives one pooled bouquet projectile through three phases. First it rides an attach point until
 * detached, then flies along a fixed velocity until it reaches endThrowingAtY. It then waits,
 * reappears at a random left or right drop point and falls. Setting detached starts or stops the
 * flight, the petal trail and the looping animation, and every spawn resets it to false. A
 * separate pooled shadow projector follows the bouquet, shrinking while it rises and growing while
 * it falls. Touching the player, or the floor while falling, despawns the bouquet and spawns hit
 * effects; a floor hit also leaves a ground bouquet carrying the shadow's current size.
 */
using UnityEngine;
using System.Collections;

public class CarriageBouquet : MonoBehaviour
{
	/// <summary>
	/// throwing covers both riding the attach point and the upward flight; in waitingForDrop
	/// nothing moves the bouquet, and only falling moves it down.
	/// </summary>
	private enum BouquetState
	{
		throwing,
		waitingForDrop,
		falling
	}
	
	private Animation animationComponent;
	private PhysicsDelegate physicObject;
	
	private BouquetState currentBouquetState;
	
	[HideInInspector]
	public Transform transformToAttachTo;
	private bool _detached;
	/// <summary>
	/// The setter is the throw trigger. True starts the flight at (initialXSpeed, initialYSpeed,
	/// 0), spawns a trail if none exists and loops the animation. False stops the animation, resets
	/// its local rotation and stops the trail. OnSpawned assigns false, so every reuse starts from
	/// that reset.
	/// </summary>
	public bool detached
	{
		get
		{
			return _detached;
		}
		set
		{
			_detached = value;
			if(_detached == true)
			{
				//move away and throw it
				bouquetSpeed.x = initialXSpeed;
				bouquetSpeed.y = initialYSpeed;
				bouquetSpeed.z = 0f;
				
				//spawn trail
				if(pedalTrailPrefab && !spawnedPedalTrail)
				{
					//make particle face opposite direction of where it goes
					Vector3 particleFace = bouquetSpeed * -1f;
					particleFace.Normalize();
					
					Quaternion spawnRotation = Quaternion.identity;
					spawnRotation.SetLookRotation(particleFace);
					
					Vector3 spawnPosition = transform.position;
						
					Transform spawnedObject = PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(pedalTrailPrefab.transform, spawnPosition, spawnRotation);
					if(spawnedObject)
					{
						spawnedPedalTrail = spawnedObject.GetComponent<ParticleSystem>();
						// A spawned object without a ParticleSystem goes straight back to the
						// pool, leaving spawnedPedalTrail null.
						if(!spawnedPedalTrail)
						{
							PoolManager.Pools[GlobalValues.fxSpawnPool].Despawn(spawnedObject);
						}
					}
				}
				
				if(animationComponent && animationComponent.clip)
				{
					animationComponent.clip.wrapMode = WrapMode.Loop;
					animationComponent.Play(animationComponent.clip.name);
				}
			}
			else
			{
				if(animationComponent)
				{
					animationComponent.Stop();
					animationComponent.transform.localRotation = Quaternion.identity;
				}
				
				//remove trail if it exist
				if(spawnedPedalTrail)
				{
					// The trail is stopped and released rather than despawned, so particles
					// already emitted can play out.
					spawnedPedalTrail.Stop();
					spawnedPedalTrail = null;
				}
			}
		}
	}
	
	public FallingProjectileShadowProjector shadowProjectorPrefab;
	private FallingProjectileShadowProjector spawnedShadowProjector;
	
	private string spawnPoolName;
	
	public GameObject hitEffectFrontPrefab;
	public GameObject hitEffectBackPrefab;
	
	public GameObject hitPetalExplosionEffectPrefab;
	
	public GameObject pedalTrailPrefab;
	private ParticleSystem spawnedPedalTrail;
	
	public CarriageBouquetGroundHit groundHitBouquetPrefab;
	public AudioClip hitGroundSFX;
	public AudioClip hitPlayerSFX;
	
	/// <summary>
	/// Both FOV rates are per second: while rising after release the shadow's field of view drops
	/// by 20 each second, and while falling it grows by 35 each second up to the projector's
	/// initialFieldOfView.
	/// </summary>
	public float shadowFovSpeedDecreaseWhenGoingUp = 20f;
	public float shadowFovSpeedIncreaseWhenGoingDown = 35f;
	public float initialXSpeed = -8f;
	public float initialYSpeed = 8f;
	public float fallingSpeed = -6f;
	/// <summary>
	/// Set only by the detached setter and applied only in LateUpdate during throwing; at 60 frames
	/// per second the default moves the bouquet about (-0.13, 0.13, 0) per frame.
	/// </summary>
	private Vector3 bouquetSpeed = Vector3.zero;
	
	public float endThrowingAtY = 7f;
	
	public float timeToWaitBeforeDrop = 1.5f;
	/// <summary>
	/// Drop points are absolute world positions assigned directly to transform.position, not
	/// offsets from the carriage.
	/// </summary>
	public Vector3 leftDropInitialPosition = new Vector3(-0.45f,6,0);
	public Vector3 rightDropInitialPosition = new Vector3(0.45f,6,0);
	/// <summary>
	/// Chosen for each drop in waitForDrop: a left drop plays the back hit effect on the player, a
	/// right drop the front one.
	/// </summary>
	private bool playFrontHitEffect = true;
	
	private void Awake()
	{
		// Looked up in children, which includes this object; OnEnable and OnDisable depend on
		// physicObject being found here.
		animationComponent = GetComponentInChildren<Animation>();
		physicObject = GetComponentInChildren<PhysicsDelegate>();
	}
	
	private void OnEnable()
	{
		// The child's PhysicsDelegate forwards its trigger hits to OnTriggerEnter; adding on
		// enable and removing on disable keeps a single subscription across reuse.
		physicObject.onTriggerEnter += OnTriggerEnter;
	}
	
	private void OnDisable()
	{
		physicObject.onTriggerEnter -= OnTriggerEnter;
	}
	
	/// <summary>
	/// Stores the pool name that Update and OnTriggerEnter later despawn into, and puts the bouquet
	/// back into the attached throwing phase.
	/// </summary>
	private void OnSpawned(string poolName)
	{
		spawnPoolName = poolName;
		
		currentBouquetState = BouquetState.throwing;
		detached = false;
		
		if(shadowProjectorPrefab)
		{
			Transform spawnedObject = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(shadowProjectorPrefab.transform, transform.position, transform.rotation);
			if(spawnedObject)
			{
				spawnedShadowProjector = spawnedObject.GetComponent<FallingProjectileShadowProjector>();
				spawnedShadowProjector.UpdatePosition(transform);
			}
		}
	}
	
	private void OnDespawned(bool preload)
	{
		if(spawnedShadowProjector)
		{
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
		}
		
		if(spawnedPedalTrail)
		{
			spawnedPedalTrail.Stop();
			spawnedPedalTrail = null;
		}
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		switch(currentBouquetState)
		{
			case BouquetState.throwing:
				// Reaching endThrowingAtY ends the flight; GoToWaitForDropState leaves the
				// throwing state, so the wait coroutine starts once per throw.
				if(transform.position.y >= endThrowingAtY)
				{
					GoToWaitForDropState();
				}
				
				//update shadow size
				if(spawnedShadowProjector && detached)
				{
					//go up, decrease shadow size
					float newFov = spawnedShadowProjector.currentFieldOfView - shadowFovSpeedDecreaseWhenGoingUp * Time.deltaTime;
					spawnedShadowProjector.UpdateFOV(newFov);
				}
			break;
			case BouquetState.waitingForDrop:
			break;
			case BouquetState.falling:
				//move down bouquet
				Vector3 newPosition = transform.position;
				newPosition.y += fallingSpeed*Time.deltaTime;
				transform.position = newPosition;

			    // A falling bouquet that passes y = -2 without a floor trigger is despawned here;
			    // from a drop height of 6 at the default -6 per second that takes about 1.33
			    // seconds.
			    if(transform.position.y <= -2f)
				{
					PoolManager.Pools[spawnPoolName].Despawn(transform);
				}
				
				//update shadow size
				if(spawnedShadowProjector)
				{
					float newFov = spawnedShadowProjector.currentFieldOfView + shadowFovSpeedIncreaseWhenGoingDown * Time.deltaTime;
					// Capping at initialFieldOfView keeps the shadow from growing past its
					// starting size.
					newFov = Mathf.Min(newFov, spawnedShadowProjector.initialFieldOfView);
					spawnedShadowProjector.UpdateFOV(newFov);
				}
			break;
		}
	}
	
	private void LateUpdate()
	{	
		// Following the attach point in LateUpdate uses its pose after this frame's animation has
		// been applied.
		if(currentBouquetState == BouquetState.throwing)
		{		
			//move to attach bone
			if(!detached && transformToAttachTo != null)
			{
				transform.position = transformToAttachTo.position;
				transform.rotation = transformToAttachTo.rotation;
				transform.localScale = transformToAttachTo.localScale;
			}
			
			if(detached)
			{
				Vector3 newPosition = transform.position;
				newPosition += bouquetSpeed * Time.deltaTime;
				transform.position = newPosition;
			}
		}
		
		//move shadow
		if(spawnedShadowProjector)
		{
			// Runs in every state, so the shadow keeps tracking through the wait and the fall.
			spawnedShadowProjector.UpdatePosition(transform);
		}
		
		//move trail
		if(spawnedPedalTrail)
		{
			Vector3 spawnPosition = transform.position;
			spawnedPedalTrail.transform.position = spawnPosition;
		}
	}
	
	/// <summary>
	/// Stops the trail first, then hands the timed drop to the coroutine.
	/// </summary>
	private void GoToWaitForDropState()
	{
		currentBouquetState = BouquetState.waitingForDrop;
		
		//remove trail
		if(spawnedPedalTrail)
		{
			spawnedPedalTrail.Stop();
			spawnedPedalTrail = null;
		}
		
		StartCoroutine(waitForDrop());
	}
	
	private IEnumerator waitForDrop()
	{
		yield return new WaitForSeconds(timeToWaitBeforeDrop);
		
		//block one side and drop the bouquet
		float random = Random.value;
		// Random.value lies in [0, 1], so each side gets about half the drops; the swipe hint
		// points away from the drop side, e.g. a left drop hints Right.
		if(random < 0.5f)
		{
			//drop bouquet from left
			transform.position = leftDropInitialPosition;
			playFrontHitEffect = false;
			
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Right, 2f);
		}
		else
		{
			//drop bouquet from right
			transform.position = rightDropInitialPosition;
			playFrontHitEffect = true;
			
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Left, 2f);
		}
			
		// Turns the bouquet to face along -z before the fall starts.
		transform.rotation = Quaternion.LookRotation(new Vector3(0,0,-1));
			
		currentBouquetState = BouquetState.falling;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		// Unlike the floor check below, which needs the falling state, player contact counts in
		// any state.
		if(other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.CarriageBouquetAttackHit(transform);
			
			PoolManager.Pools[spawnPoolName].Despawn(transform);
			
			if(playFrontHitEffect && hitEffectFrontPrefab)
			{
				//impact effect
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectFrontPrefab.transform, transform.position, hitEffectFrontPrefab.transform.rotation);
			}
			else if(hitEffectBackPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectBackPrefab.transform, transform.position, hitEffectBackPrefab.transform.rotation);
			}
			
			if(hitPetalExplosionEffectPrefab)
			{
				Quaternion spawnRotation = Quaternion.identity;
				spawnRotation.SetLookRotation(new Vector3(0f, 1f, 0f));
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitPetalExplosionEffectPrefab.transform, transform.position, spawnRotation);
			}
			
			if(hitPlayerSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(hitPlayerSFX);
			}			
		}
		else if(other.tag == GlobalValues.floorColliderTag)
		{
			if(currentBouquetState == BouquetState.falling)
			{
				if(groundHitBouquetPrefab)
				{
					Transform spawnedObject = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(groundHitBouquetPrefab.transform, transform.position, groundHitBouquetPrefab.transform.rotation);
					if(spawnedObject && spawnedShadowProjector)
					{
						CarriageBouquetGroundHit bouquetHit = spawnedObject.GetComponent<CarriageBouquetGroundHit>();
						// Hands over the shadow's current size so the ground bouquet's own shadow
						// continues at that size.
						bouquetHit.shadowProjectorFov = spawnedShadowProjector.currentFieldOfView;
					}
				}
				
				PoolManager.Pools[spawnPoolName].Despawn(transform);	
				
				if(hitPetalExplosionEffectPrefab)
				{
					Quaternion spawnRotation = Quaternion.identity;
					spawnRotation.SetLookRotation(new Vector3(0f, 1f, 0f));
					PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitPetalExplosionEffectPrefab.transform, transform.position, spawnRotation);
				}
				
				if(hitGroundSFX)
				{
					GlobalPointer.audioListenerManager.PlaySFX(hitGroundSFX);
				}	
			}
		}
	}
}
