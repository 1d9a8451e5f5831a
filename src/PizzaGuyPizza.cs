/*
 * Rides an attach transform until it is detached, then travels left on its own, with a pooled
 * shadow projector and, if configured, a sauce trail following it. Throw pizzas keep their height
 * and vanish on the first player hit. Roll pizzas ease down to a ground height, report the hit and
 * keep rolling. The detached setter starts and stops the trail and the spin animation. OnSpawned
 * resets all per-spawn state because the pool reuses instances.
 */
using UnityEngine;

public class PizzaGuyPizza : MonoBehaviour 
{
	#region Enumerations
	public enum PizzaType
	{
		Throw
		,Roll
	}
	#endregion
	
	#region physic components
	private PhysicsDelegate physicObject;
	#endregion
	
	#region Work properties
	[HideInInspector]
	public Transform transformToAttachTo; //transform will attempt to continually sync with this transform in LateUpdate 

	public PizzaType currentPizzaType = PizzaType.Throw; 
	#endregion
	
	public PizzaShadowProjector pizzaShadowProjectorPrefab;
	private PizzaShadowProjector spawnedPizzaShadowProjector;
	
	public GameObject pizzaSauceTrailPrefab;
	private GameObject spawnedPizzaSauceTrail;
	
	public float movementSpeed = -8.0f;
	public float pizzaSauceTrailLocationXDelta = 0.45f;
	
	public GameObject hitEffectPrefab;
	public GameObject hitSplashEffectPrefab;
	
	private bool alreadyHit = false;
	
	private Animation animationComponent;
	
	private string spawnPoolName;
	
	public AudioClip rollHitSFX;
	
	public float yPositionForPizzaRoll = 0.325f;
	public float yPositionForPizzaRollLerpTime = 0.5f;
	private float pizzaRollTimeDetached = 0f; 
	
	private bool alreadyGaveRunnerDirectionHint = false;
	
	private bool _detached = false;
	/// <summary>
	/// Setting false returns the trail to the fx pool and stops the animation. Setting true
	/// restarts the roll timer for Roll pizzas, loops the clip and spawns one trail, pointing down
	/// with -z as up and offset by pizzaSauceTrailLocationXDelta.
	/// </summary>
	public bool detached
	{
		get{ return _detached; }
		set
		{
			_detached = value;

			if(!_detached)
			{
				if(spawnedPizzaSauceTrail)
				{
					PoolManager.Pools[GlobalValues.fxSpawnPool].Despawn(spawnedPizzaSauceTrail.transform);
					
					spawnedPizzaSauceTrail = null;
				}
				
				if(animationComponent)
				{
					animationComponent.Stop();
				}
			}
			else
			{
				if(currentPizzaType == PizzaType.Roll)
				{
					pizzaRollTimeDetached = 0f;
				}
				
				if(animationComponent && animationComponent.clip)
				{
					animationComponent.clip.wrapMode = WrapMode.Loop;
					animationComponent.Play(animationComponent.clip.name);
				}
				
				if(pizzaSauceTrailPrefab && !spawnedPizzaSauceTrail)
				{
					Quaternion rotation = Quaternion.identity;
					
					rotation.SetLookRotation(new Vector3(0.0f, -1.0f, 0.0f), new Vector3(0.0f, 0.0f, -1.0f));
					
					Vector3 trailPosition = transform.position;
					trailPosition.x += pizzaSauceTrailLocationXDelta;
					
					
					Transform sauceTrailTransform = PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(pizzaSauceTrailPrefab.transform, trailPosition, rotation);

					if(sauceTrailTransform)
					{
						spawnedPizzaSauceTrail = sauceTrailTransform.gameObject;
					}	
				}
			}
		}
	}

	#region Unity methods
	void Awake()
	{
		animationComponent = GetComponentInChildren<Animation>();

		physicObject = GetComponentInChildren<PhysicsDelegate>();
		
		// The type is forced back to Throw here, so an inspector value is replaced, and Roll only
		// applies if it is assigned later.
		currentPizzaType= PizzaType.Throw;
	}
	
	void OnEnable()
	{	
		// Trigger contacts are relayed from the child PhysicsDelegate. The handler is removed in
		// OnDisable so that disabled instances stop receiving them.
		physicObject.onTriggerEnter += OnTriggerEnter;
	}

	void OnDisable()
	{
		physicObject.onTriggerEnter -= OnTriggerEnter;
	}
	
	void OnSpawned(string poolName)
	{
		spawnPoolName = poolName;
		
		// Going through the setter also returns any leftover sauce trail and stops the animation.
		detached = false;
		
		alreadyHit = false;
		
		pizzaRollTimeDetached = 0f;
		
		alreadyGaveRunnerDirectionHint = false;
		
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
            spawnedPizzaShadowProjector =null;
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
		if(detached)
		{	//needs to apply detached movement
			Vector3 currentPosition = transform.position;
			
			currentPosition.x += movementSpeed * Time.deltaTime;
			
			if(currentPizzaType == PizzaType.Roll)
			{	//adjust the y pos so it comes down to the ground
				pizzaRollTimeDetached += Time.deltaTime;
				
				// t grows with time detached, and each frame lerps from the current y. With the
				// 0.5 s default, at 0.25 s the pizza covers half the remaining gap that frame, and
				// from 0.5 s on it sits exactly at yPositionForPizzaRoll.
				float t = Mathf.Clamp01(pizzaRollTimeDetached /yPositionForPizzaRollLerpTime);
				
				currentPosition.y = Mathf.Lerp(currentPosition.y, yPositionForPizzaRoll, t);
			}
			
			transform.position = currentPosition;
			
			// The swipe hint is shown once per spawn, on the first detached frame: Up for Roll,
			// Down for Throw.
			if(!alreadyGaveRunnerDirectionHint)
			{
				if(currentPizzaType == PizzaType.Roll)
				{
					GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Up, 2f);
				}
				else
				{
					GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, 2f);
				}
				
				alreadyGaveRunnerDirectionHint = true;
			}
		}
		
		// This check runs whether or not the pizza is detached, so an attached pizza is also
		// despawned past the left edge.
		if(transform.position.x < GlobalValues.xNegativeValueOffCamera)
		{
			PoolManager.Pools[spawnPoolName].Despawn(transform);
		}
	}
	
	/// <summary>
	/// Lets other code run one movement step outside the normal frame loop.
	/// </summary>
	public void ForceUpdate()
	{
		Update();
	}
	
	public void UpdateAttachedPosition()
	{
		if(!detached && transformToAttachTo != null) 
		{	//if i am not detached, attempt to follow my assigned transform
			transform.position = transformToAttachTo.position;
			transform.rotation = transformToAttachTo.rotation;	
			transform.localScale = transformToAttachTo.localScale;	
		}
	}
	
	void LateUpdate()
	{
		// Attachment is applied first so the projector and trail below follow this frame's final
		// position.
		UpdateAttachedPosition();
		
		if(spawnedPizzaShadowProjector)
		{
			spawnedPizzaShadowProjector.UpdatePosition(transform);
		}
		
		if(spawnedPizzaSauceTrail)
		{
			Vector3 trailPosition = transform.position;
			trailPosition.x += pizzaSauceTrailLocationXDelta;
			
			spawnedPizzaSauceTrail.transform.position = trailPosition;
		}
	}
	#endregion
	
	#region event handling
	void OnTriggerEnter(Collider other)
	{	//hit something
		// alreadyHit limits each spawn to one reaction. This matters for Roll pizzas, which stay
		// alive after hitting.
		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag)
		{
			switch(currentPizzaType)
			{
				case PizzaType.Throw:
					GlobalPointer.runnerDefenseLogic.PizzaGuyPizzaThrowAttackHit(transform);
				break;
				case PizzaType.Roll:
					GlobalPointer.runnerDefenseLogic.PizzaGuyPizzaRollAttackHit();
					
					if(rollHitSFX)
					{	
						GlobalPointer.audioListenerManager.PlaySFX(rollHitSFX);
					}	
				break;
			}
			
			if(hitEffectPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation);
			}
				
			if(hitSplashEffectPrefab)
			{
				Quaternion rotation = Quaternion.identity;
				rotation.SetLookRotation(new Vector3(1.0f, 0.0f, 0.0f));
				
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitSplashEffectPrefab.transform, transform.position, rotation);
			}
			
			alreadyHit = true;
			
			// Only Throw pizzas are removed on contact, and a Roll pizza continues until it leaves
			// the view.
			if(currentPizzaType == PizzaType.Throw)
			{
				PoolManager.Pools[spawnPoolName].Despawn(transform);
			}		
		}
	}
	#endregion

	
}
