/*
 * Turns a runner's hit into health damage and a hit-reaction clip for the food truck. GotHit picks
 * the damage value by attack type and scales it on a critical hit, then passes it to the health
 * component. It plays a hit clip only while the truck is alive, so the defeated clip started on
 * death is not replaced.
 */
using UnityEngine;

public class FoodTruckDefenseLogic : EnemyDefenseLogic
{
    #region References
    private FoodTruckAnimationPlayer animationPlayer;
    private EnemyHealthLogic enemyHealthLogic;
    #endregion

    #region Damage values
    public float criticalhitMultiplier = 1.25f;
    public float hatAttackDamageValue = 2.0f;
    public float dashAttackDamageValue = 20.0f;
    public float stompAttackDamageValue = 28.0f;
    #endregion

    #region Unity
    private void Awake()
    {
        animationPlayer = GetComponent<FoodTruckAnimationPlayer>();
        enemyHealthLogic = GetComponent<EnemyHealthLogic>();
    }
    #endregion

    #region EnemyDefenseLogic implementation
    public override void GotHit(GlobalValues.RunnerAttackType attackType, bool criticalHit)
    {
        // Once the truck's death handling disables this component, further hits deal no damage.
        if (!this.enabled)
            return;

        // For example, a critical dash deals 20 × 1.25 = 25 and a critical stomp deals 28 × 1.25 =
        // 35.
        float critMultiplier = 1.0f;
        if (criticalHit) {
            critMultiplier = criticalhitMultiplier;
        }

        // Find what kind of attack it was and lower the health
        bool doneWithButton = true;
        // Stays at the hat hit for a throw. Dash and stomp both switch it to the dash hit clip.
        FoodTruckAnimationPlayer.FoodTruckAnimationType animType = FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckTakeHitHat;
        switch (attackType) {
        case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:
            enemyHealthLogic.DecreaseHealth(hatAttackDamageValue * critMultiplier);
            break;
        case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:
            enemyHealthLogic.DecreaseHealth(dashAttackDamageValue * critMultiplier);
            animType = FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckTakeHitDash;
            break;
        case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:
            enemyHealthLogic.DecreaseHealth(stompAttackDamageValue * critMultiplier);
            animType = FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckTakeHitDash;
            break;
        default:
            // Any other attack type deals no damage and plays no clip.
            doneWithButton = false;
            break;
        }

        if (doneWithButton && !enemyHealthLogic.isDead) {
            animationPlayer.RequestCrossfade(animType, false);
        }
    }
    #endregion
}
