/*
 * Runs the carriage's flower-and-cake attack as a state machine stepped from Update.
 * ActivateAttack plays a start animation. Each round then randomly picks a flower or cake throw,
 * whose animation events spawn a projectile on attachBone and later release it. Between rounds a
 * loop animation plays while a timed Invoke picks the next round. After numberOfAttack rounds an
 * end animation plays, the component returns to WaitingForActivation and onAttackDone fires. Each
 * animated state ends when its clip is disabled or reaches normalizedTime 1.
 */
using UnityEngine;

public class CarriageFlowerCakeAttack : MonoBehaviour
{
	public delegate void attackDoneDelegate();
	
	private enum AttackState
	{
		WaitingForActivation,
		Starting,
		CakeAttack,
		FlowerAttack,
		WaitBetweenAttack,
		Ending
	}
	
	public Transform attachBone;
	public GameObject cakeAttackPrefab;
	public GameObject flowerAttackPrefab;
	
	/// <summary>
	/// With the default 4, rounds 1 to 3 are each followed by a wait and round 4 goes to Ending.
	/// </summary>
	public int numberOfAttack = 4;
	public float timeBetweenAttack = 1f;
	
	public attackDoneDelegate onAttackDone;
	
	private CarriageAnimationPlayer animationPlayer;
	private AttackState currentAttackState;
	private int currentAttackNumber;
	/// <summary>
	/// Each of these holds the projectile riding attachBone between its spawn and throw events; it
	/// is null once thrown or if nothing was spawned.
	/// </summary>
	private CarriageFlower lastSpawnedFlower;
	private CarriageCake lastSpawnedCake;
	
	private void Awake()
	{
		animationPlayer = GetComponent<CarriageAnimationPlayer>();
		
		// Falls back to this object's transform so spawning still has a position to use.
		if(!attachBone)
		{
			Debug.LogError("attachBone need to be set for CarriageFlowerCakeAttack", gameObject);
			attachBone = transform;
		}
	}
	
	private void OnEnable()
	{
		// Each enable starts idle; nothing runs until ActivateAttack is called.
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	private void OnDisable()
	{
		// Cancels a pending end of the wait timer.
		CancelInvoke("EndWaitBetweenAttackState");
	}
	
	public void ActivateAttack()
	{
		GoToStartingState();
		
		// The round states increment this on entry, so the first round is counted as 1.
		currentAttackNumber = 0;
	}
	
	public void DeactivateAttack()
	{
		// A pending EndWaitBetweenAttackState invoke is cancelled, so no new throw starts after
		// deactivation.
		CancelInvoke("EndWaitBetweenAttackState");
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{	
		switch(currentAttackState)
		{
			case AttackState.WaitingForActivation:
			break;
			case AttackState.Starting:
				UpdateStartingState();
			break;
			case AttackState.FlowerAttack:
				UpdateFlowerAttackState();
			break;
			case AttackState.CakeAttack:
				UpdateCakeAttackState();
			break;
			case AttackState.WaitBetweenAttack:
				UpdateWaitBetweenAttackState();
			break;
			case AttackState.Ending:
				UpdateEndingState();
			break;
		}
	}
	
	#region AttackState
	/// <summary>
	/// Random.value in [0, 1] gives each attack about even odds, and the same attack can repeat.
	/// </summary>
	private void ChooseNextAttackState()
	{
		float random = Random.value;
		if(random < 0.5f)
		{
			GoToFlowerAttackState();
		}
		else
		{
			GoToCakeAttackState();
		}
	}
	#endregion
	
	#region StartingState
	private void GoToStartingState()
	{
		currentAttackState = AttackState.Starting;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlowerCakeStart, false);
	}
	
	private void UpdateStartingState()
	{
		AnimationState currentAnimationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlowerCakeStart);
		// A disabled state also counts as finished, so a clip that is no longer playing ends the
		// state as well.
		if(currentAnimationState.enabled == false || currentAnimationState.normalizedTime >= 1f)
		{
			EndStartingState();
		}
	}
	
	private void EndStartingState()
	{
		ChooseNextAttackState();
	}
	#endregion
	
	#region FlowerAttackState
	private void GoToFlowerAttackState()
	{
		currentAttackNumber++;
		
		currentAttackState = AttackState.FlowerAttack;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlower, false);
	}
	
	private void UpdateFlowerAttackState()
	{
		AnimationState currentAnimationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlower);
		if(currentAnimationState.enabled == false || currentAnimationState.normalizedTime >= 1f)
		{
			EndFlowerAttackState();
		}
	}
	
	private void AnimationEvent_SpawnFlower()
	{
		// Only one attached flower at a time: a spawn event before the previous throw event is
		// logged and skipped.
		if(lastSpawnedFlower != null)
		{
			Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
			return;	
		}
		
		if(flowerAttackPrefab && attachBone)
		{
			Transform newFlower = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(flowerAttackPrefab.transform, attachBone.position, attachBone.rotation);
			if(newFlower != null)
			{
				lastSpawnedFlower = newFlower.GetComponent<CarriageFlower>();
				if(lastSpawnedFlower)
				{
					lastSpawnedFlower.transformToAttachTo = attachBone;
				}
			}
		}
	}
	
	private void AnimationEvent_ThrowFlower()
	{
		if(lastSpawnedFlower)
		{
			// Clearing the attach target before setting detached stops the projectile from
			// following the bone.
			lastSpawnedFlower.transformToAttachTo = null;
			lastSpawnedFlower.detached = true;
			lastSpawnedFlower = null;
		}
	}
	
	private void EndFlowerAttackState()
	{
		// currentAttackNumber was incremented on entry, so this compares rounds already played
		// against the limit.
		if(currentAttackNumber < numberOfAttack)
		{
			GoToWaitBetweenAttackState();
		}
		else
		{
			GoToEndingState();
		}
	}
	#endregion
	
	#region CakeAttackState
	private void GoToCakeAttackState()
	{
		currentAttackNumber++;
		
		currentAttackState = AttackState.CakeAttack;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackCake, false);
	}
	
	private void UpdateCakeAttackState()
	{
		AnimationState currentAnimationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackCake);
		if(currentAnimationState.enabled == false || currentAnimationState.normalizedTime >= 1f)
		{
			EndCakeAttackState();
		}
	}
	
	private void AnimationEvent_SpawnCake()
	{
		if(lastSpawnedCake != null)
		{
			Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
			return;	
		}
		
		if(cakeAttackPrefab && attachBone)
		{
			Transform newCake = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(cakeAttackPrefab.transform, attachBone.position, attachBone.rotation);
			if(newCake != null)
			{
				lastSpawnedCake = newCake.GetComponent<CarriageCake>();
				if(lastSpawnedCake)
				{
					lastSpawnedCake.transformToAttachTo = attachBone;
				}
			}
		}
	}
	
	private void AnimationEvent_ThrowCake()
	{
		if(lastSpawnedCake)
		{
			lastSpawnedCake.transformToAttachTo = null;
			lastSpawnedCake.detached = true;
			lastSpawnedCake = null;
		}
	}
	
	private void EndCakeAttackState()
	{
		if(currentAttackNumber < numberOfAttack)
		{
			GoToWaitBetweenAttackState();
		}
		else
		{
			GoToEndingState();
		}
	}
	#endregion
	
	#region WaitBetweenAttackState
	private void GoToWaitBetweenAttackState()
	{
		currentAttackState = AttackState.WaitBetweenAttack;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlowerCakeLoop, false);
		
		// The string must match EndWaitBetweenAttackState exactly for both Invoke and CancelInvoke
		// to find it.
		Invoke("EndWaitBetweenAttackState", timeBetweenAttack);
	}
	
	/// <summary>
	/// Empty because the wait is timed by the Invoke, not by Update.
	/// </summary>
	private void UpdateWaitBetweenAttackState()
	{
	}
	
	private void EndWaitBetweenAttackState()
	{
		ChooseNextAttackState();
	}
	#endregion
	
	#region EndingState
	private void GoToEndingState()
	{
		currentAttackState = AttackState.Ending;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlowerCakeEnd, false);
	}
	
	private void UpdateEndingState()
	{
		AnimationState currentAnimationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackFlowerCakeEnd);
		if(currentAnimationState.enabled == false || currentAnimationState.normalizedTime >= 1f)
		{
			EndEndingState();
		}
	}
	
	private void EndEndingState()
	{
		// State is reset before the callback, so a listener can call ActivateAttack again from
		// onAttackDone.
		currentAttackState = AttackState.WaitingForActivation;
		
		if(onAttackDone != null)
		{
			onAttackDone.Invoke();
		}
	}
	#endregion
}
