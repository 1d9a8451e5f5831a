/*
 * Drives the title flow: Start, intro movie, loader, title panel, settings, sound and tutorial
 * toggles, leaderboard, credits, bios, comics, clear data and quit. Each test gets a freshly
 * booted world with its own prefs file from PlayerTest, and most reach the title or settings
 * through StartToTitle or StartToSettings. User data set before StartToTitle is already in place
 * when the title loads. Checks read the screen text, the captured output, the prefs file on disk
 * and live objects. Host.Boot with the same prefsPath restarts the world but keeps what was saved.
 */
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class TitleTests : PlayerTest
{
	/// <summary>
	/// Reads GlobalPointer on every call, so it follows whatever manager the pointer holds at that
	/// moment, including after a Host.Boot.
	/// </summary>
	static UserDataManager UserData
	{
		get { return GlobalPointer.userDataManager; }
	}

	/// <summary>
	/// Takes the first TitleScreenManager found, so it must only be read while one exists, that is
	/// while the Title level is loaded.
	/// </summary>
	static AudioSource Music
	{
		get { return ((TitleScreenManager)Object.FindObjectsOfType(typeof(TitleScreenManager))[0]).GetComponent<AudioSource>(); }
	}

	/// <summary>
	/// Linear search by object name that returns the first match; a missing slider throws, so the
	/// test fails instead of reading zero.
	/// </summary>
	static float Slider(string name)
	{
		foreach (UISlider slider in Object.FindObjectsOfType(typeof(UISlider)))
		{
			if (slider.name == name)
			{
				return slider.sliderValue;
			}
		}
		throw new System.ArgumentException("no slider " + name);
	}

	void StartToTitle()
	{
		// The movie's length plus one second lets the movie scene end and the Title level load
		// before the caller goes on.
		Run("click StartButton", "wait " + (TitleLevels.IntroMovieSeconds + 1f));
	}

	void StartToSettings()
	{
		StartToTitle();
		Run("click SettingsButton");
	}

	[Fact]
	public void T1_StartButtonAsksFullScreenAndGoesToTheMovieWithSoundOnOrTheLoaderWithSoundOff()
	{
		Run("click StartButton");
		Assert.True(UnityEngine.Screen.fullScreen);
		Assert.Equal("PCMovieScene", Application.loadedLevelName);

		// Turning sound off saves it to the prefs file, and the reboot on the same path starts a
		// world with sound off.
		Run("wait " + (TitleLevels.IntroMovieSeconds + 1f), "click SettingsButton", "click SoundOffButton");
		Host.Boot(prefsPath);
		// Clearing here means the movie check below sees only lines written after the reboot.
		output.Clear();
		Run("click StartButton");
		Assert.Equal("Loader", Application.loadedLevelName);
		Run("wait 0.5");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.DoesNotContain("movie:", output.ToString());
	}

	[Fact]
	public void T2_MoviePlaysThenTheTitleShowsWithoutTheMovieDelay()
	{
		Run("click StartButton", "wait 1");
		Assert.Equal("PCMovieScene", Application.loadedLevelName);
		Assert.Contains("movie: Intro (2 s)", output.ToString());
		Assert.True(((MoviePlayer)Object.FindObjectsOfType(typeof(MoviePlayer))[0]).GetComponent<AudioSource>().isPlaying);
		// One second already passed, so this wait runs past the movie's end.
		Run("wait " + TitleLevels.IntroMovieSeconds);
		Assert.True(UserData.alreadyPlayedIntroMovie);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Contains("PlayButton:", Screen());
	}

	[Fact]
	public void T3_LoaderContinuesTheBarForwardLoadsItsSceneAndResetsItsRequest()
	{
		StartToTitle();
		Run("click PlayButton", "wait 0.1");
		Assert.Equal("Loader", Application.loadedLevelName);
		// The loader bar starts from the value the title handed over, not from zero.
		float handedOver = Slider("LoaderBar");
		Assert.True(handedOver > 0f);
		Assert.Equal(LoaderManager.initialLoadingProgressBar, handedOver);

		Run("wait 0.06");
		Assert.True(Slider("LoaderBar") > handedOver);
		Run("wait 0.1");
		// After the load, the request falls back to Title and the handed-over progress to 0, so
		// the next pass through the loader starts clean.
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(LoaderManager.LoadingScene.Title, LoaderManager.sceneToLoad);
		Assert.Equal(0f, LoaderManager.initialLoadingProgressBar);
	}

	[Fact]
	public void T4_TitlePanelShowsAndTheMusicStarts()
	{
		// As the title loads, what its Start hides is not on the screen.
		Run("click StartButton");
		RunUntil(() => Application.loadedLevelName == GlobalValues.titleScreenLevelName, 5);
		Assert.DoesNotContain("LoadingBar", Screen());
		Assert.DoesNotContain("SoundOffIcon", Screen());
		Assert.DoesNotContain("SettingsBackButton", Screen());

		// One frame after the load is enough for the panel to show and the music to start.
		Run("wait 0.1");
		string screen = Screen();
		Assert.Contains("PlayButton:", screen);
		Assert.Contains("QuitButton:", screen);
		Assert.True(Music.GetComponent<MusicManagerLogic>().enabled);
		Assert.True(Music.isPlaying);
		Assert.False(Music.mute);
	}

	[Fact]
	public void T5_PlayShowsTheLoadingBarThenLoadsMainThroughTheLoader()
	{
		// Play is taken as soon as it shows.
		Run("click StartButton");
		// Polls every frame, so Play is clicked on the first frame it shows.
		RunUntil(() => Screen().Contains("PlayButton:"), 5);
		Run("click PlayButton");
		string screen = Screen();
		Assert.Contains("LoadingBar: slider", screen);
		Assert.DoesNotContain("PlayButton:", screen);
		Assert.False(Music.isPlaying);
		Run("wait 0.5");
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void T6_SettingsOpenAndGoBackByButtonOrEscape()
	{
		StartToSettings();
		Assert.Contains("SettingsBackButton:", Screen());
		Assert.DoesNotContain("PlayButton:", Screen());
		Run("click SettingsBackButton");
		Assert.Contains("PlayButton:", Screen());
		Assert.DoesNotContain("SettingsBackButton:", Screen());

		// Escape in settings only steps back to the title panel; contrast T15, where escape on the
		// panel ends the program.
		Run("click SettingsButton", "key escape");
		Assert.Contains("PlayButton:", Screen());
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void T7_SoundButtonsSaveTheSettingAndSilenceOrRestoreMusicAndEffects()
	{
		StartToSettings();
		Run("click SoundOffButton");
		Assert.False(UserData.soundIsOn);
		// Reads the file on disk, in key, tab, value form, to prove the setting was written at
		// once and not just held in memory.
		Assert.Contains("soundIsOn\t0", File.ReadAllText(prefsPath));
		string screen = Screen();
		Assert.Contains("SoundOnToggleOff:", screen);
		Assert.Contains("SoundOffToggleOn:", screen);
		// Sound off sets the global listener volume to 0 and mutes the title music as well.
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Music.mute);
		Run("click SettingsBackButton", "wait 0.1");
		Assert.Contains("SoundOffIcon:", Screen());

		Run("click SettingsButton", "click SoundOnButton");
		Assert.Contains("soundIsOn\t1", File.ReadAllText(prefsPath));
		Assert.Contains("SoundOnToggleOn:", Screen());
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Music.mute);
	}

	[Fact]
	public void T8_TutorialButtonsSaveTheFlagsAndTurningItOnRelocksTheComics()
	{
		StartToSettings();
		Run("click TutorialOffButton");
		Assert.False(UserData.IsTutorialOn());
		// Turning the tutorial off marks the tutorials as played.
		Assert.Contains("playedBattleStompTutorial\t1", File.ReadAllText(prefsPath));
		Assert.Contains("TutorialOffToggleOn:", Screen());

		// A comic is unlocked first so that turning the tutorial on can be seen to lock it again.
		UserData.SetComicUnlocked(UserDataManager.UnlockedBioType.PizzaGuy, true, true);
		Run("click TutorialOnButton");
		Assert.True(UserData.IsTutorialOn());
		Assert.False(UserData.IsComicUnlocked(UserDataManager.UnlockedBioType.PizzaGuy));
		Assert.Contains("playedDodgeTutorialPart1\t0", File.ReadAllText(prefsPath));
		Assert.Contains("TutorialOnToggleOn:", Screen());
	}

	[Fact]
	public void T9_MovieButtonOnThePCOnlyRestartsTheMusic()
	{
		StartToSettings();
		output.Clear();
		Run("click MovieButton");
		// The title plays the movie on handheld devices only.
		Assert.DoesNotContain("movie:", output.ToString());
		Assert.True(Music.isPlaying);
		Assert.Contains("MovieButton:", Screen());
	}

	[Fact]
	public void T10_LeaderboardShowsEachBestTimeWithItsIconAndTheNewRowGlows()
	{
		StartToSettings();
		// A 600 second time makes row 1 read 10:00 and pushes the 900 second default (15:00) down
		// to row 2; only the new row glows, and row 3 stays empty.
		UserData.IsNewHighscore(600, 1, true);
		Run("click LeaderboardButton");
		string screen = Screen();
		Assert.Contains("Row1Time: \"10:00\"", screen);
		Assert.Contains("Row1Icon1: sprite RunIcon1", screen);
		Assert.Contains("Row1Glow:", screen);
		Assert.Contains("Row2Time: \"15:00\"", screen);
		Assert.Contains("Row2Icon2: sprite RunIcon2", screen);
		Assert.DoesNotContain("Row2Glow:", screen);
		Assert.Contains("Row3Time: \"\"", screen);

		Run("click LeaderboardBackButton");
		Assert.Contains("LeaderboardButton:", Screen());
	}

	[Fact]
	public void T11_CreditsEmailOpensAMailtoUrlAndBackReturnsToSettings()
	{
		StartToSettings();
		Run("click CreditsButton", "click EmailButton");
		Assert.Contains("mailto:", output.ToString());
		Assert.Contains("CreditsText:", Screen());
		Run("click CreditsBackButton");
		Assert.Contains("CreditsButton:", Screen());
		Assert.DoesNotContain("CreditsText:", Screen());
	}

	[Fact]
	public void T12_BioButtonGlowsForANewBioOpensItAndNextPreviousWrap()
	{
		// Set before the title loads, the new-bio index makes the glowing button replace the plain
		// one.
		UserData.SetBioUnlocked(UserDataManager.UnlockedBioType.PizzaGuy, true, true);
		UserData.SetDisplayNewBioAuraIndex(UserDataManager.UnlockedBioType.PizzaGuy);
		StartToTitle();
		Assert.Contains("BioButtonGlow:", Screen());
		Assert.DoesNotContain("BioButton:", Screen());

		Run("click BioButtonGlow");
		Assert.Contains("BioPizzaGuyUnlocked:", Screen());
		// Opening the bio through the glow clears the index to -1.
		Assert.Equal(-1, UserData.displayNewBioAuraIndex);
		Run("click BioNextButton");
		Assert.Contains("BioHangGliderLocked:", Screen());

		// Opened through the plain button, the bios start at ManHole. Previous from there wraps to
		// FinalBoss, and Next wraps back.
		Run("click BioBackButton", "wait 0.1", "click BioButton");
		Assert.Contains("BioManHoleLocked:", Screen());
		Run("click BioPreviousButton");
		Assert.Contains("BioFinalBossLocked:", Screen());
		Run("click BioNextButton");
		Assert.Contains("BioManHoleLocked:", Screen());
		Run("key escape", "wait 0.1");
		Assert.Contains("PlayButton:", Screen());
		Assert.DoesNotContain("BioManHole", Screen());
	}

	[Fact]
	public void T13_ComicButtonShowsTheBossComicPagesInTurnThenCloses()
	{
		UserData.SetBioUnlocked(UserDataManager.UnlockedBioType.SquirtGun, true, true);
		StartToTitle();
		Run("click BioButton");
		// The first bio, ManHole, has no comic button; two Next clicks reach the unlocked
		// SquirtGun bio, which has one.
		Assert.DoesNotContain("BioComicButton:", Screen());
		Run("click BioNextButton", "click BioNextButton", "click BioComicButton");
		Assert.Contains("ComicSquirtGunPage1:", Screen());
		// Page 2 replaces page 1 after 1.6 s, and a further 3.2 s closes the comic back to its
		// bio.
		Run("wait 1.6");
		Assert.Contains("ComicSquirtGunPage2:", Screen());
		Assert.DoesNotContain("ComicSquirtGunPage1:", Screen());
		Run("wait 3.2");
		Assert.DoesNotContain("ComicSquirtGun", Screen());
		Assert.Contains("BioSquirtGunUnlocked:", Screen());
	}

	[Fact]
	public void T14_ClearUserDataPutsEverySavedValueBackToItsDefault()
	{
		UserData.IsNewHighscore(600, 1, true);
		UserData.SetBioUnlocked(UserDataManager.UnlockedBioType.ManHole, true, false);
		UserData.ResetTutorial(true, true);
		StartToSettings();
		// Sound is turned off first, so the clear can be seen to turn it back on.
		Run("click SoundOffButton", "click ClearDataButton");
		Assert.True(UserData.soundIsOn);
		Assert.True(UserData.IsTutorialOn());
		Assert.False(UserData.IsBioUnlocked(UserDataManager.UnlockedBioType.ManHole));
		// Clearing puts slot 0 back to 900 s, which the leaderboard shows as 15:00 with no other
		// row and no glow.
		Assert.Contains("highscores_0\t900", File.ReadAllText(prefsPath));
		Run("click LeaderboardButton");
		string screen = Screen();
		Assert.Contains("Row1Time: \"15:00\"", screen);
		Assert.Contains("Row2Time: \"\"", screen);
		Assert.DoesNotContain("Glow:", screen);
	}

	[Fact]
	public void T15_QuitButtonOrEscapeOnTheTitleEndsTheProgram()
	{
		StartToTitle();
		// Run returns false once the program has ended, so a reboot is needed before the escape
		// check.
		Assert.False(Run("click QuitButton"));

		Host.Boot(prefsPath);
		StartToTitle();
		Assert.False(Run("key escape"));
	}

	[Fact]
	public void LeaderboardOrBioClickedWhereTheirButtonIsNotShownChangesNothing()
	{
		StartToTitle();
		// On the title panel the leaderboard button is not shown, and the glow button shows only
		// for a new bio, so both clicks change nothing.
		Run("click LeaderboardButton", "click BioButtonGlow");
		string screen = Screen();
		Assert.Contains("PlayButton:", screen);
		Assert.DoesNotContain("Row1Time:", screen);
		Assert.DoesNotContain("BioBackButton:", screen);
	}

	[Fact]
	public void EscapeStepsBackFromTheLeaderboardAndTheCreditsToSettings()
	{
		StartToSettings();
		Run("click LeaderboardButton", "key escape");
		Assert.Contains("LeaderboardButton:", Screen());
		Assert.DoesNotContain("Row1Time:", Screen());
		Run("click CreditsButton", "key escape");
		Assert.Contains("CreditsButton:", Screen());
		Assert.DoesNotContain("CreditsText:", Screen());
	}

	[Fact]
	public void EscapeWhileAComicShowsClosesTheComicAndKeepsTheBio()
	{
		UserData.SetBioUnlocked(UserDataManager.UnlockedBioType.SquirtGun, true, true);
		StartToTitle();
		Run("click BioButton", "click BioNextButton", "click BioNextButton", "click BioComicButton");
		// While a comic shows, the bio's back button does nothing and page 1 stays.
		Run("click BioBackButton");
		Assert.Contains("ComicSquirtGunPage1:", Screen());
		// Escape closes only the comic; the bio stays until its own back button is clicked.
		Run("key escape", "wait 0.1");
		Assert.DoesNotContain("ComicSquirtGun", Screen());
		Assert.Contains("BioSquirtGunUnlocked:", Screen());
		Run("click BioBackButton", "wait 0.1");
		Assert.Contains("PlayButton:", Screen());
	}
}
