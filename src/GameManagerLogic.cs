using UnityEngine;

// This class keeps track of the high level game state. The game state cycles 
// between ObstacleMode, BattleMode, etc.

public class GameManagerLogic : MonoBehaviour 
{
	public enum GameModeType
	{
		None,
		UnloadPreviousLevelAssets,
		CountdownMode,
		TutorialMode,
		ObstacleMode,
		TransitionToBattleMode,
		ComicMode,
		VsScreenMode,
		BattleMode,
		BattleModeToFinishMode,
		FightVictoryMode,
		FinishLineMode,
		RunEndMode,
	}

	public GameObject startBannerPrefab;

	// Private field for properties
	bool _gamePaused;
	bool _gameOver;

	float startPositionOfNextEnemyInKm;

	// Distance and time reached at the end of the run
	[HideInInspector]
	public float gameEndDistance;
	[HideInInspector]
	public float gameEndTime;

	public float marathonDistanceInKm = 42.195f;
	/// <summary>
	/// Must stay below the time it takes to finish from spawn, or UpdateObstacleMode goes straight
	/// to finish line mode on its first frame.
	/// </summary>
	public float timeBeforeFinishLineAppear = 10f; // When the remaining game time reach this amount, finish line will appear
	public float minTimeBeforeBoss = 20f;
	public float maxTimeBeforeBoss = 50f;
	/// <summary>
	/// These two values are not read by any code in this class.
	/// </summary>
	public float percentageOfMaxSpeedToForceBoss = 0.85f;
	public float timeBeforeBossAtPercentageOfMaxSpeed = 10f;

	public GameOverLogic gameOverScreen;


	// A flag to determine whether the game is paused or running
	public bool gamePaused
	{
		get
		{
			return _gamePaused;
		} 
		private set
		{
			_gamePaused = value;
		}
	}

	// A flag to determine whether the game is over (i.e. runner has died)
	public bool gameOver
	{
		get
		{
			return _gameOver;
		}
		private set
		{
			_gameOver = value;
		}
	}

	#region Game Modes
	// This component caches references to the managers to avoid GetComponent() calls
	CountdownToStartManagerLogic countdownManager;
	TutorialManagerLogic tutorialManager;
	ObstacleManagerLogic obstacleManager;
	BattleManagerLogic battleManager;
	FinishLineManagerLogic finishLineManager;
    ComicManagerLogic comicManager;

	// Async operation to unload unlocked bios and comics from the previous level
	AsyncOperation asyncUnloadOperation;
    bool vsScreenWasCalled = false;
    bool battleModeFadeScreenWasCalled = false;

	/// <summary>
	/// The backing field is assigned directly only here; every other change goes through the setter
	/// so manager components are enabled or disabled to match.
	/// </summary>
	GameModeType _currentActiveGameMode = GameModeType.None;
	public GameModeType currentActiveGameMode
	{
		get
		{
			return _currentActiveGameMode;
		}
		private set
		{
			// Each case sets the enabled flags for the manager components before the new mode is
			// stored, so a manager can read the old mode in OnEnable or OnDisable.
			// finishLineManager is only touched by FinishLineMode and RunEndMode, so leaving an
			// earlier case does not turn it off.
			switch (value)
			{
			case GameModeType.UnloadPreviousLevelAssets:
				countdownManager.enabled = true;
				tutorialManager.enabled = false;
				obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = false;
				break;
			case GameModeType.CountdownMode:
				countdownManager.enabled = true;
				tutorialManager.enabled = false;
				obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = false;
				break;
			case GameModeType.TutorialMode:
				// Enable tutorialManager
				countdownManager.enabled = false;
                tutorialManager.enabled = true;
				obstacleManager.enabled = false;
				comicManager.enabled = false;
				battleManager.enabled = false;

				// Tell runner and obstacle manager to be in tutorial mode
				GlobalPointer.runnerManager.GoToTutorialMode();
				break;
			case GameModeType.ObstacleMode:
				// Enable the managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = true;
                comicManager.enabled = false;
                battleManager.enabled = false;

				// Tell the runner to get into obstacle mode if not already
				if (GlobalPointer.runnerManager.currentGameMode != Runner_Manager.GameMode.ObstacleMode)
				{
					GlobalPointer.runnerManager.GoToObstacleMode();
				}
				break;
			// battleManager is not changed here. It keeps whatever state it had when this mode was
			// entered.
			case GameModeType.TransitionToBattleMode:
				// Disable all managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                comicManager.enabled = false;

				// Delay and end the transition to battle mode
				if (!IsInvoking("EndTransitionToBattleMode"))
				{
					Invoke("EndTransitionToBattleMode", 1.3f);
				}
				break;
            case GameModeType.ComicMode:
				// Disable all managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                battleManager.enabled = false;

				// Enable comic manager
				comicManager.enabled = true;
				break;
            case GameModeType.VsScreenMode:
				// Disable all managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                battleManager.enabled = false;
                comicManager.enabled = false;
				break;
			case GameModeType.BattleMode:
				// Enable the managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = true;
				
				// Tell the runner to get into battle mode
				GlobalPointer.runnerManager.GoToBattleMode();
				break;
			// No manager is changed, so battleManager stays enabled until BattleSectionDone moves
			// the state to FinishLineMode.
			case GameModeType.BattleModeToFinishMode:
				// Expect value to be set when battle manager calls BattleSectionDone(). This causes state to change
				//  to FinishLineMode which disables battle manager.
				//  Note: battle manager must have ended and returned the boss to offscreen position before finishline appears
				break;
			case GameModeType.FightVictoryMode:
				// Disable all managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = false;
				break;
			case GameModeType.FinishLineMode:
				// Enable the managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = false;
				finishLineManager.enabled = true;
				break;
			case GameModeType.RunEndMode:
				// Disable all managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = false;
				finishLineManager.enabled = false;
				break;
			case GameModeType.None:
			default:
				// Disable all managers
				countdownManager.enabled = false;
				tutorialManager.enabled = false;
                obstacleManager.enabled = false;
                comicManager.enabled = false;
                battleManager.enabled = false;
				break;
			}

			// Switch the state flag
			this._currentActiveGameMode = value; 
		}
	}
	#endregion

	void Awake()
	{
		// Reset timescale in case it is left in weird state
		Time.timeScale = 1f;

		// The reference is only read into a local and then cleared. It has no effect on the rest
		// of the method.
		ApplicationManagerLogic appManager = GlobalPointer.applicationManager;

		if (appManager != null)
		{
			appManager = null;
		}

		// Cache references to the managers if they are attached to the same object
        countdownManager = GetComponent<CountdownToStartManagerLogic>();
		tutorialManager = GetComponent<TutorialManagerLogic>();
		obstacleManager = GetComponent<ObstacleManagerLogic>();
		battleManager = GetComponent<BattleManagerLogic>();
		finishLineManager = GetComponent<FinishLineManagerLogic>();
        comicManager = GetComponent<ComicManagerLogic>();

		// In case all game managers happen to be enabled, disable them until needed
		if (countdownManager.enabled || tutorialManager.enabled || obstacleManager.enabled || battleManager.enabled
			|| finishLineManager.enabled || comicManager.enabled)
		{
			Debug.LogError("Some manager component need to be disabled at the start!");
		}
		countdownManager.enabled = false;
		tutorialManager.enabled = false;
        obstacleManager.enabled = false;
        battleManager.enabled = false;
		finishLineManager.enabled = false;
        comicManager.enabled = false;

	}

	void OnEnable()
	{
        // Resync the variable to ensure proper execution of current mode in update()
        currentActiveGameMode = GameModeType.None;
		GoToUnloadPreviousLevelAssetsMode();
	}


	void OnDisable()
	{
	}

	// Use this for initialization
	void Start () 
	{
		if(startBannerPrefab){
			PoolManager.Pools[GlobalValues.backgroundSpawnPool].Spawn(startBannerPrefab.transform, startBannerPrefab.transform.position, startBannerPrefab.transform.rotation);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Update based on current state
		switch(currentActiveGameMode)
		{
		case GameModeType.UnloadPreviousLevelAssets:
			UpdateUnloadPreviousLevelAssetsMode();
			break;
		case GameModeType.CountdownMode:
			// Nothing yet, countdown can do it on its own
			break;
		case GameModeType.TutorialMode:
			// In tutorial mode nothing to do. Wait for tutorial manager to notify this object when start tutorial finished. 
			break;
		case GameModeType.ObstacleMode:
			UpdateObstacleMode();
			break;
		case GameModeType.TransitionToBattleMode:
			UpdateTransitionToBattleMode();
			break;
		case GameModeType.ComicMode:
			UpdateComicMode();
			break;
		case GameModeType.VsScreenMode:
			UpdateVsScreenMode();
			break;
		case GameModeType.BattleMode:
			// Wait for battle manager to notify this object when battle mode ends
			UpdateBattleMode();
			break;
		case GameModeType.FightVictoryMode:
			UpdateFightVictoryMode();
			break;
		case GameModeType.FinishLineMode:
            UpdateFinishLineMode();
			break;
		case GameModeType.RunEndMode:
			UpdateRunEndMode();
			break;
		case GameModeType.None:
		default:
			break;
		}
	}

	#region Game State specific code

	#region UnloadPreviousLevelAssetsMode
    private void GoToUnloadPreviousLevelAssetsMode()
	{
        currentActiveGameMode = GameModeType.UnloadPreviousLevelAssets;

		// With zero duration and delay this covers the screen at once. The countdown fade later
		// fades from opaque back to transparent.
		FadeScreen.SpawnFadeScreen(0f, 0f, FadeScreen.FadeType.TransparentToCustom, new Color(0f,0f,0f,1f), false);

		// Unload unused unlocked assets from previous run
		asyncUnloadOperation = Resources.UnloadUnusedAssets();
		
		// Always make sure the race doesn't start when the fade into countdown mode hasn't finished
		if (GlobalPointer.runnerMovement)
		{
			GlobalPointer.runnerMovement.waitingForStart = true;
		}
	}

	void UpdateUnloadPreviousLevelAssetsMode()
	{
		// Check for delayed unload, if not, rerun immediately. 
		if (asyncUnloadOperation != null)
		{
			if (asyncUnloadOperation.isDone)
			{
				asyncUnloadOperation = null;
				EndUnloadPreviousLevelAssetsMode();
			}
		}
		else
		{
			// Do not check unload operation. Assume done
			EndUnloadPreviousLevelAssetsMode();
		}
	}

	void EndUnloadPreviousLevelAssetsMode()
	{
		// Go to countdown
		GoToCountdownMode();
	}
	#endregion
	#region CountdownMode
	void GoToCountdownMode()
	{
		currentActiveGameMode = GameModeType.CountdownMode;

		// Fade into the image
		FadeScreen.SpawnFadeScreen(0.75f, 0.5f, FadeScreen.FadeType.OpaqueToTransparent, Color.black, true);

		// Always make sure the race doesn't start when the fade into countdown mode hasn't finished
		if (GlobalPointer.runnerMovement)
		{
			GlobalPointer.runnerMovement.waitingForStart = true;
			GlobalPointer.runnerMovement.waitingForStartCurrentSpeedHudValue = GlobalPointer.gameSpeedManager.initialPlayerSpeed;
			GlobalPointer.runnerMovement.waitingForStartTargetSpeedHudValue = GlobalPointer.gameSpeedManager.initialPlayerSpeed;
		}
	}

	public void EndCountdownMode()
	{
		// This is called from outside the class. The mode check stops a late or duplicate call
		// from restarting the run.
		if (currentActiveGameMode == GameModeType.CountdownMode)
		{
			// Mark starting flag off and make sure speed is initial
			if (GlobalPointer.runnerMovement)
			{
				GlobalPointer.runnerMovement.waitingForStart = false;
				GlobalPointer.runnerMovement.targetSpeedInKph = GlobalPointer.gameSpeedManager.initialPlayerSpeed;
				GlobalPointer.runnerMovement.currentSpeedInKph = GlobalPointer.gameSpeedManager.initialPlayerSpeed;
			}

			// Check if dodge tutorial one has played
			if (!GlobalPointer.userDataManager.playedDodgeTutorialPart1)
			{
				GoToTutorialMode();
			}
			else
			{
				GoToObstacleMode(false);
			}
		}
		else
		{
			Debug.LogError("EndCountdownMode() called when not in countdown mode");
		}
	}
	#endregion
	#region TutorialMode
	void GoToTutorialMode()
	{
		currentActiveGameMode = GameModeType.TutorialMode;
	}
	
	public void EndTutorialMode()
	{
		if (currentActiveGameMode == GameModeType.TutorialMode)
		{
			GoToObstacleMode(true);
		}
		else
		{
			Debug.LogError("EndTutorialMode() called when not in tutorial mode");
		}
	}
	#endregion
	#region ObstacleMode
	// Activate all obstacle spawning and runner mode
	void GoToObstacleMode(bool comingFromTutorialMode = false)
	{
		// Distance the runner covers at max speed within the min time before the next enemy
		float minDistBeforeNextEnemy = GlobalPointer.runnerMovement.maxSpeedInKph / 3600f * minTimeBeforeBoss;

		// A distance of zero or less comes from a zero max speed or zero minTimeBeforeBoss. In
		// that case, if enemies remain, the battle starts at once instead of being scheduled.
		if (minDistBeforeNextEnemy > 0)
		{
			// Set the trigger to start a battle later
			startPositionOfNextEnemyInKm = GlobalPointer.runnerMovement.currentDistanceInKm + minDistBeforeNextEnemy;
			currentActiveGameMode = GameModeType.ObstacleMode;
		}
		else if (GlobalPointer.battleManager.enemyLeftCount <= 0)
		{
			currentActiveGameMode = GameModeType.ObstacleMode;
		}
		else
		{
			// Prepare the boss for entry
			GoToTransitionToBattleMode();
		}
	}

	void UpdateObstacleMode()
	{
		// Measure distance to see if need to go to battle, as per distances orders
		float currentDistanceInKm = GlobalPointer.runnerMovement.currentDistanceInKm;
		// Measure time to see if need to appear finish line
		if (GlobalPointer.runnerMovement.TimeForPlayerToFinishAtCurrentSpeed() < timeBeforeFinishLineAppear)
		{
			// Cancel this mode and go to finish line
			GoToFinishLineMode();
		}
		// Check for battle-causing enemy distance & make sure there are some enemies left
		else if (currentDistanceInKm > startPositionOfNextEnemyInKm && GlobalPointer.battleManager.enemyLeftCount > 0)
		{
			// Go to battle
			GoToTransitionToBattleMode();
		}
	}
	#endregion

	#region TransitionToBattleMode
	void GoToTransitionToBattleMode()
	{
		currentActiveGameMode = GameModeType.TransitionToBattleMode;
	}
	
	void UpdateTransitionToBattleMode()
	{
		// Nothing yet, waiting for delayed invoked EndTransitionToBattleMode()
	}
	
	void EndTransitionToBattleMode()
	{
        // The comic for this boss is shown only the first time. After it is unlocked, the flow
        // goes straight to the versus screen.
        UserDataManager.UnlockedBioType bossBioType = GlobalPointer.userDataManager.GetUnlockedBioTypeForBoss(GlobalPointer.battleManager.nextEnemyIndex);

        if (GlobalPointer.userDataManager.IsComicUnlocked(bossBioType))
        {
            GoToVsScreenMode();
        }
        else
        {
            GoToComicMode();
        }
	}
	#endregion

	#region ComicMode
    void GoToComicMode()
	{
		currentActiveGameMode = GameModeType.ComicMode;
	}

	void UpdateComicMode()
	{
	}

	// Called by ComicManager end()
	public void ComicModeDone()
	{
		if (currentActiveGameMode == GameModeType.ComicMode)
		{
			EndComicMode();
		}
	}
    
	void EndComicMode()
	{
		GoToVsScreenMode();
	}

	#endregion

    #region VsScreenMode
	void GoToVsScreenMode()
	{
		currentActiveGameMode = GameModeType.VsScreenMode;

		// The fade goes to opaque. UpdateVsScreenMode waits until alpha is 1 before it hides the
		// background.
		FadeScreen.SpawnFadeScreen(0.5f, 0f, FadeScreen.FadeType.CurrentToOpaque, Color.black, false);

        // vsScreenWasCalled splits this mode into two phases: waiting for the fade to finish, then
        // waiting for the VS HUD to close.
        vsScreenWasCalled = false;
	}

	void UpdateVsScreenMode()
	{
        if (!vsScreenWasCalled)
        {
            // This assumes a fade screen is spawned and still present. It is spawned in
            // GoToVsScreenMode.
            if (Mathf.Approximately(FadeScreen.currentSpawnedFadeScreen.fadeScreenTexture.color.a, 1f))
            {
                GlobalPointer.backgroundView.enabled = false;
                // Turning off the background view and its camera while the VS screen is up also
                // lets UnloadUnusedAssets release what only they were using.
                GlobalPointer.backgroundView.EnvironmentCamera.GetComponent<Camera>().enabled = false;
                Resources.UnloadUnusedAssets();
                GlobalPointer.hudVS.Activate_VS_Screen();
                vsScreenWasCalled = true;
            }
        }
        else if (!GlobalPointer.hudVS.IsActive())
        {
	        GlobalPointer.backgroundView.EnvironmentCamera.GetComponent<Camera>().enabled = true;
	        GlobalPointer.backgroundView.enabled = true;
	        EndVsScreenMode();
        } 
	
    }

	void EndVsScreenMode()
	{
		GoToBattleMode();
	}

	#endregion

	#region BattleMode
	void GoToBattleMode()
	{
		currentActiveGameMode = GameModeType.BattleMode;
        battleModeFadeScreenWasCalled = false;
	}

	void UpdateBattleMode()
	{
        if (!battleModeFadeScreenWasCalled) 
        {
            // The fade is revealed only once the battle manager has spawned the enemy, so the
            // scene is not shown with no boss in it.
            if (GlobalPointer.battleManager.enemyObject != null)
            {
                FadeScreen.SpawnFadeScreen(0.5f, 0f, FadeScreen.FadeType.CurrentToTransparent, Color.black, true);
                battleModeFadeScreenWasCalled = true;
            }
        }

		// Check if finish line should appear by now
		if (GlobalPointer.runnerMovement.TimeForPlayerToFinishAtCurrentSpeed() < timeBeforeFinishLineAppear)
		{
			battleManager.enemyAttackLogic.FinishLineReached();
			currentActiveGameMode = GameModeType.BattleModeToFinishMode;
		}
	}

	// Called by battle manager whenever it ends
	public void BattleSectionDone()
	{
		// Check if the battle ended but the timer ran out; go directly to finish line mode or if boss is now dead
		if (currentActiveGameMode == GameModeType.BattleMode)
		{
			GoToFightVictoryMode();
		}
		else if (currentActiveGameMode == GameModeType.BattleModeToFinishMode)
		{
			GoToFinishLineMode();
		}
		else
		{
			Debug.LogError("BattleSectionDone() called when not in battle mode");
		}
	}
	#endregion

	#region FightVictoryMode
	// Continue running and check for game end
	void GoToFightVictoryMode()
	{
		currentActiveGameMode = GameModeType.FightVictoryMode;
		
		// Tell too runner to continue running
		GlobalPointer.runnerManager.GoToFightVictoryMode();
	}
	
	void UpdateFightVictoryMode()
	{
	}

	// Called by runner manager when its victory mode is done
	public void RunnerVictoryModeDone()
	{
		EndFightVictoryMode();
	}

	void EndFightVictoryMode()
	{
		// On the tutorial boss 2, show the tutorial
		if (GlobalPointer.battleManager.nextEnemyIndex == 1 &&
		    !GlobalPointer.userDataManager.playedDodgeTutorialPart2)
		{
			GoToTutorialMode();
		}
		else
		{
			GoToObstacleMode(false);
		}
	}
	#endregion

	#region FinishLineMode
	void GoToFinishLineMode()
	{
		currentActiveGameMode = GameModeType.FinishLineMode;
	}
	
	void UpdateFinishLineMode()
	{
	}
	
	// End instantly, called by finishline manager logic at the end
	public void EndFinishLineMode()
	{
		if (currentActiveGameMode == GameModeType.FinishLineMode)
		{
			GoToRunEndMode();
		}
	}
	#endregion

	#region RunEndMode
	void GoToRunEndMode()
	{
		gameEndTime = GlobalPointer.runnerMovement.currentTime;
		currentActiveGameMode = GameModeType.RunEndMode;
		GlobalPointer.uiEndGameLogic.ActivateEndGame();
	}
	
	void UpdateRunEndMode()
	{
	}
	
	// Never called, game is over after RunEndMode instantly 
	void EndRunEndMode()
	{
	}

	#endregion

	#region GameOver
	// Called by obstacle manager when runner dies
	public void GameOver()
	{
		// Get out of the obstacle mode
		obstacleManager.enabled = false;
        battleManager.enabled = false;
		gameOver = true;

		// Cancel some methods
		CancelInvoke();

		// Hide controls
		GlobalPointer.gestureManager.gameObject.SetActiveRecursively(false);
		
		// Stop the run animation
		GlobalPointer.runnerAnimationPlayer.StopCurrentRunAnim();
		
		// Move the camera
		GlobalPointer.gameCameraMovement.MoveTo(gameOverScreen.cameraPosition, 1, 
		                                        UITweener.Method.EaseInOut, true);
		GlobalPointer.gameCameraMovement.RotateTo(gameOverScreen.cameraRotation, 1, 
		                                          UITweener.Method.EaseInOut, true);
		
		// Reset the game and show the game over screen
		Invoke ("RestartGame", 2);
		
		// Point of show logic
		gameEndTime = GlobalPointer.runnerMovement.currentTime;
		gameEndDistance = GlobalPointer.runnerMovement.currentDistanceInKm;
	}
	
	void RestartGame()
	{
		GlobalPointer.runnerAnimationPlayer.StopCurrentRunAnim();
		gameOverScreen.ActivateGameOverScreen();
	}
	#endregion

	#region Pause Game
	void OnApplicationPause(bool pause)
	{
        // This only pauses and never resumes, so the player has to unpause from the menu when the
        // app comes back.
        if (pause && !gamePaused)
        {
			PauseGame(true, false);
        }	
	}
	
	public void PauseGame(bool pause, bool affectTimeOnly)
	{
		// Repeated calls with the same value do nothing. This keeps audio pause and unpause calls
		// balanced.
		if (gamePaused != pause)
		{
			gamePaused = pause;
			
			if (gamePaused)
			{
				Time.timeScale = 0;
				
				// affectTimeOnly freezes time without changing audio or showing the pause menu.
				// This is used when other UI needs the game stopped.
				if (!affectTimeOnly)
				{
					GlobalPointer.musicManager.PauseAudio();
					
					NGUITools.SetActive(GlobalPointer.uiPauseMenu.gameObject, true);
					if (GlobalPointer.uiPauseMenu && GlobalPointer.uiPauseMenu.uiPanel)
					{
						GlobalPointer.uiPauseMenu.uiPanel.Refresh();
					}
					
					if (GlobalPointer.uiPauseMenuButton &&
						GlobalPointer.uiPauseMenuButton.gameObject.active)
					{
						NGUITools.SetActive(GlobalPointer.uiPauseMenuButton.gameObject, false);
					}
				}
			}
			else
			{
				Time.timeScale = 1;
				
				if (!affectTimeOnly)
				{
					GlobalPointer.musicManager.UnPauseAudio();
					
					NGUITools.SetActive(GlobalPointer.uiPauseMenu.gameObject, false);
					if (GlobalPointer.uiPauseMenu && GlobalPointer.uiPauseMenu.uiPanel)
					{
						GlobalPointer.uiPauseMenu.uiPanel.Refresh();
					}
					
					if (GlobalPointer.uiPauseMenuButton &&
						!GlobalPointer.uiPauseMenuButton.gameObject.active)
					{
						NGUITools.SetActive(GlobalPointer.uiPauseMenuButton.gameObject, true);
					}
				}
			}
		}
	}
	#endregion

	#region Go To Title
	public void GoToTitle()
	{
		// Time scale is reset first. A title request made while paused would otherwise leave
		// timeScale at 0 across the scene load.
		Time.timeScale = 1;
		LoaderManager.sceneToLoad = LoaderManager.LoadingScene.Title;
		Application.LoadLevel(GlobalValues.loaderScreenLevelName);
	}
	#endregion

	#endregion
}
