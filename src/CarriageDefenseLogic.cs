/*
 * Turns a runner attack on the carriage into health loss and a hit-reaction clip, scaling the
 * damage by a multiplier on critical hits.
 */
using UnityEngine;

public class CarriageDefenseLogic : EnemyDefenseLogic
{
	private CarriageAnimationPlayer animationPlayer;
	private EnemyHealthLogic enemyHealthLogic;
	
	/*CHANGE START: DAMAGE FOR CORRESPONDING ACTION*/
	public float criticalhitMultiplier = 1.25f;
	public float hatAttackDamageValue = 2;
	public float dashAttackDamageValue = 20;
	public float stompAttackDamageValue = 28;
	/*CHANGE END*/
	
	private void Awake()
	{
		animationPlayer = GetComponent<CarriageAnimationPlayer>();
		enemyHealthLogic = GetComponent<EnemyHealthLogic>();
	}
	
	public override void GotHit(GlobalValues.RunnerAttackType attackType, bool criticalHit)
	{
		// A disabled component takes no damage and plays no reaction.
		if(! this.enabled)
			return;
		
		/*CHANGE START: DAMAGE FOR CORRESPONDING ACTION*/
		float damageMultiplier = 1.0f;
		// Critical hits scale the base damage; for example, a dash does 20 × 1.25 = 25.
		if (criticalHit)
		{
			damageMultiplier = criticalhitMultiplier;
		}
		
		bool reactToHit = true;
		// Throw keeps this default hat reaction. Any attack type not listed deals no damage and
		// plays no reaction.
		CarriageAnimationPlayer.CarriageAnimationType animType = CarriageAnimationPlayer.CarriageAnimationType.CarriageTakeHitHat;
		switch(attackType)
		{
		case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:
			enemyHealthLogic.DecreaseHealth(hatAttackDamageValue * damageMultiplier);
			break;
		case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:
			enemyHealthLogic.DecreaseHealth(dashAttackDamageValue * damageMultiplier);
			animType = CarriageAnimationPlayer.CarriageAnimationType.CarriageTakeHitDash;
			break;
		case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:
			enemyHealthLogic.DecreaseHealth(stompAttackDamageValue * damageMultiplier);
			animType = CarriageAnimationPlayer.CarriageAnimationType.CarriageTakeHitStomp;
			break;
		default:
			reactToHit = false;
			break;
		}
		
		// The reaction clip is skipped when the hit has left the carriage dead.
		if (reactToHit && !enemyHealthLogic.isDead)
		{
			animationPlayer.RequestCrossfade(animType, false);
		}
		/*CHANGE END*/
	}
}
