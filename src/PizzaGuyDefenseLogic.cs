using UnityEngine;

/// <summary>
/// Holds all defense logic for the pizza guy enemy
/// </summary>
public class PizzaGuyDefenseLogic : EnemyDefenseLogic 
{
	// Scripts that are common in all enemies that this will hold reference to
	private PizzaGuyAnimationPlayer animationPlayer;
	private EnemyHealthLogic enemyHealthLogic;
	
	// damage values for different attack
	public float criticalhitMultiplier = 1.25f;
	public float hatAttackDamageValue = 8f;
	public float dashAttackDamageValue = 15f;
	public float stompAttackDamageValue = 30f;

	/// <summary>
	/// Called when this component will be enable, before start, meaning component will run it's code
	/// </summary>
	void Awake() 
	{
		animationPlayer = GetComponent<PizzaGuyAnimationPlayer>();
		enemyHealthLogic = GetComponent<EnemyHealthLogic>();
	}

	/// <summary>
	/// Called after standard enemy GotHit, playing different animations based on attack that hit us
	/// </summary>
	public override void GotHit(GlobalValues.RunnerAttackType attackType, bool criticalHit)
	{
		// Health logic disables this component on death, so hits after defeat change nothing.
		if(enabled == false)
		{
			return;
		}

		// critical hit boost damage of runner for that one hit only
		float hitMultiplier = 1.0f;
		if(criticalHit)
		{
			hitMultiplier = criticalhitMultiplier;
		}

		// whether a hit animation should be played for this type of attack
		bool hitAnim = true;
		
		// initialize type of animation we will play on the pizza guy
		PizzaGuyAnimationPlayer.PizzaGuyAnimationType animType = PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyTakeHitHat;

		switch(attackType)
		{
		case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:
			enemyHealthLogic.DecreaseHealth(hatAttackDamageValue*hitMultiplier);
			break;
				
		case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:
			enemyHealthLogic.DecreaseHealth(dashAttackDamageValue*hitMultiplier);
			animType = PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyTakeHitDash;
			break;
				
		case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:
			enemyHealthLogic.DecreaseHealth(stompAttackDamageValue*hitMultiplier);
			animType = PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyTakeHitStomp;
			break;
				
		// Other attack types still count as handled but play no hit animation and deal no damage
		// here.
		default:
			// by default we don't want to play hit animation, just update health
			hitAnim = false;
			break;
		}

		// activate hit animation of enemy
		if(hitAnim && (enemyHealthLogic.isDead == false))
		{
			animationPlayer.RequestCrossfade(animType, false);
		}
	}
}
