/*
 * Drives a pooled tree obstacle that holds an apple in its hand and lets it go just ahead of the
 * runner. OnSpawned poses the idle animation and spawns an AppleLogic at the hand. Until release,
 * each LateUpdate scrubs the idle animation by the runner's direction and keeps the apple on the
 * hand. When the hand reaches runner x plus dropDeltaFromRunner, the apple goes to DropApple with
 * the time since crossing that line, and the drop animation starts offset by that time.
 * OnDespawned returns an apple that was never released.
 */
using UnityEngine;

public class AppleTreeLogic : MonoBehaviour
{
	public Transform appleObjectPrefab;

	public Transform characterHeadTransform;
	public Transform characterDropObjectTransform;
	public Transform characterDropObjectTransform2;
	
	private Animation animationComponent;
	private AnimationState idleAnimationState;
	private string idleAnimName = "Idle";
	private string dropAnimName = "Drop";

	/// <summary>
	/// Apple still held in the hand; null once released or when none was spawned.
	/// </summary>
	private AppleLogic appleDropObject = null;

	private bool playingDropAnim = false;
	/// <summary>
	/// Apple position from the previous LateUpdate, used to measure the hand's speed.
	/// </summary>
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
			characterDropObjectTransform = GlobalUtils.GetBipedBoneTransform(gameObject,GlobalUtils.BipedBoneType.LeftHand);
		}
		if(!characterDropObjectTransform2)
		{
			characterDropObjectTransform2 = GlobalUtils.GetBipedBoneTransform(gameObject,GlobalUtils.BipedBoneType.RightHand);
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
		// Applies the idle pose at frame 0 immediately, so the hand bone already sits where the
		// apple is spawned below.
		animationComponent.Sample();


		playingDropAnim = false;

		if(appleObjectPrefab && characterDropObjectTransform)
		{
			Quaternion appleRotation = GetAppleRotation();
			Transform tempObject = PoolManager.Pools[GlobalValues.obstacleSpawnPool].Spawn(appleObjectPrefab,
				characterDropObjectTransform.position,appleRotation);

			if(tempObject)
			{
				appleDropObject = tempObject.GetComponent<AppleLogic>();

				if(!appleDropObject)
				{
					// A prefab without AppleLogic goes straight back to the pool instead of being
					// held.
					PoolManager.Pools[GlobalValues.obstacleSpawnPool].Despawn(tempObject);
				}
				else
				{
					appleDropObject.cachedTransform.position = characterDropObjectTransform.position;
					appleDropObject.cachedTransform.rotation = appleRotation;

					// Seeds the speed measurement so the first LateUpdate does not measure from
					// Vector3.zero.
					previousDropObjectPosition = appleDropObject.cachedTransform.position;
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

		if(appleDropObject)
		{
			PoolManager.Pools[GlobalValues.obstacleSpawnPool].Despawn(appleDropObject.cachedTransform);
			appleDropObject = null;
		}
	}

	private Quaternion GetAppleRotation ()
	{
		Vector3 runnerUpVector = Vector3.up;

		Vector3 dirVector = characterDropObjectTransform2.position - characterDropObjectTransform.position;

		Quaternion tempRotation = Quaternion.identity;
		// Forward is perpendicular to world up and to the left-to-right hand line, so the apple
		// faces across the hands and stays upright.
		tempRotation.SetLookRotation(Vector3.Cross(runnerUpVector,dirVector),runnerUpVector);

		return tempRotation;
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

		if(appleDropObject)
		{
			// Snapshot of where the apple was last frame, before it is moved to this frame's hand
			// pose.
			previousDropObjectPosition = appleDropObject.cachedTransform.position;

			appleDropObject.cachedTransform.position = characterDropObjectTransform.position;
			appleDropObject.cachedTransform.rotation = GetAppleRotation();

			Vector3 dropObjectPosition = appleDropObject.cachedTransform.position;
			Vector3 runnerPosition = GlobalPointer.runnerObject.transform.position;
			float hitPointXCoord = runnerPosition.x + dropDeltaFromRunner;

			if(dropObjectPosition.x <= hitPointXCoord)
			{
				Vector3 dropObjectSpeedVector = Vector3.zero;
				float dropObjectXSpeed = 0.0f;
				if(Time.deltaTime > 0.0f)
				{
					dropObjectSpeedVector = (dropObjectPosition - previousDropObjectPosition) / Time.deltaTime;
					dropObjectXSpeed = dropObjectSpeedVector.x;
				}

				float timeSinceDrop = 0.0f;
				if(Mathf.Abs(dropObjectXSpeed) > 0)
				{
					// The hand is at or left of the line, so when it moves in -x this is how long
					// ago it crossed, e.g. (4.9 - 5.0) / -10 = 0.01 s.
					timeSinceDrop = (dropObjectPosition.x - hitPointXCoord) / dropObjectXSpeed;
				}

				dropObjectPosition.x = hitPointXCoord;
				dropObjectPosition.z = appleDropObject.finalPosition.z;
				appleDropObject.DropApple(dropObjectPosition,timeSinceDrop);
				appleDropObject = null;

				idleAnimationState.enabled = false;
				animationComponent.Play(dropAnimName);
				AnimationState dropAnimationState = animationComponent[dropAnimName];
				// Starts the drop animation that far in so it lines up with the apple's advanced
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
			// Cosine of the angle between the head-to-target direction and -x: 1 when the target
			// is level ahead (idle time 0), near 0 when it is straight below (idle time near 1).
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
