using UnityEngine;
using PathologicalGames;

/// <summary>
/// besic obstacle, basically it will trigger the hit animation in the runner when hit
/// </summary>
public class ObstacleBasicHit : MonoBehaviour {
	private Animation[] animationComponentArray;

	/// <summary>
	/// the obstacle detection collider prefab
	/// </summary>
	public ObstacleDetectionCollider detectionColliderPrefab;
	
	/// <summary>
	/// attach for the detection collider prefab, if null, the detection collider will not be spwaned
	/// </summary>
	public Transform detectionColliderAttach;
	
	/// <summary>
	/// collider that will be eventually spawned
	/// </summary>
	private ObstacleDetectionCollider spawnedObstacleDetectionCollider;

	private void Awake() {
		// Collected once at creation; children added later are not picked up, so the hit reaction
		// plays only the animations present at load.
		animationComponentArray = GetComponentsInChildren<Animation>();
	}

	private void OnSpawned(string poolName) {
		if(detectionColliderPrefab && detectionColliderAttach) {
			// The detection collider lives in its own pool rather than as a child, so it is
			// spawned alongside this obstacle and told which transform to follow.
			Transform spawnedTransform = PoolManager.Pools[GlobalValues.obstacleDetectionSpawnPool].
                                         Spawn(detectionColliderPrefab.transform, detectionColliderAttach.position, detectionColliderAttach.rotation);
			if(spawnedTransform) {
				spawnedObstacleDetectionCollider = spawnedTransform.GetComponent<ObstacleDetectionCollider>();
				spawnedObstacleDetectionCollider.transformToFollow = detectionColliderAttach;
			}
		}
	}
	
	private void OnDespawned(bool preload) {
		// Returns the paired collider to its pool, so it does not stay behind in the scene once
		// the obstacle is recycled.
		if(spawnedObstacleDetectionCollider) {
			PoolManager.Pools[GlobalValues.obstacleDetectionSpawnPool].Despawn(spawnedObstacleDetectionCollider.transform);	
		}	
	}
	
	private void OnTriggerEnter(Collider other) {
		if(other.tag == GlobalValues.playerBoneTag) { //we are colliding with the player bones
			// Height picks the reaction: below 0.5 the runner plays the front hit, at or above it
			// the back hit.
			if(transform.position.y < 0.5f) {
				GlobalPointer.runnerDefenseLogic.ObstacleBasicHit( Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront );
			}
			else {
				GlobalPointer.runnerDefenseLogic.ObstacleBasicHit( Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashBack );	
			}
			
			// There is no already-hit flag here, so every player bone that enters the trigger
			// plays the reaction again.
			if(animationComponentArray != null && animationComponentArray.Length > 0) {
				foreach(Animation objAnim in animationComponentArray) objAnim.Play();	
			}
		}
	}
}
