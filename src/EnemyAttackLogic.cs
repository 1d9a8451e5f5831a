////////////////
//
//Script for attackLogic, which is focused on the behavior of the enemy being fought
//
////////////////

using UnityEngine;

/// <summary>
/// Base class for enemy attack behavior. Its hooks do nothing by default and are meant to be
/// overridden.
/// </summary>
public class EnemyAttackLogic : MonoBehaviour 
{
	//EVENTS
	public delegate void FinalBossAttackDone();
	
	public FinalBossAttackDone onFinalBossAttackDone;
	
	public virtual void ReceiveFinalBossOrder()
	{
		//Overridden by specialized attack behavior
	}
	
	public virtual void FinishLineReached()
	{
		//Called when the runner's destination moves in front of enemy segment
		
		//Do nothing by default
	}
	
	public virtual bool IsMovingOut()
	{
		// BackgroundViewLogic reads this while the game moves from battle to finish mode.
		return false;
	}
}
