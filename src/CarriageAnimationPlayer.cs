/*
 * Maps each carriage action in the enum to a clip name on the sibling Animation component, and
 * plays those clips for the other carriage scripts. Awake sets layers and wrap modes once and
 * starts the idle loop. The other methods assume Awake has run and that the Animation component
 * holds every named clip. Callers start a clip with RequestCrossfade. They then poll its
 * AnimationState from GetAnimationState and read normalizedTime to tell when a non-looping clip
 * has finished.
 */
using UnityEngine;

/// <summary>
/// Plays the animation for enemy actions.
/// </summary>
public class CarriageAnimationPlayer : EnemyAnimationPlayer
{
	public enum CarriageAnimationType
	{
		CarriageIdle = 0, 

		CarriageTakeHitHat, 
		CarriageTakeHitDash, 
		CarriageTakeHitStomp, 

		CarriageAttackFlowerCakeStart, 
		CarriageAttackFlower, 
		CarriageAttackCake, 
		CarriageAttackFlowerCakeLoop, 
		CarriageAttackFlowerCakeEnd, 

		CarriageAttackChampBouquetStart, 
		CarriageAttackChampagne, 
		CarriageAttackBouquet, 
		CarriageAttackChampBouquetLoop, 
		CarriageAttackChampBouquetEnd, 
		
		CarriageDefeated,
	}
	
	
	private Animation animationComponent;
	
	public string GetAnimationName(CarriageAnimationType animType)
	{
		// A value that matches none of the cases below falls through and returns this empty
		// string, which names no clip in the Animation component.
		string animationName = string.Empty;
		
		switch(animType)
		{
		case CarriageAnimationType.CarriageIdle:
			animationName = "Idle_Duplicated";
			break;
			
		case CarriageAnimationType.CarriageTakeHitHat:
			animationName = "TakeHit_Hat_Duplicated";
			break;
		case CarriageAnimationType.CarriageTakeHitDash:
			animationName = "TakeHit_Dash_Duplicated";
			break;
		case CarriageAnimationType.CarriageTakeHitStomp:
			animationName = "TakeHit_Stomp_Duplicated";
			break;
			
		case CarriageAnimationType.CarriageAttackFlowerCakeStart:
			animationName = "FlowerCake_Start_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackFlower:
			animationName = "FlowerCake_Flower_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackCake:
			animationName = "FlowerCake_Cake_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackFlowerCakeLoop:
			animationName = "FlowerCake_Loop_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackFlowerCakeEnd:
			animationName = "FlowerCake_End_Duplicated";
			break;
			
		case CarriageAnimationType.CarriageAttackChampBouquetStart:
			animationName = "ChampBouquet_Start_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackChampagne:
			animationName = "ChampBouquet_Champagne_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackBouquet:
			animationName = "ChampBouquet_BouquetToss_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackChampBouquetLoop:
			animationName = "ChampBouquet_Loop_Duplicated";
			break;
		case CarriageAnimationType.CarriageAttackChampBouquetEnd:
			animationName = "ChampBouquet_End_Duplicated";
			break;
			
		case CarriageAnimationType.CarriageDefeated:
			animationName = "TakeHit_Defeated_Duplicated";
			break;
		}
		return animationName;
	}
	
	void Awake()
	{
		animationComponent = GetComponent<Animation>();
		
		// Every clip goes on layer 3 first, and the three hit reactions are then raised to layer
		// 10. A higher layer takes precedence in the Animation component, so a hit reaction plays
		// over any idle or attack clip running on layer 3.
		foreach(AnimationState animationState in animationComponent)
		{
			animationState.layer = 3;
		}
		
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageTakeHitHat)].layer = 10;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageTakeHitDash)].layer = 10;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageTakeHitStomp)].layer = 10;
		
		// Idle and the two Loop clips repeat. The attack and defeat clips use ClampForever, which
		// holds the last frame and keeps the state enabled. Callers therefore detect the end by
		// normalizedTime reaching 1, not by the clip stopping.
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageIdle)].wrapMode = WrapMode.Loop;
			
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackFlowerCakeStart)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackFlower)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackCake)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackFlowerCakeLoop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackFlowerCakeEnd)].wrapMode = WrapMode.ClampForever;
		
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackChampBouquetStart)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackChampagne)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackBouquet)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackChampBouquetLoop)].wrapMode = WrapMode.Loop;
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageAttackChampBouquetEnd)].wrapMode = WrapMode.ClampForever;
		
		animationComponent[GetAnimationName(CarriageAnimationType.CarriageDefeated)].wrapMode = WrapMode.ClampForever;

		animationComponent.Play(GetAnimationName(CarriageAnimationType.CarriageIdle));
	}
	
	/// <summary>
	/// Reads the state straight from the Animation indexer, which gives null for a name it lacks.
	/// Callers that use the result directly therefore need the clip to exist.
	/// </summary>
	public AnimationState GetAnimationState(CarriageAnimationType animType)
	{
		AnimationState animationState = null;
		
		animationState = animationComponent[GetAnimationName(animType)];
		
		return animationState;
	}
	
	public bool RequestCrossfade(CarriageAnimationType animType, bool queued)
	{
		float crossfadeTime = 0.1f;
		AnimationState animationState = GetAnimationState(animType);
		// A finished ClampForever clip stays enabled on its last frame. Rewinding time to 0 makes
		// a repeat request start from the first frame, such as a second champagne attack in a row.
		if (animationState != null && animationState.wrapMode == WrapMode.ClampForever)
		{
			animationState.time = 0.0f;
		}
		return RequestCrossfade(GetAnimationName(animType), queued, crossfadeTime);
	}
	/// <summary>
	/// Returns true only when a crossfade was started. If the clip is already playing, nothing is
	/// requested and false comes back, so a repeated request does not restart the fade.
	/// </summary>
	private bool RequestCrossfade(string animationName, bool queued, float crossfadeTime = 0.1f)
	{
		bool playingNow = false;
		
		if(!animationComponent.IsPlaying(animationName))
		{
			if(!queued)
			{
				animationComponent.CrossFade(animationName, crossfadeTime);
			}
			else
			{
				// With CompleteOthers the fade begins only after the other playing clips have
				// finished, instead of cutting them off.
				animationComponent.CrossFadeQueued(animationName, crossfadeTime, QueueMode.CompleteOthers);
			}
			playingNow = true;
		}
		
		return playingNow;
	}
	
	/// <summary>
	/// Stops every clip on the component. The attack logic calls this when it hides the carriage to
	/// wait for a final boss order.
	/// </summary>
	public void StopAllAnimation()
	{
		animationComponent.Stop();
	}
}
