using UnityEngine;
using PathologicalGames;

/// <summary>
/// Roadblock hit reaction: the runner takes a back hit once per spawn, with an optional effect and
/// optional hit animations.
/// </summary>
public class RoadBlockHit : MonoBehaviour {
	public Animation[] hitAnimationComponentArray;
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
	
	/// <summary>
	/// The hit effect prefab thats particle fx is added when hit occurs
	/// </summary>
	public GameObject hitEffectPrefab;
	
	public Transform hitEffectLocationTransform;
	
	private bool alreadyHit;

	private void Awake() {
	}
	
	private void OnSpawned(string poolName) {
		// Cleared on every spawn because pooled instances keep their fields from their last use.
		alreadyHit = false;
		if(detectionColliderPrefab && detectionColliderAttach) {
			Transform spawnedTransform = PoolManager.Pools[GlobalValues.obstacleDetectionSpawnPool].
                                         Spawn(detectionColliderPrefab.transform, detectionColliderAttach.position, detectionColliderAttach.rotation);
			if(spawnedTransform) {
				spawnedObstacleDetectionCollider = spawnedTransform.GetComponent<ObstacleDetectionCollider>();
				spawnedObstacleDetectionCollider.transformToFollow = detectionColliderAttach;
			}
		}
	}
	
	private void OnDespawned(bool preload) {
		if(spawnedObstacleDetectionCollider) {
			PoolManager.Pools[GlobalValues.obstacleDetectionSpawnPool].Despawn(spawnedObstacleDetectionCollider.transform);	
		}	
	}
	
	private void OnTriggerEnter(Collider other) {
		// alreadyHit stops several player bones entering in one pass from causing repeated hits.
		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag) { //we are colliding with the player bones
			GlobalPointer.runnerDefenseLogic.ObstacleBasicHit( Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashBack );
			if(hitEffectPrefab && hitEffectLocationTransform) {
				// The effect takes its position from the location transform but keeps the prefab's
				// own rotation.
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].
                    Spawn( hitEffectPrefab.transform, hitEffectLocationTransform.position, hitEffectPrefab.transform.rotation );
			}
			
			if(hitAnimationComponentArray != null && hitAnimationComponentArray.Length > 0) {
				foreach(Animation objAnim in hitAnimationComponentArray) objAnim.Play();	
			}
			
			alreadyHit = true;
		}
	}
}
