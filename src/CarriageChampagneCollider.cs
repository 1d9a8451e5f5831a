/*
 * Pooled champagne hazard. When a player bone touches its trigger while the runner is in neither
 * slide animation, it spawns a splash effect and reports the hit to the runner's defense logic.
 * Its spawn and despawn hooks replay and reset its animation and local position so a reused
 * instance starts fresh.
 */
using UnityEngine;  
   
/// <summary>  
/// This script is the logic for the champagne that affects the carriage.  
/// </summary>  
public class CarriageChampagneCollider : MonoBehaviour  
{  
        public GameObject champagneSplashPrefab;  

	private Animation animationComponent;
	private Vector3 initialLocalPosition;
	
	void Awake()  
	{  
		animationComponent = GetComponent<Animation>();

		// keep a cached copy of the initial local position.
		initialLocalPosition = transform.localPosition;
	}     

	void OnSpawned(string poolName)
	{
		// A pooled instance is reactivated rather than created, so an auto-play clip is started
		// here by hand.
		if (animationComponent && animationComponent.clip && animationComponent.playAutomatically)
		{
			animationComponent.Play();
		}
	}	
	
	void OnDespawned(bool preload)
	{
		if (animationComponent)
		{
			animationComponent.Rewind();
			animationComponent.Stop();
		}
		
		transform.localPosition = initialLocalPosition;
	}
  
        void OnTriggerEnter(Collider other)  
        {  
           if (other.tag == GlobalValues.playerBoneTag)  
           {  
			  // Sliding of either kind avoids the hit entirely.
			  if (!GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.Slide) && !GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.SlideAtSlowSpeed))
			  {
				  if (champagneSplashPrefab)
				  {
					 PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(champagneSplashPrefab.transform, champagneSplashPrefab.transform.position, champagneSplashPrefab.transform.rotation);
				  }
				  GlobalPointer.runnerDefenseLogic.CarriageChampagneAttackHit();
			  }
           }  
        } 
}  
