/*
 * Runs one food truck sauce attack as a small state machine. ActivateAttack moves the camera and,
 * after cameraMoveDuration, crossfades to the sauce attack animation. Update watches that
 * animation and, when it finishes, crossfades back to idle and returns the camera to the battle
 * manager's enemy position. After the same duration it goes back to waiting and raises
 * onAttackDone. Animation events fired by the clip spawn ketchup or mustard bottles on attachBone,
 * trigger their sprays, and then either release them as thrown projectiles or despawn them.
 */
using UnityEngine;

public class FoodTruckSauceAttack : MonoBehaviour 
{
	/// <summary>
	/// Raised once per completed attack from EndEndingState; nothing is called when no handler is
	/// set.
	/// </summary>
	public delegate void attackDoneDelegate();
	public attackDoneDelegate onAttackDone;
	
	private enum AttackState
	{
		WaitingForActivation,
		CameraMove,
		Attacking,
		Ending,
	}
	private AttackState 					currentAttackState;
	
	private FoodTruckAnimationPlayer 		animationPlayer;
	
	// Camera
	public Vector3 				cameraPosition 			= new Vector3( 2.5f, 1.15f, -17f );
	public float				cameraMoveDuration		= 1;
	
	// Spawning throwable food
	public Transform 					attachBone;
	
	public FoodTruckKetchup				ketchupAttackPrefab;
	private FoodTruckKetchup			lastSpawnedKetchup;
	
	public FoodTruckMustard				mustardAttackPrefab;
	private FoodTruckMustard			lastSpawnedMustard;
	
	void Awake()
	{
		animationPlayer = GetComponent<FoodTruckAnimationPlayer>();
	}
	
	void OnEnable()
	{
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	void OnDisable()
	{
		// Drops any pending EndCameraMove or EndEndingState call so a disabled truck does not
		// resume the attack later.
		CancelInvoke();
	}
	
	void Update()
	{
		// Run each attack state
		switch ( currentAttackState )
		{
		case AttackState.WaitingForActivation:
			break;
		case AttackState.CameraMove:
			break;
		case AttackState.Attacking:
			UpdateAttackingState();
			break;
		case AttackState.Ending:
			UpdateEndingState();
			break;
		}	
	}
	
	/// <summary>
	/// Sets the attack to run.
	/// </summary>
	public void ActivateAttack()
	{
		GoToCameraMove();
	}
	
	/// <summary>
	/// Deactivates the attack.
	/// </summary>
	public void DeactivateAttack()
	{
		// The camera move's and the ending's timed calls are cancelled with the attack.
		CancelInvoke();
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	public void GoToCameraMove()
	{
		GlobalPointer.gameCameraMovement.MoveTo( cameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut, false );
		// The attack animation starts only once the camera move has had its full duration. Invoke
		// finds the method by name, so renaming EndCameraMove stops this call from reaching it.
		Invoke( "EndCameraMove", cameraMoveDuration );
	}
	public void EndCameraMove()
	{
		GoToAttackingState();
	}
	
	private void GoToAttackingState()
	{
		currentAttackState = AttackState.Attacking;
		
		FoodTruckAnimationPlayer.FoodTruckAnimationType nextAnimtion = FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckSauceAttack;
		animationPlayer.RequestCrossfade( nextAnimtion, false );
	}
	private void UpdateAttackingState()
	{
		// Check if the animation is done playing
		AnimationState foodTruckAttackAnimationState = animationPlayer.GetAnimationState(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckSauceAttack);
		// normalizedTime counts full plays, so 1 means the clip has reached its end; either that
		// or a disabled state ends the attack.
		if ( !foodTruckAttackAnimationState.enabled || foodTruckAttackAnimationState.normalizedTime >= 1 )
		{
			EndAttackingState();
		}
	}
	
	// Animation events for ketchup
	private void AnimationEvent_SpawnKetchup()
	{
		// Sanity check for no sauce being thrown and not attached
		if ( lastSpawnedKetchup != null )
		{
			Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
			return;
		}
		
		if ( ketchupAttackPrefab && attachBone )
		{
			// The bottle spawns at the bone's pose and is then held there each frame by its own
			// LateUpdate through transformToAttachTo.
			Transform spawnedCopy = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn( ketchupAttackPrefab.transform, attachBone.position, attachBone.rotation );
			if ( spawnedCopy != null )
			{
				// Kept until the bottle is thrown or despawned; while it is set, another spawn
				// event is refused.
				lastSpawnedKetchup = spawnedCopy.GetComponent<FoodTruckKetchup>();
				if ( lastSpawnedKetchup )
				{
					lastSpawnedKetchup.transformToAttachTo = attachBone;
				}
			}
		}
	}
	private void AnimationEvent_SprayKetchupUp()
	{
		if ( lastSpawnedKetchup )
		{
			lastSpawnedKetchup.SprayKetchupUp();	
		}
	}
	private void AnimationEvent_SprayKetchupDown()
	{
		if ( lastSpawnedKetchup )
		{
			lastSpawnedKetchup.SprayKetchupDown();	
		}	
	}
	private void AnimationEvent_ThrowKetchup()
	{
		if ( lastSpawnedKetchup )
		{
			// Detach from animation
			lastSpawnedKetchup.transformToAttachTo 	= null;
			lastSpawnedKetchup.detached				= true;
			lastSpawnedKetchup						= null;
		}
	}
	private void AnimationEvent_DespawnKetchup()
	{
		if ( lastSpawnedKetchup )
		{
			// Returns a bottle that is still held to the projectile pool and frees the slot.
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn( lastSpawnedKetchup.transform );
			lastSpawnedKetchup = null;
		}
	}
	
	// Animation events for mustard
	private void AnimationEvent_SpawnMustard()
	{
		// Sanity check for no sauce being thrown and not attached
		if ( lastSpawnedMustard != null )
		{
			Debug.LogError("Trying to spawn a projectile when the last one is still attached!");
			return;	
		}
		
		if ( mustardAttackPrefab && attachBone )
		{
			// The mustard events mirror the ketchup ones with their own held reference, so one
			// bottle of each can be held at the same time.
			Transform spawnedCopy = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn( mustardAttackPrefab.transform, attachBone.position, attachBone.rotation );
			if ( spawnedCopy != null )
			{
				lastSpawnedMustard = spawnedCopy.GetComponent<FoodTruckMustard>();
				if ( lastSpawnedMustard )
				{
					lastSpawnedMustard.transformToAttachTo = attachBone;
				}
			}
		}
	}
	private void AnimationEvent_SprayMustardUp()
	{
		if ( lastSpawnedMustard )
		{
			lastSpawnedMustard.SprayMustardUp();	
		}
	}
	private void AnimationEvent_SprayMustardDown()
	{
		if ( lastSpawnedMustard )
		{
			lastSpawnedMustard.SprayMustardDown();	
		}	
	}
	private void AnimationEvent_ThrowMustard()
	{
		if ( lastSpawnedMustard )
		{
			// Detach from animation
			lastSpawnedMustard.transformToAttachTo 	= null;
			lastSpawnedMustard.detached				= true;
			lastSpawnedMustard						= null;
		}	
	}
	private void AnimationEvent_DespawnMustard()
	{
		if ( lastSpawnedMustard )
		{
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn( lastSpawnedMustard.transform );
			lastSpawnedMustard = null;
		}	
	}
	
	private void EndAttackingState()
	{
		GoToEndingState();
	}
	
	// Ending state
	private void GoToEndingState()
	{
		// Play animation
		currentAttackState = AttackState.Ending;
		
		// recover previous state
		animationPlayer.RequestCrossfade(FoodTruckAnimationPlayer.FoodTruckAnimationType.FoodTruckeIdle, false);
		
		// Move camera back to original position
		GlobalPointer.gameCameraMovement.MoveTo(GlobalPointer.battleManager.enemyCameraPosition, cameraMoveDuration, UITweener.Method.EaseInOut, false );
		
		// Mark ending
		Invoke( "EndEndingState", cameraMoveDuration );
	}
	
	private void UpdateEndingState()
	{
		
	}
	
	/// <summary>
	/// Going back to WaitingForActivation lets a later ActivateAttack start a new run; the state is
	/// set before the callback, so a handler can start one right away.
	/// </summary>
	private void EndEndingState()
	{
		// mark end
		currentAttackState = AttackState.WaitingForActivation;
		
		// Attack has ended! Report to the manager
		if (onAttackDone != null)
		{
			onAttackDone();
		}
	}
}
