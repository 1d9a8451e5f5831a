/*
 * Spawns an obstacle-detection collider at an attach point when this lamp post is spawned, and
 * returns it to its pool on despawn. When allowToHitPlayer is set, player-bone trigger contact
 * reports a drop-type hit to the runner's defense logic and spawns a hit effect at a chosen
 * location.
 */
using UnityEngine;

public class LampPostHit : MonoBehaviour
{
	public ObstacleDetectionCollider detectionColliderPrefab;
	public Transform detectionColliderAttach;
	private ObstacleDetectionCollider spawnedObstacleDetectionCollider = null;

	public bool allowToHitPlayer = false;

	public GameObject hitEffectPrefab;
	public Transform hitEffectLocationTransform;

	void Awake () 
	{
	
	}

	void OnSpawned (string poolName)
	{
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
		// Nothing here limits this to one hit per spawn, so each entry by a player-bone collider
		// repeats the hit and effect.
		if(other.tag == GlobalValues.playerBoneTag && allowToHitPlayer)
		{
			GlobalPointer.runnerDefenseLogic.ObstacleBasicHit(Runner_AnimationPlayer.RunnerAnimationType.TakeHitDrop);

			if(hitEffectPrefab && hitEffectLocationTransform)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform,
					hitEffectLocationTransform.position,hitEffectPrefab.transform.rotation);
			}
		}
	}
}
