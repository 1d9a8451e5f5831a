/*
 * Acts as the damaging part of a pooled ketchup spray. On spawn it plays its animation, and on
 * despawn it rewinds the animation and restores its local position. When a player bone enters it
 * while the runner is not in either slide animation, it spawns a splash, plays a sound and reports
 * the hit.
 */
using UnityEngine;

public class FoodTruckKetchupCollider : MonoBehaviour 
{
	private Animation animationComponent;
	
	public GameObject ketchupSplashPrefab;
	
	public AudioClip takeHitSFX;
	
	private Vector3 initialLocalPosition;
	
	void Awake()
	{
		animationComponent = GetComponent<Animation>();
		initialLocalPosition = transform.localPosition;
	}
	
	void OnSpawned( string poolName )
	{
		// Play the animation
		if ( animationComponent && animationComponent.clip && animationComponent.playAutomatically )
		{
			animationComponent.Play();	
		}
	}
	
	void OnDespawned( bool preload )
	{
		if ( animationComponent )
		{
			animationComponent.Rewind();
			animationComponent.Stop();
		}
		
		// Restores the offset read in Awake, so a reused instance starts where the prefab placed
		// it.
		transform.localPosition = initialLocalPosition;
	}
	
	void OnTriggerEnter( Collider other )
	{
		// A runner playing either slide animation passes through without a hit.
		if ( other.tag == GlobalValues.playerBoneTag &&
			 !GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.Slide) &&
			 !GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.SlideAtSlowSpeed) )
		{
			// Instantiate hit effects
			if ( ketchupSplashPrefab )
			{
				// The splash spawns at the prefab's own position, not at this collider.
				PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn( ketchupSplashPrefab.transform, ketchupSplashPrefab.transform.position, ketchupSplashPrefab.transform.rotation );
			}
			
			// Play the sound
			if (takeHitSFX)
			{
				GlobalPointer.audioListenerManager.PlaySFX(takeHitSFX);
			}
			
			GlobalPointer.runnerDefenseLogic.FoodTruckKetckupSprayHit();
		}
	}
}
