/*
 * Moves a pooled water balloon in a straight line from its release point to finalPosition and
 * handles its impact. LampPostLogic calls DropBalloon, which sets the flight time from the
 * runner's speed and a constant velocity that Update steps each frame. The first player-bone or
 * floor contact spawns the matching effects and sets requestDespawnNextFrame. The next Update then
 * returns the balloon to the obstacle pool, and falling below y -0.5 also despawns it.
 */
using UnityEngine;

public class WaterBalloon : MonoBehaviour 
{
	/// <summary>
	/// Set in OnTriggerEnter so the despawn happens in the following Update rather than inside the
	/// trigger callback.
	/// </summary>
	private bool requestDespawnNextFrame = false;

	public GameObject effectToPlayOnHitPrefab;
	public GameObject effectToPlayOnHitGroundPrefab;

	private bool isDropping = false;

	private Vector3 currentSpeed = Vector3.zero;
	private Vector3 gravityValue = Vector3.zero;
	public Vector3 initialDropVelocity = new Vector3(0.0f,-1.0f,0.0f);
	public Vector3 finalPosition = new Vector3(0.5f,0.0f,0.0f);
	public float maxTimeToReachImpact = 0.85f;
	public float minTimeToReachImpact = 0.5f;
	private float timeToReachImpact = 1.0f;

	public Transform cachedTransform {get; private set;}

	public GameObject hitEffectPrefab;
	private bool alreadyHit = false;
	
	void Awake () 
	{
		cachedTransform = transform;
		requestDespawnNextFrame = false;
	}

	void OnEnable ()
	{
	
	}

	void OnDisable ()
	{
	
	}

	void OnSpawned ( string poolName )
	{
		isDropping = false;
		timeToReachImpact = maxTimeToReachImpact;

		alreadyHit = false;
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	private void calculateConstantSpeed ( Vector3 initialPosition )
	{
		// Example: from (5, 3, 0) to the default (0.5, 0, 0) in 0.675 gives about (-6.67, -4.44,
		// 0) per second.
		currentSpeed = (finalPosition - initialPosition) / timeToReachImpact;

		initialDropVelocity = currentSpeed;

		gravityValue = Vector3.zero;
	}

	private void calculateConstantAcceleration ( Vector3 initialPosition )
	{
		Vector3 positionVector = finalPosition - initialPosition;

		gravityValue = 2.0f * (positionVector - (initialDropVelocity * timeToReachImpact));
		gravityValue /= (timeToReachImpact * timeToReachImpact);
	}

	// Update is called once per frame
	void Update ()
	{
		if(isDropping)
		{
			cachedTransform.position += currentSpeed * Time.deltaTime;
			currentSpeed += gravityValue * Time.deltaTime;
		}

		if(cachedTransform.position.y < -0.5f || requestDespawnNextFrame)
		{
			PoolManager.Pools[GlobalValues.obstacleSpawnPool].Despawn(cachedTransform);
			// Cleared so a reused instance does not despawn on its first frame.
			requestDespawnNextFrame = false;
		}
	}

	void LateUpdate ()
	{

	}

	public void DropBalloon ( Vector3 initialDropPosition, float timeSinceDrop )
	{
		isDropping = true;

		// Lerp clamps the speed ratio to 0..1; at half the maximum speed the time is 0.85 + (0.5 -
		// 0.85) * 0.5 = 0.675.
		timeToReachImpact = Mathf.Lerp(maxTimeToReachImpact, minTimeToReachImpact, 
		                               GlobalPointer.runnerMovement.currentSpeedInKph / GlobalPointer.runnerMovement.maxSpeedInKph);

		calculateConstantSpeed(initialDropPosition);

		// With gravityValue zeroed, this moves the balloon along its line by timeSinceDrop to
		// match where the released hand had already reached.
		cachedTransform.position = (0.5f * gravityValue * timeSinceDrop * timeSinceDrop) + initialDropVelocity * timeSinceDrop + initialDropPosition;
	}

	void OnTriggerEnter ( Collider other )
	{
		// The player-bone branch reports the hit and spawns both effects; the floor branch spawns
		// only the ground effect, and either one flags the balloon for despawn once.
		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.ObstacleBasicHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitDrop);
			
			if(hitEffectPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform,transform.position,hitEffectPrefab.transform.rotation);
			}

			if(effectToPlayOnHitPrefab)
			{
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(effectToPlayOnHitPrefab.transform,cachedTransform.position,
				                                                  effectToPlayOnHitPrefab.transform.rotation);
			}

			requestDespawnNextFrame = true;
			alreadyHit = true;
		}
		else if(!alreadyHit && other.tag == GlobalValues.floorColliderTag)
		{
			if(effectToPlayOnHitGroundPrefab)
			{
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(effectToPlayOnHitGroundPrefab.transform,cachedTransform.position,
				                                                  effectToPlayOnHitGroundPrefab.transform.rotation);
			}
			
			requestDespawnNextFrame = true;
			alreadyHit = true;
		}
	}
}
