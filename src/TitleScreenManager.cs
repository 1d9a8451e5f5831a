/*
 * Runs the title scene as a state machine driven by Update and by button callbacks. Start hides
 * every panel. The intro movie is then played on handheld devices, followed by a 1.5 second wait,
 * unless it was already played or sound is off; in that case it goes straight to the title screen.
 * Buttons move between the settings, bio, leaderboard and credit panels, and each transition
 * checks the current state first. Play starts an asynchronous load whose progress feeds the
 * slider. Escape backs out of sub-screens and quits from any other state.
 */
using UnityEngine;

public class TitleScreenManager : MonoBehaviour
{	
	public UISlider loadingProgressBar;

	public TitleScreenPanel titleScreenPanel;
	public SettingScreenPanel settingScreenPanel;
	
	public BioScreenPanel bioScreenPanel;
	
	public LeaderboardTitleScreenPanel leaderboardScreenPanel; 
	
	public CreditScreenPanel creditScreenPanel;

	public string introMovieName = "Intro.mp4";

	private TitleScreenState currentState;
	
	private AsyncOperation asyncLoadOperation;

	private MusicManagerLogic musicManager;

	private enum TitleScreenState
	{
		Starting,
		MovieScreen,
		MovieScreenFrameDelay,
		TitleScreen,
		LoadingScreen,
		SettingScreen,
		BioScreen,
		LeaderboardScreen,
		CreditScreen,
	}
	
	void Awake()
	{
		ApplicationManagerLogic appManager = GlobalPointer.applicationManager;

        musicManager = GetComponent<MusicManagerLogic>();
	}
	
	void OnEnable()
	{
		// Invoke runs on scaled time, so a timeScale of 1 lets the 1.5 second delay after the
		// movie elapse.
		Time.timeScale = 1;
	}
	
	void OnDisable()
	{
	}
	
	void Start()
	{
		currentState = TitleScreenState.Starting;

		if (titleScreenPanel)
		{
			titleScreenPanel.Hide(false);
		}
		
		if (settingScreenPanel)
		{
			settingScreenPanel.Hide();
		}
		
		if (bioScreenPanel)
		{
			bioScreenPanel.Hide();
		}
		
		if (leaderboardScreenPanel)
		{
			leaderboardScreenPanel.Hide();
		}
		
		if (creditScreenPanel)
		{
			creditScreenPanel.Hide();
		}
		
		if (loadingProgressBar)
		{
			loadingProgressBar.sliderValue = 0;
			NGUITools.SetActive(loadingProgressBar.gameObject, false);
		}
	}

	public void PlayIntroMovie()
	{
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			Handheld.PlayFullScreenMovie(introMovieName,
			                             Color.black, 
			                             FullScreenMovieControlMode.CancelOnInput,
			                             FullScreenMovieScalingMode.AspectFill);
		}

        if (musicManager && musicManager.enabled)
        {
            musicManager.ResetAudio();
        }
	}
	
	void Update()
	{
		if (Input.GetKeyDown("escape"))
		{
			// Escape goes back one level from sub-screens. In every other state, including title,
			// movie and loading, it quits the application.
			switch(currentState)
			{
			case TitleScreenState.BioScreen:
				{
					bioScreenPanel.BioBackButtonPressed();
				}
				break;
			case TitleScreenState.SettingScreen:
				{
					SettingBackButtonPressed();
				}
				break;
			case TitleScreenState.LeaderboardScreen:
				{
					LeaderboardBackButtonPressed();
				}
				break;
			case TitleScreenState.CreditScreen:
				{
					CreditBackButtonPressed();
				}
				break;
			default:
				{
					Application.Quit();
				}
				break;
			}
		}

		switch(currentState)
		{
		case TitleScreenState.Starting:
			{
				// Starting lasts one frame. It picks the title screen when the intro was already
				// seen or sound is off, and the movie otherwise.
				if (GlobalPointer.userDataManager.alreadyPlayedIntroMovie || !GlobalPointer.userDataManager.soundIsOn)
				{
					GoToTitleScreenState();
				}
				else
				{
					GoToMovieScreenState();
				}
			}
			break;
		case TitleScreenState.MovieScreen:
			{
				// MovieScreen also lasts one frame. The movie is started and the state moves to
				// MovieScreenFrameDelay, which does nothing until the Invoke fires after 1.5
				// seconds.
				PlayIntroMovie();
				
				GoToMovieScreenFrameDelay();
			}
			break;
		case TitleScreenState.MovieScreenFrameDelay:
			{
			}
			break;
		case TitleScreenState.TitleScreen:
			{
			}
			break;
		case TitleScreenState.LoadingScreen:
			{
				if (loadingProgressBar && asyncLoadOperation != null)
				{
					// Only the first quarter of the slider tracks this load: progress 0.6 shows
					// 0.15. The same value is handed to LoaderManager.initialLoadingProgressBar.
					loadingProgressBar.sliderValue = 0.25f * asyncLoadOperation.progress;
					LoaderManager.initialLoadingProgressBar = loadingProgressBar.sliderValue;
				}
			}
			break;
			case TitleScreenState.SettingScreen:
			{
			}
			break;
			case TitleScreenState.BioScreen:
			{
			}
			break;
		case TitleScreenState.LeaderboardScreen:
			{
			}
			break;
		case TitleScreenState.CreditScreen:
			{
			}
			break;

		}
	}

	void GoToMovieScreenState()
	{
		if (titleScreenPanel)
		{
			titleScreenPanel.Hide(false);
		}
		
		if (settingScreenPanel)
		{
			settingScreenPanel.Hide();
		}
		
		if (bioScreenPanel)
		{
			bioScreenPanel.Hide();
		}
		
		if (leaderboardScreenPanel)
		{
			leaderboardScreenPanel.Hide();
		}
		
		if (creditScreenPanel)
		{
			creditScreenPanel.Hide();
		}
		
		currentState = TitleScreenState.MovieScreen;
	}
	
	void GoToMovieScreenFrameDelay()
	{
		currentState = TitleScreenState.MovieScreenFrameDelay;
		
		// Once marked, later Starting states skip the movie.
		if (!GlobalPointer.userDataManager.alreadyPlayedIntroMovie)
		{
			GlobalPointer.userDataManager.alreadyPlayedIntroMovie = true;
		}
		
		Invoke("GoToTitleScreenState", 1.5f);
	}

	void GoToTitleScreenState()
	{
		// Only the settings and bio panels are hidden here before the title panel is shown again.
		switch (currentState)
		{
		case TitleScreenState.SettingScreen:
			{
				if (settingScreenPanel)
				{
					settingScreenPanel.Hide();
				}
			}
			break;
		case TitleScreenState.BioScreen:
			{
				if (bioScreenPanel)
				{
					bioScreenPanel.Hide();
				}
			}
			break;
		}
		
		if (titleScreenPanel)
		{
			titleScreenPanel.UnHide();
		}
		
		if (musicManager && (! musicManager.enabled)) {
			musicManager.enabled = true;
		}
		
		currentState = TitleScreenState.TitleScreen;
	}
	
	void GoToLoadingScreenState()
	{
		// Play works only from the title screen. The load starts at most once, because
		// asyncLoadOperation is kept after the first call.
		if (currentState != TitleScreenState.TitleScreen)
		{
			return;
		}

		if (titleScreenPanel)
		{
			titleScreenPanel.Hide(false);
		}

		if (loadingProgressBar)
		{
			NGUITools.SetActive(loadingProgressBar.gameObject, true);
		}

		if (musicManager)
		{
			musicManager.PauseAudio();
		}
		
		if (asyncLoadOperation == null)
		{
			LoaderManager.sceneToLoad = LoaderManager.LoadingScene.MainGame;
			asyncLoadOperation = Application.LoadLevelAsync(GlobalValues.loaderScreenLevelName);
		}

		currentState = TitleScreenState.LoadingScreen;
	}

	void GoToSettingScreenState()
	{
		// Settings can be reached from the title screen or back from leaderboard or credits. The
		// state changes only when both the title and settings panels exist.
		if (currentState != TitleScreenState.TitleScreen
			&& currentState != TitleScreenState.LeaderboardScreen
			&& currentState != TitleScreenState.CreditScreen)
		{
			return;
		}
		
		if (titleScreenPanel && settingScreenPanel)
		{
			currentState = TitleScreenState.SettingScreen;
			
			titleScreenPanel.Hide(true);
			
			if (leaderboardScreenPanel)
			{
				leaderboardScreenPanel.Hide();
			}
			
			if (creditScreenPanel)
			{
				creditScreenPanel.Hide();
			}
			
			settingScreenPanel.UnHide();
		}
	}
	
	void GoToBioScreenState()
	{
		if (currentState != TitleScreenState.TitleScreen)
		{
			return;
		}
		
		if (titleScreenPanel && bioScreenPanel)
		{
			currentState = TitleScreenState.BioScreen;
			titleScreenPanel.Hide(true);
			bioScreenPanel.UnHide();
		}
	}
	
	void GoToLeaderboardScreenState()
	{
		// Leaderboard and credits open only from settings, and their back buttons return to
		// settings rather than to the title screen.
		if (currentState != TitleScreenState.SettingScreen)
		{
			return;
		}
		
		if (settingScreenPanel && leaderboardScreenPanel)
		{
			currentState = TitleScreenState.LeaderboardScreen;
			settingScreenPanel.Hide();
			leaderboardScreenPanel.UnHide();
		}
	}
	
	void GoToCreditScreenState()
	{
		if (currentState != TitleScreenState.SettingScreen)
		{
			return;
		}
		
		if (settingScreenPanel && creditScreenPanel)
		{
			currentState = TitleScreenState.CreditScreen;
			settingScreenPanel.Hide();
			creditScreenPanel.UnHide();
		}
	}

	public void PlayButtonPressed()
	{
		GoToLoadingScreenState();
	}

	public void BioButtonPressed()
	{
		GoToBioScreenState();
	}
	
	public void BioBackButtonPressed()
	{
		GoToTitleScreenState();
	}
	
	public void SettingButtonPressed()
	{
		GoToSettingScreenState();
	}
	
	public void SettingBackButtonPressed()
	{
		GoToTitleScreenState();
	}
	
	public void LeaderboardButtonPressed()
	{
		GoToLeaderboardScreenState();
	}
	
	public void LeaderboardBackButtonPressed()
	{
		GoToSettingScreenState();
	}
	
	public void CreditButtonPressed()
	{
		GoToCreditScreenState();
	}
	
	public void CreditBackButtonPressed()
	{
		GoToSettingScreenState();
	}
	
	/// <summary>
	/// Music pauses with the application and resumes when it returns. Without a music manager,
	/// nothing happens.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (musicManager)
		{
			if (pause)
			{
				musicManager.PauseAudio();
			}
			else
			{
				musicManager.UnPauseAudio();
			}
		}
	}
}
