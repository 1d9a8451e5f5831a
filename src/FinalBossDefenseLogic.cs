/*
 * Applies damage to the final boss's health when the runner's special attacks hit it and plays the
 * matching take-hit animation. Throw, dash and stomp each have their own damage value, scaled by
 * criticalhitMultiplier on a critical hit.
 */
using UnityEngine;  
   
/// <summary>  
/// This script is the logic for what the final boss does when the player attacks  
/// special moves at it.  
/// </summary>  
public class FinalBossDefenseLogic : EnemyDefenseLogic  
{  
   private FinalBossAnimationPlayer animationPlayer;  
   private EnemyHealthLogic enemyHealthLogic;  
   public float criticalhitMultiplier = 1.25f;  
   public float hatAttackDamageValue = 2.0f;  
   public float dashAttackDamageValue = 20.0f;  
   public float stompAttackDamageValue = 28.0f;  
   void Awake()  
   {  
      animationPlayer = GetComponent<FinalBossAnimationPlayer>();  
      enemyHealthLogic = GetComponent<EnemyHealthLogic>();  
   }   
   public override void GotHit(GlobalValues.RunnerAttackType attackType, bool criticalHit)  
   {  
      // A disabled component ignores hits entirely and takes no damage.
      if (!enabled)  
      {  
         return;  
      }  
      float damageMultiplier = 1.0f;  
      if (criticalHit)  
      {  
         // Example with defaults: a critical stomp deals 28 × 1.25 = 35, a critical dash 25 and a
         // critical throw 2.5.
         damageMultiplier = criticalhitMultiplier;  
      }  
      bool wasHit = true;  
      FinalBossAnimationPlayer.FinalBossAnimationType hitAnimation = FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossTakeHitHat;  
      switch (attackType)   
      {  
         case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:  
            enemyHealthLogic.DecreaseHealth(hatAttackDamageValue*damageMultiplier);  
            break;  
         case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:  
            enemyHealthLogic.DecreaseHealth(dashAttackDamageValue*damageMultiplier);  
            hitAnimation = FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossTakeHitDash;  
            break;  
         case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:  
            enemyHealthLogic.DecreaseHealth(stompAttackDamageValue*damageMultiplier);  
            hitAnimation = FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossTakeHitStomp;  
            break;  
         // Other attack types deal no damage and play no animation.
         default:  
            wasHit = false;  
            break;  
      }    
      // Health is checked after the damage, so the hit that kills the boss plays no take-hit clip;
      // throws keep the default hat reaction.
      if (wasHit && !enemyHealthLogic.isDead)  
      {   
		  animationPlayer.RequestCrossfade(hitAnimation, false);  
      }  
   }  
}  
