/*
 * Slides a hang glider toward -x each frame at the background speed, never slower than
 * minimumSpeed. Once it comes within distanceFromPlayerBeforeHint ahead of the runner, it gives
 * one downward-swipe gesture hint. It removes itself once the runner is gone or it passes
 * xNegativeValueOffCamera.
 */
using UnityEngine;

public class HangGliderMovement : MonoBehaviour
{
	private bool alreadyGaveRunnerDirectionHint = false;

	public float minimumSpeed = 8.0f;

	public float distanceFromPlayerBeforeHint = 8.0f;

	private SpawnPoolObject spawnInfo;

	void Awake ()
	{
		spawnInfo = GetComponent<SpawnPoolObject>();
	}

	void OnEnable ()
	{
		// Reset on enable and disable so a pooled glider gives its hint again on reuse.
		alreadyGaveRunnerDirectionHint = false;
	}

	void OnDisable ()
	{
		alreadyGaveRunnerDirectionHint = false;
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The background speed is negated into a positive rate; e.g. -12 gives 12 units per
		// second, and -5 is raised to the 8 minimum.
		float gameMapMoveSpeed = -1.0f * GlobalPointer.gameSpeedManager.GetBackgroundSpeed();
		if(gameMapMoveSpeed < minimumSpeed)
		{
			gameMapMoveSpeed = minimumSpeed;
		}
		
		float moveAmount = gameMapMoveSpeed * Time.deltaTime;
		Vector3 tempPos = transform.position;
		tempPos.x -= moveAmount;
		transform.position = tempPos;
		
		if(!alreadyGaveRunnerDirectionHint && GlobalPointer.runnerObject)
		{
			if(transform.position.x - GlobalPointer.runnerObject.transform.position.x < distanceFromPlayerBeforeHint)
			{
				GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down,2.0f);
				alreadyGaveRunnerDirectionHint = true;
			}
		}

		TestStillAlive();
	}
	
	void TestStillAlive ()
	{
		if(!GlobalPointer.runnerObject || transform.position.x < GlobalValues.xNegativeValueOffCamera)
		{
			DeleteObstacle();
		}
	}
	
	void DeleteObstacle ()
	{
		if(spawnInfo)
		{
			// Returns the glider to the pool recorded at spawn; without SpawnPoolObject it is
			// logged and destroyed instead.
			PoolManager.Pools[spawnInfo.spawnedPoolName].Despawn(transform);
		}
		else
		{
			Debug.LogError ("Obstacle object did not come from a spawn pool (" + gameObject.name + ")");
			Destroy(gameObject);
		}
	}
}
