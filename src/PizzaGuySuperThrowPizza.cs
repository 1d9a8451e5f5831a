/*
 * Throws a pizza upward, holds it in place, then drops it from a random side, moving through the
 * throwing, waitingForDrop and falling states. While throwing it copies the attach transform until
 * detached, after which LateUpdate integrates a velocity with upward acceleration until the height
 * passes endThrowingAtY. It then waits until a caller sees IsWaitingToDrop and calls
 * EndWaitForDrop, whose coroutine places it at a drop point, spawns the sauce trail and starts the
 * fall. The pooled shadow projector narrows while the pizza rises and widens while it falls, and a
 * floor landing hands the shadow width to a spawned ground-hit pizza.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PizzaGuySuperThrowPizza : MonoBehaviour 
{
	#region Enumerations
	private enum pizzaState
	{
		throwing
		,waitingForDrop
		,falling
	}
	#endregion
	
	#region Work properties
	[HideInInspector]
	public Transform transformToAttachTo; //transform will attempt to continually sync with this transform in LateUpdate 
	/// <summary>
	/// Only OnSpawned, GoToWaitForDropState and the drop coroutine change this, so there is no path
	/// back to throwing except a new spawn.
	/// </summary>
	private pizzaState currentPizzaState;
	#endregion
	
	private Animation animationComponent;
	
	private bool _detached = false;
	/// <summary>
	/// Setting true loads the launch velocity from initialXSpeed and initialYSpeed, so detaching is
	/// what starts the throw. Setting false only stops the animation.
	/// </summary>
	public bool detached
	{
		get{ return _detached; }
		set
		{
			_detached = value;

			if(!_detached)
			{
				if(animationComponent)
				{
					animationComponent.Stop();
				}
			}
			else
			{
				if(animationComponent && animationComponent.clip)
				{
					animationComponent.clip.wrapMode = WrapMode.Loop;
					animationComponent.Play(animationComponent.clip.name);
				}
				
				pizzaSpeed.x = initialXSpeed;
				pizzaSpeed.y = initialYSpeed;
				pizzaSpeed.z = 0.0f;
			}
		}
	}
	
	
	public PizzaShadowProjector pizzaShadowProjectorPrefab;
	private PizzaShadowProjector spawnedPizzaShadowProjector;
	
	public float initialYSpeed;
	public float initialXSpeed = -6.0f;
	public float yAcceleration = 4.0f;
	public float fallingSpeed = -6.0f;
	public float shadowFovSpeedDecreaseWhenGoingUp = 20.0f;
	public float shadowFovSpeedIncreaseWhenGoingDown = 20.0f;
	public float endThrowingAtY = 5.0f;
	
	public GameObject pizzaSauceTrailPrefab;
	private GameObject spawnedPizzaSauceTrail;
	private Vector3 pizzaSpeed = Vector3.zero;
	
	/// <summary>
	/// Each EndWaitForDrop call overwrites this before the coroutine reads it.
	/// </summary>
	private float timeToWaitBeforeDrop = 1.5f;
	public Vector3 leftDropInitialPosition = new Vector3(-1.5f, 5f, 0f);
	public Vector3 rightDropInitialPosition = new Vector3(1.5f, 5f, 0f);
	
	public float pizzaSauceTrailLocationYDelta = 0.45f;
	
	public GameObject hitEffectFrontPrefab;
	public GameObject hitEffectBackPrefab;
	public GameObject hitSplashEffectPrefab;

	public PizzaGuyGroundHit groundHitPizzaPrefab;
	public PhysicsDelegate floorColliderDetector;
	
	public AudioClip hitPlayerSfx;
	public AudioClip hitGroundSfx;
	
	private bool alreadyHit = false;
	private bool playFrontHitEffect = true;

	#region Unity methods
	void Awake()
	{
		animationComponent = GetComponentInChildren<Animation>();
	}
	
	void OnEnable()
	{	
		// Floor contacts arrive through floorColliderDetector's relay. Without one assigned,
		// nothing is subscribed here.
		if(floorColliderDetector)
		{
			floorColliderDetector.onTriggerEnter += OnTriggerEnter;
		}
	}

	void OnDisable()
	{
		if(floorColliderDetector)
		{
			floorColliderDetector.onTriggerEnter -= OnTriggerEnter;
		}
	}
	
	void OnSpawned(string poolName)
	{
		currentPizzaState = pizzaState.throwing;
		
		// Resetting detached stops the animation but leaves pizzaSpeed as it was until the next
		// detach reloads it.
		detached = false;
		
		alreadyHit = false;

		if(animationComponent)
		{
			animationComponent.Stop();
		}
		
		if(pizzaShadowProjectorPrefab)
		{
			Transform spawned = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(pizzaShadowProjectorPrefab.transform, transform.position, transform.rotation);
	
			if(spawned)
			{
				spawnedPizzaShadowProjector = spawned.GetComponent<PizzaShadowProjector>();
			
				spawnedPizzaShadowProjector.UpdatePosition(transform);
			}
		}
	}
	
	void OnDespawned(bool preload)
	{
		if(spawnedPizzaShadowProjector)
		{	
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedPizzaShadowProjector.transform);
		}
		
		if(spawnedPizzaSauceTrail)
		{
			PoolManager.Pools[GlobalValues.fxSpawnPool].Despawn(spawnedPizzaSauceTrail.transform);
			
			spawnedPizzaSauceTrail = null;
		}
	}
	
	void Start()
	{
	}
	
	void Update()
	{	
		switch(currentPizzaState)
		{
			case pizzaState.throwing:
				
			if(transform.position.y >= endThrowingAtY)
			{
				// The state changes here, but the rest of this case still runs this frame,
				// including one more FOV decrease.
				GoToWaitForDropState();
			}
			
			//update stuff
			if(spawnedPizzaShadowProjector)
			{
				// The shadow narrows at shadowFovSpeedDecreaseWhenGoingUp per second for the whole
				// throwing state, attached or not, with no lower bound here.
				float newFOV = spawnedPizzaShadowProjector.currentFieldOfView - shadowFovSpeedDecreaseWhenGoingUp * Time.deltaTime;
				
				spawnedPizzaShadowProjector.UpdateFOV(newFOV);
			}
			
			break;
			case pizzaState.waitingForDrop:
			break;
			case pizzaState.falling:
			
			Vector3 currentPos = transform.position;
			
			// fallingSpeed is negative, so adding it moves the pizza down. With -6, a drop from y
			// = 5 reaches the -2 despawn height in about 1.17 s.
			currentPos.y += fallingSpeed * Time.deltaTime;
			
			transform.position = currentPos;
			
			if(transform.position.y <= -2f)
			{
				// The pool name is read from SpawnPoolObject; the poolName argument of OnSpawned
				// is not stored.
				PoolManager.Pools[GetComponent<SpawnPoolObject>().spawnedPoolName].Despawn(transform);
			}
			
			//update stuff
			if(spawnedPizzaShadowProjector)
			{
				float newFOV = spawnedPizzaShadowProjector.currentFieldOfView + shadowFovSpeedIncreaseWhenGoingDown  * Time.deltaTime;
				
				// The widening is capped at the projector's initialFieldOfView.
				newFOV = Mathf.Min(newFOV, spawnedPizzaShadowProjector.initialFieldOfView);
				
				spawnedPizzaShadowProjector.UpdateFOV(newFOV);
			}
			break;
		}
		
		if(transform.position.x < GlobalValues.xNegativeValueOffCamera)
		{
			PoolManager.Pools[GetComponent<SpawnPoolObject>().spawnedPoolName].Despawn(transform);
		}
	}	
	
	void LateUpdate()
	{
		if(currentPizzaState == pizzaState.throwing)
		{
			// Position is driven here only in the throwing state. While waiting, the pizza stays
			// where the throw ended, and while falling, Update moves it.
			if(!detached && transformToAttachTo != null) 
			{	//if i am not detached, attempt to follow my assigned transform
				transform.position = transformToAttachTo.position;
				transform.rotation = transformToAttachTo.rotation;	
				transform.localScale = transformToAttachTo.localScale;	
			}
			
			if(detached)
			{
				// Velocity is updated before position. For example, with yAcceleration 4 the
				// vertical speed grows by 4 each second, so the climb speeds up.
				pizzaSpeed.y += yAcceleration * Time.deltaTime;
				
				Vector3 myPos = transform.position;
				
				myPos += pizzaSpeed * Time.deltaTime;
				
				transform.position = myPos;
			}
		}
		
		if(spawnedPizzaShadowProjector)
		{
			spawnedPizzaShadowProjector.UpdatePosition(transform);
		}
		
		if(spawnedPizzaSauceTrail)
		{
			Vector3 trailPosition = transform.position;
			trailPosition.y += pizzaSauceTrailLocationYDelta;
			
			spawnedPizzaSauceTrail.transform.position = trailPosition;
		}
	}

	#endregion
	
	#region pizza methods
	private void GoToWaitForDropState()
	{
		currentPizzaState = pizzaState.waitingForDrop;
	}
	
	public bool IsWaitingToDrop()
	{
		return currentPizzaState == pizzaState.waitingForDrop;
	}
	
	/// <summary>
	/// Each call stores the delay and starts its own drop coroutine.
	/// </summary>
	public void EndWaitForDrop(float timeBeforeEnd)
	{
		timeToWaitBeforeDrop = timeBeforeEnd;
		
		StartCoroutine(waitForDrop());
	}
	
	IEnumerator waitForDrop()
	{
		yield return new WaitForSeconds(timeToWaitBeforeDrop);
		
		// Left and right are each picked with probability one half. The side decides the facing,
		// the swipe hint and whether the front or back hit effect plays.
		if(UnityEngine.Random.value < 0.5f)
		{	//left side
			transform.position = leftDropInitialPosition;
			
			playFrontHitEffect=false;
			
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Right, 2f);
			
			transform.rotation = Quaternion.LookRotation(new Vector3(0.0f, 0.0f, 1.0f));

		}
		else
		{
			transform.position = rightDropInitialPosition;
			
			playFrontHitEffect = true;
			
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Left, 2f);
			
			transform.rotation = Quaternion.LookRotation(new Vector3(0.0f, 0.0f, -1.0f));
		}
		
		// The trail is spawned only once, above the pizza by pizzaSauceTrailLocationYDelta, and
		// LateUpdate keeps it at that offset.
		if(pizzaSauceTrailPrefab && !spawnedPizzaSauceTrail)
		{
			Quaternion trailRotation = Quaternion.identity;
			
			trailRotation.SetLookRotation(new Vector3(1.0f, -0.0f, 0.0f), new Vector3(0.0f, 0.0f, -1.0f));
			
			Vector3 trailPosition = transform.position;
			trailPosition.y += pizzaSauceTrailLocationYDelta;
			
			
			Transform sauceTrailTransform = PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(pizzaSauceTrailPrefab.transform, trailPosition, trailRotation);

			if(sauceTrailTransform)
			{
				spawnedPizzaSauceTrail = sauceTrailTransform.gameObject;
			}	
		}
		
		currentPizzaState = pizzaState.falling;
	}
	#endregion
	
	#region event handling
	/// <summary>
	/// Besides relayed floor contacts, its name also makes this Unity's trigger message for any
	/// collider on this object.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{	//hit something
		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.PizzaGuySuperThrowAttackHit(transform);

			if(hitPlayerSfx)
			{	
				GlobalPointer.audioListenerManager.PlaySFX(hitPlayerSfx);
			}
			
			// The effects below are spawned after the despawn call, using the position the pizza
			// had at the hit.
			PoolManager.Pools[GetComponent<SpawnPoolObject>().spawnedPoolName].Despawn(transform);
			
			// If the front effect is chosen but its prefab is missing, the back effect is spawned
			// instead.
			if(playFrontHitEffect && hitEffectFrontPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectFrontPrefab.transform, transform.position, hitEffectFrontPrefab.transform.rotation);
			}
			else if(hitEffectBackPrefab)
			{	
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectBackPrefab.transform, transform.position, hitEffectBackPrefab.transform.rotation);
			}
				
			if(hitSplashEffectPrefab)
			{
				Quaternion rotation = Quaternion.identity;
				rotation.SetLookRotation(new Vector3(0.0f, 1.0f, 0.0f));
				
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitSplashEffectPrefab.transform, transform.position, rotation);
			}
			
			alreadyHit = true;
		}		
		else if(!alreadyHit && other.tag == GlobalValues.floorColliderTag)
		{	//spawn ground hit effect at collision position
			// Floor contact before falling only splashes; it neither despawns the pizza nor marks it
			// hit, so the fall still lands.
			if(currentPizzaState == pizzaState.falling )
			{	
				if(groundHitPizzaPrefab)
				{
					
					Quaternion rotation = Quaternion.identity;
					
					// Right-side drops, which use the front effect, yaw the ground-hit pizza by 90
					// degrees, and left-side drops by 270.
					if(playFrontHitEffect)
					{
						rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
					}
					else
					{
						rotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
					}
					
					Transform pizzaGroundHit = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(groundHitPizzaPrefab.transform, transform.position, rotation);
					
					if(pizzaGroundHit && spawnedPizzaShadowProjector)
					{
						//give the current projector fov
						PizzaGuyGroundHit groundHitComponent = pizzaGroundHit.GetComponent<PizzaGuyGroundHit>();
						
						// This passes on the shadow width the falling pizza reached, which the
						// ground-hit pizza's Update then applies to its own projector.
						groundHitComponent.shadowProjectorFov = spawnedPizzaShadowProjector.currentFieldOfView;
					}
				}
				
				if(hitGroundSfx)
				{	
					GlobalPointer.audioListenerManager.PlaySFX(hitGroundSfx);
				}
				
				PoolManager.Pools[GetComponent<SpawnPoolObject>().spawnedPoolName].Despawn(transform);
				alreadyHit = true;
			}
		
			// The splash is spawned on every floor contact that passes the alreadyHit check,
			// including the landing itself.
			if(hitSplashEffectPrefab)
			{
				Quaternion rotation = Quaternion.identity;
				rotation.SetLookRotation(new Vector3(0.0f, 1.0f, 0.0f));
				
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitSplashEffectPrefab.transform, transform.position, rotation);
			}
		}
	}
	#endregion
}
