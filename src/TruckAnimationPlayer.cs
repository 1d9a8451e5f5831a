/*
 * Drives the truck body's legacy Animation component in the same way HelicopterAnimationPlayer
 * drives the helicopter, with the same clip names looked up on this object's own component.
 * GetAnimationName maps each enum value to a name; Awake caches the component, sets layers and
 * wrap modes and starts idle; TruckAttackLogic and TruckBackForwardAttack then request crossfades
 * and read AnimationState through the enum.
 */
using UnityEngine;

public class TruckAnimationPlayer : EnemyAnimationPlayer 
{
    /// <summary>
    /// Every value here needs a matching case in GetAnimationName, otherwise it resolves to an
    /// empty name and no clip.
    /// </summary>
    public enum TruckAnimationType
    {
        TruckIdle = 0
        ,TruckTakeHitHat       // SF2-x //
        ,TruckTakeHitDash      // SF3-y //
        ,TruckTakeHitStomp     // SF4-z //
        ,TruckBackForwardAttack    // Back first then Forward
        ,TruckForwardBackAttack   // Front first then Back
        ,TruckJumpSlideAttack      // HV2-a //
        ,TruckSlideJumpAttack      // HV3-b //
        ,TruckDefeated
    };

    /// <summary>
    /// Assigned in Awake; every other member reads it, so none of them may be called before Awake.
    /// </summary>
    private Animation animationComponent;

    public string GetAnimationName(TruckAnimationType animType)
    {
        string animationName = string.Empty;

        switch(animType)
        {
            case TruckAnimationType.TruckIdle:{                 animationName = "Idle_Duplicated";              break;}

            case TruckAnimationType.TruckTakeHitHat:{           animationName = "TakeHit_Hat_Duplicated";       break;}
            case TruckAnimationType.TruckTakeHitDash:{          animationName = "TakeHit_Dash_Duplicated";      break;}
            case TruckAnimationType.TruckTakeHitStomp:{         animationName = "TakeHit_Stomp_Duplicated";     break;}

            case TruckAnimationType.TruckBackForwardAttack:{    animationName = "Back_Forward_Duplicated";      break;}
            case TruckAnimationType.TruckForwardBackAttack:{   animationName = "Forward_Back_Duplicated";     break;}
            case TruckAnimationType.TruckJumpSlideAttack:{      animationName = "Jump_Slide_Duplicated";        break;}
            case TruckAnimationType.TruckSlideJumpAttack:{      animationName = "Slide_Jump_Duplicated";        break;}

            case TruckAnimationType.TruckDefeated:{             animationName = "TakeHit_Defeated_Duplicated";  break;}
        }

        return animationName;
    }

    // Use this for initialization
    void Awake () 
    {
        animationComponent = GetComponent<Animation>();

        // Layer 3 is the base for every clip; only the three hit reactions are lifted to layer 10
        // so they override it while they play.
        foreach (AnimationState state in animationComponent)
        {
            state.layer = 3;
        }

        // Assign the hit animation with higher priority layer //
        animationComponent[ GetAnimationName(TruckAnimationType.TruckTakeHitHat) ].layer = 10;
        animationComponent[ GetAnimationName(TruckAnimationType.TruckTakeHitDash) ].layer = 10;
        animationComponent[ GetAnimationName(TruckAnimationType.TruckTakeHitStomp) ].layer = 10;

        // Assign some animation to loop, so when there is no request for animation, teh object won't take the default rest pose //
        animationComponent[ GetAnimationName(TruckAnimationType.TruckIdle) ].wrapMode = WrapMode.Loop;

        // Attack and defeat clips freeze on their last frame and stay enabled, so
        // TruckBackForwardAttack detects their end by normalized time reaching 1 rather than by
        // the clip stopping.
        animationComponent[ GetAnimationName(TruckAnimationType.TruckBackForwardAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(TruckAnimationType.TruckForwardBackAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(TruckAnimationType.TruckJumpSlideAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(TruckAnimationType.TruckSlideJumpAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(TruckAnimationType.TruckDefeated) ].wrapMode = WrapMode.ClampForever;

        // Played directly rather than faded, so there is a pose from the first frame.
        animationComponent.Play(GetAnimationName(TruckAnimationType.TruckIdle));
    }

    /// <summary>
    /// May return null if the Animation has no clip under the mapped name.
    /// </summary>
    public AnimationState GetAnimationState (TruckAnimationType animType)
    {
        AnimationState state = null;
        state = animationComponent[GetAnimationName(animType)];
        return state;
    }

    /// <summary>
    /// Clamped clips are rewound to 0 before fading in, otherwise a repeat request would resume at
    /// the held final frame and end immediately. One still playing is left to run on.
    /// </summary>
    public bool RequestCrossfade(TruckAnimationType animType, bool queued)
    {
        float crossfadeTime = 0.1f;

        AnimationState state = GetAnimationState(animType);
        if(state != null)
        {
            // Example: a clamped attack clip held on its last frame still counts as playing, so a
            // second request skips the rewind and the name-based overload returns false without
            // fading.
            if(state.wrapMode == WrapMode.ClampForever && !animationComponent.IsPlaying(GetAnimationName(animType)))
            {
                // Reset timing //
                state.time = 0;
            }
        }

        return RequestCrossfade(GetAnimationName(animType), queued, crossfadeTime);
    }
    
    /// <summary>
    /// Returns true only when it started a fade; a clip already playing is left alone and false is
    /// returned.
    /// </summary>
    bool RequestCrossfade (string animationName, bool queued, float crossfadeTime = 0.1f)
    {
        bool overrideAnimation = false;
        if(!animationComponent.IsPlaying(animationName))
        {
            // animation is currently not in use //
            if(!queued)
            {
                animationComponent.CrossFade(animationName, crossfadeTime);
            }
            else
            {
                // PlayNow begins the queued fade immediately rather than waiting for the current
                // clips to end.
                animationComponent.CrossFadeQueued(animationName, crossfadeTime, QueueMode.PlayNow);
            }

            overrideAnimation = true;
        }

        return overrideAnimation;
    }
    
    /// <summary>
    /// Stops every clip; TruckAttackLogic uses it before moving the truck far off camera.
    /// </summary>
    public void StopAllAnimation()
    {
        animationComponent.Stop();
    }
}
