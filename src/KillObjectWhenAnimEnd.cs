using UnityEngine;

//typically used in the particle prefab. 
//put this script into a particle GameObject and select an animation the script will check for.
//The script will destroy the GameObject when the animation is no longer playing.
//Also works in destroying GameObjects that only contain audio.

public class KillObjectWhenAnimEnd : MonoBehaviour
{
    public Animation animationComponent;

    private SpawnPoolObject spawnPoolInfo;

	void Awake()
	{
		// A pooled object's animation object takes priority; otherwise the first Animation found
		// in the children is used.
		spawnPoolInfo = GetComponent(typeof(SpawnPoolObject)) as SpawnPoolObject;
		if (spawnPoolInfo && spawnPoolInfo.animationObject)
		{
            animationComponent = spawnPoolInfo.animationObject.GetComponent(typeof(Animation)) as Animation;
		}

        if (! animationComponent)
        {
            animationComponent = GetComponentInChildren(typeof(Animation)) as Animation;
        }
    }

	/// <summary>
	/// Picks up the component again on every spawn, because PoolManager reuses the instance.
	/// </summary>
	void OnSpawned(string poolName)
	{
		if (spawnPoolInfo && spawnPoolInfo.animationObject)
		{
			animationComponent = spawnPoolInfo.animationObject.GetComponent(typeof(Animation)) as Animation;
		}
	}
	
	void Update()
	{
		// typically used in the particle prefab. 
		// put this script into a particle GameObject and select an animation the script will check for.
		// The script will destroy the GameObject when the animation is no longer playing.
		// Also works in destroying GameObjects that only contain audio.
	    if (! animationComponent || !animationComponent.isPlaying)
        {
			// Pooled instances go back to their pool, and anything else is destroyed. Having no
			// animation at all counts as finished.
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
