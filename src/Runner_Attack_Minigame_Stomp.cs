/*
 * Runs the stomp attack as a per-frame state machine in which the player's timing is read once,
 * when the stomp start clip nearly finishes. Entering Starting shows the HUD minigame, spawns a
 * camera prefab from the critical pool and begins driving Time.timeScale along timeScaleValueAnim.
 * EndStartingState then asks the HUD whether the marker is in a hit zone, and the answer picks the
 * attack clip or the fail clip. Damage and the critical flag are applied when the attack clip
 * ends. The result then goes to the runner manager without a pause.
 */
using UnityEngine;
using System.Collections;

public class Runner_Attack_Minigame_Stomp : MonoBehaviour {

	/// <summary>
	/// Unlike the dash there is no looping state: the HUD minigame runs during Starting.
	/// </summary>
	enum MinigameState{
		NotStarted,
		Tutorial,
		Starting,
		Attacking,
		Failing,
		Ending
	}
	
	MinigameState currentMinigameState;
	
	/// <summary>
	/// Written by IsInHitZone through an out parameter; reset to Failed on each enable and disable.
	/// </summary>
	UIStompAttackMinigame.MinigameResultType currentMinigameResult;
	
	public Transform stompCameraPrefab;
	
	// for time scale anim
	bool animateTimeScale;
	/// <summary>
	/// Sampled at the seconds of real time since the starting state began; each sample becomes
	/// Time.timeScale.
	/// </summary>
	public AnimationCurve timeScaleValueAnim;
	float timeAtStart;
	
	public float tutorialDisplayTime = 3.5f;
	public float normalizedTimeForPlayingFx = 0.8f;
	
	void Awake () {
	}
	
	void OnEnable () {
		currentMinigameState = MinigameState.NotStarted;
		currentMinigameResult = UIStompAttackMinigame.MinigameResultType.Failed;
		animateTimeScale = false;
	}
	void OnDisable () {
		// Stop anim
		if(currentMinigameState != MinigameState.NotStarted){
			GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
		}
		// The minigame shown in the starting state goes with it.
		if(currentMinigameState == MinigameState.Starting){
			GlobalPointer.hudStompAttackMinigame.DeactivateMinigame();
		}
		currentMinigameState = MinigameState.NotStarted;
		currentMinigameResult = UIStompAttackMinigame.MinigameResultType.Failed;
		
		// Time.timeScale is global, so it is reset here to keep the slowdown from outlasting the
		// minigame.
		Time.timeScale = 1.0f;
	}
	void Start () {
	}
	void Update () {
		if(timeScaleValueAnim != null && animateTimeScale){
			// Real time is used because scaled time would itself slow down under the curve; for
			// example, 0.3 real seconds after start, the curve's value at 0.3 becomes the time
			// scale.
			float timeSinceTimeScaleAtStart = (Time.realtimeSinceStartup - timeAtStart);
			Time.timeScale = timeScaleValueAnim.Evaluate(timeSinceTimeScaleAtStart);
		}else{
			Time.timeScale = 1.0f;
		}

		
		switch(currentMinigameState){
		case MinigameState.NotStarted:
			// As with the dash, the tutorial flag is set only after a success.
			if(!GlobalPointer.userDataManager.playedBattleStompTutorial){
				GoToTutorial();
			}else{
				GoToStartingState();
			}
			break;
		case MinigameState.Starting:
			UpdateStartingState();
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
		SimpleAnimatedSpritePopup.LoadPopup(GlobalPointer.prefabContainer.tutorialStompPopupResourceName,tutorialDisplayTime, true, GlobalPointer.prefabContainer.tutorialPopupAttachParent);
		yield return new WaitForSeconds(tutorialDisplayTime);
		EndTutorial();
	}
	
	void EndTutorial () {
		GoToStartingState();
	}
	
	
	void GoToStartingState () {
		currentMinigameState = MinigameState.Starting;
		
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Start, false);

		GlobalPointer.runnerAnimationPlayer.StopCurrentRunAnim();
		
		// Activate Minigame
		GlobalPointer.hudStompAttackMinigame.ActivateMinigame();

		// The camera prefab is optional, and its spawned instance is not kept here.
		if(stompCameraPrefab){
			PoolManager.Pools[GlobalValues.criticalAttackSpawnPool].Spawn(stompCameraPrefab, stompCameraPrefab.position, stompCameraPrefab.rotation);
		}
		
		// The slowdown begins together with the minigame; timeAtStart anchors the curve at zero.
		animateTimeScale = true;
		timeAtStart = Time.realtimeSinceStartup;

	}
	
	void UpdateStartingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Start);
		if(currentAnimationState.normalizedTime > 0.95f || !currentAnimationState.enabled){
			EndStartingState();
		}
	}
	
	void EndStartingState () {
		// The hit zone is read before the HUD is deactivated, while its marker still reflects the
		// player's timing.
		bool result = GlobalPointer.hudStompAttackMinigame.IsInHitZone(out currentMinigameResult);
		
		GlobalPointer.hudStompAttackMinigame.DeactivateMinigame();
		
		//Goto attack state or goto fail state;
		if(result){
			GoToAttackingState();
		}else{
			GoToFailingState();
		}
	}

	void GoToAttackingState () {
		currentMinigameState = MinigameState.Attacking;
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Attack, false);
	}
	void UpdateAttackingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Attack);
		if(currentAnimationState.normalizedTime > 0.95f || !currentAnimationState.enabled){
			EndAttackingState();
		}
	}
	void EndAttackingState () {
		// Damage lands when the attack clip ends, not from a call during the clip; CriticalSuccess
		// marks it critical.
		if(currentMinigameResult != UIStompAttackMinigame.MinigameResultType.Failed){
			bool critical = false;
			if(currentMinigameResult == UIStompAttackMinigame.MinigameResultType.CriticalSuccess){
				critical = true;
			}
			GlobalPointer.runnerManager.OnCriticalHitResult(critical);
			GlobalPointer.battleManager.enemyDefenseLogic.GotHit(GlobalValues.RunnerAttackType.RunnerAttackTypeStomp, critical);
		}else{
			// A Failed result still reports a non-critical outcome to the runner manager.
			GlobalPointer.runnerManager.OnCriticalHitResult(false);			
		}
		
		GoToEndingState();
	}
	
	void GoToFailingState () {
		currentMinigameState = MinigameState.Failing;
		GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Fail, false);
	}
	void UpdateFailingState () {
		AnimationState currentAnimationState = GlobalPointer.runnerAnimationPlayer.GetAnimationState(Runner_AnimationPlayer.RunnerAnimationType.Stomp_Fail);
		if(currentAnimationState.normalizedTime > 0.95f || !currentAnimationState.enabled){
			EndFailingState();
		}
	}
	void EndFailingState () {
		GoToEndingState();
	}
	
	void GoToEndingState () {
		currentMinigameState = MinigameState.Ending;
	}
	/// <summary>
	/// Ends on the first Ending frame, with no pause.
	/// </summary>
	void UpdateEndingState () {
		EndEndingState();
	}
	void EndEndingState () {
		// The run clip resumes here, whereas the dash resumes it on entering Ending.
		GlobalPointer.runnerAnimationPlayer.PlayCurrentRunAnim();
		currentMinigameState = MinigameState.NotStarted;
		bool minigameResult = false;
		if(currentMinigameResult != UIStompAttackMinigame.MinigameResultType.Failed){
			minigameResult = true;
			if(!GlobalPointer.userDataManager.playedBattleStompTutorial){
				GlobalPointer.userDataManager.playedBattleStompTutorial = true;
				GlobalPointer.userDataManager.SaveDataValues();
			}
		}
		
		GlobalPointer.runnerManager.OnAttackMinigameDone(minigameResult);
	}

}
