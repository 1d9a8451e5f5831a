/*
 * Pooled petal projectile that copies a carriage transform until it is set detached, then moves
 * along x at movementSpeed, trailing particles, until it passes the off-camera value or hits the
 * player. Trigger events arrive from a child PhysicsDelegate, which it subscribes to while
 * enabled. On spawn it takes a shadow projector from the projector pool and updates it each
 * LateUpdate; on despawn the projector goes back and the trail stops. A player hit reports to the
 * runner defense logic, despawns the petal into the pool recorded at spawn, and spawns hit and
 * petal-burst effects.
 */
using UnityEngine;  
   
/// <summary>  
/// This script is the logic for the petals below the carriage that are thrown at  
/// the runner during the enemy battle turns.  
/// </summary>  
public class CarriageFlower : MonoBehaviour  
{  
   private PhysicsDelegate physicObject;  
   [HideInInspector]  
   public Transform transformToAttachTo;  
   private bool _detached;
   public float movementSpeed = -8.0f;  
   public ProjectileShadowProjector shadowProjectorPrefab;
   private ProjectileShadowProjector spawnedShadowProjector;
   public GameObject pedalTrailPrefab;
   public GameObject hitEffectPrefab;
   public GameObject hitPetalExplosionEffectPrefab;
   private string spawnPoolName = string.Empty;
   private ParticleSystem spawnedPedalTrail;
   private Animation animationComponent;

   /// <summary>
   /// Setting false stops the trail and animation; setting true loops the clip, spawns a trail if
   /// none exists and hints a downward swipe for 2 seconds. Assigning the same value again repeats
   /// these side effects.
   /// </summary>
   public bool detached
   {
      get { return _detached;  }
      set
      {
         _detached = value;
         if (!_detached)
         {
            if (spawnedPedalTrail)
            {
               spawnedPedalTrail.Stop();
               spawnedPedalTrail = null;
            }
            if (animationComponent)
            {
               animationComponent.Stop();
            }
         }
         else
         {
            if (animationComponent && animationComponent.clip)
            {
               animationComponent.clip.wrapMode = WrapMode.Loop;
               animationComponent.Play( animationComponent.clip.name );
            }
            if (pedalTrailPrefab && !spawnedPedalTrail)
            {
               Quaternion quat = Quaternion.identity;
               // Both the trail and the hit burst are aimed along +x, opposite the petal's travel
               // with the default negative speed.
               quat.SetLookRotation(new Vector3(1, 0, 0));
               Vector3 spawnPosition = transform.position;
               Transform spawnedEffect = PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(pedalTrailPrefab.transform, spawnPosition, quat);
               if (spawnedEffect)
               {
                  spawnedPedalTrail = spawnedEffect.GetComponent<ParticleSystem>();
                  // A pooled object without a ParticleSystem is returned at once, leaving
                  // spawnedPedalTrail null.
                  if (!spawnedPedalTrail)
                  {
                     PoolManager.Pools[GlobalValues.fxSpawnPool].Despawn(spawnedEffect);
                  }
               }
            }
            GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, 2.0f);
         }
      }
   }

   void Awake()
   {
	   animationComponent = GetComponentInChildren<Animation>();
	   physicObject = GetComponentInChildren<PhysicsDelegate>();
   }

   void OnEnable()
   {
      // Awake runs before OnEnable, so physicObject is already found here; trigger events from the
      // child collider reach OnTriggerEnter through this delegate.
      physicObject.onTriggerEnter += OnTriggerEnter;
   }
   void OnDisable()
   {
      physicObject.onTriggerEnter -= OnTriggerEnter;
   }

   // Called when the petal is spawned
   void OnSpawned(string poolName)
   {
      // Update and OnTriggerEnter despawn into this pool, so it must be set before either runs.
      spawnPoolName = poolName;
      // Goes through the setter, so a reused petal returns to the attached state and any leftover
      // trail and animation are stopped.
      detached = false;
      if (animationComponent)
      {
         animationComponent.Stop();
         animationComponent.transform.localRotation = Quaternion.identity;
      }
      if (shadowProjectorPrefab)
      {
         Transform spawnedEffect = PoolManager.Pools[GlobalValues.projectorSpawnPool].Spawn(shadowProjectorPrefab.transform, shadowProjectorPrefab.transform.position, shadowProjectorPrefab.transform.rotation);
         if (spawnedEffect)
         {
            spawnedShadowProjector = spawnedEffect.GetComponent<ProjectileShadowProjector>();
            spawnedShadowProjector.transformToFollow = transform;
            spawnedShadowProjector.UpdatePosition();
         }
      }
   }
   void OnDespawned(bool preload)
   {
      if (spawnedShadowProjector)
      {
         spawnedShadowProjector.transformToFollow = null;
         PoolManager.Pools[GlobalValues.projectorSpawnPool].Despawn(spawnedShadowProjector.transform);
      }

      if (spawnedPedalTrail)
      {
         spawnedPedalTrail.Stop();
         spawnedPedalTrail = null;
      }
   }

   // Use this for initialization
   void Start()
   {
   }

   // Update is called once per frame
   void Update()
   {
      if (detached)
      {
         Vector3 newPos = transform.position;
         newPos.x += movementSpeed * Time.deltaTime;
         transform.position = newPos;
      }

      // This check runs even while attached. With movementSpeed -8 a detached petal moves 8 units
      // left per second, e.g. 0.4 units in a 0.05 s frame.
      if (transform.position.x < GlobalValues.xNegativeValueOffCamera)
      {
         PoolManager.Pools[spawnPoolName].Despawn(transform);
      }
   }

   // LateUpdate is called at the end of every frame
   void LateUpdate()
   {
      // Copying in LateUpdate picks up the target's position after that frame's Update-stage
      // movement.
      if (!detached && transformToAttachTo != null)
      {
         transform.position = transformToAttachTo.position;
         transform.rotation = transformToAttachTo.rotation;
         transform.localScale = transformToAttachTo.localScale;    
      }
      
      if (spawnedShadowProjector)
      {
         spawnedShadowProjector.UpdatePosition();
      }
      if (spawnedPedalTrail)
      {
         Vector3 newPosition = transform.position;
         spawnedPedalTrail.transform.position = newPosition;
      }
   }

   // called when the petal hits the player
   private void OnTriggerEnter(Collider other)
   {
      if (other.tag == GlobalValues.playerBoneTag)
      {
         GlobalPointer.runnerDefenseLogic.CarriageFlowerAttackHit(transform);
         PoolManager.Pools[spawnPoolName].Despawn(transform);
         if (hitEffectPrefab)
         {
            PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation);
         }
			if (hitPetalExplosionEffectPrefab)
			{
				Quaternion quat = Quaternion.identity;
				quat.SetLookRotation(new Vector3(1, 0, 0));
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(hitPetalExplosionEffectPrefab.transform, transform.position, quat);
			}
      }
   }
}  
