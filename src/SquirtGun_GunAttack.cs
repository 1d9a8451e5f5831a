/*
 * Runs the squirt gun's water attack as a state machine: ActivateAttack plays a start animation,
 * then a random number of high or low squirt animations, then an end animation, and finally raises
 * onAttackDone and goes back to idle. Each state advances in Update once its animation is disabled
 * or reaches normalized time 1. The caller subscribes to onAttackDone before activating and calls
 * DeactivateAttack when notified. The fire methods spawn pooled projectiles from the gun effect
 * transform.
 */
using UnityEngine;

public class SquirtGun_GunAttack : MonoBehaviour 
{

	public Transform gunFxTransform;

	public GameObject highGunAttackPrefab;
	public GameObject lowGunAttackPrefab;
	public GameObject lowGunAttackPuddlePrefab;

	public int 			minNumberAttack = 3;
	public int 			maxNumberAttack = 5;

	public delegate 	void SquirtGun_GunAttackDoneDelegate();
	public SquirtGun_GunAttackDoneDelegate onAttackDone;
	
	private SquirtGun_AnimationPlayer animationPlayer;
	private AttackState currentAttackState;
	
	private int			numberOfAttack;
	private int 		currentAttackNumber;
	
	private enum AttackState
	{
		WaitingForActivation,
		Starting,
		FiringHigh,
		FiringLow,
		Ending,
	}
	
	void Awake () 
	{
		animationPlayer = GetComponent<SquirtGun_AnimationPlayer>();
		if(!gunFxTransform)
		{
			Debug.LogError("gunFxTransform need to be set for SquirtGun_GunAttack", gameObject);
			gunFxTransform = transform;
		}
	}
	
	void OnEnable()
	{
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	void OnDisable()
	{

	}
	
	public void ActivateAttack()
	{
		// The counters are reset after the state change, which works because the starting state
		// reads them only in a later Update.
		GoToStartingState();	
		
		currentAttackNumber = 0;
		// Random.Range with ints excludes its upper bound, so the +1 makes the count inclusive:
		// with 3 and 5 it is 3, 4 or 5.
		numberOfAttack = UnityEngine.Random.Range(minNumberAttack, maxNumberAttack + 1);
	}
	
	public void DeactivateAttack()
	{
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (currentAttackState) 
		{
		case AttackState.WaitingForActivation:
			//nothing to do here
			break;
		case AttackState.Starting:
			UpdateStartingState();
			break;
		case AttackState.FiringHigh:
			UpdateFiringHighState();
			break;
		case AttackState.FiringLow:
			UpdateFiringLowState();
			break;
		case AttackState.Ending:
			UpdateEndingState();
			break;
		}
	}
	
	private void ChooseNextGunAttackState()
	{
		float randomDecision = UnityEngine.Random.value;
		// Each shot is high or low with equal chance.
		if(randomDecision < 0.5)
		{
			GoToFiringHighState();	
		}
		else
		{
			GoToFiringLowState();					
		}
	}
	
	#region starting state
	
	private void GoToStartingState()
	{
		currentAttackState = AttackState.Starting;
	
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtStart, false);
	}
	
	private void UpdateStartingState()
	{
		AnimationState state = animationPlayer.GetAnimationState(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtStart);
		
		// A disabled state means the clip has stopped or was replaced; normalized time 1 catches a
		// clip that is still enabled at its end.
		if(!state.enabled || state.normalizedTime >= 1.0f)
		{
			EndStartingState();
		}
	}
	
	private void EndStartingState()
	{			
		ChooseNextGunAttackState();
	}
	
	#endregion
	
	#region firing high state
	
	private void GoToFiringHighState()
	{
		// The counter grows on entering a shot, so with three planned shots the end check after
		// the third sees 3 < 3 as false and moves to the ending state.
		currentAttackNumber ++;
		
		currentAttackState = AttackState.FiringHigh;
	
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtUp, false);
	}
	
	private void UpdateFiringHighState()
	{
		AnimationState state = animationPlayer.GetAnimationState(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtUp);
		
		if(!state.enabled || state.normalizedTime >= 1.0f)
		{
			EndFiringHighState();
		}
	}

	private void FireSquirtHighPrefab()
	{
		//spawn high squirt
		if(highGunAttackPrefab)
		{
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(highGunAttackPrefab.transform, gunFxTransform.position, highGunAttackPrefab.transform.rotation);
		}
	}
	
	private void EndFiringHighState()
	{
		if(currentAttackNumber < numberOfAttack)
		{
			//do another low or high attack
			ChooseNextGunAttackState();
		}
		else
		{
			GoToEndingState();
		}
	}
	
	#endregion
	
	#region firing low state
	
	private void GoToFiringLowState()
	{
		currentAttackNumber ++;
		
		currentAttackState = AttackState.FiringLow;
	
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtDown, false);
	}
	
	private void UpdateFiringLowState()
	{
		AnimationState state = animationPlayer.GetAnimationState(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtDown);
		
		if(!state.enabled || state.normalizedTime >= 1.0f)
		{
			EndFiringLowState();
		}
	}

	private void FireSquirtLowPrefab()
	{
		//spawn low squirt
		if(lowGunAttackPrefab)
		{
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(lowGunAttackPrefab.transform, gunFxTransform.position, lowGunAttackPrefab.transform.rotation);
		}
		
		if(lowGunAttackPuddlePrefab)
		{
			//keep same size and rotation, but move the prefab to the gun, keeping the prefab height though
			Transform t = lowGunAttackPuddlePrefab.transform;
			// The puddle is spawned with the prefab's own position and rotation and then moved, so
			// it takes the gun's x and z but keeps the prefab's height.
			Transform instance = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(t, t.position, t.rotation);
			
			Vector3 position = gunFxTransform.position;
			position.y = lowGunAttackPuddlePrefab.transform.position.y;
			
			instance.position = position;
		}
	}
	
	private void EndFiringLowState()
	{
		if(currentAttackNumber < numberOfAttack)
		{
			//do another low or high attack
			ChooseNextGunAttackState();
		}
		else
		{
			GoToEndingState();
		}
	}
	
	#endregion
	
	#region ending state
	
	private void GoToEndingState()
	{
		currentAttackState = AttackState.Ending;
	
		animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtEnd, false);
	}

	private void UpdateEndingState()
	{
		AnimationState state = animationPlayer.GetAnimationState(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunAttackSquirtEnd);
		
		if(!state.enabled || state.normalizedTime >= 1.0f)
		{
			EndEndingState();
		}
	}
	
	private void EndEndingState()
	{			
		// The state is reset before the callback, so a handler that deactivates or restarts the
		// attack sees the idle state.
		currentAttackState = AttackState.WaitingForActivation;
		
		if(onAttackDone != null)
		{
			onAttackDone();
		}
	}
	
	#endregion
	
}
