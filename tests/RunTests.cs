// The run (level Main), jobs M1 to M10, played from the title's Play button. Where a test dodges, it
// reads the obstacles off the screen's world lines, as a player does.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : PlayerTest
{
	/// <summary>
	/// PC start, title, Play: the Main level loaded. With tutorialPlayed, the settings' tutorial
	/// toggle has been turned off before (as T8 does).
	/// </summary>
	void Play(bool tutorialPlayed)
	{
		if (tutorialPlayed)
		{
			GlobalPointer.userDataManager.ResetTutorial(true, true);
		}
		Run("click StartButton", "wait 3", "click PlayButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.mainLevelName, 10);
	}

	/// <summary>
	/// Play, the tutorial played before: on to the obstacle section.
	/// </summary>
	void PlayToObstacles()
	{
		Play(true);
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 6);
	}

	/// <summary>
	/// Plays (dodging if asked) until a hit lowers the target speed; returns the speed it had.
	/// </summary>
	float RunUntilHit(bool dodge, float maxSeconds)
	{
		float before = Runner.targetSpeedInKph;
		RunUntil(() =>
		{
			if (dodge)
			{
				DodgeStep();
			}
			else
			{
				Run("wait 0.0333");
			}
			if (Runner.targetSpeedInKph < before - 1f)
			{
				return true;
			}
			before = Runner.targetSpeedInKph;
			return false;
		}, maxSeconds);
		return before;
	}

	// ---- a player who reads the screen and swipes each obstacle away in time ----

	static readonly Regex Seen = new Regex(@"  (\w+)\(Clone\) \(world\): ([\d.]+) ahead");
	int swipes;
	// Obstacles to let through without a swipe.
	int letThrough;
	bool swipedForTheOneInReach;

	/// <summary>
	/// The swipe for an obstacle that the screen shows between from and to ahead of the runner: up over
	/// a manhole, down under a roadblock or a hang glider; null if none.
	/// </summary>
	string SeenSwipe(float from, float to)
	{
		string swipe = null;
		foreach (Match seen in Seen.Matches(Screen()))
		{
			float ahead = float.Parse(seen.Groups[2].Value, CultureInfo.InvariantCulture);
			if (ahead >= from && ahead <= to)
			{
				swipe = seen.Groups[1].Value == "Manhole" ? "up" : "down";
			}
		}
		return swipe;
	}

	/// <summary>
	/// One step of play: the swipe, once, for an obstacle shown 2.7 to 3.6 ahead (in time from the
	/// section's start to full speed), else a frame's wait.
	/// </summary>
	void DodgeStep()
	{
		string swipe = SeenSwipe(2.7f, 3.6f);
		if (swipe != null && !swipedForTheOneInReach)
		{
			swipedForTheOneInReach = true;
			if (letThrough == 0)
			{
				swipes++;
				Run("swipe " + swipe);
				return;
			}
			letThrough--;
		}
		swipedForTheOneInReach = swipe != null;
		Run("wait 0.0333");
	}

	void DodgeFor(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			DodgeStep();
		}
	}

	// ---- M1 to M10 ----

	[Fact]
	public void M1_CountdownFadesInCountsDownAndStartsTheTutorialOnTheFirstRun()
	{
		Play(false);
		Run("wait 0.1");
		Assert.Equal(GameManagerLogic.GameModeType.CountdownMode, Game.currentActiveGameMode);
		Assert.Contains("CountdownLabel: \"3\"", Screen());

		// The fade in (0.5 s delay, 0.75 s) stays until it is clear.
		Run("wait 0.9");
		Assert.True(FadeScreen.currentSpawnedFadeScreen);
		Assert.InRange(FadeScreen.currentSpawnedFadeScreen.fadeScreenTexture.color.a, 0.1f, 0.7f);
		Run("wait 0.4");
		Assert.False(FadeScreen.currentSpawnedFadeScreen);

		RunUntil(() => Screen().Contains("CountdownLabel: \"GO!\""), 5);
		Assert.True(Runner.waitingForStart);
		RunUntilMode(GameManagerLogic.GameModeType.TutorialMode, 2);
		Assert.False(Runner.waitingForStart);
		Assert.Equal(3f, Runner.currentSpeedInKph);
		Assert.DoesNotContain("CountdownLabel", Screen());
	}

	[Fact]
	public void M2_SpeedRisesToTheMaximumAndTheHudFollows()
	{
		PlayToObstacles();
		Transform swatch = ((SwatchBasicLife)UnityEngine.Object.FindObjectsOfType(typeof(SwatchBasicLife))[0]).transform;
		float swatchX = swatch.position.x;
		Run("wait 0.5");
		Assert.True(swatch.position.x < swatchX);
		RunUntil(() => { DodgeStep(); return Runner.currentSpeedInKph == 10f; }, 15);

		string screen = Screen();
		Assert.Contains("SpeedBar: slider 1.00", screen);
		Assert.Contains("SpeedTargetBar: fill 1.00", screen);
		TimeSpan clock = TimeSpan.FromSeconds(Runner.currentTime);
		Assert.True(clock.TotalSeconds > 5);
		Assert.Contains(string.Format("Clock: \"{0:D2}:{1:D2}\"", clock.Minutes, clock.Seconds), screen);
		Assert.True(GlobalPointer.hudDistanceBar.sliderValue > 0f);
		Assert.Equal(GlobalPointer.hudDistanceBar.sliderValue, Runner.currentDistanceInKm / Game.marathonDistanceInKm, 3);
	}

	[Fact]
	public void M3_ObstaclesComeFromTheirPoolAndUnlockTheirBios()
	{
		PlayToObstacles();
		UserDataManager userData = GlobalPointer.userDataManager;
		Assert.False(userData.IsBioUnlocked(UserDataManager.UnlockedBioType.ManHole));
		DodgeFor(15);

		Assert.True(PoolManager.Pools[GlobalValues.obstacleSpawnPool].group.GetComponentsInChildren<ObstacleBasicMovement>(true).Length >= 2);
		Assert.True(userData.IsBioUnlocked(UserDataManager.UnlockedBioType.ManHole));
		Assert.True(userData.IsBioUnlocked(UserDataManager.UnlockedBioType.RoadBlock));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedRoadBlock"));
		// The lamp post, the apple tree and the hang glider wait for the first and second bosses.
		Assert.False(userData.IsBioUnlocked(UserDataManager.UnlockedBioType.LampPost));
		Assert.False(userData.IsBioUnlocked(UserDataManager.UnlockedBioType.HangGlider));
	}

	[Fact]
	public void M4_TheRightSwipeInTimeLetsEachObstaclePass()
	{
		PlayToObstacles();
		RunUntil(() => { DodgeStep(); return Runner.targetSpeedInKph == 10f; }, 15);
		int before = swipes;
		float end = Time.realtimeSinceStartup + 8;
		while (Time.realtimeSinceStartup < end)
		{
			DodgeStep();
			// At full speed, no obstacle takes any of it.
			Assert.Equal(10f, Runner.targetSpeedInKph);
		}
		Assert.True(swipes >= before + 3);
		Assert.Equal(GameManagerLogic.GameModeType.ObstacleMode, Game.currentActiveGameMode);
	}

	[Fact]
	public void M5_AHitLowersTheTargetSpeed()
	{
		PlayToObstacles();
		float before = RunUntilHit(false, 10);

		Assert.Equal(before - 2f, Runner.targetSpeedInKph, 1);
		Assert.True(GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront)
			|| GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashBack)
			|| GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.TakeHitDrop));
	}

	[Fact]
	public void M6_DodgesInARowShowTheStreakPopup()
	{
		PlayToObstacles();
		Assert.Equal(10, GlobalPointer.runnerStamina.currentStamina);
		RunUntil(() => { DodgeStep(); return Screen().Contains("TextPopupLabel: \"X3\""); }, 20);

		// Stamina starts full, so the bonus keeps every box full.
		Assert.Equal(10, GlobalPointer.runnerStamina.currentStamina);
		Assert.Equal(10, CountOccurrences(Screen(), "StaminaFull: sprite StaminaFull"));
	}

	static int CountOccurrences(string text, string part)
	{
		return text.Split(new string[] { part }, StringSplitOptions.None).Length - 1;
	}

	[Fact]
	public void M7_TheTutorialShowsItsPopupsSavesItsFlagAndEndsIntoTheObstacleSection()
	{
		Play(false);
		RunUntilMode(GameManagerLogic.GameModeType.TutorialMode, 6);
		FollowPopup("TutorialJumpPopup(Clone): sprite TutorialJumpPopup", "up");
		FollowPopup("TutorialSlidePopup(Clone): sprite TutorialSlidePopup", "down");
		Assert.False(GlobalPointer.userDataManager.playedDodgeTutorialPart1);

		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 10);
		Assert.True(GlobalPointer.userDataManager.playedDodgeTutorialPart1);
		Assert.Equal(1, PlayerPrefs.GetInt("playedDodgeTutorialPart1"));
		Assert.False(GlobalPointer.userDataManager.playedDodgeTutorialPart2);
		// In the tutorial the speed stayed at the start.
		Assert.True(Runner.targetSpeedInKph < 4f);
	}

	[Fact]
	public void M8_AtZeroSpeedTheGameOverScreenShowsTheRunAndGoesToTheTitle()
	{
		Play(true);
		RunUntil(() => Game.gameOver, 60);
		Assert.Equal(0f, Runner.targetSpeedInKph);
		Run("wait 2.5");
		Assert.Contains("GameOverTitle: sprite RunOver", Screen());
		Assert.Equal(0f, Time.timeScale);

		Run("wait 4");
		string screen = Screen();
		TimeSpan runTime = TimeSpan.FromSeconds(Game.gameEndTime);
		Assert.Contains(string.Format("GameOverRunTime: \"{0:D2}:{1:D2}\"", runTime.Minutes, runTime.Seconds), screen);
		Assert.True(Game.gameEndDistance > 0f);
		Assert.Contains("GameOverRestartButton", screen);

		Run("click GameOverTitleButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.titleScreenLevelName, 10);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void M9_CrossingTheFinishLineSavesTheBestTimeAndShowsTheLeaderboard()
	{
		Play(true);
		// A level set for a short run: the finish line comes as soon as the race starts.
		Game.marathonDistanceInKm = 0.03f;
		RunUntilMode(GameManagerLogic.GameModeType.FinishLineMode, 20);
		RunUntilMode(GameManagerLogic.GameModeType.RunEndMode, 20);
		Run("wait 4");
		TimeSpan runTime = TimeSpan.FromSeconds(Game.gameEndTime);
		string time = string.Format("{0:D2}:{1:D2}", runTime.Minutes, runTime.Seconds);
		Assert.Contains("RunTime: \"" + time + "\"", Screen());
		Assert.Contains("AcceptButtonDisabled", Screen());
		// The HUD's camera is off under the end screen: its pause button is neither shown nor clicked.
		Assert.DoesNotContain("PauseButton", Screen());
		Run("click PauseButton");
		Assert.Contains("nothing to click: PauseButton", output.ToString());

		Run("click IconButton3", "click AcceptButton", "wait 0.2");
		string screen = Screen();
		Assert.Contains("Row1Time: \"" + time + "\"", screen);
		Assert.Contains("Row1Icon3: sprite RunIcon3", screen);
		Assert.Contains("Row1Glow: sprite Glow", screen);
		Assert.Contains("Row2Time: \"15:00\"", screen);
		Assert.DoesNotContain("Row2Glow", screen);

		Run("click LeaderboardDoneButton");
		RunUntil(() => Screen().Contains("PlayButton:"), 10);
		Run("click PlayButton");
		Assert.Contains("LoadingBar: slider", Screen());
		Host.Boot(prefsPath);
		Assert.Equal(time, GlobalPointer.userDataManager.GetHighscoreString(0));
		Assert.Equal(3, GlobalPointer.userDataManager.GetHighscoreIconIndex(0));
	}

	[Fact]
	public void M10_PauseStopsTimeAndMusicAndItsMenuResumesRestartsAndExits()
	{
		PlayToObstacles();
		AudioSource music = GlobalPointer.musicManager.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);

		Run("key escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying);
		string clock = GlobalPointer.hudTimeDisplay.text;
		Run("wait 2");
		Assert.Equal(clock, GlobalPointer.hudTimeDisplay.text);
		Assert.Contains("ResumeButton", Screen());
		Assert.DoesNotContain("PauseButton", Screen());

		Run("click SoundOffButton");
		Assert.False(GlobalPointer.userDataManager.soundIsOn);
		Assert.Contains("SoundOffButtonChecked: sprite ToggleOn", Screen());
		Run("click SoundOnButton", "click ResumeButton", "wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.Contains("PauseButton", Screen());

		Run("click PauseButton", "click RestartButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.mainLevelName && Game.currentActiveGameMode == GameManagerLogic.GameModeType.CountdownMode, 10);
		Assert.Equal(1f, Time.timeScale);

		// Escape pauses; escape again, in the menu, exits to the title.
		Run("wait 1", "key escape", "key escape");
		RunUntil(() => Application.loadedLevelName == GlobalValues.titleScreenLevelName, 10);
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void AWrongOrLateSwipeCostsAHitButNotInTheTutorial()
	{
		Play(false);
		// Tutorial: the wrong swipe for the manhole; the hit plays but takes no speed.
		RunUntil(() => Screen().Contains("TutorialJumpPopup(Clone)"), 12);
		Run("swipe down");
		RunUntil(() => GlobalPointer.runnerAnimationPlayer.IsAnimationPlaying(Runner_AnimationPlayer.RunnerAnimationType.TakeHitSquirtDashFront), 2);
		Assert.Equal(3f, Runner.targetSpeedInKph);

		// Obstacle section: the right swipe made late, as the obstacle comes within 1.5 of the runner
		// (it meets it at about 1), does not save it.
		RunUntilMode(GameManagerLogic.GameModeType.ObstacleMode, 15);
		string swipe = null;
		RunUntil(() =>
		{
			Run("wait 0.0333");
			swipe = SeenSwipe(1.1f, 1.5f);
			return swipe != null;
		}, 10);
		float before = Runner.targetSpeedInKph;
		Run("swipe " + swipe, "wait 0.3");
		Assert.True(Runner.targetSpeedInKph < before - 1f);
	}

	[Fact]
	public void AHitBreaksTheDodgeStreak()
	{
		PlayToObstacles();
		// Two dodges, one obstacle let through, two more dodges: no streak of three yet.
		RunUntil(() => { DodgeStep(); return swipes == 2; }, 20);
		letThrough = 1;
		RunUntilHit(true, 10);
		RunUntil(() => { DodgeStep(); return swipes == 4; }, 20);
		Run("wait 0.5");
		Assert.DoesNotContain("TextPopupLabel", Screen());
		RunUntil(() => { DodgeStep(); return Screen().Contains("TextPopupLabel: \"X3\""); }, 20);
		Assert.Equal(5, swipes);
	}

	[Fact]
	public void AfterAResizeTheCullingTestSeesWhatTheGameCameraShows()
	{
		Play(true);
		// From the full screen (16:9) to a 4:3 window: the view grows taller.
		UnityEngine.Screen.SetResolution(1024, 768, false);
		Run("wait 0.0333");
		Vector3 nearTheTop = GlobalPointer.gameCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.95f, 10f));
		Assert.True(GlobalUtils.IsObjectVisibleByCamera(new Bounds(nearTheTop, Vector3.one * 0.01f), GlobalPointer.gameCameraFrustumPlanes));
	}
}
