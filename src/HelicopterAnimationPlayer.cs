/*
 * Drives the helicopter's legacy Animation component through an enum of clips. GetAnimationName
 * turns each enum value into a clip name, and every other member looks clips up through it. Awake
 * must run before any request: it caches the Animation, sets clip layers and wrap modes and starts
 * idle. TruckAttackLogic and TruckBackForwardAttack reach it through TruckHelicopterManager and
 * ask for crossfades that start only when the clip is not already playing.
 */
using UnityEngine;

public class HelicopterAnimationPlayer : MonoBehaviour
{
    /// <summary>
    /// Each value needs a case in GetAnimationName; a value without one resolves to an empty name
    /// and so to no clip.
    /// </summary>
    public enum HelicopterAnimationType
    {
        HelicopterIdle = 0
        ,HelicopterTakeHitHat       // SF2-x //
        ,HelicopterTakeHitDash      // SF3-y //
        ,HelicopterTakeHitStomp     // SF4-z //
        ,HelicopterBackForwardAttack    // Back first then Forward
        ,HelicopterForwardBackAttack    // Front first then Back
        ,HelicopterJumpSlideAttack      // HV2-a //
        ,HelicopterSlideJumpAttack      // HV3-b //
        ,HelicopterDefeated
    };

    private Animation animationComponent;

    /// <summary>
    /// Read by TruckBackForwardAttack as the spawn position for hit effects; Awake falls back to
    /// this object's own transform when it is left unassigned.
    /// </summary>
    public Transform hitLocationBone;

    public string GetAnimationName(HelicopterAnimationType animType)
    {
        string animationName = string.Empty;

        switch(animType)
        {
            case HelicopterAnimationType.HelicopterIdle:{               animationName = "Idle_Duplicated";              break;}
            case HelicopterAnimationType.HelicopterTakeHitHat:{         animationName = "TakeHit_Hat_Duplicated";       break;}
            case HelicopterAnimationType.HelicopterTakeHitDash:{        animationName = "TakeHit_Dash_Duplicated";      break;}
            case HelicopterAnimationType.HelicopterTakeHitStomp:{       animationName = "TakeHit_Stomp_Duplicated";     break;}
            case HelicopterAnimationType.HelicopterBackForwardAttack:{  animationName = "Back_Forward_Duplicated";      break;}
            case HelicopterAnimationType.HelicopterForwardBackAttack:{   animationName = "Forward_Back_Duplicated";     break;}
            case HelicopterAnimationType.HelicopterJumpSlideAttack:{    animationName = "Jump_Slide_Duplicated";        break;}
            case HelicopterAnimationType.HelicopterSlideJumpAttack:{    animationName = "Slide_Jump_Duplicated";        break;}
            case HelicopterAnimationType.HelicopterDefeated:{           animationName = "TakeHit_Defeated_Duplicated";  break;}
        }

        return animationName;
    }

    // Use this for initialization
    void Awake () 
    {
        if(!hitLocationBone)
        {
            Debug.Log("hitLocationBone not set");
            hitLocationBone = transform;
        }

        animationComponent = GetComponent<Animation>();

        // Every clip starts on layer 3 as the shared base layer, so the hit reactions raised to
        // layer 10 below take priority over whatever plays there.
        foreach (AnimationState state in animationComponent)
        {
            state.layer = 3;
        }

        // Assign the hit animation with higher priority layer //
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterTakeHitHat) ].layer = 10;
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterTakeHitDash) ].layer = 10;
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterTakeHitStomp) ].layer = 10;

        // Assign some animation to loop, so when there is no request for animation, teh object won't take the default rest pose //
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterIdle) ].wrapMode = WrapMode.Loop;

        // ClampForever holds the last frame and keeps the clip playing until another clip fades it
        // out, which is why RequestCrossfade rewinds these clips before a repeat.
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterBackForwardAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterForwardBackAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterJumpSlideAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterSlideJumpAttack) ].wrapMode = WrapMode.ClampForever;
        animationComponent[ GetAnimationName(HelicopterAnimationType.HelicopterDefeated) ].wrapMode = WrapMode.ClampForever;

        animationComponent.Play(GetAnimationName(HelicopterAnimationType.HelicopterIdle));
    }

    /// <summary>
    /// Returns null when the component has no clip under the mapped name; RequestCrossfade checks
    /// for that before touching the state.
    /// </summary>
    public AnimationState GetAnimationState (HelicopterAnimationType animType)
    {
        AnimationState state = null;
        state = animationComponent[GetAnimationName(animType)];
        return state;
    }

    /// <summary>
    /// A clamped clip is rewound before fading in; otherwise a second request would start at the
    /// held last frame and finish at once. One still playing is left to run on.
    /// </summary>
    public bool RequestCrossfade(HelicopterAnimationType animType, bool queued)
    {
        float crossfadeTime = 0.1f;

        AnimationState state = GetAnimationState(animType);
        if(state != null)
        {
            if(state.wrapMode == WrapMode.ClampForever && !animationComponent.IsPlaying(GetAnimationName(animType)))
            {
                // Reset timing //
                state.time = 0;
            }
        }

        return RequestCrossfade(GetAnimationName(animType), queued, crossfadeTime);
    }
    
    /// <summary>
    /// Starts a fade only when the clip is not already playing, returning true in that case and
    /// false otherwise, so a request repeated every frame does not restart a running fade.
    /// </summary>
    bool RequestCrossfade (string animationName, bool queued, float crossfadeTime = 0.1f)
    {
        bool overrideAnimation = false;
        if(!animationComponent.IsPlaying(animationName))
        {
            // animation is currently not in use //
            if(!queued)
            {
                // CrossFade fades out the other clips on the same layer, so a hit clip on layer 10
                // blends over the layer 3 clip without stopping it.
                animationComponent.CrossFade(animationName, crossfadeTime);
            }
            else
            {
                // QueueMode.PlayNow starts the fade at once instead of after the clips already
                // playing.
                animationComponent.CrossFadeQueued(animationName, crossfadeTime, QueueMode.PlayNow);
            }

            overrideAnimation = true;
        }

        return overrideAnimation;
    }
    
    /// <summary>
    /// Stops every clip on the component; TruckAttackLogic calls it before parking the helicopter
    /// far off camera.
    /// </summary>
    public void StopAllAnimation()
    {
        animationComponent.Stop();
    }
}
