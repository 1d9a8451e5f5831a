/*
 * Wraps a legacy Animation component and maps each SquirtGunAnimationType to a clip name. Awake
 * configures the layers and wrap modes once and starts the idle clip. Callers request clips by
 * enum through RequestCrossfade and poll progress through GetAnimationState. A crossfade is
 * skipped when the requested clip is already playing.
 */
using UnityEngine;

public class SquirtGun_AnimationPlayer : EnemyAnimationPlayer {
	public enum SquirtGunAnimationType {
		SquirtGunIdle,
		SquirtGunTakeHit_Hat,
		SquirtGunTakeHit_Stomp,
		SquirtGunAttackDash,
		SquirtGunAttackSquirtStart,
		SquirtGunAttackSquirtUp,
		SquirtGunAttackSquirtDown,
		SquirtGunAttackSquirtEnd,
		SquirtGunDefeated,
	};
	private Animation animationComponent = null;
	void Awake () {
		animationComponent = animation;
		//animation component might be in children if controller is not on the root of this object
		if(!animationComponent) {
			animationComponent = GetComponentInChildren<Animation>();
		}
		
		// Every clip starts on layer 3. The two hit clips are then raised to 10 so they take
		// precedence over the others while playing.
		foreach(AnimationState eachAnimationState in animationComponent) {
			eachAnimationState.layer = 3;
		}
		
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunTakeHit_Hat)].layer = 10;
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunTakeHit_Stomp)].layer = 10;

		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunIdle)].wrapMode = WrapMode.Loop;
		// ClampForever holds the last frame and keeps the state enabled, so callers that poll for
		// normalizedTime of at least 1 still see the end.
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunAttackSquirtStart)].wrapMode = WrapMode.ClampForever;		
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunAttackSquirtUp)].wrapMode = WrapMode.ClampForever;		
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunAttackSquirtDown)].wrapMode = WrapMode.ClampForever;		
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunAttackSquirtEnd)].wrapMode = WrapMode.ClampForever;		
		animationComponent[GetAnimationName(SquirtGunAnimationType.SquirtGunDefeated)].wrapMode = WrapMode.ClampForever;		

		animationComponent.CrossFade(GetAnimationName(SquirtGunAnimationType.SquirtGunIdle));
	}
	
	public string GetAnimationName(SquirtGunAnimationType animType) {
		// A value without a case returns an empty string.
		string animationName = string.Empty;
		switch (animType) {
			case SquirtGunAnimationType.SquirtGunIdle:
				animationName = "Run_Duplicated";
				break;

			case SquirtGunAnimationType.SquirtGunTakeHit_Hat:
				animationName = "Takehit_Hat_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunTakeHit_Stomp:
				animationName = "Takehit_Stomp_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunAttackDash:
				animationName = "Dash_All_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunAttackSquirtStart:
				animationName = "Squirt_Start_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunAttackSquirtUp:
				animationName = "Squirt_Up_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunAttackSquirtDown:
				animationName = "Squirt_Down_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunAttackSquirtEnd:
				animationName = "Squirt_End_Duplicated";
				break;
				
			case SquirtGunAnimationType.SquirtGunDefeated:
				animationName = "Defeated_Start_Duplicated";
				break;

		}
		return animationName;
	}
	
	public AnimationState GetAnimationState(SquirtGunAnimationType animType) {
		AnimationState requestedAnimation = null;
		// Callers read enabled and normalizedTime from this state to tell when a clip has
		// finished.
		requestedAnimation = animationComponent[GetAnimationName(animType)];
		return requestedAnimation;
	}

	public bool RequestCrossfade(SquirtGunAnimationType animType, bool queued) {
		// Every enum request uses a 0.1 second fade.
		float crossFadeTime = 0.1f;
		switch (animType) {
		case SquirtGunAnimationType.SquirtGunAttackSquirtStart:
		case SquirtGunAnimationType.SquirtGunAttackSquirtUp:
		case SquirtGunAnimationType.SquirtGunAttackSquirtDown:
		case SquirtGunAnimationType.SquirtGunAttackSquirtEnd:
			// we need to reset the time so that the attack animations all have the same duration
			AnimationState attackAnimationState = GetAnimationState(animType);
			attackAnimationState.time = 0.0f;
			break;
		}
		return RequestCrossfade(GetAnimationName(animType), queued, crossFadeTime);
	}
	
	private bool RequestCrossfade(string animationName, bool queued, float crossfadeTime = 0.1f) {
		bool crossFade = false;
		// Returns false and changes nothing when the clip is already playing. Queued requests use
		// CrossFadeQueued so the clip starts after the current ones finish.
		if(!animationComponent.IsPlaying(animationName)) {
			if(!queued) {
				animationComponent.CrossFade(animationName, crossfadeTime);
			} else {
				animationComponent.CrossFadeQueued(animationName, crossfadeTime);
			}
			crossFade = true;
		}
		return crossFade;
	}
	
	public void SetAnimationComponentCulling(AnimationCullingType cullingTypeWanted) {
		// The write is skipped when the culling type already matches.
		if(animationComponent.cullingType != cullingTypeWanted) {
			animationComponent.cullingType = cullingTypeWanted;
		}
	}
	
	public void StopAllAnimation() {
		animationComponent.Stop();
	}
}
