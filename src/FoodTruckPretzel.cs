using UnityEngine;
using System.Collections;

/// <summary>
/// Pretzel hazard. It follows the mustard bottle's flow but has no spraying state, plays sounds,
/// and always despawns below y -2.
/// </summary>
public class FoodTruckPretzel : MonoBehaviour
{
	private enum PretzelState
	{
		throwing,
		waitingForDrop,
		falling,
	}

	private Animation animationComponent;
	private PhysicsDelegate physicObject;
	
	private bool _detached;
	public bool detached
	{
		get { return _detached; }
		set
		{
			_detached = value;
			
			if (_detached)
			{
				// The throw speed is reset, but the state is not. OnSpawned already starts in
				// throwing, so motion begins once detached is true.
				throwSpeed.x = initialXSpeed;
				throwSpeed.y = initialYSpeed;
				throwSpeed.z = 0;
				
				// Start animation
				if (animationComponent && animationComponent.clip)
				{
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
	
	[HideInInspector] public Transform transformToAttachTo;

	public FallingProjectileShadowProjector shadowProjectorPrefab;
	private FallingProjectileShadowProjector spawnedShadowProjector;
	
	private PretzelState currentPretzelState;
	private string spawnPoolName;		//store this so we can despawn after going off screen

	public GameObject hitEffectFrontPrefab;		//fx to spawn when the test hit the floor in the front lane
	public GameObject hitEffectBackPrefab;		//fx to spawn when the test hit the floor in the back lane
	public FoodTruckPretzelHitGround groundHitPretzelPrefab;		//gameobject to spawn on ground where the projectile falled
	public AudioClip hitGroundSFX, hitPlayerSFX;			//audio clip to play when the pretzel hits the ground or the player

	public float shadowFovSpeedDecreaseWhenGoingUp = 30;			//how quick the shadow decreases while it goes up
	public float shadowFovSpeedIncreaseWhenGoingDown = 35;			//how quick the shadow increases while it goes down
	private Vector3 throwSpeed = Vector3.zero;
	public float initialXSpeed = -7;						//speed to move to the front when the pretzel is throwed away
	public float initialYSpeed = 9;						//speed to move up after the pretzel is thrown away
	public float fallingSpeed = -6;						//speed to move down while the pretzel is falling
	public float endThrowingAtY = 7;						//Y position where the pretzel will stop throwing away and start falling
	public float timeToWaitBeforeDrop = 0.5f;				//time to wait before the pretzel falls down to hit the hotdog
	public Vector3 leftDropInitialPosition = new Vector3(-0.45f, 6, 0);	//initial position for left drop
	public Vector3 rightDropInitialPosition = new Vector3(0.45f, 6, 0);	//initial position for right drop
	
	private bool playFrontHitEffect = true;					//var used to know which transform will be use to spawn the hit effect


	#region MonoBehaviour
	void Awake()
	{
		animationComponent = GetComponentInChildren<Animation>();
		physicObject = GetComponentInChildren<PhysicsDelegate>();
	}

	void OnEnable()
	{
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
		currentPretzelState = PretzelState.throwing;
		// Clears any animation from a previous use of this pooled pretzel.
		detached = false;
		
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
	}
	
	void OnDespawned(bool preload)
	{
		//despawn the shadow too
		if (spawnedShadowProjector)
			PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
		spawnedShadowProjector = null;
	}


	void Start(){
	}

	void Update()
	{
		switch (currentPretzelState)
		{
		//update while throwing
		case PretzelState.throwing:
			//check if the pretzel is out of the screen = start to fall down
			if (transform.position.y >= endThrowingAtY)
			{
				//change to wait again
				GoToWaitForDropState();
			}

			//update field of view of the shadow = so the shadow is tighter as the pretzel goes up
			if (spawnedShadowProjector && detached)
			{
				float currentFOV = spawnedShadowProjector.currentFieldOfView - shadowFovSpeedDecreaseWhenGoingUp * Time.deltaTime;
				spawnedShadowProjector.UpdateFOV(currentFOV);
			}
		break;
			
		//update while waiting to fall down
		case PretzelState.waitingForDrop:
		break;
			
		//update while falling down
		case PretzelState.falling:
			//update position
			Vector3 currentPosition = transform.position;
			currentPosition.y += fallingSpeed * Time.deltaTime;			//update Y position
			transform.position = currentPosition;						//move this object
			
			//despawn only if this go down until the ground level
			if (transform.position.y <= -2)
			{
				// Despawn clears the shadow, so the shadow update below leaves the returned one alone.
				PoolManager.Pools[spawnPoolName].Despawn(transform);
			}

			//update field of view of the shadow = so the shadow is wider as the pretzel goes down
			if (spawnedShadowProjector)
			{
				float currentFOV = spawnedShadowProjector.currentFieldOfView + shadowFovSpeedIncreaseWhenGoingDown * Time.deltaTime;
				currentFOV = Mathf.Min(currentFOV, spawnedShadowProjector.initialFieldOfView);		//cap to initial FOV
				spawnedShadowProjector.UpdateFOV(currentFOV);
			}
		break;
		}
	}
	
	//move this later to judge the value of the last frame instead of current frame
	//so we can see if the projectile is in the front or back lane
	void LateUpdate()
	{
		//ONLY ATTACH OR MOVE IF WE ARE THROWING
		if (currentPretzelState == PretzelState.throwing)
		{
			//attach to the object if we are not detaching yet
			if ((!detached) && transformToAttachTo != null)
			{
				transform.position = transformToAttachTo.position;
				transform.rotation = transformToAttachTo.rotation;
				transform.localScale = transformToAttachTo.localScale;
			}
			else if (detached)
			{
				Vector3 currentPosition = transform.position;
				currentPosition += throwSpeed * Time.deltaTime;				//update position
				transform.position = currentPosition;						//move this object
			}
		}

		//UPDATE the shadow position
		if (spawnedShadowProjector)
			spawnedShadowProjector.UpdatePosition(transform);
	}
	#endregion	//MonoBehaviour


	#region Falling
	private void GoToWaitForDropState()
	{
		currentPretzelState = PretzelState.waitingForDrop;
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
		currentPretzelState = PretzelState.falling;
	}
	#endregion	//Falling


	#region Physic
	private void OnTriggerEnter(Collider other)
	{
		//check interaction with player bone collider = damage him
		if (other.tag == GlobalValues.playerBoneTag)
		{
			//inform that we just had a hit
			GlobalPointer.runnerDefenseLogic.FoodTruckPretzelAttackHit(transform);

			//despawn this projectile
			PoolManager.Pools[spawnPoolName].Despawn(transform);

			//spawn fx
			if (playFrontHitEffect && hitEffectFrontPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectFrontPrefab.transform, transform.position, hitEffectFrontPrefab.transform.rotation);
			}
			else if (hitEffectBackPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectBackPrefab.transform, transform.position, hitEffectBackPrefab.transform.rotation);
			}

			//play sfx when we hit the player
			if (hitPlayerSFX)
				GlobalPointer.audioListenerManager.PlaySFX(hitPlayerSFX);
		}
		//check interaction with the floor trigger = move forward on projectiles pool
		else if (other.tag == GlobalValues.floorColliderTag)
		{
			//move to the floor hit
			if (currentPretzelState == PretzelState.falling)
			{
				//spawn the projectil in ground usually do the hit effect too
				if (groundHitPretzelPrefab)
				{
					// The ground copy inherits the current shadow FOV so the shadow size stays
					// continuous.
					Transform groundBottleTransform = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(groundHitPretzelPrefab.transform, transform.position, groundHitPretzelPrefab.transform.rotation);

					if (groundBottleTransform && spawnedShadowProjector)
					{
						FoodTruckPretzelHitGround groundHit = groundBottleTransform.GetComponent<FoodTruckPretzelHitGround>();
						groundHit.shadowProjectorFov = spawnedShadowProjector.currentFieldOfView;
					}
				}

				//play floor FX
				if (hitGroundSFX)
					GlobalPointer.audioListenerManager.PlaySFX(hitGroundSFX);
				
				//remove this projectile
				PoolManager.Pools[spawnPoolName].Despawn(transform);
			}
		}
	}
	#endregion	//Physic
}
