/*
 * Pooled water puddle that, the first time a player bone enters its trigger after each spawn,
 * reports a puddle hit to the runner, spawns optional hit and splat effects and plays an optional
 * sound.
 */
using UnityEngine;

public class SquirtGun_WaterPuddle : MonoBehaviour 
{
	public GameObject hitEffectPrefab;
	public GameObject splatEffectPrefab;
	
	private bool alreadyHit;

	public AudioClip 	takeHitSFX;

	void OnSpawned()
	{
		alreadyHit = false;
	}

	void OnTriggerEnter(Collider other)
	{	
		if(!alreadyHit && other.tag == GlobalValues.playerBoneTag)
		{
			GlobalPointer.runnerDefenseLogic.SquirtGunWaterPuddleHit();
			
			if(hitEffectPrefab)
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn(hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation);
			}

			if(splatEffectPrefab)
			{
				Quaternion rotation = Quaternion.identity;
				// The splat's forward axis points straight up.
				rotation.SetLookRotation(Vector3.up);

				//spawn water splat puddle
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(splatEffectPrefab.transform, transform.position, rotation);
			}
			
			//SFX
			if(takeHitSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(takeHitSFX);
			}
			
			// This flag is cleared only in OnSpawned, so each spawn of the puddle can hit at most
			// once.
			alreadyHit = true;
		}
	}
}
