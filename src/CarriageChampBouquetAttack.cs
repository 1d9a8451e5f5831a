/*
 * Runs one champagne-and-bouquet attack sequence each time ActivateAttack is called. The sequence
 * is a start clip, then a random mix of champagne and bouquet attacks separated by a looping wait,
 * then an end clip, after which onAttackDone fires. Update polls each clip phase until that clip's
 * normalizedTime reaches 1. The projectiles are spawned, fired, thrown and despawned by the
 * AnimationEvent_ methods, which this class never calls itself. Spawned projectiles come from the
 * projectile pool and are given attachBone as the transform to attach to.
 */
using UnityEngine;

public class CarriageChampBouquetAttack : MonoBehaviour 
{
	enum AttackState
	{
		WaitingForActivation,
		Starting,
		ChampagneAttack,
		BouquetAttack,
		WaitBetweenAttack,
		Ending,
	}
	
	private CarriageAnimationPlayer animationPlayer;
	
	private AttackState currentAttackState;
	
	/// <summary>
	/// Counts the attacks begun in this sequence. It rises when each attack starts and is compared
	/// with numberOfAttack when that attack ends.
	/// </summary>
	private int currentAttackNumber;


	public Transform attachBone;//the bone custom-made to link follow animation curve//

	public int numberOfAttack = 4;
	
	public float timeBetweenAttack = 1.0f;
	
	public GameObject champagneAttackPrefab;
	public GameObject bouquetAttackPrefab;
	
	private CarriageBouquet lastSpawnedBouquet;
	private CarriageChampagne lastSpawnedChampagne;

	public delegate void attackDoneDelegate();
	public attackDoneDelegate onAttackDone;
	
	private void Awake()
	{
		animationPlayer = GetComponent<CarriageAnimationPlayer>();
		
		// Without a bone, the carriage's own transform is used, so spawned projectiles still get a
		// position and a transform to attach to.
		if (!attachBone)
		{
			Debug.LogError("attachBone need to be set for CarriageFlowerCakeAttack", gameObject);
			attachBone = transform;
		}
	}
	
	private void OnEnable()
	{
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	private void OnDisable()
	{
		// Cancelling here stops a pending wait from choosing a new attack after the component is
		// disabled.
		CancelInvoke("EndWaitBetweenAttackState");
	}
	
	public void ActivateAttack()
	{
		// The counter is reset after the start clip is requested. It is first read only when an
		// attack begins after that clip, so this order is harmless.
		GoToStartingState();
		currentAttackNumber = 0;
	}
	
	public void DeactivateAttack()
	{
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
		case AttackState.ChampagneAttack:
			UpdateChampagneAttackState();
			break;
		case AttackState.BouquetAttack:
			UpdateBouquetAttackState();
			break;
		case AttackState.WaitBetweenAttack:
			UpdateWaitBetweenAttackState();
			break;
		case AttackState.Ending:
			UpdateEndingState();
			break;
		}
	}
	
	private void ChooseNextAttackState()
	{
		// Each attack is an even chance between champagne and bouquet, with no memory of the
		// previous pick.
		float randomNumber = Random.value;
		
		if (randomNumber < 0.5)
		{
			GoToChampagneAttackState();
		}
		else
		{
			GoToBouquetAttackState();
		}
	}
	
	private void GoToStartingState()
	{
		currentAttackState = AttackState.Starting;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampBouquetStart, false);
	}
	
	private void UpdateStartingState()
	{
		AnimationState animationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampBouquetStart);
		// The clip is ClampForever and stays enabled when finished, so its end is read from
		// normalizedTime reaching 1. The enabled check also ends the phase if the clip has been
		// stopped.
		if (!animationState.enabled || animationState.normalizedTime >= 1)
		{
			EndStartingState();
		}
	}
	
	private void EndStartingState()
	{
		ChooseNextAttackState();
	}
	
	private void GoToChampagneAttackState()
	{
		currentAttackNumber++;
		
		currentAttackState = AttackState.ChampagneAttack;
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampagne, false);
	}
	
	private void UpdateChampagneAttackState()
	{
		AnimationState animationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampagne);
		if (!animationState.enabled || animationState.normalizedTime >= 1)
		{
			EndChampagneAttackState();
		}
	}
	
	private void AnimationEvent_SpawnChampagne()
	{
		// Only one champagne may be held at a time. A spawn while one is still held is logged and
		// skipped.
		if (lastSpawnedChampagne != null)
		{
			Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
			return;
		}
		if (champagneAttackPrefab && attachBone)
		{
			Transform newlySpawnedProjectile = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(champagneAttackPrefab.transform, attachBone.position, attachBone.rotation);
			if (newlySpawnedProjectile != null)
			{
				lastSpawnedChampagne = newlySpawnedProjectile.GetComponent<CarriageChampagne>();
				if (lastSpawnedChampagne)
				{
					lastSpawnedChampagne.transformToAttachTo = attachBone;
				}
			}
		}
	}
	
	private void AnimationEvent_FireChampagne()
	{
		if (lastSpawnedChampagne)
		{
			lastSpawnedChampagne.FireChampagne();
		}
	}
	
	private void AnimationEvent_DespawnChampagne()
	{
		if (lastSpawnedChampagne)
		{
			// Returns the champagne to the pool and clears the slot, so the next spawn is allowed.
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(lastSpawnedChampagne.transform);
			lastSpawnedChampagne = null;
		}
	}
	
	private void EndChampagneAttackState()
	{
		// With numberOfAttack 4, attacks 1 to 3 each lead to a wait of timeBetweenAttack seconds,
		// and the 4th goes straight to the end clip.
		if (currentAttackNumber < numberOfAttack)
		{
			GoToWaitBetweenAttackState();
		}
		else
		{
			GoToEndingState();
		}
	}
	
	private void GoToBouquetAttackState()
	{
		currentAttackNumber++;
		
		currentAttackState = AttackState.BouquetAttack;
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackBouquet, false);
	}
	
	private void UpdateBouquetAttackState()
	{
		AnimationState animationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackBouquet);
		if (!animationState.enabled || animationState.normalizedTime >= 1)
		{
			EndBouquetAttackState();
		}
	}
	
	private void AnimationEvent_SpawnBouquet()
	{
		if (lastSpawnedBouquet != null)
		{
			Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
			return;
		}
		if (bouquetAttackPrefab && attachBone)
		{
			Transform newlySpawnedProjectile = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(bouquetAttackPrefab.transform, attachBone.position, attachBone.rotation);
			if (newlySpawnedProjectile != null)
			{
				lastSpawnedBouquet = newlySpawnedProjectile.GetComponent<CarriageBouquet>();
				if (lastSpawnedBouquet)
				{
					lastSpawnedBouquet.transformToAttachTo = attachBone;
				}
			}
		}
	}
	
	private void AnimationEvent_ThrowBouquet()
	{
		if (lastSpawnedBouquet)
		{
			// The bouquet is marked detached and forgotten here. Unlike the champagne, this class
			// never despawns it.
			lastSpawnedBouquet.transformToAttachTo = null;
			lastSpawnedBouquet.detached = true;
			lastSpawnedBouquet = null;
		}
	}
	
	private void EndBouquetAttackState()
	{
		if (currentAttackNumber < numberOfAttack)
		{
			GoToWaitBetweenAttackState();
		}
		else
		{
			GoToEndingState();
		}
	}
	
	private void GoToWaitBetweenAttackState()
	{
		currentAttackState = AttackState.WaitBetweenAttack;

		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampBouquetLoop, false);
		
		// Invoke drives the wait, which is why UpdateWaitBetweenAttackState has nothing to do.
		// DeactivateAttack and OnDisable cancel it.
		Invoke("EndWaitBetweenAttackState", timeBetweenAttack);
	}
	
	private void UpdateWaitBetweenAttackState()
	{
	}
	
	private void EndWaitBetweenAttackState()
	{
		ChooseNextAttackState();
	}
	
	private void GoToEndingState()
	{
		currentAttackState = AttackState.Ending;
		
		animationPlayer.RequestCrossfade(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampBouquetEnd, false);
	}
	
	private void UpdateEndingState()
	{
		AnimationState animationState = animationPlayer.GetAnimationState(CarriageAnimationPlayer.CarriageAnimationType.CarriageAttackChampBouquetEnd);
		if (!animationState.enabled || animationState.normalizedTime >= 1)
		{
			EndEndingState();
		}
	}
	
	private void EndEndingState()
	{
		// The state returns to idle before the callback runs. The carriage attack logic handles
		// the callback by unsubscribing and calling DeactivateAttack, which sets the same state.
		currentAttackState = AttackState.WaitingForActivation;
		
		if (onAttackDone != null)
		{
			onAttackDone();
		}
	}
}
