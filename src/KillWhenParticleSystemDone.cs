/*
 * Each frame, checks the particle systems listed or found in Awake. Once none is alive, it
 * destroys the object, or, when a SpawnPoolObject has recorded a pool name, despawns it to that
 * pool.
 */
using UnityEngine;

public class KillWhenParticleSystemDone : MonoBehaviour
{
	public ParticleSystem[] particleSystemArray;

    private SpawnPoolObject spawnPoolInfo;

	void Awake()
	{
		spawnPoolInfo = GetComponent(typeof(SpawnPoolObject)) as SpawnPoolObject;
        
        if (particleSystemArray == null || particleSystemArray.Length == 0)
        {
            particleSystemArray = GetComponentsInChildren<ParticleSystem>();
        }
    }

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	void Start()
	{
	}
	
	void Update()
	{
		// Stays true unless some system still reports IsAlive. An empty array leaves it true, so
		// the object is removed on its first Update.
		bool aliveParticlesLeft = true;

        if (particleSystemArray != null && particleSystemArray.Length > 0)
        {
            foreach (ParticleSystem particle in particleSystemArray)
            {
                if (particle.IsAlive())
                {
					aliveParticlesLeft = false;
                    break;
                }
            }
        }   

		// if all the particles are done - despawn it
		if (aliveParticlesLeft)
		{
			if (!spawnPoolInfo || spawnPoolInfo.spawnedPoolName == string.Empty)
			{
				Destroy(gameObject);
			}
			else
			{
				PoolManager.Pools[spawnPoolInfo.spawnedPoolName].Despawn(spawnPoolInfo.cachedTransform);
			}
		}
	}
}
