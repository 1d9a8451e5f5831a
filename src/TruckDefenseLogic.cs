/*
 * Turns a runner attack on the truck into health loss plus a hit reaction shared by the truck and
 * its helicopter. The attack type picks the damage value and a pair of animations, and a critical
 * hit scales the damage. The reaction plays only while the enemy is still alive.
 */
using UnityEngine;


public class TruckDefenseLogic : EnemyDefenseLogic
{
	
	#region PRIVATE VAR
	private TruckHelicopterManager 		helicopterManager = null;
	private TruckAnimationPlayer 		animationPlayer = null;
	private EnemyHealthLogic			enemyHealthLogic = null;
	#endregion
	
	
	#region PUBLIC VAR
	/// <summary>
	/// For example, a critical dash deals 20 × 1.25 = 25 damage and a critical throw deals 2 × 1.25
	/// = 2.5.
	/// </summary>
	public float criticalhitMultiplier = 1.25f;
	public float hatAttackDamageValue = 2.0f;
	public float dashAttackDamageValue = 20.0f;
	public float stompAttackDamageValue = 28.0f;
	#endregion
		
	
	
	#region INITIALIZE
	void Awake()
	{
		animationPlayer = GetComponent<TruckAnimationPlayer>();
		enemyHealthLogic = GetComponent<EnemyHealthLogic>();
		helicopterManager = GetComponent<TruckHelicopterManager>();
	}
	#endregion
	
	
	#region OVERRIDE
	public override void GotHit(GlobalValues.RunnerAttackType attackType, bool criticalHit)
	{	
		// Does nothing once disabled, which TruckHealthLogic's death handling does to this
		// component.
		if(!enabled)
		{
			return;
		}
		
		
		float criticalHitMul = 1.0f;
		
		if(criticalHit)
		{
			// apply a critical hit
			criticalHitMul = criticalhitMultiplier;
		}
		
		bool validHit = true;
		// Hat reactions are the defaults and are kept for throws; dash and stomp replace both.
		TruckAnimationPlayer.TruckAnimationType animType = TruckAnimationPlayer.TruckAnimationType.TruckTakeHitHat;
		HelicopterAnimationPlayer.HelicopterAnimationType heliAnimType = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterTakeHitHat;
		switch(attackType)
		{
			case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:
				enemyHealthLogic.DecreaseHealth(hatAttackDamageValue * criticalHitMul);
				break;
			case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:
				enemyHealthLogic.DecreaseHealth(dashAttackDamageValue * criticalHitMul);
				animType = TruckAnimationPlayer.TruckAnimationType.TruckTakeHitDash;
				heliAnimType = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterTakeHitDash;
				break;
			case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:
				enemyHealthLogic.DecreaseHealth(stompAttackDamageValue * criticalHitMul);
				animType = TruckAnimationPlayer.TruckAnimationType.TruckTakeHitStomp;
				heliAnimType = HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterTakeHitStomp;
				break;
			default:
				// Any other attack type deals no damage and plays nothing.
				validHit = false;
				break;
		}
		
		// Checked after the damage is applied, so the killing blow plays no hit reaction.
		if(validHit && !enemyHealthLogic.isDead)
		{
			animationPlayer.RequestCrossfade(animType, false);
			// The helicopter's animation player is only set once TruckHelicopterManager has been
			// enabled and spawned its helicopter.
			helicopterManager.helicopterAnimationPlayer.RequestCrossfade(heliAnimType, false);
		}
	}
    #endregion
}
