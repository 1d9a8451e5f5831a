/*
 * Runs a multi-throw attack as a state machine that advances when each animation finishes.
 * ActivateAttack enters Starting, and every throw state randomly picks a high or low throw. After
 * numberOfAttack throws, Ending plays and onAttackDone fires. Animation event handlers spawn a
 * pooled pizza on pizzaAttachBone and later flag it for release, and LateUpdate then detaches it.
 * DeactivateAttack despawns a pizza that is still held.
 */
using UnityEngine;

public class PizzaGuyThrowAttack : MonoBehaviour {
	#region Delegates and Events
	public delegate void PizzaGuyThrowAttackDoneDelegate();
	/// <summary>
	/// Invoked when the Ending animation finishes; DeactivateAttack does not invoke it.
	/// </summary>
	public PizzaGuyThrowAttackDoneDelegate onAttackDone;
	#endregion
	#region Public Fields
	/// <summary>
	/// Total throws per activation, high and low combined. Values of 0 or less still give one
	/// throw, because the count is checked only after a throw.
	/// </summary>
	public int numberOfAttack = 4;
	public Transform pizzaAttachBone = null;
	public GameObject highThrowAttackPrefab = null;
	public GameObject lowThrowAttackPrefab = null;
	#endregion
	
	#region Private/Protected fields
	private enum AttackState{
		WaitingForActivation,
		Starting,
		ThrowingHigh,
		ThrowingLow,
		Ending,
	};
	private PizzaGuyAnimationPlayer animationPlayer = null;
	private AttackState currentAttackState = AttackState.WaitingForActivation;
	private int currentAttackNumber = 0;
	/// <summary>
	/// Pizza spawned on the bone and not yet detached; while this is set, further spawns are
	/// refused.
	/// </summary>
	private PizzaGuyPizza lastSpawnedPizza = null;
	/// <summary>
	/// Set by the throw event handlers and consumed in LateUpdate.
	/// </summary>
	private bool detachPizzaNextUpdate = false;
	#endregion
	
	#region MonoBehaviour Methods
	void Awake () {
		animationPlayer = GetComponent<PizzaGuyAnimationPlayer>();
		// Falls back to this transform so spawns still get a position.
		if(!pizzaAttachBone) {
			Debug.LogError("pizzaAttachBone need to be set for PizzaGuyThrowAttack",gameObject);
			pizzaAttachBone = transform;
		}
	}
	
	void OnEnable () {
		currentAttackState = AttackState.WaitingForActivation;
	}
	
	void OnDisable () {
	
	}
	
	void Start () {
		
	}
	
	void Update () {
		switch (currentAttackState) {
			case AttackState.WaitingForActivation:
				break;
			case AttackState.Starting:
				UpdateStartingState();
				break;
			case AttackState.ThrowingHigh:
				UpdateThrowingHighState();
				break;
			case AttackState.ThrowingLow:
				UpdateThrowingLowState();
				break;
			case AttackState.Ending:
				UpdateEndingState();
				break;
		}
	}
	
	/// <summary>
	/// Runs after the frame's animation has been applied, so the pizza leaves from the bone's posed
	/// position.
	/// </summary>
	void LateUpdate() {
		if(detachPizzaNextUpdate) {
			DetachPizza();
			detachPizzaNextUpdate = false;
		}
	}
	#endregion
	
	#region Private/Protected Methods
	private void DetachPizza() {
		if(lastSpawnedPizza) {
			// The pizza takes the bone's pose once more before its follow target is cleared, so it
			// departs from where the hand was.
			lastSpawnedPizza.UpdateAttachedPosition();
			lastSpawnedPizza.transformToAttachTo = null;
			lastSpawnedPizza.detached = true;
			lastSpawnedPizza.ForceUpdate();
			lastSpawnedPizza.ForceUpdate();
			//Pizza is detached from the attack; it should not be destroyed when deactivating this attack
			lastSpawnedPizza = null;
		}
	}
	
	private void ChooseNextThrowAttackState() {
		// Random.value lies in [0,1], so each throw is high or low with about equal odds,
		// independent of earlier throws.
		float pickSomethingToDo = Random.value;
		if(pickSomethingToDo < 0.5f) {
			GoToThrowingHighState();
		}
		else {
			GoToThrowingLowState();
		}
	}
	
	private void GoToStartingState() {
		currentAttackState = AttackState.Starting;
		animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowStart, false);
	}
	
	private void UpdateStartingState() {
		AnimationState currentAnimState = animationPlayer.GetAnimationState(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowStart);
		//Leave the state when animation is done.
		if(!currentAnimState.enabled || (currentAnimState.normalizedTime >= 1.0f)) {
			EndStartingState();
		}
	}
	
	private void EndStartingState() {
		ChooseNextThrowAttackState();
	}
	
	private void GoToThrowingHighState() {
		// Counted on entry, so a throw counts even if the attack is deactivated mid-animation.
		currentAttackNumber++;
		currentAttackState = AttackState.ThrowingHigh;
		animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowToss, false);
	}
	
	private void UpdateThrowingHighState() {
		AnimationState currentAnimState = animationPlayer.GetAnimationState(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowToss);
		//Leave the state when animation is done.
		if(!currentAnimState.enabled || (currentAnimState.normalizedTime >= 1.0f)) {
			EndThrowingHighState();
		}
	}
	
	/// <summary>
	/// Animation event handler that spawns from the projectile pool at the bone and keeps the pizza
	/// following the bone until the throw event.
	/// </summary>
	private void AnimationEvent_SpawnPizzaHigh() {
		if(lastSpawnedPizza != null) {
			Debug.LogError("Trying to spawn a pizza when the last one is still attached!");
		}
		else if(highThrowAttackPrefab && pizzaAttachBone) {
			Transform spawnPizza = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(highThrowAttackPrefab.transform, pizzaAttachBone.position, pizzaAttachBone.rotation);
			if(spawnPizza != null) {
				lastSpawnedPizza = spawnPizza.GetComponent<PizzaGuyPizza>();
				if(lastSpawnedPizza) {
					lastSpawnedPizza.transformToAttachTo = pizzaAttachBone;
					lastSpawnedPizza.currentPizzaType = PizzaGuyPizza.PizzaType.Throw;
				}
			}
		}
	}
	
	private void AnimationEvent_ThrowPizzaHigh() {
		// Only flags the release; DetachPizza performs it in LateUpdate.
		detachPizzaNextUpdate = true;
	}
	
	private void EndThrowingHighState() {
		// With numberOfAttack at 4, throws 1 to 3 choose another throw and the fourth goes to
		// Ending.
		if(currentAttackNumber < numberOfAttack) {
			ChooseNextThrowAttackState();
		}
		else {
			GoToEndingState();
		}
	}
	
	private void GoToThrowingLowState() {
		currentAttackNumber++;
		currentAttackState = AttackState.ThrowingLow;
		animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowRoll, false);
	}
	
	private void UpdateThrowingLowState() {
		AnimationState currentAnimState = animationPlayer.GetAnimationState(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowRoll);
		//Leave the state when animation is done.
		if(!currentAnimState.enabled || (currentAnimState.normalizedTime >= 1.0f)) {
			EndThrowingLowState();
		}
	}
	
	private void AnimationEvent_SpawnPizzaLow() {
		if(lastSpawnedPizza != null) {
			Debug.LogError("Trying to spawn a pizza when the last one is still attached!");
		}
		else if(lowThrowAttackPrefab && pizzaAttachBone) {
			Transform spawnPizza = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(lowThrowAttackPrefab.transform, pizzaAttachBone.position, pizzaAttachBone.rotation);
			if(spawnPizza != null) {
				lastSpawnedPizza = spawnPizza.GetComponent<PizzaGuyPizza>();
				if(lastSpawnedPizza) {
					lastSpawnedPizza.transformToAttachTo = pizzaAttachBone;
					lastSpawnedPizza.currentPizzaType = PizzaGuyPizza.PizzaType.Roll;
				}
			}
		}
	}
	
	private void AnimationEvent_ThrowPizzaLow() {
		detachPizzaNextUpdate = true;
	}
	
	private void EndThrowingLowState() {
		if(currentAttackNumber < numberOfAttack) {
			ChooseNextThrowAttackState();
		}
		else {
			GoToEndingState();
		}
	}
	
	private void GoToEndingState() {
		currentAttackState = AttackState.Ending;
		animationPlayer.RequestCrossfade(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowEnd, false);
	}
	
	private void UpdateEndingState() {
		AnimationState currentAnimState = animationPlayer.GetAnimationState(PizzaGuyAnimationPlayer.PizzaGuyAnimationType.PizzaGuyAttackThrowEnd);
		//Leave the state when animation is done.
		if(!currentAnimState.enabled || (currentAnimState.normalizedTime >= 1.0f)) {
			EndEndingState();
		}
	}
	
	private void EndEndingState() {
		// The state is reset before the callback, so a handler can call ActivateAttack again right
		// away.
		currentAttackState = AttackState.WaitingForActivation;
		if(onAttackDone != null) {
			onAttackDone();
		}
	}
	
	#region Activation Methods
	public void ActivateAttack() {
		// Resets the throw count and any pending release for a fresh run.
		GoToStartingState();
		currentAttackNumber = 0;
		detachPizzaNextUpdate = false;
	}
	
	public void DeactivateAttack() {
		// Stops immediately without playing Ending or calling onAttackDone.
		currentAttackState = AttackState.WaitingForActivation;
		// A pizza still on the bone goes back to the pool with the attack, so the next spawn is free.
		if(lastSpawnedPizza) {
			PoolManager.Pools[GlobalValues.projectileSpawnPool].Despawn(lastSpawnedPizza.transform);
			lastSpawnedPizza = null;
		}
	}
	#endregion
	#endregion
}
