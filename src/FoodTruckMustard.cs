using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled mustard bottle hazard. It rides on transformToAttachTo while spraying, is thrown up once
/// detached, waits above the screen, then drops into one of two lanes and is despawned on a player
/// hit, on a floor hit or below y -2.
/// </summary>
public class FoodTruckMustard : MonoBehaviour
{
	/// <summary>
	/// States only move forward: spraying, then throwing once detached, then waitingForDrop at
	/// endThrowingAtY, then falling after the wait. Only a new OnSpawned resets them.
	/// </summary>
	private enum MustardState
	{
		spraying,
		throwing,
		waitingForDrop,
		falling
	}

	private Animation animationComponent;
	private PhysicsDelegate physicObject;
	
	public Transform fxSpawnTransform;		//transform where the fx will be spawned
	public GameObject mustardSprayAttackPrefab;
	public GameObject mustardSprayDownAttackPrefab;
	public FoodTruckMustardPuddle mustardPuddlePrefab;
	[HideInInspector] public Transform transformToAttachTo;

	/// <summary>
	/// Setting this to true switches the state to throwing and resets throwSpeed. A bottle that is
	/// never detached keeps spraying and never falls.
	/// </summary>
	private bool _detached;
	public bool detached
	{
		get { return _detached; }
		set
		{
			_detached = value;
			
			if (_detached)
			{
				currentMustardState = MustardState.throwing;
				throwSpeed.x = initialXSpeed;
				throwSpeed.y = initialYSpeed;
				throwSpeed.z = 0;

				// Start animation
				if (animationComponent && animationComponent.clip)
				{
					// The clip's wrap mode is set on the shared clip asset, so every user of that
					// clip gets it.
					animationComponent.clip.wrapMode = WrapMode.Loop;
					animationComponent.Play(animationComponent.clip.name);
				}
			}
			else
			{
				if (animationComponent)
				{
					animationComponent.Stop();
				}
			}
		}
	}

	public FallingProjectileShadowProjector shadowProjectorPrefab;
	public Transform shadowTransformToFollow;						//for gestures we want to update the field of view of the shader
	private FallingProjectileShadowProjector spawnedShadowProjector;
	
	private MustardState currentMustardState;
	/// <summary>
	/// PoolManager passes the pool name only in OnSpawned, and every later despawn of this bottle
	/// needs it.
	/// </summary>
	private string spawnPoolName;		//store this so we can despawn after going off screen

	public GameObject hitEffectFrontPrefab;		//fx to spawn when the test hit the floor in the front lane
	public GameObject hitEffectBackPrefab;		//fx to spawn when the test hit the floor in the back lane
	public FoodTruckMustardGroundHit groundHitMustardBottlePrefab;	//gameobject to spawn on ground where the projectile falled

	public float shadowFovSpeedDecreaseWhenGoingUp = 30;			//how quick the shadow decreases while it goes up
	public float shadowFovSpeedIncreaseWhenGoingDown = 35;			//how quick the shadow increases while it goes down
	private Vector3 throwSpeed = Vector3.zero;
	public float initialXSpeed = -7;						//speed to move to the front when the mustard is throwed away
	public float initialYSpeed = 9;						//speed to move up after the mustard is thrown away
	public float fallingSpeed = -6;						//speed to move down while the mustard is falling
	public float endThrowingAtY = 7;						//Y position where the mustard will stop throwing away and start falling
	public float timeToWaitBeforeDrop = 0.5f;				//time to wait before the bottle falls down to hit the hotdog
	public Vector3 leftDropInitialPosition = new Vector3(-0.45f, 6, 0);	//initial position for left drop
	public Vector3 rightDropInitialPosition = new Vector3(0.45f, 6, 0);	//initial position for right drop
	
	private bool playFrontHitEffect = true;					//var used to know which transform will be use to spawn the hit effect


	#region MonoBehaviour
	void Awake()
	{
		animationComponent = GetComponentInChildren<Animation>();
		physicObject = GetComponentInChildren<PhysicsDelegate>();
		
		// With no explicit spawn point, sprays and the puddle come from the bottle itself.
		if (!fxSpawnTransform)
			fxSpawnTransform = transform;
	}

	void OnEnable()
	{
		// Triggers come through the child PhysicsDelegate, not this object. Subscribing in
		// OnEnable and unsubscribing in OnDisable keeps a pooled instance from stacking handlers.
		physicObject.onTriggerEnter += OnTriggerEnter;
	}
	
	void OnDisable()
	{
		physicObject.onTriggerEnter -= OnTriggerEnter;
	}


	void OnSpawned(string poolName)
	{
		//store the pool name to despawn this projectile later
		spawnPoolName = poolName;

		//set status to initial speed
		currentMustardState = MustardState.spraying;
		// Goes through the property so a reused instance stops any looping animation from its last
		// throw.
		detached = false;
		
		//we create the shadow projector on the projectors pool
		if (shadowProjectorPrefab)
		{
			// The shadow lives in a separate pool and is owned by this bottle until OnDespawned
			// returns it.
			Transform projectorSpawned = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(shadowProjectorPrefab.transform, transform.position, transform.rotation);
			if (projectorSpawned)
			{
				spawnedShadowProjector = projectorSpawned.GetComponent<FallingProjectileShadowProjector>();
				
				//set the follow transform
				spawnedShadowProjector.UpdatePosition((shadowTransformToFollow != null) ? shadowTransformToFollow : transform);
			}
		}
	}
	
	void OnDespawned(bool preload)
	{
		//despawn the shadow too
		if (spawnedShadowProjector)
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
	}


	void Update()
	{
		switch (currentMustardState)
		{
		//update while spraying
		case MustardState.spraying:
		break;
			
		//update while throwing
		case MustardState.throwing:
			//check if the mustad is out of the screen = start to fall down
			if (transform.position.y >= endThrowingAtY)
			{
				//change to wait again
				GoToWaitForDropState();
			}

			//update field of view of the shadow = so the shadow is tighter as the mustard goes up
			if (spawnedShadowProjector && detached)
			{
				// There is no lower clamp, so a long climb keeps shrinking the FOV. At 30 per
				// second, 0.5 s takes 15 off.
				float currentFOV = spawnedShadowProjector.currentFieldOfView - shadowFovSpeedDecreaseWhenGoingUp * Time.deltaTime;
				spawnedShadowProjector.UpdateFOV(currentFOV);
			}
		break;
			
		//update while waiting to fall down
		case MustardState.waitingForDrop:
		break;
			
		//update while falling down
		case MustardState.falling:
			//update position
			Vector3 currentPosition = transform.position;
			currentPosition.y += fallingSpeed * Time.deltaTime;			//update Y position
			transform.position = currentPosition;						//move this object
			
			//update field of view of the shadow = so the shadow is wider as the mustard goes down
			if (spawnedShadowProjector)
			{
				float currentFOV = spawnedShadowProjector.currentFieldOfView + shadowFovSpeedIncreaseWhenGoingDown * Time.deltaTime;
				// The widening is capped at initialFieldOfView, so the shadow is never larger than
				// at spawn.
				currentFOV = Mathf.Min(currentFOV, spawnedShadowProjector.initialFieldOfView);		//cap to initial FOV
				spawnedShadowProjector.UpdateFOV(currentFOV);
			}
			
			//despawn only if this go down until the ground level
			if (detached)
			{
				// This is a fallback for when the floor trigger is missed. At fallingSpeed -6 from
				// y 6 it takes about 1.33 s. The check only runs once the bottle has been
				// detached.
				if (transform.position.y <= -2)
				{
					PoolManager.Pools[spawnPoolName].Despawn(transform);
				}
			}
		break;
		}
	}
	
	//move this later to judge the value of the last frame instead of current frame
	//so we can see if the projectile is in the front or back lane
	void LateUpdate()
	{
		//ONLY ATTACH OR MOVE IF WE ARE SPRAYING OR THROWING
		if ((currentMustardState == MustardState.spraying) || (currentMustardState == MustardState.throwing))
		{
			//attach to the object if we are not detaching yet
			if ((!detached) && transformToAttachTo != null)
			{
				// This copies the attach point's world transform each frame instead of parenting,
				// so pooling never reparents the bottle.
				transform.position = transformToAttachTo.position;
				transform.rotation = transformToAttachTo.rotation;
				transform.localScale = transformToAttachTo.localScale;
			}
			else if (detached)
			{
				Vector3 currentPosition = transform.position;
				// With the defaults (-7, 9) and endThrowingAtY 7, a bottle detached at y 0 reaches
				// the top in about 0.78 s, having moved about 5.4 units in x.
				currentPosition += throwSpeed * Time.deltaTime;				//update position
				transform.position = currentPosition;						//move this object
			}
		}

		//UPDATE the shadow position
		if (spawnedShadowProjector)
			spawnedShadowProjector.UpdatePosition((shadowTransformToFollow != null) ? shadowTransformToFollow : transform);
	}
	#endregion	//MonoBehaviour


	#region AnimationEvents
	/// <summary>
	/// Animation event. The down-swipe hint is only given when a spray prefab is set.
	/// </summary>
	public void SprayMustardUp()
	{
		if (mustardSprayAttackPrefab)
		{
			//spawn the mustard spray
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(mustardSprayAttackPrefab.transform, fxSpawnTransform.position, mustardSprayAttackPrefab.transform.rotation);

			//hint the next swipe to make easy to the player
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, 2.0f);
		}
	}

	public void SprayMustardDown()
	{
		if (mustardSprayDownAttackPrefab)
		{
			//spawn the down mustard spray too
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(mustardSprayDownAttackPrefab.transform, fxSpawnTransform.position, mustardSprayDownAttackPrefab.transform.rotation);
		}

		//spawn the mustard puddle on the ground
		if (mustardPuddlePrefab)
		{
			Transform puddleTransform = mustardPuddlePrefab.transform;
			Vector3 puddlePos = fxSpawnTransform.position;
			// Only x and z come from the spray point. The height is taken from the puddle prefab,
			// so the puddle sits on the ground.
			puddlePos.y = puddleTransform.position.y;
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(puddleTransform, puddlePos, puddleTransform.rotation);
		}
	}
	#endregion	//AnimationEvents
	

	#region Falling
	private void GoToWaitForDropState()
	{
		currentMustardState = MustardState.waitingForDrop;
		// Update does nothing while waiting, so the bottle hangs where the throw ended until the
		// coroutine moves it.
		StartCoroutine(waitForDrop());
	}

	//wait a bit before move this gameobject to drop
	IEnumerator waitForDrop()
	{
		//wait before move
		yield return new WaitForSeconds(timeToWaitBeforeDrop);

		//select 50% chance to drop in right or left lane
		if (Random.value < 0.5f)
		{
			//set the position to bottom lane (front lane)
			transform.position = leftDropInitialPosition;

			//force play back fx
			playFrontHitEffect = false;

			//hint the next swipe to make easy to the player
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Right, 2.0f);
		}
		else
		{
			//set the position to top lane (back lane)
			transform.position = rightDropInitialPosition;

			//force play front fx
			playFrontHitEffect = true;

			//hint the next swipe to make easy to the player
			GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Left, 2.0f);
		}
		//rotate to look at camera
		transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));

		//move to falling state
		currentMustardState = MustardState.falling;
	}
	#endregion	//Falling


	#region Physic
	/// <summary>
	/// This is hooked to the PhysicsDelegate event, not called by Unity directly on this object.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		//check interaction with player bone collider = damage him
		if (other.tag == GlobalValues.playerBoneTag)
		{
			//inform that we just had a hit
			GlobalPointer.runnerDefenseLogic.FoodTruckMustardBottleHit(transform);

			//despawn this projectile
			PoolManager.Pools[spawnPoolName].Despawn(transform);

			//spawn fx
			if (playFrontHitEffect && hitEffectFrontPrefab)
			{
				// The effect is spawned after Despawn, using the position at the moment of
				// despawn.
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectFrontPrefab.transform, transform.position, hitEffectFrontPrefab.transform.rotation);
			}
			else if (hitEffectBackPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectBackPrefab.transform, transform.position, hitEffectBackPrefab.transform.rotation);
			}
		}
		//check interaction with the floor trigger = move forward on projectiles pool
		else if (other.tag == GlobalValues.floorColliderTag)
		{
			//move to the floor hit
			if (currentMustardState == MustardState.falling)
			{
				//spawn the projectil in ground usually do the hit effect too
				if (groundHitMustardBottlePrefab)
				{
					Transform groundBottleTransform = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(groundHitMustardBottlePrefab.transform, transform.position, groundHitMustardBottlePrefab.transform.rotation);
					
					if (groundBottleTransform && spawnedShadowProjector)
					{
						FoodTruckMustardGroundHit groundHit = groundBottleTransform.GetComponent<FoodTruckMustardGroundHit>();
						// The ground copy takes the shadow size at impact, so the shadow does not
						// jump when the bottle lands.
						groundHit.shadowProjectorFov = spawnedShadowProjector.currentFieldOfView;
					}
				}
				
				//remove this projectile
				PoolManager.Pools[spawnPoolName].Despawn(transform);
			}
		}
	}
	#endregion	//Physic
}
