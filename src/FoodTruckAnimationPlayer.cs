/*
 * Maps each food-truck animation kind to a clip name on the legacy Animation component and plays
 * those clips by crossfade. Awake puts every clip on layer 3, raises the three hit clips to layer
 * 10, sets wrap modes and starts the idle loop, so it must run before any crossfade request.
 * Callers pass an enum value to RequestCrossfade, which rewinds clamped clips to time 0 and
 * forwards the clip name to a private overload that only crossfades a clip not already playing.
 */
using UnityEngine;

public class FoodTruckAnimationPlayer : EnemyAnimationPlayer
{
    // Variables //
    #region Animation enum
    public enum FoodTruckAnimationType
    {
        FoodTruckeIdle = 0,
        FoodTruckTakeHitHat,
        FoodTruckTakeHitDash,
        FoodTruckTakeHitStomp,
        FoodTruckSauceAttack,
        FoodTruckFoodAttack,
        FoodTruckDefeated,
    }
    #endregion
    #region Component references
    private Animation animationComponent;
    #endregion

    #region Utility functions
    /// <summary>
    /// Enum values not listed fall through to the default and return string.Empty. The stomp hit
    /// resolves to the same clip name as the dash hit, so both kinds play one clip.
    /// </summary>
    public string GetAnimationName(FoodTruckAnimationType animType)
    {
        string animName = string.Empty;
        switch (animType) {
        case FoodTruckAnimationType.FoodTruckeIdle:
            animName = "Idle_Duplicated";
            break;
        case FoodTruckAnimationType.FoodTruckTakeHitHat:
            animName = "TakeHit_Hat_Duplicated";
            break;
        case FoodTruckAnimationType.FoodTruckTakeHitDash:
            animName = "TakeHit_Dash_Duplicated";
            break;
        case FoodTruckAnimationType.FoodTruckTakeHitStomp:
            animName = "TakeHit_Dash_Duplicated";
            break;
        case FoodTruckAnimationType.FoodTruckSauceAttack:
            animName = "SauceAttack_Duplicated";
            break;
        case FoodTruckAnimationType.FoodTruckFoodAttack:
            animName = "FoodAttack_Duplicated";
            break;
        case FoodTruckAnimationType.FoodTruckDefeated:
            animName = "TakeHit_Defeated_Duplicated";
            break;
        default:
            break;
        }
        return animName;
    }
    #endregion

    #region Init
    private void Awake()
    {
        animationComponent = GetComponent<Animation>();
        foreach (AnimationState state in animationComponent) {
            // Layer 3 is the base for all clips. The hit clips are raised above it next, so on the
            // legacy Animation component they take weight over idle and the attacks while they
            // play.
            state.layer = 3;
        }

        // Get the animations that should trigger immediatly, their layer is 10
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckTakeHitHat)].layer = 10;
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckTakeHitDash)].layer = 10;
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckTakeHitStomp)].layer = 10;

        // Change the loop style of the Idle and the attacks
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckeIdle)].wrapMode = WrapMode.Loop;
        // ClampForever holds the attack and defeat clips on their last frame instead of stopping
        // them, so their state stays enabled after the clip ends.
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckSauceAttack)].wrapMode = WrapMode.ClampForever;
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckFoodAttack)].wrapMode = WrapMode.ClampForever;
        animationComponent[GetAnimationName(FoodTruckAnimationType.FoodTruckDefeated)].wrapMode = WrapMode.ClampForever;

        // Play the idle pose on start
        animationComponent.Play(GetAnimationName(FoodTruckAnimationType.FoodTruckeIdle));
    }
    #endregion

    #region Animation control
    public AnimationState GetAnimationState(FoodTruckAnimationType animType)
    {
        AnimationState state = null;
        state = animationComponent[GetAnimationName(animType)];

        return state;
    }

    public bool RequestCrossfade(FoodTruckAnimationType animType, bool queued)
    {
        float crossfadeTime = 0.1f;
        // If this is an animation that cannot loop (play forever), set its time to 0 so it plays from the start
        AnimationState state = GetAnimationState(animType);
        // A ClampForever clip held on its last frame can still count as playing, which makes the
        // private overload skip the crossfade. Rewinding it to 0 is what lets a repeated attack or
        // the defeat play again from the start.
        if( state != null && state.wrapMode == WrapMode.ClampForever )
	        state.time = 0f;
        return RequestCrossfade( GetAnimationName( animType ), queued, crossfadeTime );
    }

    private bool RequestCrossfade(string animationName, bool queued, float crossfadeTime = 0.1f)
    {
        bool isStarted = false;
        // Returns false and does nothing when the clip is already playing, so requesting idle
        // again while idle is looping does not restart its blend.
        if (animationComponent.IsPlaying(animationName) == false) {
            if (queued == false) {
                animationComponent.CrossFade(animationName, crossfadeTime);
            }
            else {
                // Queued mode waits for the clips already playing to finish before the crossfade
                // starts, instead of blending at once.
                animationComponent.CrossFadeQueued(animationName, crossfadeTime);
            }
            isStarted = true;
        }
        return isStarted;
    }
	
	public void StopAllAnimation()
	{
		animationComponent.Stop();
	}
    #endregion
}
