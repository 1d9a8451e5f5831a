using UnityEngine;

/// <summary>
/// This is the spray's damage trigger. Sliding runners pass under it unharmed.
/// </summary>
public class FoodTruckMustardCollider : MonoBehaviour
{
	private Animation animationComponent;			//animation component

	public GameObject mustardSplashPrefab;				//prefab to spawn when the mustard hit the runner
	public AudioClip takeHitSFX; // The SFX to play when this trap hits the character
	private Vector3 initialLocalPosition;			//position of the collider when spawned


	#region MonoBehaviour
	void Awake()
	{
		animationComponent = GetComponent<Animation>();
		// The local position is captured once in Awake and restored on despawn, so an animated
		// offset does not carry over to the next use.
		initialLocalPosition = transform.localPosition;
	}


	void OnSpawned(string poolName)
	{
		//start animation if needed
		if (animationComponent && animationComponent.clip && animationComponent.playAutomatically)
		{
			animationComponent.Play();
		}
	}
	
	void OnDespawned(bool preload)
	{
		//rewind animation
		if (animationComponent)
		{
			// Rewind then Stop leaves the clip at frame zero for the next spawn.
			animationComponent.Rewind();
			animationComponent.Stop();
		}

		//set it back to initial local position to avoid child changes inheritance when pooled
		transform.localPosition = initialLocalPosition;
	}
	#endregion	//MonoBehaviour


	#region Physic
	void OnTriggerEnter(Collider other)
	{
		//check interaction with player bone collider
		if (other.tag == GlobalValues.playerBoneTag)
		{
			//but only if the player is not sliding
			if (!GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.Slide) &&
			    !GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.SlideAtSlowSpeed))
			{
				//spawn mustard fx = color and sounds: burn, etc
				if (mustardSplashPrefab)
				{
					// The splash uses the prefab's own position, not the collider's, so it appears
					// at a fixed place.
					PoolManager.Pools[GlobalValues.fxSpawnPool].Spawn(mustardSplashPrefab.transform,
					                                                  mustardSplashPrefab.transform.position,
					                                                  mustardSplashPrefab.transform.rotation);
				}

				//play SFX
				if (takeHitSFX != null)
					GlobalPointer.audioListenerManager.PlaySFX(takeHitSFX);
				
				//take damage
				GlobalPointer.runnerDefenseLogic.FoodTruckMustardSprayHit();
			}
		}
	}
	#endregion	//Physic
}
