using UnityEngine;
using PathologicalGames;

/// <summary>
/// Basic movement for an obstacle that just moves directly towards the player
/// if the obstacle is vertically/moving it will only start moving after a certain amount of time
/// </summary>
public class ObstacleBasicMovement : MonoBehaviour {
	public enum MovementType {
		Horizontal,
		Vertical
	}
	
	private float verticalTimeWaited = 0.0f;
	public ObstacleBasicMovement.MovementType movementType;
	public FingerGestures.SwipeDirection swipeDirectionHint;
	private bool alreadyGaveRunnerDirectionHint = false;
	
	/// <summary>
	/// the spawning pool info - this component will be looked up in Awake
	/// </summary>
	private SpawnPoolObject spawnInfo;
	
	public bool useBackgroundSpeed = true;
	public float speed = 4.5f;
	
	/// <summary>
	/// wait when it goes down but not when it rises
	/// </summary>
	private float verticalWaitTime = 0.5f;
	
	public float distanceFromPlayerBeforeHint = 8.0f;
	
	private void Awake() {
		spawnInfo = GetComponent<SpawnPoolObject>();	
	}
	
	private void OnEnable() {
		verticalTimeWaited = 0;
		alreadyGaveRunnerDirectionHint = false;
	}
	
	private void OnDisable() {
		verticalTimeWaited = 0;
		alreadyGaveRunnerDirectionHint = false;
	}
	
	private void Start() {
	}
	
	private void Update() {		
		float localSpeed = speed;
		// Horizontal obstacles take the background speed, negated, so they keep pace with the
		// scrolling ground; vertical ones always use their own speed.
		if(useBackgroundSpeed && movementType == ObstacleBasicMovement.MovementType.Horizontal) {
			localSpeed = -1 * GlobalPointer.gameSpeedManager.GetBackgroundSpeed();	
		}
		float movementDeltaDistance = localSpeed * Time.deltaTime;
		Vector3 newPosition = transform.position;
		if(movementType == ObstacleBasicMovement.MovementType.Horizontal) { //move it right to left      
			newPosition.x -= movementDeltaDistance;
		}
		else { //move it vertically up or down
			// A vertical obstacle holds still for verticalWaitTime seconds (0.5) before it starts
			// to fall; the wait time only grows while holding.
			if(verticalTimeWaited > verticalWaitTime) {			
				newPosition.y -= movementDeltaDistance;		
			}
			else {
				verticalTimeWaited += Time.deltaTime;	
			}
		}
		transform.position = newPosition;
		
		// The swipe hint is given once per spawn; OnEnable and OnDisable clear the flag so a
		// pooled obstacle can hint again.
		if(!alreadyGaveRunnerDirectionHint && GlobalPointer.runnerObject) {
			if(movementType == ObstacleBasicMovement.MovementType.Horizontal) { //move it right to left      
				// With distanceFromPlayerBeforeHint 8, an obstacle at x 20 and the runner at x 13
				// gives 7, so the hint fires and is shown for 2 seconds.
				if((transform.position.x - GlobalPointer.runnerObject.transform.position.x) < distanceFromPlayerBeforeHint) {
					GlobalPointer.gestureManager.HintSwipePriorityDirection(swipeDirectionHint, 2.0f);
					alreadyGaveRunnerDirectionHint = true;
				}
			}
			else {
				if((transform.position.y - GlobalPointer.runnerObject.transform.position.y) < distanceFromPlayerBeforeHint) {
					GlobalPointer.gestureManager.HintSwipePriorityDirection(swipeDirectionHint, 2.0f);
					alreadyGaveRunnerDirectionHint = true;
				}	
			}
		}
		
		TestStillAlive();
	}
	
	/// <summary>
	/// Tests whether the obstacle is still showing up in the correct (active) places
	/// </summary>
	private void TestStillAlive() {
		if(movementType == ObstacleBasicMovement.MovementType.Horizontal) {
			// Horizontal obstacles are removed once past the left off-camera limit, or when there
			// is no runner.
			if(GlobalPointer.runnerObject == null || transform.position.x < GlobalValues.xNegativeValueOffCamera) {
				DeleteObstacle();
			}
		}
		else {
			// Vertical obstacles are removed once they drop below a height of 0.3, or when there
			// is no runner.
			if(GlobalPointer.runnerObject == null || transform.position.y < 0.3f) {
				DeleteObstacle();
			}
		}
	}
	
	/// <summary>
	/// DeleteObstacle destroys it if it did not come from a pool or otherwise will just despawn the item
	/// </summary>
	private void DeleteObstacle() {
		// Pooled obstacles go back to the pool they came from; anything else is logged and
		// destroyed.
		if(spawnInfo) {
			PoolManager.Pools[spawnInfo.spawnedPoolName].Despawn(transform);
		}
		else {
			Debug.LogError("Obstacle object did not come from a spawn pool ("+gameObject.name+")");
			Destroy(gameObject);
		}
	}
}
