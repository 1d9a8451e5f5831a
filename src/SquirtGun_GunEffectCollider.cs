using UnityEngine;

//collider script that is added to squirt gun prefab for the water squirt
public class SquirtGun_GunEffectCollider : MonoBehaviour 
{
	//splash effect when the water is touching something
	public GameObject waterSplashPrefab;
	
	private Animation animationComponent;	
	private Vector3 initialLocalPosition;
	
	void Awake()
	{
		animationComponent = GetComponent<Animation>(); 
		initialLocalPosition = transform.localPosition;
	}
	
	/// <summary>
	/// Pooled objects are reused, so the auto-play clip is restarted from the beginning on every
	/// spawn.
	/// </summary>
	void OnSpawned(string poolName)
	{
		//restart animation at start in case it has changed at some point
		if(animationComponent && animationComponent.clip && animationComponent.playAutomatically)
		{
			animationComponent.Play();	
		}
	}
	
	void OnDespawned(bool preload)
	{
		if(animationComponent)
		{
			animationComponent.Rewind();
			animationComponent.Stop();
		}
		
		//reset position to prefab default position
		transform.localPosition = initialLocalPosition;
	}

	void OnTriggerEnter(Collider other)
	{	
		if(other.tag == GlobalValues.playerBoneTag)
		{
			//runner is getting hit
			if(!GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.Slide) &&
			   !GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.SlideAtSlowSpeed))
			{
				if(waterSplashPrefab)
				{
					//spawn splash effect when the runner hit the water
					PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(waterSplashPrefab.transform, waterSplashPrefab.transform.position, waterSplashPrefab.transform.rotation);
				}
				
				GlobalPointer.runnerDefenseLogic.SquirtGunWaterAttackHit();
			}
		}
	}
}
