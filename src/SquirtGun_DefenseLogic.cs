/*
 * Applies the runner's attacks to the squirt gun as damage and keeps its damage-area collider
 * enabled only while the runner is in attack mode. GotHit picks a base damage by attack type,
 * scales it by the critical multiplier, lowers health through the EnemyHealthLogic on the same
 * object, and then crossfades a take-hit animation if the type was known and the enemy is still
 * alive.
 */
using UnityEngine;

public class SquirtGun_DefenseLogic : EnemyDefenseLogic
 {
	//collider that player can hit while the squirt is shooting water
	public Collider damageAreaCollider;

	public float criticalhitMultiplier = 1.25f;
	
	private SquirtGun_AnimationPlayer animationPlayer;
	private EnemyHealthLogic enemyHealthLogic;
	
	public float hatAttackDamageValue = 8.0f;
	public float dashAttackDamageValue = 15.0f;
	public float stompAttackDamageValue = 30.0f;

	// Use this for initialization
	void Awake () 
	{
		animationPlayer = GetComponent<SquirtGun_AnimationPlayer>();
		enemyHealthLogic = GetComponent<EnemyHealthLogic>();
		
		if(!damageAreaCollider)
		{
			Debug.LogError("damageAreaCollider was not set in SquirtGun_DefenseLogic", gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool runnerAttacking = GlobalPointer.runnerManager.IsInAttackMode();

		//check if enable state need to be changed
		if(damageAreaCollider.enabled != runnerAttacking)
		{
			damageAreaCollider.enabled = runnerAttacking;
		}
	}
	
	public override void GotHit(GlobalValues.RunnerAttackType attackType, bool criticalHit)
	{
		// Once this script is disabled, for example by the dead mode that turns off the enemy's
		// other scripts, hits are ignored.
		if(!enabled)
		{
			return;
		}

		// Example: a critical stomp deals 30 * 1.25 = 37.5 damage.
		float multiplier = 1.0f;
		
		if(criticalHit)
		{
			multiplier = criticalhitMultiplier;
		}
	
		bool validAttackType = true;
		SquirtGun_AnimationPlayer.SquirtGunAnimationType hitAnimationType = SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunTakeHit_Hat;
		
		switch(attackType)
		{
		case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:
			enemyHealthLogic.DecreaseHealth(hatAttackDamageValue * multiplier);
			break;
		case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:
			enemyHealthLogic.DecreaseHealth(dashAttackDamageValue * multiplier);
			hitAnimationType = SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunTakeHit_Stomp;
			break;
		case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:
			enemyHealthLogic.DecreaseHealth(stompAttackDamageValue * multiplier);
			hitAnimationType = SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunTakeHit_Stomp;
			break;
		// Any other attack type deals no damage and plays no hit animation.
		default:
			validAttackType = false;
			break;
		}		

		//player animation only if not dead
		if(validAttackType && !enemyHealthLogic.isDead)
		{
			animationPlayer.RequestCrossfade(hitAnimationType, false);
		}
	}
}
