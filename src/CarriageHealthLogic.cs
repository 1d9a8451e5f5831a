/*
 * Forwards the Unity callbacks to EnemyHealthLogic. On death it plays the carriage's defeat
 * animation and disables every MonoBehaviour on the object except animation players and shadow
 * logic, this component included.
 */
using UnityEngine;

public class CarriageHealthLogic : EnemyHealthLogic
{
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
	
	public override void GoToDeadMode()
	{
		CarriageAnimationPlayer animationPlayer = GetComponent<CarriageAnimationPlayer>();
		if(animationPlayer)
		{
			animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageDefeated, false);
		}
		
		MonoBehaviour[] scriptsOnCarriage = GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour scriptOnCarriage in scriptsOnCarriage)
		{
			if(!(scriptOnCarriage is EnemyAnimationPlayer) && !(scriptOnCarriage is EnemyShadowLogic))
			{
				scriptOnCarriage.enabled = false;
			}
		}
		
	}
}
