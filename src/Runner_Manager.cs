/*
 * Drives the runner's mode changes and battle-turn flow by switching on and off the runner
 * components reached through GlobalPointer: attack fill-up, attack choice, three attack minigames,
 * obstacle handling and victory. Each GoTo method sets all seven enabled flags and records its own
 * GameMode, which Update and OnSwipeDetected read. In battle, a full meter leads to attack choice,
 * and the choice leads either to a minigame or to an immediate rest. A finished minigame reports
 * the turn to the battle manager and returns to fill-up. Swipes become jump, slide and dodge
 * animation requests, and a speed reaching zero ends the run once.
 */
using UnityEngine;

/// <summary>
/// Unity keeps a Runner_AnimationPlayer on the same object as this component.
/// </summary>
[RequireComponent(typeof(Runner_AnimationPlayer))]
public class Runner_Manager : MonoBehaviour
{
	/// <summary>
	/// This mode is separate from GameManagerLogic.GameModeType, and Update checks both. Obstacle
	/// speed-up needs this to be ObstacleMode and the game manager not to be in its tutorial mode.
	/// </summary>
	public enum GameMode {
		None = 0,
		BattleMode = 1,
		FightVictoryMode = 2,
		TutorialMode = 3,
		ObstacleMode = 4
	}

	public GameMode currentGameMode {
		get { return _currentGameMode; }
		private set { _currentGameMode = value; }
	}

	/////////////////////////////// Params /////////////////////////////////
	public float speedIncrementInObstacleMode = 1f;

	/////////////////////////////// Private /////////////////////////////////
	GameMode _currentGameMode;
	/// <summary>
	/// Counts consecutive critical hits. It is zeroed by a non-critical result and on entering
	/// battle mode.
	/// </summary>
	int currentNumberOfCriticalAttack;
	/// <summary>
	/// Set by SpeedReachedZero and never cleared here, so it stops Update and repeated defeat
	/// handling for the rest of this object's life.
	/// </summary>
	bool lostGame;

	/////////////////////////////// Editor Function //////////////////////////
	void Awake() {
		// Every runner sub-component starts off, so none runs until a GoTo method picks a mode.
		GlobalPointer.runnerAttackFillUp.enabled = false;
		GlobalPointer.runnerChooseAttack.enabled = false;
		GlobalPointer.runnerAttackMinigameThrow.enabled = false;
		GlobalPointer.runnerAttackMinigameDash.enabled = false;
		GlobalPointer.runnerAttackMinigameStomp.enabled = false;
		GlobalPointer.runnerObstacle.enabled = false;
		GlobalPointer.runnerVictoryManager.enabled = false;
	}

	void OnEnable() {
		// Subscribing here and removing the handler in OnDisable keeps one handler registered
		// while the manager is enabled. A disabled manager reacts to no swipes.
		GlobalPointer.gestureManager.onSwipeDetected += OnSwipeDetected;
	}

	void OnDisable() {
		GlobalPointer.gestureManager.onSwipeDetected -= OnSwipeDetected;
	}

	void Start() {
	}

	void Update() {
		// Speed is not changed after a loss, without a game manager, at the finish line or at run
		// end.
		if (lostGame == true || GlobalPointer.gameManager == null || GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.FinishLineMode || GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.RunEndMode)
			return;

		if (currentGameMode == GameMode.ObstacleMode && GlobalPointer.gameManager.currentActiveGameMode != GameManagerLogic.GameModeType.TutorialMode && GlobalPointer.runnerMovement.targetSpeedInKph > 0f) {
			// Target speed grows by speedIncrementInObstacleMode per second. With 1 and 30 frames
			// of about 0.033 s, it rises by about 1 km/h. A target at or below zero is left alone.
			GlobalPointer.runnerMovement.targetSpeedInKph += speedIncrementInObstacleMode * Time.deltaTime;
		}
	}

	/////////////////////////////// Own Function //////////////////////////
	public void SpeedReachedZero() {
		// The lostGame check stops a second defeat animation and GameOver call if speed reaches
		// zero again.
		if (lostGame == false) {
			GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DefeatedStart, false);
			lostGame = true;
			GlobalPointer.gameManager.GameOver();
		}
	}

	public void GoToBattleMode() {
		GlobalPointer.runnerAttackFillUp.enabled = true;
		GlobalPointer.runnerChooseAttack.enabled = false;
		GlobalPointer.runnerAttackMinigameThrow.enabled = false;
		GlobalPointer.runnerAttackMinigameDash.enabled = false;
		GlobalPointer.runnerAttackMinigameStomp.enabled = false;
		GlobalPointer.runnerObstacle.enabled = false;
		GlobalPointer.runnerVictoryManager.enabled = false;

		currentGameMode = GameMode.BattleMode;
		// The critical-hit streak restarts with each battle.
		currentNumberOfCriticalAttack = 0;
	}

	public void GoToFightVictoryMode() {
		GlobalPointer.runnerAttackFillUp.enabled = false;
		GlobalPointer.runnerChooseAttack.enabled = false;
		GlobalPointer.runnerAttackMinigameThrow.enabled = false;
		GlobalPointer.runnerAttackMinigameDash.enabled = false;
		GlobalPointer.runnerAttackMinigameStomp.enabled = false;
		GlobalPointer.runnerObstacle.enabled = false;
		GlobalPointer.runnerVictoryManager.enabled = true;

		currentGameMode = GameMode.FightVictoryMode;
	}

	public void GoToTutorialMode() {
		GlobalPointer.runnerAttackFillUp.enabled = false;
		GlobalPointer.runnerChooseAttack.enabled = false;
		GlobalPointer.runnerAttackMinigameThrow.enabled = false;
		GlobalPointer.runnerAttackMinigameDash.enabled = false;
		GlobalPointer.runnerAttackMinigameStomp.enabled = false;
		GlobalPointer.runnerObstacle.enabled = true;
		GlobalPointer.runnerVictoryManager.enabled = false;

		currentGameMode = GameMode.TutorialMode;
	}

	public void GoToObstacleMode() {
		GlobalPointer.runnerAttackFillUp.enabled = false;
		GlobalPointer.runnerChooseAttack.enabled = false;
		GlobalPointer.runnerAttackMinigameThrow.enabled = false;
		GlobalPointer.runnerAttackMinigameDash.enabled = false;
		GlobalPointer.runnerAttackMinigameStomp.enabled = false;
		GlobalPointer.runnerObstacle.enabled = true;
		GlobalPointer.runnerVictoryManager.enabled = false;

		currentGameMode = GameMode.ObstacleMode;
	}

	/// <summary>
	/// Fill-up and attack choice take turns: a full meter hands control to the choice, and
	/// cancelling hands it back.
	/// </summary>
	public void OnAttackMeterFilledUp() {
		GlobalPointer.runnerAttackFillUp.enabled = false;
		GlobalPointer.runnerChooseAttack.enabled = true;
	}

	public void OnChooseAttackCancel() {
	 	GlobalPointer.runnerAttackFillUp.enabled = true;
		GlobalPointer.runnerChooseAttack.enabled = false;
	}

	public void OnChooseAttackDone(GlobalValues.RunnerAttackType attackType) {
		GlobalPointer.runnerChooseAttack.enabled = false;

		switch (attackType) {
		// Rest needs no minigame: stamina is restored and the turn finishes at once through
		// OnAttackMinigameDone.
		case GlobalValues.RunnerAttackType.RunnerAttackTypeRest:
			GlobalPointer.runnerStamina.IncreaseStamina(GlobalPointer.runnerStamina.restStaminaAmountRecoved);
			OnAttackMinigameDone(true);
			break;

		case GlobalValues.RunnerAttackType.RunnerAttackTypeThrow:
			// Each attack pays its stamina cost before its minigame is enabled. The minigame stays
			// enabled until OnAttackMinigameDone turns it off.
			GlobalPointer.runnerStamina.DecreaseStamina(GlobalPointer.runnerStamina.throwAttackStaminaCost);
			GlobalPointer.runnerAttackMinigameThrow.enabled = true;
			break;
			
		case GlobalValues.RunnerAttackType.RunnerAttackTypeDash:
			GlobalPointer.runnerStamina.DecreaseStamina(GlobalPointer.runnerStamina.dashAttackStaminaCost);
			GlobalPointer.runnerAttackMinigameDash.enabled = true;
			break;
			
		case GlobalValues.RunnerAttackType.RunnerAttackTypeStomp:
			GlobalPointer.runnerStamina.DecreaseStamina(GlobalPointer.runnerStamina.stompAttackStaminaCost);
			GlobalPointer.runnerAttackMinigameStomp.enabled = true;
			break;

		default:
			// An unknown type falls back to fill-up, so the battle is not left with every stage
			// off.
			Debug.LogError("OnChooseAttackDone called with unknown attackType: " + attackType);
			OnChooseAttackCancel();
			break;
		}
	}

	public void OnCriticalHitResult(bool criticalHit) {
		if (criticalHit == false) {
			currentNumberOfCriticalAttack = 0;
		}
		else {
			currentNumberOfCriticalAttack++;

			// Each critical hit shows the max-damage popup with an empty message.
			GlobalPointer.hudMaxDamagePopup.DisplayMessage(string.Empty);
		}
	}

	public void OnAttackMinigameDone(bool success) {
		// Reports the runner's turn first, then reports the wait turn 0.5 s later. Invoke finds
		// CancelWaitTurn by its name string, so that string must match the method name.
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.RunnerTurn, true);
		Invoke("CancelWaitTurn", 0.5f);

		GlobalPointer.runnerAttackMinigameThrow.enabled = false;
		GlobalPointer.runnerAttackMinigameDash.enabled = false;
		GlobalPointer.runnerAttackMinigameStomp.enabled = false;
		GlobalPointer.runnerAttackFillUp.enabled = true;
	}

	void CancelWaitTurn() {
		GlobalPointer.battleManager.BattleTurnDone(BattleManagerLogic.BattleTurnType.WaitTurn, false);
	}

	public void OnSwipeDetected(FingerGestures.SwipeDirection overallSwipeDirection, Vector2 swipe2DVector, float swipeVelocity) {
		// Swipes are ignored during attack choice, any minigame, victory, and the VS screen and
		// comic modes. This check is wider than IsInAttackMode.
		if (GlobalPointer.runnerChooseAttack.enabled == true || GlobalPointer.runnerAttackMinigameThrow.enabled == true 
			|| GlobalPointer.runnerAttackMinigameDash.enabled == true || GlobalPointer.runnerAttackMinigameStomp.enabled == true
			|| GlobalPointer.runnerVictoryManager.enabled == true 
			|| GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.VsScreenMode
			|| GlobalPointer.gameManager.currentActiveGameMode == GameManagerLogic.GameModeType.ComicMode) {

			return;
		}

		bool shouldPlayAtSlowSpeedAnim = GlobalPointer.runnerMovement.isInSlowSpeed;
		// The slow-speed jump and slide are used only outside battle mode, and only when runner
		// movement reports slow speed.
		if (currentGameMode == GameMode.BattleMode) {
			shouldPlayAtSlowSpeedAnim = false;
		}

		switch (overallSwipeDirection) {
		case FingerGestures.SwipeDirection.Up:
			if (shouldPlayAtSlowSpeedAnim == true) {
				GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.JumpAtSlowSpeed, false);
			}
			else {
				GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.Jump, false);
			}
			break;
			
		case FingerGestures.SwipeDirection.Down:
			if (shouldPlayAtSlowSpeedAnim == true) {
				GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.SlideAtSlowSpeed, false);
			}
			else {
				GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.Slide, false);
			}
			break;
			
		// Left swipes dodge backward and right swipes dodge forward, with no slow-speed variant.
		// Any other direction does nothing.
		case FingerGestures.SwipeDirection.Left:
			GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DodgeBackward, false);
			break;
			
		case FingerGestures.SwipeDirection.Right:
			GlobalPointer.runnerAnimationPlayer.RequestCrossfade(Runner_AnimationPlayer.RunnerAnimationType.DodgeForward, false);
			break;
		}
	}

	public bool IsInAttackMode() {
		// True while the attack choice or any of the three minigames is enabled. Fill-up and
		// victory do not count.
		return GlobalPointer.runnerChooseAttack.enabled == true || GlobalPointer.runnerAttackMinigameThrow.enabled == true
			|| GlobalPointer.runnerAttackMinigameDash.enabled == true || GlobalPointer.runnerAttackMinigameStomp.enabled == true;
	}
}
