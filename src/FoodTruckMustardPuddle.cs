using UnityEngine;

/// <summary>
/// Mustard puddle on the ground. It damages the runner at most once per spawn.
/// </summary>
public class FoodTruckMustardPuddle : MonoBehaviour
{
	public GameObject hitEffectPrefab;		//effect when the bottle hit player bone
	public GameObject splatEffectPrefab;	//effect when the bottle hit the ground
	private bool alreadyHit;				//flag to know if the runner already hit this projectile
	public AudioClip takeHitSFX;

	#region MonoBehaviour
	void OnSpawned()
	{
		// Reset on each spawn, because pooled instances keep their field values.
		alreadyHit = false;
		
		//spawn splat effect
		if (splatEffectPrefab)
		{
			Quaternion fxRot = Quaternion.identity;
			fxRot.SetLookRotation(new Vector3(0, 1, 0));
			PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(splatEffectPrefab.transform, transform.position, fxRot);
		}
	}
	#endregion	//MonoBehaviour


	#region Physic
	private void OnTriggerEnter(Collider other)
	{
		//check interaction with player bone collider = damage him
		if (!alreadyHit && (other.tag == GlobalValues.playerBoneTag))
		{
			//inform that we just had a hit
			GlobalPointer.runnerDefenseLogic.FoodTruckMustardPuddleHit();
			
			//spawn fx
			if (hitEffectPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation);
			}

			//also spawn splat effect from the floor trigger
			if (splatEffectPrefab)
			{
				Quaternion fxRot = Quaternion.identity;
				fxRot.SetLookRotation(new Vector3(0, 1, 0));
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(splatEffectPrefab.transform, transform.position, fxRot);
			}

			if (takeHitSFX != null)
				GlobalPointer.audioListenerManager.PlaySFX(takeHitSFX);
				
			//flag this projectile to avoid testing it again
			alreadyHit = true;
		}
	}
	#endregion	//Physic
}
