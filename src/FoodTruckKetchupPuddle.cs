/*
 * OnSpawned clears the hit flag and spawns a splat. The first time a player bone enters
 * afterwards, the puddle reports a hit, spawns a hit effect and another splat, and plays a sound.
 */
using UnityEngine;

public class FoodTruckKetchupPuddle : MonoBehaviour 
{

	// Effects
	public GameObject hitEffectPrefab;
	public GameObject splatEffectPrefab;
	
	public AudioClip takeHitSFX;
	
	private bool alreadyHit;
	
	void OnSpawned()
	{
		// Play hit effect
		alreadyHit = false;
		if ( splatEffectPrefab )
		{
			Quaternion up = Quaternion.identity;
			up.SetLookRotation( new Vector3(0,1,0) );
			PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn( splatEffectPrefab.transform, transform.position, up );
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		if ( !alreadyHit && other.tag == GlobalValues.playerBoneTag )
		{
			GlobalPointer.runnerDefenseLogic.FoodTruckKetckupPuddleHit();
			
			// Play hit effect
			if ( hitEffectPrefab )
			{
				PoolManager.Pools[GlobalValues.playerFxSpawnPool].Spawn( hitEffectPrefab.transform, transform.position, hitEffectPrefab.transform.rotation );
			}
			if ( splatEffectPrefab )
			{
				Quaternion up = Quaternion.identity;
				up.SetLookRotation( new Vector3(0,1,0) );
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn( splatEffectPrefab.transform, transform.position, up );
			}
			
			// Play the sound
			if (takeHitSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(takeHitSFX);
			}
			
			// Limits each spawn to one reported hit; OnSpawned clears the flag again.
			alreadyHit = true;
		}
	}
}
