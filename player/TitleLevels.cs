// Builders of the title side's levels: the PC start level, PCMovieScene, Loader and Title; and the
// objects the title side loads with Resources.Load: the bio containers and the boss comics.
using UnityEngine;

/// <summary>
/// Register is the entry point: it gives Engine one builder per level name, and BuildResources
/// through Engine.Build. BuildTitle sets the static titleManager before it builds the panels, and
/// the panel builders read that field to wire their buttons.
/// </summary>
public static class TitleLevels
{
	/// <summary>
	/// Level name under which BuildMovieScene is registered.
	/// </summary>
	public const string MovieSceneLevel = "PCMovieScene";
	/// <summary>
	/// Used as the length of both the intro movie texture and its sound, so the two last the same 2
	/// seconds.
	/// </summary>
	public const float IntroMovieSeconds = 2f;
	// Layer of the comic camera and the comics, so that the title's buttons get no clicks while one shows.
	public const int ComicLayer = 14;
	/// <summary>
	/// Each comic gets this many page sprites, named "&lt;comic&gt;Page1" to "&lt;comic&gt;Page3".
	/// </summary>
	public const int ComicPageCount = 3;
	// Leaderboard icons 0 (none picked) to 3; the boss's first row uses 2.
	public const int RunIconCount = 4;

	// The bio containers, in UserDataManager.UnlockedBioType order: "BioManHole" ... "BioFinalBoss".
	public static readonly string[] BioContainerNames = BioNames();

	// The boss comics, in boss order (the battle manager's enemy index, as ComicManagerLogic loads them).
	public static readonly string[] ComicNames =
	{
		"ComicSquirtGun", "ComicPizzaGuy", "ComicCarriage", "ComicHelicopter", "ComicFoodTruck", "ComicFinalBoss",
	};

	/// <summary>
	/// Holds the TitleScreenManager of the latest BuildTitle call. It is null until BuildTitle
	/// runs, so the panel builders must run after it is assigned.
	/// </summary>
	static TitleScreenManager titleManager;

	/// <summary>
	/// Each level builder is keyed by its level name; the start level's name comes from
	/// Host.StartLevel.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterLevel(Host.StartLevel, BuildStart);
		Engine.RegisterLevel(MovieSceneLevel, BuildMovieScene);
		Engine.RegisterLevel(GlobalValues.loaderScreenLevelName, BuildLoader);
		Engine.RegisterLevel(GlobalValues.titleScreenLevelName, BuildTitle);
		Engine.Build(BuildResources);
	}

	/// <summary>
	/// Builds the names from the enum. Element i is "Bio" plus the name of enum value i, so array
	/// order follows enum order.
	/// </summary>
	static string[] BioNames()
	{
		// The count of 11 is fixed here, not read from the enum. An index with no named enum value
		// would format as its number, e.g. "Bio11".
		string[] names = new string[11];
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = "Bio" + (UserDataManager.UnlockedBioType)i;
		}
		return names;
	}

	static void BuildStart()
	{
		// The start level holds only a UI camera and a start button carrying PCInit.
		Build.Add<Camera>("UICamera", null).gameObject.AddComponent<UICamera>();
		Build.Button("StartButton", null).AddComponent<PCInit>();
	}

	static void BuildMovieScene()
	{
		MoviePlayer player = Build.Add<MoviePlayer>("MoviePlayer", null);
		player.gameObject.AddComponent<AudioSource>();
		// The movie texture and its sound are created with the same length.
		player.introMovie = MovieTexture.Create("Intro", IntroMovieSeconds, AudioClip.Create("IntroSound", IntroMovieSeconds));
	}

	static void BuildLoader()
	{
		Build.Add<Camera>("LoaderCamera", null);
		LoaderManager loader = Build.Add<LoaderManager>("LoaderManager", null);
		loader.progressBar = Build.Add<UISlider>("LoaderBar", null);
		// The bar starts empty.
		loader.progressBar.sliderValue = 0f;
	}

	// ---- resources ----

	static void BuildResources()
	{
		// One placeholder atlas with a 1x1 texture, shared by every bio and comic sprite built
		// below.
		UIAtlas atlas = Build.Add<UIAtlas>("PlaceholderAtlas", null);
		atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		atlas.spriteMaterial.mainTexture = new Texture2D(1, 1);
		Build.Prefab(atlas);

		// Index i is both the array position and the bioType, so container i is always of type i.
		for (int i = 0; i < BioContainerNames.Length; i++)
		{
			string name = BioContainerNames[i];
			BioContainer bio = Build.Add<BioContainer>(name, null);
			bio.bioType = (UserDataManager.UnlockedBioType)i;
			// Each container gets two child sprites. For "BioManHole" they are "BioManHoleLocked"
			// and "BioManHoleUnlocked", with sprite names equal to the object names.
			bio.lockedSprite = Build.Sprite(name + "Locked", bio.transform, name + "Locked");
			bio.lockedSprite.atlas = atlas;
			bio.unlockedSprite = Build.Sprite(name + "Unlocked", bio.transform, name + "Unlocked");
			bio.unlockedSprite.atlas = atlas;
			// Registered under the same name that BioContainerNames holds, which is the array the
			// bio panel receives.
			Engine.RegisterResource(name, Build.Prefab(bio.gameObject));
		}

		foreach (string name in ComicNames)
		{
			ComicsScreen comic = Build.Add<ComicsScreen>(name, null);
			// The comic root and every page sit on layer 14. Only the comic camera, with mask 1 <<
			// 14, draws them; the title camera masks that layer out.
			comic.gameObject.layer = ComicLayer;
			comic.comicPagesArray = new ComicPage[ComicPageCount];
			for (int page = 0; page < ComicPageCount; page++)
			{
				// Page names are 1-based while the array is 0-based: index 1 of "ComicPizzaGuy" is
				// "ComicPizzaGuyPage2".
				UISprite sprite = Build.Sprite(name + "Page" + (page + 1), comic.transform, name + "Page" + (page + 1));
				sprite.atlas = atlas;
				sprite.gameObject.layer = ComicLayer;
				comic.comicPagesArray[page] = sprite.gameObject.AddComponent<ComicPage>();
			}
			Engine.RegisterResource(name, Build.Prefab(comic.gameObject));
		}
	}

	// ---- Title ----

	static void BuildTitle()
	{
		Build.Add<AudioListenerManager>("AudioListenerManager", null).gameObject.tag = GlobalValues.audioListernerTag;

		// Assigned before any Build*Panel call below, because those calls copy it into their
		// buttons.
		titleManager = Build.Add<TitleScreenManager>("TitleManager", null);
		MusicManagerLogic music = titleManager.gameObject.AddComponent<MusicManagerLogic>();
		music.music = AudioClip.Create("TitleMusic", 90f);
		// The 90-second title music is built disabled. MusicManagerLogic only runs its Update, and
		// so only starts playback, while the component is enabled.
		music.enabled = false;

		Transform root = Build.Add<UIRoot>("UIRoot", null).transform;
		Camera hudCamera = Build.Add<Camera>("TitleCamera", root);
		// Clearing bit 14 lets the title camera draw every layer except the comic layer.
		hudCamera.cullingMask = ~(1 << ComicLayer);
		hudCamera.gameObject.AddComponent<UICamera>();

		titleManager.loadingProgressBar = Build.Add<UISlider>("LoadingBar", root);
		titleManager.titleScreenPanel = BuildTitlePanel(root);
		titleManager.settingScreenPanel = BuildSettingPanel(root);
		titleManager.leaderboardScreenPanel = BuildLeaderboardPanel(root);
		titleManager.creditScreenPanel = BuildCreditPanel(root);
		titleManager.bioScreenPanel = BuildBioPanel(root, hudCamera);
	}

	/// <summary>
	/// Creates an object under root holding a UIPanel plus T, and returns the T.
	/// </summary>
	static T Panel<T>(string name, Transform root) where T : Component
	{
		GameObject panel = Build.Obj(name, root);
		panel.AddComponent<UIPanel>();
		return panel.AddComponent<T>();
	}

	/// <summary>
	/// Returns the button object rather than the T, so callers fetch T again with GetComponent to
	/// wire it.
	/// </summary>
	static GameObject Button<T>(string name, Transform parent) where T : Component
	{
		GameObject button = Build.Button(name, parent);
		button.AddComponent<T>();
		return button;
	}

	static TitleScreenPanel BuildTitlePanel(Transform root)
	{
		TitleScreenPanel panel = Panel<TitleScreenPanel>("TitlePanel", root);
		Transform t = panel.transform;
		panel.titleObject = Build.Sprite("TitleLogo", t, "TitleLogo").gameObject;
		panel.copyrightObject = Build.Label("Copyright", t, "(c) Studio").gameObject;

		GameObject play = Button<TitlePlayButton>("PlayButton", t);
		play.GetComponent<TitlePlayButton>().titleManager = titleManager;

		GameObject settings = Button<TitleSettingButton>("SettingsButton", t);
		settings.GetComponent<TitleSettingButton>().titleManager = titleManager;
		// The settings button also carries SoundOffSprite, whose icon is a child sprite of the
		// button.
		settings.AddComponent<SoundOffSprite>().soundSprite = Build.Sprite("SoundOffIcon", settings.transform, "SoundOffIcon");

		// Two bio buttons: the plain one (displayWhenGlow false) and the glow one (true), which
		// also gets TitleBioButtonGlow.
		GameObject bio = BioButton("BioButton", t, false);
		GameObject bioGlow = BioButton("BioButtonGlow", t, true);
		bioGlow.AddComponent<TitleBioButtonGlow>();

		panel.pcQuitButton = Button<TitlePCQuitButton>("QuitButton", t);
		panel.objectToHideArray = new GameObject[] { play, settings, bio, bioGlow };
		return panel;
	}

	static GameObject BioButton(string name, Transform parent, bool displayWhenGlow)
	{
		GameObject button = Build.Button(name, parent);
		TitleBioButton bioButton = button.AddComponent<TitleBioButton>();
		bioButton.titleManager = titleManager;
		bioButton.displayWhenGlow = displayWhenGlow;
		// Takes the UISprite that Build.Button left on the object; GetComponent gives null if
		// there is none.
		bioButton.backgroundButton = button.GetComponent<UISprite>();
		return button;
	}

	static SettingScreenPanel BuildSettingPanel(Transform root)
	{
		SettingScreenPanel panel = Panel<SettingScreenPanel>("SettingsPanel", root);
		Transform t = panel.transform;

		// Each setting gets one button per value, e.g. "SoundOnButton" sets sound on and
		// "SoundOffButton" sets it off.
		GameObject soundOn = SoundButton("SoundOn", t, true);
		GameObject soundOff = SoundButton("SoundOff", t, false);
		GameObject tutorialOn = TutorialButton("TutorialOn", t, true);
		GameObject tutorialOff = TutorialButton("TutorialOff", t, false);

		GameObject movie = Button<SettingMovieButton>("MovieButton", t);
		movie.GetComponent<SettingMovieButton>().titleManager = titleManager;
		GameObject leaderboard = Button<SettingLeaderboardButton>("LeaderboardButton", t);
		leaderboard.GetComponent<SettingLeaderboardButton>().titleManager = titleManager;
		GameObject credits = Button<SettingCreditButton>("CreditsButton", t);
		credits.GetComponent<SettingCreditButton>().titleManager = titleManager;
		// The clear-data button is the only one on this panel that is not given titleManager.
		GameObject clear = Button<ClearUserDataButton>("ClearDataButton", t);
		GameObject back = Button<SettingBackButton>("SettingsBackButton", t);
		back.GetComponent<SettingBackButton>().titleManager = titleManager;

		panel.objectToHideArray = new GameObject[] { soundOn, soundOff, tutorialOn, tutorialOff, movie, leaderboard, credits, clear, back };
		return panel;
	}

	// "<prefix>Button" and its toggle "<prefix>Toggle", whose sprites "<prefix>ToggleOn"/"<prefix>ToggleOff"
	// show whether the setting is at this button's value.
	static GameObject SoundButton(string prefix, Transform parent, bool value)
	{
		GameObject button = Build.Button(prefix + "Button", parent);
		button.AddComponent<SettingSoundButton>().enabledSound = value;
		SettingSoundToggle toggle = Build.Add<SettingSoundToggle>(prefix + "Toggle", button.transform);
		toggle.soundEnabledToggle = value;
		// Object names carry the prefix, but all toggles share the sprite names "ToggleOn" and
		// "ToggleOff".
		toggle.onToggle = Build.Sprite(prefix + "ToggleOn", toggle.transform, "ToggleOn");
		toggle.offToggle = Build.Sprite(prefix + "ToggleOff", toggle.transform, "ToggleOff");
		return button;
	}

	static GameObject TutorialButton(string prefix, Transform parent, bool value)
	{
		GameObject button = Build.Button(prefix + "Button", parent);
		button.AddComponent<SettingTutorialButton>().enabledTutorial = value;
		SettingTutorialToggle toggle = Build.Add<SettingTutorialToggle>(prefix + "Toggle", button.transform);
		toggle.tutorialEnabledToggle = value;
		toggle.onToggle = Build.Sprite(prefix + "ToggleOn", toggle.transform, "ToggleOn");
		toggle.offToggle = Build.Sprite(prefix + "ToggleOff", toggle.transform, "ToggleOff");
		return button;
	}

	// Rows "Row1".."Row4": time label "Row<n>Time", glow "Row<n>Glow", icons "Row<n>Icon0".."Row<n>Icon3".
	static LeaderboardTitleScreenPanel BuildLeaderboardPanel(Transform root)
	{
		LeaderboardTitleScreenPanel panel = Panel<LeaderboardTitleScreenPanel>("LeaderboardPanel", root);
		Transform t = panel.transform;
		// Five slots: rows 1 to 4 at indices 0 to 3, then the back button at index 4.
		GameObject[] shown = new GameObject[5];
		for (int i = 0; i < 4; i++)
		{
			string name = "Row" + (i + 1);
			LeaderboardScreenTimeInfo row = Build.Add<LeaderboardScreenTimeInfo>(name, t);
			// timeIndex is 0-based while the object names are 1-based, so "Row1" has timeIndex 0.
			row.timeIndex = i;
			row.timeLabel = Build.Label(name + "Time", row.transform, "");
			row.glowSprite = Build.Sprite(name + "Glow", row.transform, "RowGlow");
			row.timeIcon = Build.Add<LeaderboardRunTimeIcon>(name + "Icon", row.transform);
			row.timeIcon.iconArray = new UIWidget[RunIconCount];
			for (int icon = 0; icon < RunIconCount; icon++)
			{
				// Icon 0 uses "RunIconNone"; icons 1 to 3 use "RunIcon1" to "RunIcon3".
				row.timeIcon.iconArray[icon] = Build.Sprite(name + "Icon" + icon, row.timeIcon.transform, icon == 0 ? "RunIconNone" : "RunIcon" + icon);
			}
			shown[i] = row.gameObject;
		}
		GameObject back = Button<LeaderboardTitleBackButton>("LeaderboardBackButton", t);
		back.GetComponent<LeaderboardTitleBackButton>().titleManager = titleManager;
		shown[4] = back;
		panel.objectToHideArray = shown;
		return panel;
	}

	static CreditScreenPanel BuildCreditPanel(Transform root)
	{
		CreditScreenPanel panel = Panel<CreditScreenPanel>("CreditsPanel", root);
		Transform t = panel.transform;
		GameObject text = Build.Label("CreditsText", t, "Credits").gameObject;
		GameObject email = Button<CreditScreenEmailButton>("EmailButton", t);
		GameObject back = Button<CreditScreenBackButton>("CreditsBackButton", t);
		back.GetComponent<CreditScreenBackButton>().titleManager = titleManager;
		panel.objectToHideArray = new GameObject[] { text, email, back };
		return panel;
	}

	static BioScreenPanel BuildBioPanel(Transform root, Camera hudCamera)
	{
		BioScreenPanel panel = Panel<BioScreenPanel>("BioPanel", root);
		Transform t = panel.transform;
		panel.titleManager = titleManager;
		// The same array instance that BuildResources registered its containers from.
		panel.bioContainerResourceName = BioContainerNames;
		panel.centerAnchor = Build.Add<UIAnchor>("BioAnchor", t);

		GameObject next = Button<BioNextButton>("BioNextButton", t);
		next.GetComponent<BioNextButton>().bioScreenPanel = panel;
		GameObject previous = Button<BioPreviousButton>("BioPreviousButton", t);
		previous.GetComponent<BioPreviousButton>().bioScreenPanel = panel;
		GameObject back = Button<BioBackButton>("BioBackButton", t);
		back.GetComponent<BioBackButton>().bioScreenPanel = panel;

		// The comic camera and its panel, off until a comic shows.
		Camera comicCamera = Build.Add<Camera>("ComicCamera", root);
		// Only layer 14, the exact complement of the title camera's mask.
		comicCamera.cullingMask = 1 << ComicLayer;
		comicCamera.enabled = false;
		// Both the camera and its UICamera start disabled.
		comicCamera.gameObject.AddComponent<UICamera>().enabled = false;
		// The comic panel is a child of the comic camera and is placed on layer 14.
		GameObject comicPanel = Build.Obj("ComicPanel", comicCamera.transform);
		comicPanel.layer = ComicLayer;
		comicPanel.AddComponent<UIPanel>();
		comicPanel.AddComponent<ComicsPanel>();

		GameObject comic = Button<BioComicButton>("BioComicButton", t);
		panel.comicButton = comic.GetComponent<BioComicButton>();
		// The comic button gets the comic names in boss order, plus both the title camera and the
		// comic camera.
		panel.comicButton.comicResourceName = ComicNames;
		panel.comicButton.hudCamera = hudCamera;
		panel.comicButton.comicCamera = comicCamera;

		// The comic button is hidden along with the navigation buttons.
		panel.objectToHideArray = new GameObject[] { next, previous, back, comic };
		return panel;
	}
}
