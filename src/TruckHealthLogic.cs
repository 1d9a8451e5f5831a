/*
 * Truck enemy health that, on death, plays the defeat animation on both the truck and its
 * helicopter, then switches off the truck's other behaviours.
 */
using UnityEngine;

public class TruckHealthLogic : EnemyHealthLogic
{
    #region PRIVATE VAR
	private TruckHelicopterManager helicopterManager = null;
	#endregion
	
	
	
	#region UNITY LOOP
	public override void Awake()
	{
		base.Awake();
		helicopterManager = GetComponent<TruckHelicopterManager>();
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
	
    
    // == LOGIC ==
	#region OVERRIDE
    public override void GoToDeadMode()
    {
		
		TruckAnimationPlayer animationPlayer = GetComponent<TruckAnimationPlayer>();
		// The defeat animations play only when the truck has a TruckAnimationPlayer;
		// helicopterManager was cached in Awake.
		if(animationPlayer)
		{
			animationPlayer.RequestCrossfade(TruckAnimationPlayer.TruckAnimationType.TruckDefeated, false);
			helicopterManager.helicopterAnimationPlayer.RequestCrossfade(HelicopterAnimationPlayer.HelicopterAnimationType.HelicopterDefeated, false);
		}
		
        
        MonoBehaviour[] list = (GetComponents<MonoBehaviour>());
    
        foreach(MonoBehaviour i in list)
        {   
            // Animation players and shadow logic stay enabled. Every other script is disabled,
            // this one included, which stops its Update and makes TruckDefenseLogic ignore further
            // hits.
            if(!(i is EnemyAnimationPlayer) && !(i is EnemyShadowLogic))
            {
                i.enabled  = false;
            }
        }
    }
	#endregion
}
