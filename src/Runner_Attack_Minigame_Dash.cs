/*
 * Runs the dash attack as a per-frame state machine: an optional tutorial popup on first play, a
 * dash start clip, a looping clip while the HUD timing minigame is shown, then an attack or fail
 * clip, a short pause, and a report back to the runner manager. Update dispatches on
 * currentMinigameState. Each GoTo method sets the state and starts its clip, and the Update
 * methods move on when a clip nears its end. The looping state ends only through the HUD's
 * onMinigameDone event. That event stores the result, which later decides between attacking and
 * failing and whether the hit is critical.
 */
using UnityEngine;
using System.Collections;

public class Runner_Attack_Minigame_Dash : MonoBehaviour {
	
	
	/// <summary>
	/// Tutorial has no Update case; its coroutine moves on to Starting by itself after
	/// tutorialDisplayTime seconds.
	/// </summary>
	private enum MinigameState{
		NotStarted,
		Tutorial,
		Starting,
		Looping,
		Failing,
		Attacking,
		Ending
	}
	
	
	MinigameState currentMinigameState;
	/// <summary>
	/// Reset to Failed on each enable and overwritten only by OnMinigameDone; EndLoopingState and
	/// EndEndingState both read it.
	/// </summary>
	UIDashAttackMinigame.MinigameResultType currentMinigameResult;
	/// <summary>
	/// Pause in seconds of scaled time after the attack or fail clip, before the result is
	/// reported; at 60 frames per second, 0.5 is about 30 frames.
	/// </summary>
	float timeToWaitAtEndingState = 0.5f;
	float timeWaitedAtEndingState;
	public float tutorialDisplayTime = 3.5f;
	public CriticalDashAttack criticalDashAttackCameraPrefab;
	CriticalDashAttack spawnedCriticalDashAttack;
	/// <summary>
	/// Copied from the HUD result in OnMinigameDone and passed to the enemy when the dash hit
	/// lands.
	/// </summary>
	bool criticalResult;
	
	void Awake () {
	}
	void OnEnable () {
		currentMinigameState = MinigameState.NotStarted;
		currentMinigameResult = UIDashAttackMinigame.MinigameResultType.Failed;
		criticalResult = false;
		timeWaitedAtEndingState = 0.0f;
	}
	void OnDisable () {
		// Stop anim
		if(currentMinigameState != MinigameState.NotStarted){
			GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
		}
		// The minigame shown in the looping state goes with it, and its handlers.
		if(currentMinigameState == MinigameState.Looping){
			GlobalPointer.hudDashAttackMinigame.onHitZone -= OnMinigameHitZone;
			GlobalPointer.hudDashAttackMinigame.onMinigameDone -= OnMinigameDone;
			GlobalPointer.hudDashAttackMinigame.DeactivateMinigame();
		}
		currentMinigameState = MinigameState.NotStarted;
		currentMinigameResult = UIDashAttackMinigame.MinigameResultType.Failed;
	}
	void Start () {
	}
	void Update () {
		switch(currentMinigameState){
		case MinigameState.NotStarted:
			// The tutorial flag is set only after a successful dash, so the popup keeps appearing
			// until the player succeeds once.
			if(!GlobalPointer.userDataManager.playedBattleDashTutorial){
				GoToTutorial();
			}else{
				GoToStartingState();
			}
			break;	
		case MinigameState.Starting:
			UpdateStartingState();
			break;
		case MinigameState.Looping:
			UpdateLoopingState();
			break;
		case MinigameState.Failing:
			UpdateFailingState();
			break;
		case MinigameState.Attacking:
			UpdateAttackingState();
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
		SimpleAnimatedSpritePopup.LoadPopup(GlobalPointer.prefabContainer.tutorialDashPopupResourceName,tutorialDisplayTime, true, GlobalPointer.prefabContainer.tutorialPopupAttachParent);
		yield return new WaitForSeconds(tutorialDisplayTime);
		EndTutorial();
	}
	
	void EndTutorial () {
		GoToStartingState();
	}
	
	
	void GoToStartingState () {
		currentMinigameState = MinigameState.Starting;
		
		// Crossfades to the start clip and stops the run clip; UpdateStartingState then polls the
		// start clip.
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DashStart, false);
		GlobalPointer.runnerAnimationPlayer.StopCurrentRunAnim();
	}
	
	void UpdateStartingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.DashStart);
		// Moves on once the clip is past 95% of a play (normalizedTime 1.0 is one full play), or
		// when the clip is not enabled, so a clip that is not playing cannot leave the state
		// stuck.
		if(currentAnimationState.normalizedTime > 0.95f || !currentAnimationState.enabled){
			EndStartingState();
		}
	}
	void EndStartingState () {
		GoToLoopingState();
	}


	void GoToLoopingState () {
		currentMinigameState = MinigameState.Looping;
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DashLoop, false);
		// Activate Minigame
		GlobalPointer.hudDashAttackMinigame.onHitZone += OnMinigameHitZone;
		GlobalPointer.hudDashAttackMinigame.onMinigameDone += OnMinigameDone;
		GlobalPointer.hudDashAttackMinigame.ActivateMinigame();

	}
	/// <summary>
	/// Nothing to poll: the loop ends only when the HUD raises onMinigameDone.
	/// </summary>
	void UpdateLoopingState () {
	}
	void EndLoopingState () {
		//Deactivate minigame
		GlobalPointer.hudDashAttackMinigame.onHitZone -= OnMinigameHitZone;
		GlobalPointer.hudDashAttackMinigame.onMinigameDone -= OnMinigameDone;
		GlobalPointer.hudDashAttackMinigame.DeactivateMinigame();
		// Cleared only after OnMinigameDone has told the effect of a failure, since that call
		// needs this reference.
		spawnedCriticalDashAttack = null;
		if(currentMinigameResult != UIDashAttackMinigame.MinigameResultType.Failed){
			GoToAttackingState();
		}else{
			GoToFailingState();
		}
	}
	
	/// <summary>
	/// Zone 0 spawns the critical camera effect from the pool; later zone indices are forwarded to
	/// that effect, and are dropped if none was spawned.
	/// </summary>
	void OnMinigameHitZone (int zoneIndex) {
		if(zoneIndex == 0){
			// Play crit animation
			if(criticalDashAttackCameraPrefab != null){
				Transform criticalEffect = PoolManager.Pools[GlobalValues.criticalAttackSpawnPool].Spawn(criticalDashAttackCameraPrefab.transform, criticalDashAttackCameraPrefab.transform.position, criticalDashAttackCameraPrefab.transform.rotation);
				if(criticalEffect){
					spawnedCriticalDashAttack = criticalEffect.GetComponent<CriticalDashAttack>();
					
				}
			}
		}else if(spawnedCriticalDashAttack){
			// Notify next zone/expanding circle
			spawnedCriticalDashAttack.OnNextMinigameZoneHit(zoneIndex);
		}
		
		
	}
	void OnMinigameDone (UIDashAttackMinigame.MinigameResultType minigameResult) {
		currentMinigameResult = minigameResult;
		
		// Any result other than Failed counts as a hit, and only CriticalSuccess makes it
		// critical; a failure always reports a non-critical result.
		if(minigameResult != UIDashAttackMinigame.MinigameResultType.Failed){
			bool critical = false;
			if(minigameResult == UIDashAttackMinigame.MinigameResultType.CriticalSuccess){
				critical = true;
			}
			GlobalPointer.runnerManager.OnCriticalHitResult(critical);
			criticalResult = critical;
		}else{
			GlobalPointer.runnerManager.OnCriticalHitResult(false);
			if(spawnedCriticalDashAttack){
				spawnedCriticalDashAttack.OnMinigameFailed();
			}
		}
			
		// Must run last: it unhooks these handlers, hides the HUD and picks the next state from
		// currentMinigameResult.
		EndLoopingState();
	}
	
	void GoToAttackingState () {
		currentMinigameState = MinigameState.Attacking;
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DashAttack, false);
	}
	void UpdateAttackingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.DashAttack);
		if(currentAnimationState.normalizedTime > 0.95f || !currentAnimationState.enabled){
			EndAttackingState();
		}
	}
	void EndAttackingState () {
		GoToEndingState();
	}
	
	
	/// <summary>
	/// Deals the dash damage only while Attacking, so a call in any other state has no effect.
	/// </summary>
	void AnimationEvent_DashAttackHit () {
		if(currentMinigameState == MinigameState.Attacking){
			GlobalPointer.battleManager.enemyDefenseLogic.GotHit(GlobalValues.RunnerAttackType.RunnerAttackTypeDash, criticalResult);
		}
	}
	
	void GoToFailingState () {
		currentMinigameState = MinigameState.Failing;
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DashFail, false);
	}
	void UpdateFailingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.DashFail);
		// The fail clip is left earlier than the others, at 80% of a play.
		if(currentAnimationState.normalizedTime > 0.8f || !currentAnimationState.enabled){
			EndFailingState();
		}
	}
	void EndFailingState () {
		GoToEndingState();
	}
	
	void GoToEndingState () {
		currentMinigameState = MinigameState.Ending;
		// The run clip resumes at the start of the pause, not after it.
		GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
	}
	void UpdateEndingState () {
		timeWaitedAtEndingState += Time.deltaTime;
		if(timeWaitedAtEndingState > timeToWaitAtEndingState){
			EndEndingState();
		}
	}
	/// <summary>
	/// Returns to NotStarted before reporting; a success also marks the tutorial as played and
	/// saves that once.
	/// </summary>
	void EndEndingState () {
		currentMinigameState = MinigameState.NotStarted;
		bool minigameResult = false;
		if(currentMinigameResult != UIDashAttackMinigame.MinigameResultType.Failed){
			minigameResult = true;
			if(!GlobalPointer.userDataManager.playedBattleDashTutorial){
				GlobalPointer.userDataManager.playedBattleDashTutorial = true;
				GlobalPointer.userDataManager.SaveDataValues();
			}
		}
		
		GlobalPointer.runnerManager.OnAttackMinigameDone(minigameResult);
	}
}
