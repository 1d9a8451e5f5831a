using UnityEngine;

/// <summary>
/// Death handling for the food truck, matching the final boss: plays the defeated clip and disables
/// all other behaviours.
/// </summary>
public class FoodTruckHealthLogic : EnemyHealthLogic
{
    #region Unity
    public FoodTruckHealthLogic()
    {
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Update()
    {
        base.Update();
    }
    #endregion

    #region Game logic
    public override void GoToDeadMode()
    {
        // Find the animation component on the boss and play the defeated animation
        FoodTruckAnimationPlayer animPlayer = GetComponent<FoodTruckAnimationPlayer> ();
        if( animPlayer != null )
        {
            animPlayer.RequestCrossfade( FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckDefeated, false );
        }

        // If there are any scripts on the object, disable them (except for the animation and shadow ones)
        MonoBehaviour[] components = GetComponents<MonoBehaviour>();
        foreach( MonoBehaviour component in components )
        {
            // Animation and shadow scripts stay enabled so the defeated clip plays on; everything
            // else, this script included, is turned off.
            if( !( component is EnemyAnimationPlayer ) && !( component is EnemyShadowLogic ) )
                component.enabled = false;
        }
    }
    #endregion
}
