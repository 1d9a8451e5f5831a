/*
 * Drives the final boss's legacy Animation component by mapping each FinalBossAnimationType to a
 * clip name and crossfading to it. Awake sets layers and wrap modes once and starts the idle-down
 * loop; the boss's attack and defense logic then call RequestCrossfade and read states through
 * GetAnimationState, for instance polling normalizedTime of the clamped transition clips.
 */
using UnityEngine;  
   
/// <summary>  
/// This script is the logic to trigger the Final Boss Animation State Machine  
/// </summary>  
public class FinalBossAnimationPlayer : EnemyAnimationPlayer
{  
    public enum FinalBossAnimationType  
    {  
        FinalBossIdleDown,  
        FinalBossIdleUp,  
        FinalBossIdleDownToUp,  
        FinalBossIdleUpToDown,  
        FinalBossTakeHitHat,  
        FinalBossTakeHitDash,  
        FinalBossTakeHitStomp,
		FinalBossDefeated
    }  
      
	private Animation animationComponent;
      
	public string GetAnimationName(FinalBossAnimationType animType)  
	{  
	    // Any enum value not listed in the switch yields an empty name.
	    string animName = string.Empty;  
	    switch (animType)  
	    {  
	        case FinalBossAnimationType.FinalBossIdleDown:  
	            animName = "Idle_Down_Duplicated";  
	            break;  
	        case FinalBossAnimationType.FinalBossIdleUp:  
	            animName = "Idle_Up_Duplicated";  
	            break;  
	        case FinalBossAnimationType.FinalBossIdleDownToUp:  
	            animName = "Down_To_Up_Duplicated";  
	            break;  
	        case FinalBossAnimationType.FinalBossIdleUpToDown:  
	            animName = "Up_To_Down_Duplicated";  
	            break;  
	        case FinalBossAnimationType.FinalBossTakeHitHat:  
	            animName = "TakeHit_Hat_Duplicated";  
	            break;  
	        case FinalBossAnimationType.FinalBossTakeHitDash:  
	            animName = "TakeHit_Dash_Duplicated";  
	            break;  
	        case FinalBossAnimationType.FinalBossTakeHitStomp:  
	            animName = "TakeHit_Stomp_Duplicated";  
	            break;
	        case FinalBossAnimationType.FinalBossDefeated:  
	            animName = "TakeHit_Defeated_Duplicated";  
	            break; 
 
	    }  
	    return animName;  
	}
	
	void Awake()  
	{  
		 animationComponent = GetComponent<Animation>();
		// Set the layers cause Unity is crap  
		  foreach (AnimationState animState in animationComponent)  
		  {  
			animState.layer = 3;  
		  }  
		// Take-hit clips sit on layer 10, above the layer 3 given to every other clip, so a hit
		// reaction overrides the idle pose while it plays; the defeated clip stays on layer 3.
		animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossTakeHitHat)].layer = 10;  
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossTakeHitDash)].layer = 10;  
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossTakeHitStomp)].layer = 10;  
        
        
        // Change the idle animations to loop animationComponent  
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossIdleDown)].wrapMode = WrapMode.Loop;
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossIdleUp)].wrapMode = WrapMode.Loop;  
        // ClampForever holds the last frame and lets normalizedTime keep rising past 1, which
        // FinalBossAttackLogic uses to detect the end of the up and down transitions.
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossIdleDownToUp)].wrapMode = WrapMode.ClampForever;  
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossIdleUpToDown)].wrapMode = WrapMode.ClampForever;
        animationComponent[GetAnimationName(FinalBossAnimationType.FinalBossDefeated)].wrapMode = WrapMode.ClampForever;
		
		// always start playing the idle down animation.
		animationComponent.Play( GetAnimationName( FinalBossAnimationType.FinalBossIdleDown ) );
	}
	
	public AnimationState GetAnimationState(FinalBossAnimationType animType)
	{
		AnimationState aniState = null;
		aniState = animationComponent[GetAnimationName(animType)];

		return aniState;
	}
	
	public bool RequestCrossfade(FinalBossAnimationType animType, bool queued)  
	{  
		float crossfadetime = 0.1f;
		AnimationState aniState = GetAnimationState(animType);
		// A clamped clip that played before would resume at its held end, so it is rewound to
		// start over. Example: requesting FinalBossIdleDownToUp sets its time to 0, then
		// crossfades to it over 0.1 s.
		if (aniState != null && aniState.wrapMode == WrapMode.ClampForever)
			aniState.time = 0;
		return RequestCrossfade(GetAnimationName(animType), queued, crossfadetime);
	}  

	bool RequestCrossfade(string animationName, bool queued, float crossfadeTime = 0.1f)  
	{  
		bool gotRequest = false;
		// A request for a clip that is already playing is ignored and returns false, so repeated
		// calls do not restart it.
		if (!animationComponent.IsPlaying( animationName ) )
		{
			// always let no idle animations play over other idle animations.
		    if (!queued)  
		    {  
				animationComponent.CrossFade(animationName, crossfadeTime);  
		    }  
		    else  
		    {  
				// CompleteOthers waits until the other clips have finished before this one starts.
				animationComponent.CrossFadeQueued(animationName, crossfadeTime, QueueMode.CompleteOthers);  
		    }  
		    gotRequest = true;  
		}
		return gotRequest;
	} 
}  
