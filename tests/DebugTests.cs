using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The developer tools of the Main level (jobs D1 to D7).
public class DebugTests : PlayerTest
{
	public DebugTests()
	{
		Application.LoadLevel(GlobalValues.mainLevelName);
	}

	// The debug interface shows with the pause menu.
	void Pause(float after)
	{
		Run("wait " + after, "click PauseButton");
	}

	[Fact]
	public void GodModeHoldsTheRunnersSpeed()
	{
		Pause(8);
		// Off as the option is, and a click as the menu opens turns it on.
		Assert.Contains("GodModeCheckbox: sprite GodModeCheckbox, unchecked", Screen());
		Assert.Contains("TimeScaleCheckbox: sprite TimeScaleCheckbox, unchecked", Screen());
		Run("click GodModeCheckbox");
		Assert.Contains("GodModeCheckbox: sprite GodModeCheckbox, checked", Screen());
		Assert.Contains("GodModeSlider: slider 0.80", Screen());

		// Past the tutorial's hits, which lower the target speed without god mode.
		Run("click ResumeButton", "wait 17");
		Assert.Equal(8f, GlobalPointer.runnerMovement.targetSpeedInKph, 3);
		Assert.Equal(8f, GlobalPointer.runnerMovement.currentSpeedInKph, 3);
	}

	[Fact]
	public void TimeScaleSlowsTheGameAndStopsItWhilePaused()
	{
		Pause(1);
		Run("click TimeScaleCheckbox", "click ResumeButton");
		float start = Time.time;
		Run("wait 2");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(1f, Time.time - start, 1);

		Pause(0);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void FpsCounterLabelShowsTheRate()
	{
		// The frames of each half-second window at 30 frames a second (its bounds vary by a frame).
		Run("wait 1");
		string rate = Regex.Match(Screen(), "FPSCounter: \"(\\d+)\"").Groups[1].Value;
		Assert.InRange(int.Parse(rate), 29, 31);
	}

	[Fact]
	public void ScreenshotKeyWritesAPngOfTheScreen()
	{
		DateTime start = DateTime.Now.AddSeconds(-1);
		Run("wait 1", "key 1");
		Assert.DoesNotContain("FPSCounter", Screen());
		Run("wait 0.2");
		Assert.Contains("FPSCounter", Screen());

		// One new file where DebugCapture puts its screenshots.
		File.Delete(Directory.GetFiles(Application.dataPath + "/../Screenshots/", "Screenshot_*.png")
			.Single(f => File.GetLastWriteTime(f) >= start));
	}

	[Fact]
	public void LoadedObjectsReportCountsAndNamesTheLevelsSounds()
	{
		TextWriter console = Console.Out;
		StringWriter report = new StringWriter();
		Console.SetOut(report);
		try
		{
			// A click where no report button is drawn is gone, not kept for a later frame.
			Host.Boot(prefsPath);
			Run("click List Loaded Sounds");
			Application.LoadLevel(GlobalValues.mainLevelName);
			Run("wait 1", "click Mono Garbage Collect");
			Assert.DoesNotContain("Number loaded", report.ToString());
			Run("click List Loaded Sounds");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("nothing to click: List Loaded Sounds", output.ToString());
		// The level's one sound, its music.
		Assert.Contains("Number loaded UnityEngine.AudioClip : 1", report.ToString());
		Assert.Contains("0. MainMusic (", report.ToString());
	}

	[Fact]
	public void LightsAreLoggedByName()
	{
		Run("wait 0.1");
		Assert.Contains("DirectionalLight", output.ToString().Split(Environment.NewLine));
	}

	[Fact]
	public void DemoEndButtonsSwapTheEndScreenAndTheLeaderboard()
	{
		// A level set for a short run: the end screen comes soon.
		GlobalPointer.gameManager.marathonDistanceInKm = 0.03f;
		RunUntil(() => Screen().Contains("DemoLeaderboardButton"), 60);
		Run("click DemoLeaderboardButton");
		string leaderboard = Screen();
		Run("click DemoEndScreenButton");
		string endScreen = Screen();

		Assert.Contains("Row1Time: \"15:00\"", leaderboard);
		Assert.DoesNotContain("AcceptButtonDisabled", leaderboard);
		Assert.Contains("AcceptButtonDisabled", endScreen);
		Assert.DoesNotContain("Row1Time", endScreen);
	}
}
