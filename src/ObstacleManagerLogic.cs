using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the obstacle section of a run; GameManagerLogic enables it only in obstacle mode. While
/// enabled it brings the camera to the obstacle position and spawns obstacles from the obstacle
/// pool off camera, each picked at random among the kinds the bosses beaten so far have unlocked.
/// </summary>
public class ObstacleManagerLogic : MonoBehaviour
{
	[System.Serializable]
	public class ObstacleSpawnInfo
	{
		public Transform obstaclePrefab;
		// How many bosses must be beaten before this kind is offered, e.g. 0 from the start
		public int bossesBeatenBeforeOffered = 0;
	}

	// Read by the bosses too, to bring the camera back when they leave
	public Vector3 obstacleCameraPosition;
	public float obstacleCameraMoveInDuration = 1.0f;

	public ObstacleSpawnInfo[] obstacles;
	public float minTimeBetweenObstacles = 1.0f;
	public float maxTimeBetweenObstacles = 2.0f;

	float timeBeforeNextObstacle;
	List<Transform> offeredObstacles = new List<Transform>();

	void Awake()
	{
	}

	void OnEnable()
	{
		// Bring the camera back to the obstacle view for the section
		GlobalPointer.gameCameraMovement.MoveTo(obstacleCameraPosition, obstacleCameraMoveInDuration, UITweener.Method.EaseInOut);

		timeBeforeNextObstacle = Random.Range(minTimeBetweenObstacles, maxTimeBetweenObstacles);
	}

	void OnDisable()
	{
	}

	// Update is called once per frame
	void Update()
	{
		timeBeforeNextObstacle -= Time.deltaTime;
		if (timeBeforeNextObstacle <= 0)
		{
			SpawnObstacle();
			timeBeforeNextObstacle = Random.Range(minTimeBetweenObstacles, maxTimeBetweenObstacles);
		}
	}

	void SpawnObstacle()
	{
		// Once no boss is left to beat, every kind is offered
		int bossesBeaten = GlobalPointer.battleManager.lastBeatenEnemyindex + 1;
		bool noBossLeft = GlobalPointer.battleManager.enemyLeftCount <= 0;

		offeredObstacles.Clear();
		if (obstacles != null)
		{
			foreach (ObstacleSpawnInfo obstacleInfo in obstacles)
			{
				if (obstacleInfo.obstaclePrefab && (noBossLeft || obstacleInfo.bossesBeatenBeforeOffered <= bossesBeaten))
				{
					offeredObstacles.Add(obstacleInfo.obstaclePrefab);
				}
			}
		}

		if (offeredObstacles.Count == 0)
		{
			return;
		}

		// The obstacle keeps the prefab's height and depth and comes in from just off camera
		Transform obstaclePrefab = offeredObstacles[Random.Range(0, offeredObstacles.Count)];
		Vector3 spawnPosition = obstaclePrefab.position;
		spawnPosition.x = GlobalValues.xPositiveValueOffCamera;
		PoolManager.Pools[GlobalValues.obstacleSpawnPool].Spawn(obstaclePrefab, spawnPosition, obstaclePrefab.rotation);
	}
}
