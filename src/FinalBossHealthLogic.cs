using UnityEngine;

/// <summary>
/// Death handling for the final boss: plays its defeated clip and switches off every other
/// behaviour on the object so it stops acting.
/// </summary>
public class FinalBossHealthLogic : EnemyHealthLogic
{
    #region Unity
    public FinalBossHealthLogic()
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
        FinalBossAnimationPlayer animPlayer = GetComponent<FinalBossAnimationPlayer> ();
        if( animPlayer != null )
        {
            animPlayer.RequestCrossfade( FinalBossAnimationPlayer.FinalBossAnimationType.FinalBossDefeated, false );
        }

        // If there are any scripts on the object, disable them (except for the animation and shadow ones)
        MonoBehaviour[] components = GetComponents<MonoBehaviour>();
        foreach( MonoBehaviour component in components )
        {
            // Animation players and shadow logic stay enabled so the defeated clip keeps playing
            // and the shadow stays attached; every other script, this one included, is switched
            // off.
            if( !( component is EnemyAnimationPlayer ) && !( component is EnemyShadowLogic ) )
                component.enabled = false;
        }
    }
    #endregion
}
