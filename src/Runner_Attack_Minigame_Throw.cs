/*
 * Runs the hat throw attack. After an optional tutorial and the throw start clip, each swipe
 * during a time-limited throwing state spawns a normal hat projectile, and each reported hit
 * damages the enemy and advances the HUD count. The throwing state ends on timeout or enemy death,
 * or with a critical throw once the count reaches maxAmountOfHatThrow. The critical throw spawns a
 * pooled projectile and waits for its done event before ending. Swipe handling is hooked in
 * GoToThrowingState and unhooked in EndThrowingState, which also hides the HUD. The final report
 * to the runner manager always passes false.
 */
using UnityEngine;
using System.Collections;

public class Runner_Attack_Minigame_Throw : MonoBehaviour {

	enum MinigameState{
		NotStarted,
		Tutorial,
		Starting,
		ThrowingState,
		CriticalThrowState,
		Ending
	}
	
	MinigameState currentMinigameState;
	
	/// <summary>
	/// Found by name in Awake when not assigned in the inspector.
	/// </summary>
	public Transform runnerCenterTransform;
	
	/// <summary>
	/// Seconds spent in the throwing state, compared against minigameMaxDuration each frame.
	/// </summary>
	float currentMinigameDuration;
	float timeToWaitAtEndingState = 0.5f;
	float timeWaitedAtEndingState;
	public float tutorialDisplayTime = 3.5f;
	public float minigameMaxDuration = 5.0f;
	/// <summary>
	/// Number of counted hits that forces the critical throw, and also the cap on counted hits.
	/// </summary>
	public int maxAmountOfHatThrow = 10;
	
	/// <summary>
	/// Handed to the gesture manager for the throwing state and reset when that state ends.
	/// </summary>
	public float gestureDistanceToFireBeforeFingerUp = 30.0f;
	
	public Transform boneForHatProjectile;
	public Transform normalHatProjectilePrefab;
	public Transform criticalHatProjectilePrefab;
	
	/// <summary>
	/// Set by OnHatHitEnemy when the count reaches the maximum, and acted on by the next
	/// UpdateThrowingState.
	/// </summary>
	bool throwCriticalNextUpdate = false;
	
	/// <summary>
	/// Held while the critical projectile is in flight, so OnDisable can unhook its done event.
	/// </summary>
	Critical_Trow_Attack spawnedCriticalThrow;
	
	void Awake () {
		if(!runnerCenterTransform){
			// Searches the whole runner hierarchy for the first transform with this exact name.
			Transform[] children = GlobalPointer.runnerObject.GetComponentsInChildren<Transform>();
			foreach(Transform childTransform in children){
				if(childTransform.name == "Bip01 Spine"){
					runnerCenterTransform = childTransform;
					break;
				}
			}
		}
		
		if(!runnerCenterTransform){
			Debug.LogError("runnerCenterTransform was not set in Runner_Attack_Minigame_Throw", this.gameObject);
		}
	}
	void OnEnable () {
		currentMinigameState = MinigameState.NotStarted;
		currentMinigameDuration = 0.0f;
		timeWaitedAtEndingState = 0.0f;
		throwCriticalNextUpdate = false;
	}
	void OnDisable () {
		// Stop anim
		if(currentMinigameState != MinigameState.NotStarted){
			// Unhooks the swipe handler and hides the HUD before the rest of the cleanup.
			if(currentMinigameState == MinigameState.ThrowingState){
				EndThrowingState(false);
			}
			// The critical throw's listener and timed end go with it.
			CancelInvoke("GoToEndingState");
			if(spawnedCriticalThrow){
				spawnedCriticalThrow.onCriticalThrowDone -= OnCriticalThrowDone;
				spawnedCriticalThrow = null;
			}
			GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
		}
		currentMinigameState = MinigameState.NotStarted;
	}
	void Start () {
	}
	void Update () {
		switch(currentMinigameState){
		case MinigameState.NotStarted:
			if(!GlobalPointer.userDataManager.playedBattleThrowTutorial){
				GoToTutorial();
			}else{
				GoToStartingState();
			}
			break;
		// The tutorial coroutine advances the state by itself.
		case MinigameState.Tutorial:
			
			break;	
		case MinigameState.Starting:
			UpdateStartingState();
			break;
		case MinigameState.ThrowingState:
			UpdateThrowingState();
			break;
		case MinigameState.CriticalThrowState:
			// Waits for OnCriticalThrowDone or the scheduled fallback call.
			break;
		case MinigameState.Ending:
			UpdateEndingState();
			break;
		}
	}
	
	void GoToTutorial () {
		currentMinigameState = MinigameState.Tutorial;
		StartCoroutine(SpawnTutorialAndWait());
	}
	
	IEnumerator SpawnTutorialAndWait () {
		SimpleAnimatedSpritePopup.LoadPopup(GlobalPointer.prefabContainer.tutorialThrowPopupResourceName,tutorialDisplayTime, true, GlobalPointer.prefabContainer.tutorialPopupAttachParent);
		yield return new WaitForSeconds(tutorialDisplayTime);
		EndTutorial();
	}
	
	void EndTutorial () {
		GoToStartingState();
	}
	
	
	void GoToStartingState () {
		currentMinigameState = MinigameState.Starting;
		
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.ThrowStart, false);
	 
		GlobalPointer.runnerAnimationPlayer.StopCurrentRunAnim();
	}
	
	void UpdateStartingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.ThrowStart);
		// The start clip hands over at 80% of a play.
		if(currentAnimationState.normalizedTime > 0.8f || !currentAnimationState.enabled){
			EndStartingState();
		}
	}
	void EndStartingState () {
		GoToThrowingState();
	}
	
	
	void GoToThrowingState () {
		currentMinigameState = MinigameState.ThrowingState;
		
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.ThrowLoop, true);

		GlobalPointer.hudThrowMinigame.ActivateMinigame();
		// The HUD count starts at 0 against the maximum; it rises only in OnHatHitEnemy, so it
		// counts hits, not swipes.
		GlobalPointer.hudThrowMinigame.SetMaxThrowCount(maxAmountOfHatThrow);
		GlobalPointer.hudThrowMinigame.SetThrowCount(0);
		
		GlobalPointer.gestureManager.onSwipeDetected += OnSwipeDetectedDuringThrowingState;
		GlobalPointer.gestureManager.SetMinDistanceToFireBeforeFingerUp(gestureDistanceToFireBeforeFingerUp);
	}

	void UpdateThrowingState () {
		currentMinigameDuration += Time.deltaTime;
		// Timeout and enemy death are checked first, so they win over a pending critical on the
		// same frame; with the 5-second default, the first frame past 5.0 s ends without a
		// critical.
		if(currentMinigameDuration > minigameMaxDuration || GlobalPointer.battleManager.enemyHealth.isDead){
			EndThrowingState(false);
		}else if(throwCriticalNextUpdate){
			EndThrowingState(true);
		}else{
			// Between throws, once the fast throw clip is past 80% or not playing, the loop clip
			// is crossfaded back in.
			AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.ThrowEndFast);
			if(currentAnimationState.normalizedTime > 0.8f || !currentAnimationState.enabled){
				GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.ThrowLoop, false);
			}
		}
	}
	
	void EndThrowingState (bool goToCritical) {
		GlobalPointer.gestureManager.onSwipeDetected -= OnSwipeDetectedDuringThrowingState;
		GlobalPointer.gestureManager.ResetMinDistanceToFireBeforeFingerUp();
		
		// Marks the tutorial as played once at least one hit has been counted, even when the throw
		// ends without a critical.
		if(GlobalPointer.hudThrowMinigame){
			if(GlobalPointer.hudThrowMinigame.currentThrowCount > 0){
				if(!GlobalPointer.userDataManager.playedBattleThrowTutorial){
					GlobalPointer.userDataManager.playedBattleThrowTutorial = true;
					GlobalPointer.userDataManager.SaveDataValues();
				}
			}
			GlobalPointer.hudThrowMinigame.DeactivateMinigame();
		}
		
		// Reports goToCritical as given, even when the enemy is already dead and no critical
		// projectile follows.
		GlobalPointer.runnerManager.OnCriticalHitResult(goToCritical);
		if(goToCritical && !GlobalPointer.battleManager.enemyHealth.isDead){
			// Spawn critical projectile
			if(criticalHatProjectilePrefab){
				Transform spawnedCriticalHat =  PoolManager.Pools[GlobalValues.criticalAttackSpawnPool].Spawn(criticalHatProjectilePrefab, criticalHatProjectilePrefab.position, criticalHatProjectilePrefab.rotation);
				// Without the component there is no done event to wait for, so the state ends two
				// seconds later instead.
				spawnedCriticalThrow = spawnedCriticalHat.GetComponent<Critical_Trow_Attack>();
				if(spawnedCriticalThrow){
					spawnedCriticalThrow.onCriticalThrowDone += OnCriticalThrowDone;
				}else{
					Invoke("GoToEndingState", 2.0f);
				}
				
				// Update does nothing in this state; the end comes from the event or the timed
				// call.
				currentMinigameState = MinigameState.CriticalThrowState;
			}
		}else{
			// Go to ending state
			GoToEndingState();
		}
	}
	
	void OnCriticalThrowDone () {
		// Unhooked before the reference is cleared, so the pooled projectile keeps no handler
		// pointing into this component.
		spawnedCriticalThrow.onCriticalThrowDone -= OnCriticalThrowDone;
		spawnedCriticalThrow = null;
		GoToEndingState();
	}
	
	void OnSwipeDetectedDuringThrowingState (FingerGestures.SwipeDirection overallSwipeDirection, Vector2 swipe2DVector, float swipeVelocity) {
		// Swipes after the enemy dies or outside the throwing state are ignored.
		if(GlobalPointer.battleManager.enemyHealth.isDead || currentMinigameState != MinigameState.ThrowingState){
			return;
		}
		// Throw normal projectiles only
		if(GlobalPointer.hudThrowMinigame.currentThrowCount < maxAmountOfHatThrow){
			// Throw normal projectiles
			ThrowNormalHat(swipe2DVector);
		}
	}
	
	void ThrowNormalHat (Vector2 swipe2DVector) {
		// bone pos and rotation
		Vector3 bonePos = Vector3.zero;
		// Spawns at the hat bone when one is assigned, otherwise at this object's position.
		if(boneForHatProjectile){
			bonePos = boneForHatProjectile.position;
		}else{
			
			bonePos = this.transform.position; 
		}
		
		if(!normalHatProjectilePrefab){
			return;
		}
		
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.ThrowEndFast);
		// Each throw restarts the fast throw clip, rewinding it if it is already playing and
		// crossfading to it otherwise.
		if(currentAnimationState.enabled){
			currentAnimationState.normalizedTime = 0.0f;
		}else{
			GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.ThrowEndFast, false);
		}

		Transform spawnedThrow = PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(normalHatProjectilePrefab, bonePos, normalHatProjectilePrefab.rotation);
		if(spawnedThrow){
			NormalHatProjectile hatTrow = spawnedThrow.GetComponent<NormalHatProjectile>();
			// The swipe's screen-space x and y become the throw direction, with z fixed at 0.
			Vector3 throwDirection3D = new Vector3(swipe2DVector.x, swipe2DVector.y, 0.0f);
			hatTrow.throwDirection = throwDirection3D;
		}
	}
	
	public void OnHatHitEnemy (Collider enemyCollider, bool critical) {
		// Every hit damages the enemy, including hits after the count is full; only the counting
		// stops.
		GlobalPointer.battleManager.enemyDefenseLogic.GotHit(GlobalValues.RunnerAttackType.RunnerAttackTypeThrow, critical);
		// Force critical if last
		if(GlobalPointer.hudThrowMinigame.currentThrowCount < maxAmountOfHatThrow){
			GlobalPointer.hudThrowMinigame.SetThrowCount(GlobalPointer.hudThrowMinigame.currentThrowCount + 1);
			// Reaching the maximum queues the critical throw for the next throwing-state update;
			// with the default of 10, that is the 10th counted hit.
			if(GlobalPointer.hudThrowMinigame.currentThrowCount == maxAmountOfHatThrow && !throwCriticalNextUpdate){
				throwCriticalNextUpdate = true;
			}
		}
	}

	void GoToEndingState () {
		currentMinigameState = MinigameState.Ending;
		// Stops the loop clip explicitly before resuming the run clip.
		GlobalPointer.runnerAnimationPlayer.StopAnimation(Runner_AnimationPlayer.RunnerAnimationType.ThrowLoop);
		GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
	}
	void UpdateEndingState () {
		// The same 0.5-second pause as the dash, before reporting.
		timeWaitedAtEndingState += Time.deltaTime;
		if(timeWaitedAtEndingState > timeToWaitAtEndingState){
			EndEndingState();
		}
	}
	void EndEndingState () {
		currentMinigameState = MinigameState.NotStarted;
		
		// Reports false in every case; this attack's damage has already been applied hit by hit.
		GlobalPointer.runnerManager.OnAttackMinigameDone(false);
	}

}
