/*
 * Spawns a detection collider from its pool at an attach point when this manhole obstacle is
 * spawned, and returns it on despawn. The first player-bone trigger contact after each spawn
 * reports a front squirt-dash hit to the runner's defense logic. It also spawns a hit effect at a
 * set location and starts the default clip of each listed Animation.
 */
using UnityEngine;

public class ManHoleBasicHit : MonoBehaviour
{
	public Animation[] hitAnimationComponentArray;

	public ObstacleDetectionCollider detectionColliderPrefab;
	public Transform detectionColliderAttach;
	private ObstacleDetectionCollider spawnedObstacleDetectionCollider = null;

	public GameObject hitEffectPrefab;
	public Transform hitEffectLocationTransform;

	private bool alreadyHit = false;

	void Awake () 
	{
	
	}

	void OnSpawned (string poolName)
	{
		// Cleared on each spawn so a reused obstacle can hit again.
		alreadyHit = false;

		if(detectionColliderPrefab && detectionColliderAttach)
		{
			Transform tempObject = PoolManager.Pools[GlobalValues.obstacleDetectionSpawnPool].Spawn(detectionColliderPrefab.transform,
				detectionColliderAttach.position,detectionColliderAttach.rotation);
			if(tempObject)
			{
				spawnedObstacleDetectionCollider = tempObject.GetComponent<ObstacleDetectionCollider>();
				spawnedObstacleDetectionCollider.transformToFollow = detectionColliderAttach;
			}
		}
	}

	void OnDespawned(bool preload)
	{
		if(spawnedObstacleDetectionCollider)
		{
			PoolManager.Pools[GlobalValues.obstacleDetectionSpawnPool].Despawn(spawnedObstacleDetectionCollider.transform);
		}
	}

	void OnTriggerEnter ( Collider other )
	{
		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.ObstacleBasicHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront);

			if(hitEffectPrefab && hitEffectLocationTransform)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform,
				                                                        hitEffectLocationTransform.position,hitEffectPrefab.transform.rotation);
			}

			// Each entry plays its default clip; a null or empty array plays nothing.
			if(hitAnimationComponentArray != null && hitAnimationComponentArray.Length > 0)
			{
				foreach(Animation hitAnimationComponent in hitAnimationComponentArray)
				{
					hitAnimationComponent.Play();
				}
			}

			// Set last, so later trigger contacts during this spawn are ignored.
			alreadyHit = true;
		}
	}
}
