using UnityEngine;

public class PizzaGuyHealthLogic : EnemyHealthLogic
{
    /// <summary>
    /// Called when this component will be enable, before start, meaning component will run it's code
    /// </summary>
    override public void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Called when this component will be enable, before start, meaning component will run it's code
    /// </summary>
    override public void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Called when this component will be disable, meaning component will not be running anymore
    /// its code
    /// </summary>
    override public void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Use this function for updateting every frame
    /// </summary>
    override public void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Set state machine to dead mode
    /// </summary>
    override public void GoToDeadMode()
    {
        // set animation to defeated
        PizzaGuyAnimationPlayer takeCakeAnimationPlayer = GetComponent<PizzaGuyAnimationPlayer>();
        if (takeCakeAnimationPlayer)
        {
            // The defeated clip is requested before the components are turned off, since the
            // animation player stays enabled to play it.
            takeCakeAnimationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyDefeated, false);
        }

        // turn off all components in pizza guy so that we don't have any other behavior that will
        // interfere with animation playing and other actions
		
		MonoBehaviour[] attachedItr = GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour i in attachedItr)
		{
			// we don't want to turn off animation player so skip this component if its of that instance
			if((i is EnemyAnimationPlayer) || (i is EnemyShadowLogic))
			{
				continue;
			}
			
			i.enabled = false;
		}
    }
}
