/*
 * Drives a pooled lamp post character that holds a WaterBalloon in its right hand and drops it
 * just ahead of the runner. OnSpawned resets the idle animation and spawns the balloon at the
 * hand. Until release, each LateUpdate scrubs the idle animation by the runner's direction and
 * keeps the balloon on the hand. When the hand reaches runner x plus dropDeltaFromRunner,
 * DropBalloon receives the time since crossing that line, and the drop animation starts offset by
 * that time. OnDespawned returns a balloon that was never released.
 */
using UnityEngine;

public class LampPostLogic : MonoBehaviour
{
	public Transform dropObjectPrefab;

	public Transform characterHeadTransform;
	public Transform characterDropObjectTransform;
	
	private Animation animationComponent;
	private AnimationState idleAnimationState;
	private string idleAnimName = "Idle";
	private string dropAnimName = "Drop";

	/// <summary>
	/// Balloon still held in the hand; null once released or when none was spawned.
	/// </summary>
	private WaterBalloon dropObject = null;

	private bool playingDropAnim = false;
	private Vector3 previousDropObjectPosition = Vector3.zero;

	public float dropDeltaFromRunner = 2.0f;

	void Awake ()
	{
		if(!characterHeadTransform)
		{
			characterHeadTransform = GlobalUtils.GetBipedBoneTransform(gameObject,GlobalUtils.BipedBoneType.Head);
		}
		if(!characterDropObjectTransform)
		{
			characterDropObjectTransform = GlobalUtils.GetBipedBoneTransform(gameObject,GlobalUtils.BipedBoneType.RightHand);
		}
	}

	void OnEnable ()
	{


	}

	void OnSpawned (string poolName)
	{
		SpawnPoolObject yourAnimInfo = GetComponent<SpawnPoolObject>();
		if(yourAnimInfo && yourAnimInfo.animationObject)
		{
			animationComponent = yourAnimInfo.animationObject.GetComponent<Animation>();
		}
		idleAnimationState = animationComponent[idleAnimName];

		animationComponent.Stop();
		animationComponent.Rewind();

		idleAnimationState.enabled = true;
		idleAnimationState.normalizedTime = 0.0f;
		idleAnimationState.weight = 1.0f;
		idleAnimationState.wrapMode = WrapMode.Loop;

		playingDropAnim = false;

		if(dropObjectPrefab && characterDropObjectTransform)
		{
			Transform tempObject = PoolManager.Pools[GlobalValues.obstacleSpawnPool].Spawn(dropObjectPrefab,
				characterDropObjectTransform.position,dropObjectPrefab.transform.rotation);

			if(tempObject)
			{
				dropObject = tempObject.GetComponent<WaterBalloon>();

				// A prefab without WaterBalloon goes straight back to the pool instead of being
				// held.
				if(!dropObject)
				{
					PoolManager.Pools[GlobalValues.obstacleSpawnPool].Despawn(tempObject);
				}
				else
				{
					dropObject.cachedTransform.position = characterDropObjectTransform.position;

					// Seeds the speed measurement so the first LateUpdate does not measure from
					// Vector3.zero.
					previousDropObjectPosition = dropObject.cachedTransform.position;
				}
			}
		}
	}

	void OnDisable ()
	{


	}

	void OnDespawned (bool preload)
	{
		animationComponent = null;

		if(dropObject)
		{
			PoolManager.Pools[GlobalValues.obstacleSpawnPool].Despawn(dropObject.cachedTransform);
			dropObject = null;
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void LateUpdate ()
	{
		if(!playingDropAnim)
		{
			UpdateIdleAnimation();
		}

		if(dropObject)
		{
			// Where the balloon was last frame, before it is moved to this frame's hand pose.
			previousDropObjectPosition = dropObject.cachedTransform.position;

			dropObject.cachedTransform.position = characterDropObjectTransform.position;

			Vector3 dropObjectPosition = dropObject.cachedTransform.position;
			Vector3 runnerPosition = GlobalPointer.runnerObject.transform.position;
			float hitPointXCoord = runnerPosition.x + dropDeltaFromRunner;

			if(dropObjectPosition.x <= hitPointXCoord)
			{
				float dropObjectXSpeed = 0.0f;
				if(Time.deltaTime > 0.0f)
				{
					// Only the x component matters here, since the crossing test is on x alone.
					dropObjectXSpeed = (dropObjectPosition.x - previousDropObjectPosition.x) / Time.deltaTime;
				}

				float timeSinceDrop = 0.0f;
				if(Mathf.Abs(dropObjectXSpeed) > 0)
				{
					// When the hand moves in -x, this is how long ago it crossed the line, e.g.
					// (4.9 - 5.0) / -10 = 0.01 s.
					timeSinceDrop = (dropObjectPosition.x - hitPointXCoord) / dropObjectXSpeed;
				}

				dropObjectPosition.x = hitPointXCoord;
				// Puts the release on the hit line at the target's depth, so the flight stays in
				// one z plane.
				dropObjectPosition.z = dropObject.finalPosition.z;
				dropObject.DropBalloon(dropObjectPosition,timeSinceDrop);
				dropObject = null;

				idleAnimationState.enabled = false;
				animationComponent.Play(dropAnimName);
				AnimationState dropAnimationState = animationComponent[dropAnimName];
				// Starts the drop animation that far in so it lines up with the balloon's advanced
				// position.
				dropAnimationState.time = timeSinceDrop;
				playingDropAnim = true;
			}
		}
	}

	private void UpdateIdleAnimation ()
	{
		Vector3 headPosition = Vector3.zero;
		if(characterHeadTransform)
		{
			headPosition = characterHeadTransform.position;
		}
		else
		{
			headPosition = transform.position;
		}

		Vector3 runnerPosition = GlobalPointer.runnerObject.transform.position;
		runnerPosition.x += dropDeltaFromRunner;

		Vector3 moveVector = runnerPosition - headPosition;
		if(moveVector.x < 0.0f)
		{
			// Cosine of the angle to -x: 1 when the target is level ahead (idle time 0), near 0
			// when it is straight below (idle time near 1).
			float dotProduct = Vector3.Dot (moveVector.normalized, new Vector3(-1.0f,0.0f,0.0f));

				idleAnimationState.normalizedTime = 1.0f - dotProduct;
		}
		else
		{
			// A target level with or behind the head holds the idle at its end.
			idleAnimationState.normalizedTime = 1.0f;
		}
	}
}
