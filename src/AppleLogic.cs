/*
 * Moves a pooled falling apple in a straight line from its release point to finalPosition and
 * handles its landing. AppleTreeLogic calls DropApple, which sets the flight time from the
 * runner's speed and a constant velocity, and Update then steps the position each frame. The first
 * trigger contact with a player bone or the floor plays the matching animation and marks the apple
 * done. Update returns it to the obstacle pool once that animation stops, or when the apple falls
 * below y -0.5. OnSpawned clears these flags so a reused instance starts idle.
 */
using UnityEngine;

public class AppleLogic : MonoBehaviour 
{
	private bool isDropping = false;
	
	public Vector3 finalPosition = new Vector3(-0.5f,0.0f,0.0f);
	private Vector3 currentSpeed = Vector3.zero;
	private Vector3 gravityValue = Vector3.zero;
	public Vector3 initialDropVelocity = new Vector3(0.0f,-1.0f,0.0f);
	public float maxTimeToReachImpact = 0.6f;
	public float minTimeToReachImpact = 0.6f;
	private float timeToReachImpact = 1.0f;

	private Animation animationComponent;
	private bool despawnWhenAnimDone = false;
	private string idleAnimName = "Idle";
	private string hitAnimName = "Hit";
	private string hitGroundAnimName = "Hit_Ground";

	/// <summary>
	/// Set once in Awake; AppleTreeLogic positions the held apple and reads it through this.
	/// </summary>
	public Transform cachedTransform {get; private set;}

	public GameObject hitEffectPrefab;
	private bool alreadyHit = false;

	void Awake () 
	{
		cachedTransform = transform;
	}

	void OnEnable ()
	{
	
	}

	void OnSpawned (string poolName)
	{
		despawnWhenAnimDone = false;
		alreadyHit = false;

		isDropping = false;
		timeToReachImpact = maxTimeToReachImpact;

		SpawnPoolObject yourAnimInfo = GetComponent<SpawnPoolObject>();
		if(yourAnimInfo && yourAnimInfo.animationObject)
		{
			animationComponent = yourAnimInfo.animationObject.GetComponent<Animation>();
			animationComponent.Play(idleAnimName);
		}
	}

	void OnDisable ()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	private void calculateConstantSpeed ( Vector3 initialPosition )
	{
		// Velocity that covers the gap in exactly timeToReachImpact; e.g. from (2.5, 2, 0) to
		// (-0.5, 0, 0) in 0.6 gives (-5, -3.33, 0) per second.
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

		// Despawns below y -0.5, or after a hit once the hit or ground animation is no longer
		// playing.
		if(cachedTransform.position.y < -0.5f || (despawnWhenAnimDone && !animationComponent.isPlaying))
		{
			PoolManager.Pools[GlobalValues.obstacleSpawnPool].Despawn(cachedTransform);
		}
	}

	public void DropApple ( Vector3 initialDropPosition, float timeSinceDrop )
	{
		isDropping = true;

		// Mathf.Lerp clamps the speed ratio to 0..1, so faster running picks a time nearer
		// minTimeToReachImpact; with both defaults at 0.6 the result is 0.6 at any speed.
		timeToReachImpact = Mathf.Lerp(maxTimeToReachImpact, minTimeToReachImpact, 
		                               GlobalPointer.runnerMovement.currentSpeedInKph / GlobalPointer.runnerMovement.maxSpeedInKph);

		calculateConstantSpeed(initialDropPosition);

		// gravityValue is zero here, so this moves the apple along its straight path by
		// timeSinceDrop, matching how far past the hit line the tree's hand already was.
		cachedTransform.position = (0.5f * gravityValue * timeSinceDrop * timeSinceDrop) + initialDropVelocity * timeSinceDrop + initialDropPosition;
	}

	void OnTriggerEnter ( Collider other )
	{
		// After a hit, later contacts are ignored while its animation finishes.
		if(despawnWhenAnimDone)
		{
			return;
		}

		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.ObstacleBasicHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitDrop);

			if(hitEffectPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform,transform.position,hitEffectPrefab.transform.rotation);
			}

			animationComponent.Play(hitAnimName);
			despawnWhenAnimDone = true;

			isDropping = false;

			alreadyHit = true;
		}
		else if(!alreadyHit && other.tag == GlobalValues.floorColliderTag)
		{
			animationComponent.Play(hitGroundAnimName);
			despawnWhenAnimDone = true;

			isDropping = false;

			alreadyHit = true;
		}
	}
}
