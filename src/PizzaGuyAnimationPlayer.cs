using UnityEngine;
using System.Collections;

/// <summary>
/// Script to manage all animations for the pizza guy boss
/// </summary>
public class PizzaGuyAnimationPlayer :  EnemyAnimationPlayer 
{
	public enum PizzaGuyAnimationType
	{
		PizzaGuyIdle,
		PizzaGuyTakeHitHat,
		PizzaGuyTakeHitDash,
		PizzaGuyTakeHitStomp,
		PizzaGuyAttackThrowStart,
		PizzaGuyAttackThrowToss,
		PizzaGuyAttackThrowRoll,
		PizzaGuyAttackThrowEnd,
		PizzaGuyAttackSuperThrow,
		PizzaGuyDefeated,
	};
	
	// animation we are playing
	private Animation animationComponent;

	/// <summary>
	/// Returns animation name for give animation type
	/// </summary>
	public string GetAnimationName (PizzaGuyAnimationType animType)
	{
		// Unlisted types return an empty string, which names no clip in the Animation component.
		string animName = string.Empty;
		
		switch (animType)
		{
			case PizzaGuyAnimationType.PizzaGuyIdle:
				animName = "Idle_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyTakeHitHat:
				animName = "TakeHit_Hat_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyTakeHitDash:
				animName = "TakeHit_Dash_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyTakeHitStomp:
				animName = "TakeHit_Stomp_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyAttackThrowStart:
				animName = "Attack_Throw_Start_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyAttackThrowToss:
				animName = "Attack_Throw_Toss_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyAttackThrowRoll:
				animName = "Attack_Throw_Roll_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyAttackThrowEnd:
				animName = "Attack_Throw_End_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyAttackSuperThrow:
				animName = "Attack_SuperToss_Duplicated";
				break;
			case PizzaGuyAnimationType.PizzaGuyDefeated:
				animName = "TakeHit_Defeated_Duplicated";
				break;
		}
		
		return animName;
	}

	/// <summary>
	/// Called when this component will be enable, before start, meaning component will run it's code
	/// </summary>
	void Awake() 
	{
		animationComponent = GetComponent<Animation>();

		// make all animation layer 3 (below hit animation of layer 10)
		IEnumerator itr = animationComponent.GetEnumerator();
		while (itr.MoveNext())
		{
			AnimationState state = itr.Current as AnimationState;
			state.layer = 3;
		}
		
		// make the takeHit animation on a higher layer to supersede all current animation
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyTakeHitHat)].layer = 10;
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyTakeHitDash)].layer = 10;
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyTakeHitStomp)].layer = 10;

		// set the appropriate wrap mode
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyIdle)].wrapMode = WrapMode.Loop;
		// Clamp-forever clips hold their last frame after finishing, which lets attack and defeat
		// states read normalizedTime reaching 1.
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyAttackThrowStart)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyAttackThrowToss)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyAttackThrowRoll)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyAttackThrowEnd)].wrapMode = WrapMode.ClampForever;
		animationComponent[GetAnimationName(PizzaGuyAnimationType.PizzaGuyDefeated)].wrapMode = WrapMode.ClampForever;

		// start with idle animation
		animationComponent.Play(GetAnimationName(PizzaGuyAnimationType.PizzaGuyIdle));
	}
	
	/// <summary>
	/// Returns desired animation state in this character animation componet
	/// </summary>
	public AnimationState GetAnimationState(PizzaGuyAnimationType animType)
	{
		AnimationState newAnimState = null;
		
		// get the animation state based on the type
		newAnimState = animationComponent[GetAnimationName(animType)];
		
		return newAnimState;
	}
	
	// Request a crossfade for the desired animation type
	// Should use either the queued parameter or not, not both
	// returns true if the crossfade happend, false otherwise
	public bool RequestCrossfade(PizzaGuyAnimationType animType, bool queued)
	{
		float crossfadeTime = 0.1f;
		AnimationState newAnimState = GetAnimationState(animType);
		if(newAnimState != null)
		{
			// A clamp-forever clip that played before stays at its end time, so it is rewound here
			// or it would replay as already finished.
			if(newAnimState.wrapMode == WrapMode.ClampForever)
			{
				// if this is a clamp repeat anim state, reset time before crossfading
				newAnimState.time = 0.0f;
			}
		}
		
		return RequestCrossfade(GetAnimationName(animType), queued, crossfadeTime);
	}
	
	/// <summary>
	/// Request a crossfade for the desired animation type, using the exact name in animation componet
	/// Should use either the queued parameter or not, not both
	/// returns true if the crossfade happend, false otherwise
	/// </summary>
	private bool RequestCrossfade(string animationName, bool queued, float crossfadeTime = 0.1f)
	{
		bool shouldCrossfade = false;
		
		// A clip that is already playing is not restarted, and the call then returns false.
		if(animationComponent.IsPlaying(animationName) == false)
		{
			if(queued == false)
			{
				animationComponent.CrossFade(animationName, crossfadeTime);
			}
			else
			{
				// The queued clip starts only after the other clips on its layer complete.
				animationComponent.CrossFadeQueued(animationName, crossfadeTime, QueueMode.CompleteOthers);
			}
			
			shouldCrossfade = true;
		}
		
		return shouldCrossfade;
	}

	/// <summary>
	/// Stop all animation playing on this animation component
	/// </summary>
	public void StopAllAnimation()
	{
		animationComponent.Stop();
	}
}
