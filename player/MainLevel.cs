// Builder of the "Main" level: the run, from countdown to finish line. Boss parts (enemies, comics, VS
// screens, attack buttons and minigames, battle background) come from player/Bosses.cs.
//
// The world: the runner stands at x 0 facing +x, obstacles come in from x 16 (off camera) and scroll to
// -x; the game camera looks down +z from obstacleCameraPosition. Interface layers: HUD 5 (UI), end game
// 11, game over 12 (each seen by its own UICamera); the world's cameras draw the other layers.
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public static class MainLevel
{
	/// <summary>
	/// Every HUD object and every HUD prefab (fade screen, text popup, countdown, stamina box,
	/// tutorial popups) is put on this layer, so only the HUD camera draws them. Its mask is 1
	/// &lt;&lt; 5 = 32.
	/// </summary>
	public const int HudLayer = 5;
	/// <summary>
	/// The end game root, its leaderboard screens and DebugTools' two demo buttons use this layer.
	/// The end game camera's mask is 1 &lt;&lt; 11 = 2048.
	/// </summary>
	public const int EndGameLayer = 11;
	/// <summary>
	/// The game over root and its results use this layer. The game over interface camera's mask is
	/// 1 &lt;&lt; 12 = 4096.
	/// </summary>
	public const int GameOverLayer = 12;
	// What the world's cameras draw: every layer but the interface's.
	const int WorldLayers = ~(1 << HudLayer | 1 << EndGameLayer | 1 << GameOverLayer | 1 << DebugTools.DebugLayer | 1 << TitleLevels.ComicLayer);

	/// <summary>
	/// The game, environment and game-over cameras are all placed here, and ObstacleManagerLogic
	/// gets the same value. From here a camera stands 2 ahead of the runner at x 0, 1.5 up and 10
	/// back from the runner's plane at z 0.
	/// </summary>
	public static readonly Vector3 ObstacleCameraPosition = new Vector3(2f, 1.5f, -10f);

	// Tutorial popup resource names, as PrefabContainer holds them.
	static readonly string[] TutorialPopupNames =
	{
		"TutorialJumpPopup", "TutorialSlidePopup", "TutorialDodgeLeftPopup", "TutorialDodgeRightPopup",
		"TutorialThrowPopup", "TutorialDashPopup", "TutorialStompPopup",
	};

	/// <summary>
	/// Ties the main level name to BuildMain, which builds the whole scene on each load. The seven
	/// tutorial popups are built through Engine.Build and stored as resources, so PrefabContainer
	/// can find them by the names set in BuildHud.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterLevel(GlobalValues.mainLevelName, BuildMain);
		Engine.Build(() =>
		{
			foreach (string popupName in TutorialPopupNames)
			{
				// Each name is used three times: as the resource key, the object's name and its
				// sprite name. BuildHud hands these same strings to PrefabContainer by index 0 to
				// 6, so the order of TutorialPopupNames must stay in step with those assignments.
				Engine.RegisterResource(popupName, Build.Prefab(TutorialPopup(popupName)));
			}
		});
	}

	static SimpleAnimatedSpritePopup TutorialPopup(string name)
	{
		// The popup starts at the scene root, and Build.Prefab then turns it into an asset.
		SimpleAnimatedSpritePopup popup = Build.Add<SimpleAnimatedSpritePopup>(name, null);
		popup.gameObject.AddComponent<UISprite>().spriteName = name;
		// The prefab carries the HUD layer itself. Copies attached later under TutorialPopups are
		// made after BuildHud's SetLayer has run, so they would not get the layer from it.
		Build.SetLayer(popup.gameObject, HudLayer);
		return popup;
	}

	/// <summary>
	/// The build order matters. Each step either needs objects made by an earlier one, or fills the
	/// cameras dictionary that later steps read. The keys are Game, Environment, Battle2D, FX,
	/// Comic, GameOver and HUD, and BuildEndGame adds EndGame.
	/// </summary>
	static void BuildMain()
	{
		// Pools first: the other objects spawn from them as they wake.
		Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		// Thirteen pools, all made before any object that spawns from them. The dictionary keeps
		// them so BuildHud can move the interface pools under the HUD root.
		foreach (string poolName in new string[] {
			GlobalValues.obstacleSpawnPool, GlobalValues.obstacleDetectionSpawnPool, GlobalValues.backgroundSpawnPool,
			GlobalValues.playerFxSpawnPool, GlobalValues.fxSpawnPool, GlobalValues.projectileSpawnPool,
			GlobalValues.criticalAttackSpawnPool, GlobalValues.colliderSpawnPool, GlobalValues.mainHudSpawnPool,
			GlobalValues.popupSpawnPool, GlobalValues.battlePopupSpawnPool, GlobalValues.staminaHudBoxSpawnPool,
			GlobalValues.projectorSpawnPool })
		{
			// The key is the GlobalValues name the game scripts spawn from. Host.ShowWorld also
			// reads the obstacle and projectile pools through PoolManager.Pools by these names.
			pools[poolName] = PoolManager.Pools.Create(poolName);
		}

		// The tag lets other scripts find the listener manager through the misspelled GlobalValues
		// field as it stands.
		Build.Add<AudioListenerManager>("AudioListenerManager", null).gameObject.tag = GlobalValues.audioListernerTag;

		// The HUD, with its camera, the pools its popups come from and the prefab container.
		UIRoot hudRoot = BuildHud(pools);

		// The gesture object, before the runner that listens to it.
		GameObject gestures = Build.Obj("Gestures", null);
		// The runner's scripts look this object up by its tag.
		gestures.tag = GlobalValues.gestureManagerTag;
		gestures.AddComponent<SwipeGestureRecognizer>();
		gestures.AddComponent<GestureManagerLogic>();

		// The runner is built before the cameras, and Bosses.BuildBattleLevel gets this same
		// object.
		GameObject runner = BuildRunner();

		// Takes the HUD root only to reach the HUD camera that BuildHud already made under it.
		Dictionary<string, Camera> cameras = BuildCameras(hudRoot);
		BuildBackground(cameras);

		// Adds the EndGame key to the same dictionary. The RenderingManager assignments below read
		// cameras["EndGame"], so they must come after this call.
		EndGameLogic endGame = BuildEndGame(cameras);
		// Keeps the HUD root so it can work with the HUD. The game over interface camera it makes
		// stays out of the dictionary.
		GameOverLogic gameOver = BuildGameOver(hudRoot, cameras);

		// RenderingManager gets a reference to every camera. DebugTools later adds the debug
		// camera to it.
		RenderingManager renderingManager = Build.Add<RenderingManager>("RenderingManager", null);
		renderingManager.environmentCamera = cameras["Environment"];
		renderingManager.battleBackgroundCamera = cameras["Battle2D"];
		renderingManager.gameCamera = cameras["Game"];
		renderingManager.fxCamera = cameras["FX"];
		renderingManager.hudCamera = cameras["HUD"];
		renderingManager.comicCamera = cameras["Comic"];
		renderingManager.endGameCamera = cameras["EndGame"];
		renderingManager.gameOverCamera = cameras["GameOver"];
		// This is the world camera with RunnerCamera from BuildCameras, not the game over
		// interface camera.
		gameOver.mainCamera = cameras["GameOver"];

		// Must run after BuildGameOver, because GameManagerLogic keeps the game over screen.
		BuildGameManager(gameOver);

		Bosses.BuildBattleLevel(cameras["Comic"], runner);
		// Runs last. It needs the RenderingManager to store the debug camera on, and the end
		// game's leaderboard entry and screen for DemoEndScript.
		DebugTools.Build(renderingManager, endGame);
	}

	// ---- HUD ----

	static UIRoot BuildHud(Dictionary<string, SpawnPool> pools)
	{
		// The HUD root sits at the scene root. Everything under it gets the HUD layer at the end
		// of this method.
		UIRoot root = Build.Add<UIRoot>("HUD", null);
		Transform hud = root.transform;
		// One panel on the root holds the HUD's widgets. The pause menu gets its own panel below.
		root.gameObject.AddComponent<UIPanel>();
		// The first child under the root. BuildCameras finds it with GetComponentInChildren on the
		// HUD root.
		Camera hudCamera = Build.Add<Camera>("HUDCamera", hud);
		// Draws layer 5 only: 1 << 5 = 32.
		hudCamera.cullingMask = 1 << HudLayer;
		hudCamera.gameObject.AddComponent<UICamera>();

		// Pools whose copies belong to the interface: under the root, so popups find their UIRoot.
		pools[GlobalValues.mainHudSpawnPool].transform.parent = hud;
		// Popups spawned from this pool land under the HUD root, like those from the main HUD and
		// battle popup pools.
		pools[GlobalValues.popupSpawnPool].transform.parent = hud;
		pools[GlobalValues.battlePopupSpawnPool].transform.parent = hud;
		// PrefabContainer attaches tutorial popups under this object.
		Transform tutorialPopups = Build.Obj("TutorialPopups", hud).transform;

		// Sits at the scene root, outside the HUD, so the SetLayer at the end does not touch it.
		// Its prefabs set their own layer.
		PrefabContainer prefabs = Build.Add<PrefabContainer>("PrefabContainer", null);
		// Build.Prefab makes each of these an asset, out of the scene, that copies are then made
		// from.
		prefabs.fadeScreen = Build.Prefab(FadeScreenPrefab());
		prefabs.simpleDisplayTextPopup = Build.Prefab(TextPopupPrefab());
		prefabs.tutorialPopupAttachParent = tutorialPopups;
		// Indexes 0 to 6 follow the order of TutorialPopupNames: jump, slide, dodge left, dodge
		// right, throw, dash, stomp.
		prefabs.tutorialJumpPopupResourceName = TutorialPopupNames[0];
		prefabs.tutorialSlidePopupResourceName = TutorialPopupNames[1];
		prefabs.tutorialDodgeLeftPopupResourceName = TutorialPopupNames[2];
		prefabs.tutorialDodgeRightPopupResourceName = TutorialPopupNames[3];
		prefabs.tutorialThrowPopupResourceName = TutorialPopupNames[4];
		prefabs.tutorialDashPopupResourceName = TutorialPopupNames[5];
		prefabs.tutorialStompPopupResourceName = TutorialPopupNames[6];

		// Collects the HUD's widgets and the pause menu onto one component, which the fields below
		// fill in.
		SetHudGlobalPointers pointers = root.gameObject.AddComponent<SetHudGlobalPointers>();
		pointers.rootUI = root;

		UISlider speedBar = Build.Add<UISlider>("SpeedBar", hud);
		// A UISlider resizes its foreground, so the fill sprite's transform is what the speed
		// value moves.
		speedBar.foreground = Build.Add<UIFilledSprite>("SpeedBarFill", speedBar.transform).transform;
		pointers.speedBarSlider = speedBar;
		pointers.speedBarGlow = Build.Sprite("SpeedBarGlow", speedBar.transform, "SpeedBarGlow");
		// The glow starts switched off under the speed bar.
		pointers.speedBarGlow.gameObject.active = false;
		pointers.speedTargetBar = Build.Add<UIFilledSprite>("SpeedTargetBar", hud);
		// The clock starts out showing "00:00".
		pointers.timeDisplayLabel = Build.Label("Clock", hud, "00:00");
		UISlider distanceBar = Build.Add<UISlider>("DistanceBar", hud);
		// Same slider and fill layout as the speed bar, but for the distance run.
		distanceBar.foreground = Build.Add<UIFilledSprite>("DistanceBarFill", distanceBar.transform).transform;
		pointers.distanceBarSlider = distanceBar;

		StaminaCounter stamina = Build.Add<StaminaCounter>("Stamina", hud);
		// Stamina boxes come from their own pool. That pool is moved under the counter on the next
		// line, so the boxes land under it.
		stamina.staminaBoxPrefab = Build.Prefab(StaminaBoxPrefab());
		pools[GlobalValues.staminaHudBoxSpawnPool].transform.parent = stamina.transform;

		// The pause menu before its button, so that the escape that opens it is not also seen by the
		// menu's exit button in the same frame.
		PauseMenu pauseMenu = Build.Add<PauseMenu>("PauseMenu", hud);
		pauseMenu.gameObject.AddComponent<UIPanel>();
		Transform menu = pauseMenu.transform;
		// Resume and the pause button further down both use PauseButtonHandler.
		Build.Button("ResumeButton", menu).AddComponent<PauseButtonHandler>();
		Build.Button("RestartButton", menu).AddComponent<PauseRestartButton>();
		Build.Button("ExitButton", menu).AddComponent<PauseExitButton>();
		// Two sound buttons: one turns sound on, the other turns it off.
		SoundButton("SoundOnButton", menu, true);
		SoundButton("SoundOffButton", menu, false);
		pointers.pauseMenuUI = pauseMenu;
		// Added after the pause menu, as the comment above explains.
		pointers.pauseMenuButton = Build.Button("PauseButton", hud).AddComponent<PauseButtonHandler>();

		// The boss battle widgets are added here, before SetLayer, so they get the HUD layer too.
		Bosses.BuildBattleHud(hud, pointers);

		// Runs last, after every child above (Bosses' battle HUD included) exists, so all of them
		// get layer 5. Objects spawned from the pools later get their layer from their own prefabs
		// instead.
		Build.SetLayer(root.gameObject, HudLayer);
		return root;
	}

	/// <summary>
	/// soundOn is true for SoundOnButton and false for SoundOffButton. The same flag goes to both
	/// PauseSoundButton and PauseSoundToggle.
	/// </summary>
	static void SoundButton(string name, Transform parent, bool soundOn)
	{
		GameObject button = Build.Button(name, parent);
		button.AddComponent<PauseSoundButton>().enabledSound = soundOn;
		PauseSoundToggle toggle = button.AddComponent<PauseSoundToggle>();
		toggle.soundEnabledToggle = soundOn;
		// Each button gets a pair of child sprites, named after the button, for the on and off
		// toggle pictures.
		toggle.onToggle = Build.Sprite(name + "Checked", button.transform, "ToggleOn");
		toggle.offToggle = Build.Sprite(name + "Unchecked", button.transform, "ToggleOff");
	}

	/// <summary>
	/// The fade screen prefab is a UITexture under a FadeScreen. It is given the HUD layer so that
	/// its copies show on the HUD camera.
	/// </summary>
	static FadeScreen FadeScreenPrefab()
	{
		FadeScreen fade = Build.Add<FadeScreen>("FadeScreen", null);
		fade.fadeScreenTexture = Build.Add<UITexture>("FadeScreenTexture", fade.transform);
		Build.SetLayer(fade.gameObject, HudLayer);
		return fade;
	}

	static SimpleDisplayTextPopup TextPopupPrefab()
	{
		SimpleDisplayTextPopup popup = Build.Add<SimpleDisplayTextPopup>("TextPopup", null);
		// The label starts out empty.
		popup.textLabel = Build.Label("TextPopupLabel", popup.transform, "");
		Build.SetLayer(popup.gameObject, HudLayer);
		return popup;
	}

	static CountdownPopup CountdownPrefab()
	{
		// Built the same way as the text popup, and handed to CountdownToStartManagerLogic in
		// BuildGameManager.
		CountdownPopup countdown = Build.Add<CountdownPopup>("Countdown", null);
		countdown.textLabel = Build.Label("CountdownLabel", countdown.transform, "");
		Build.SetLayer(countdown.gameObject, HudLayer);
		return countdown;
	}

	static StaminaBox StaminaBoxPrefab()
	{
		// Each box holds an empty sprite and a full sprite, one above the other.
		StaminaBox box = Build.Add<StaminaBox>("StaminaBox", null);
		box.emptyBox = Build.Sprite("StaminaEmpty", box.transform, "StaminaEmpty");
		box.fullBox = Build.Sprite("StaminaFull", box.transform, "StaminaFull");
		Build.SetLayer(box.gameObject, HudLayer);
		return box;
	}

	// ---- the runner ----

	static readonly string[] RunnerClipNames =
	{
		"Race_Start_Loop", "Race_Start", "Run", "Run_Sprint",
		"Dodge_Backward", "Dodge_Backward_Slow", "Dodge_Forward", "Dodge_Forward_Slow",
		"Jump", "Jump_Slow", "Slide", "Slide_Slow",
		"Takehit_SquirtShoot", "Takehit_SquirtShoot_Down", "Takehit_SquirtDash_Front", "Takehit_SquirtDash_Back",
		"Takehit_Drop", "TakeHit_BossDrop", "Takehit_Slide", "TakeHit_PizzaThrown", "TakeHit_FlowersThrown",
		"TakeHit_HotDogThrown", "Stomp_Start", "Stomp_Fail", "Stomp_Attack", "Throw_Start", "Throw_Loop",
		"Throw_End_Fast", "Dash_Start", "Dash_Loop", "Dash_Fail", "Dash_Attack", "Defeated_Start",
		"Defeated_Loop", "FightVictory_Start", "FightVictory_Loop", "FightVictory_End", "FinishLine",
	};

	/// <summary>
	/// Prefix checks are case-sensitive, so "Take" matches both "Takehit_" and "TakeHit_". For
	/// example, "Slide_Slow" gives 1 s, "TakeHit_BossDrop" gives 0.5 s, "FinishLine" gives 2 s, and
	/// "Dash_Loop" falls through to 1 s. Race_Start never reaches this method.
	/// </summary>
	static float RunnerClipLength(string name)
	{
		if (name.StartsWith("Dodge_") || name.StartsWith("Jump") || name.StartsWith("Slide"))
		{
			return 1f;
		}
		if (name.StartsWith("Take"))
		{
			return 0.5f;
		}
		if (name == "FinishLine")
		{
			return 2f;
		}
		return 1f;
	}

	static GameObject BuildRunner()
	{
		// The player tag is how Host.ShowWorld and the game scripts find the runner.
		GameObject runner = Build.Obj("Runner", null);
		runner.tag = GlobalValues.playerTag;

		// The clips the animation player looks up, under its "_Duplicated" state names; the race start
		// tells the game manager when the race begins.
		Animation animation = runner.AddComponent<Animation>();
		// No clip plays on load. The runner's scripts start each state themselves.
		animation.playAutomatically = false;
		foreach (string clipName in RunnerClipNames)
		{
			// Each clip is named and stored under its state name. For example, "Jump" becomes the
			// state "Jump_Duplicated", which RunnerBones looks up.
			string stateName = clipName + "_Duplicated";
			// Race_Start gets one event, from the pair (0.5, "AnimationEvent_StartRacing"). It
			// fires halfway through its 1 s clip.
			AnimationClip clip = clipName == "Race_Start"
				? Build.Clip(stateName, 1f, WrapMode.Once, 0.5f, "AnimationEvent_StartRacing")
				: Build.Clip(stateName, RunnerClipLength(clipName), WrapMode.Once);
			animation.AddClip(clip, stateName);
		}

		// Runner_Manager first: its Awake turns the phase components off before they wake.
		runner.AddComponent<Runner_Manager>();
		runner.AddComponent<Runner_Movement>();
		runner.AddComponent<Runner_Stamina>();
		Runner_Obstacle_Manager obstacles = runner.AddComponent<Runner_Obstacle_Manager>();
		// Two arrays matched by index and of equal length: 3 with 1, 6 with 1, 10 with 2 and 15
		// with 2.
		obstacles.streakCounts = new int[] { 3, 6, 10, 15 };
		obstacles.streakBonus = new int[] { 1, 1, 2, 2 };
		// This component and the five after it start off, as the comment above says.
		obstacles.enabled = false;
		runner.AddComponent<Runner_Victory_Manager>().enabled = false;
		runner.AddComponent<Runner_Attack_FillUp>().enabled = false;
		runner.AddComponent<Runner_Choose_Attack>().enabled = false;
		runner.AddComponent<Runner_Attack_Minigame_Throw>().enabled = false;
		runner.AddComponent<Runner_Attack_Minigame_Dash>().enabled = false;
		runner.AddComponent<Runner_Attack_Minigame_Stomp>().enabled = false;
		runner.AddComponent<RunnerProjectileHitAnim>();
		runner.AddComponent<AudioSource>();

		// The runner's own trigger meets the obstacles' detection colliders: a thin slab at the runner's
		// middle, so that what flies at the runner meets the body bone first.
		BoxCollider area = runner.AddComponent<BoxCollider>();
		area.isTrigger = true;
		// Centre y 1 and height 2 cover heights 0 to 2. The 0.2 width covers x from −0.1 to 0.1
		// around the runner.
		area.center = new Vector3(0f, 1f, 0f);
		area.size = new Vector3(0.2f, 2f, 1f);
		// A kinematic rigidbody lets this trigger report contacts while physics leaves the
		// runner's position alone.
		runner.AddComponent<Rigidbody>().isKinematic = true;

		// The body bone meets the obstacles; the placeholder for the art moves it with the moves.
		GameObject spine = Build.Obj("Bip01 Spine", runner.transform);
		// The bone tag is what tells the obstacles' triggers apart from the runner's own detection
		// box.
		spine.tag = GlobalValues.playerBoneTag;
		// RunnerBones sets this box's centre and size again every LateUpdate, so the default size
		// here does not last.
		spine.AddComponent<BoxCollider>().isTrigger = true;
		spine.AddComponent<Rigidbody>().isKinematic = true;
		Runner_DefenseLogic defense = runner.AddComponent<Runner_DefenseLogic>();
		defense.runnerSpineBone = spine.transform;
		// RunnerBones reads the Animation on the runner, so it must be on the same object.
		runner.AddComponent<RunnerBones>().bone = spine.GetComponent<BoxCollider>();

		// Runs last, so the spine child gets the player layer too.
		Build.SetLayer(runner, LayerMask.NameToLayer(GlobalValues.playerLayerName));
		return runner;
	}

	// ---- cameras and background ----

	static Dictionary<string, Camera> BuildCameras(UIRoot hudRoot)
	{
		Dictionary<string, Camera> cameras = new Dictionary<string, Camera>();

		Camera game = Build.Add<Camera>("GameCamera", null);
		// Draws every layer except the interface layers, the debug layer and the comic layer.
		game.cullingMask = WorldLayers;
		game.gameObject.tag = GlobalValues.mainCameraTag;
		game.transform.position = ObstacleCameraPosition;
		// Each world camera that ends its setup with FrustumPlanes gets that component.
		game.gameObject.AddComponent<FrustumPlanes>();
		Animation cameraAnimation = game.gameObject.AddComponent<Animation>();
		cameraAnimation.playAutomatically = false;
		// The finish animation is added to the camera's own Animation, under the name it plays by.
		cameraAnimation.AddClip(Build.Clip("CameraFinishAnimation", 2f, WrapMode.Once), "CameraFinishAnimation");
		game.gameObject.AddComponent<CameraMovementScript>();
		cameras["Game"] = game;

		Camera environment = Build.Add<Camera>("EnvironmentCamera", null);
		environment.cullingMask = WorldLayers;
		environment.gameObject.tag = GlobalValues.environmentCameraTag;
		// Same position as the game camera.
		environment.transform.position = ObstacleCameraPosition;
		environment.gameObject.AddComponent<EnvironmentCamera>();
		environment.gameObject.AddComponent<FrustumPlanes>();
		cameras["Environment"] = environment;

		Camera battle = Build.Add<Camera>("Battle2DCamera", null);
		battle.cullingMask = WorldLayers;
		// The battle background camera gets OtherCamera and the same world mask.
		battle.gameObject.AddComponent<OtherCamera>();
		cameras["Battle2D"] = battle;

		// The FX camera keeps Unity's default mask.
		cameras["FX"] = Build.Add<Camera>("FXCamera", null);
		cameras["Comic"] = Build.Add<Camera>("ComicCamera", null);
		// Draws only the comic layer, which the world cameras leave out.
		cameras["Comic"].cullingMask = 1 << TitleLevels.ComicLayer;
		// Draws the runner again behind the game-over title.
		Camera gameOverCamera = Build.Add<Camera>("GameOverCamera", null);
		// Placed at the game camera's position. RunnerCamera is the one that draws the runner
		// again behind the game-over title.
		gameOverCamera.transform.position = ObstacleCameraPosition;
		gameOverCamera.gameObject.AddComponent<RunnerCamera>();
		cameras["GameOver"] = gameOverCamera;
		// The HUD camera made in BuildHud, found on the root.
		cameras["HUD"] = hudRoot.GetComponentInChildren<Camera>();
		return cameras;
	}

	static void BuildBackground(Dictionary<string, Camera> cameras)
	{
		GameObject background = Build.Obj("Background", null);
		BackgroundManagerLogic manager = background.AddComponent<BackgroundManagerLogic>();
		// Each of the four swatch lists holds a single prefab.
		manager.swatchParkPrefabs = new SwatchBasicLife[] { Build.Prefab(Swatch("SwatchPark")) };
		manager.swatchParkToTownPrefabs = new SwatchBasicLife[] { Build.Prefab(Swatch("SwatchParkToTown")) };
		manager.swatchTownPrefabs = new SwatchBasicLife[] { Build.Prefab(Swatch("SwatchTown")) };
		manager.swatchTownToParkPrefabs = new SwatchBasicLife[] { Build.Prefab(Swatch("SwatchTownToPark")) };
		BackgroundViewLogic view = background.AddComponent<BackgroundViewLogic>();
		view.EnvironmentCamera = cameras["Environment"].gameObject;
		// BackgroundViewLogic gets the game objects of these two cameras, not their Camera
		// components.
		view.Battle_2D_Camera = cameras["Battle2D"].gameObject;

		// The ground the falling objects land on.
		GameObject floor = Build.Obj("Floor", null);
		// The tag marks the floor that falling objects land on.
		floor.tag = GlobalValues.floorColliderTag;
		BoxCollider floorCollider = floor.AddComponent<BoxCollider>();
		floorCollider.isTrigger = true;
		// Centre y −0.8 with height 1 puts the top face at −0.3 and the bottom at −1.3. The width
		// of 200 covers x from −100 to 100.
		floorCollider.center = new Vector3(0f, -0.8f, 0f);
		floorCollider.size = new Vector3(200f, 1f, 10f);
	}

	static SwatchBasicLife Swatch(string name)
	{
		GameObject go = Build.Obj(name, null);
		// The background layer is not among those WorldLayers removes, so the world cameras draw
		// it.
		go.layer = LayerMask.NameToLayer(GlobalValues.backgroundLayerName);
		// z 10 places the swatch 10 beyond the runner's plane, seen from a camera at z −10.
		go.transform.position = new Vector3(0f, 0f, 10f);
		SwatchSize size = go.AddComponent<SwatchSize>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 3f, 0f);
		// The width comes from SwatchSize, read right after it is added. Centre y 3 with height 10
		// spans heights −2 to 8.
		box.size = new Vector3(size.width, 10f, 1f);
		return go.AddComponent<SwatchBasicLife>();
	}

	// ---- end of the run: end game (finish) and game over ----

	static EndGameLogic BuildEndGame(Dictionary<string, Camera> cameras)
	{
		EndGameLogic endGame = Build.Add<EndGameLogic>("EndGame", null);
		Transform root = endGame.transform;
		// The end game object is its own interface root, with a background panel, separate from
		// the HUD.
		endGame.gameObject.AddComponent<UIRoot>();
		endGame.endGameBackgroundPanel = endGame.gameObject.AddComponent<UIPanel>();
		Camera camera = Build.Add<Camera>("EndGameCamera", root);
		// Draws layer 11 only: 1 << 11 = 2048.
		camera.cullingMask = 1 << EndGameLayer;
		endGame.endGameUICamera = camera.gameObject.AddComponent<UICamera>();
		// Adds EndGame to the shared dictionary. BuildMain reads this key when it fills
		// RenderingManager.
		cameras["EndGame"] = camera;

		// A fade sprite and a tint sprite sit directly under the end game root.
		endGame.fadeScreen = Build.Sprite("EndGameFade", root, "White");
		endGame.tintScreen = Build.Sprite("EndGameTint", root, "Tint");

		// The entry: the run's time, an icon to pick, accept (or quit without saving).
		EndGameLeaderboardEntryLogic entry = Build.Add<EndGameLeaderboardEntryLogic>("LeaderboardEntry", root);
		Transform entryRoot = entry.transform;
		endGame.leaderboardEntry = entry;
		endGame.leaderboardEntryPanel = entry.gameObject.AddComponent<UIPanel>();
		// The run-time label doubles as LeaderboardCurrentRunTime.
		entry.runTime = Build.Label("RunTime", entryRoot, "").gameObject.AddComponent<LeaderboardCurrentRunTime>();
		entry.runTimeIcon = RunTimeIcon("RunIcon", entryRoot);
		// Starts at 1, so with RunIconCount icons, indexes 1 to RunIconCount − 1 each get a button
		// and index 0 has none. Every button writes into the one shared entry icon.
		for (int i = 1; i < TitleLevels.RunIconCount; i++)
		{
			EndGameLeaderboardEntryIconButton iconButton = Build.Button("IconButton" + i, entryRoot).AddComponent<EndGameLeaderboardEntryIconButton>();
			iconButton.selectedIcon = entry.runTimeIcon;
			iconButton.selectedIndex = i;
			iconButton.glowSprite = Build.Sprite("IconButton" + i + "Glow", iconButton.transform, "Glow");
		}
		// The accept logic sits on the entry itself. It holds both the accept button and a
		// separate disabled accept sprite.
		EndGameLeaderboardEntryAcceptButtonLogic acceptLogic = entry.gameObject.AddComponent<EndGameLeaderboardEntryAcceptButtonLogic>();
		acceptLogic.runTimeIconSelected = entry.runTimeIcon;
		acceptLogic.acceptButtonEnabled = Build.Button("AcceptButton", entryRoot);
		// Only the accept button holds the end game manager.
		acceptLogic.acceptButtonEnabled.AddComponent<EndGameLeaderboardEntryAcceptButton>().endGameManager = endGame;
		acceptLogic.acceptButtonDisabled = Build.Sprite("AcceptButtonDisabled", entryRoot, "AcceptDisabled").gameObject;
		Build.Button("QuitButton", entryRoot).AddComponent<EndGameLeaderboardEntryQuit>();

		// The leaderboard: the four best times, the one just added glowing.
		LeaderboardScreen leaderboard = Build.Add<LeaderboardScreen>("Leaderboard", root);
		endGame.leaderboardScreen = leaderboard;
		endGame.leaderboardScreenPanel = leaderboard.gameObject.AddComponent<UIPanel>();
		// Rows are named Row1 to Row4 and carry timeIndex 0 to 3. For example, Row2's timeIndex is
		// 1.
		for (int i = 0; i < 4; i++)
		{
			LeaderboardScreenTimeInfo row = Build.Add<LeaderboardScreenTimeInfo>("Row" + (i + 1), leaderboard.transform);
			row.timeIndex = i;
			row.timeLabel = Build.Label("Row" + (i + 1) + "Time", row.transform, "");
			row.timeIcon = RunTimeIcon("Row" + (i + 1) + "Icon", row.transform);
			row.glowSprite = Build.Sprite("Row" + (i + 1) + "Glow", row.transform, "Glow");
		}
		// The done button sits under the leaderboard.
		Build.Button("LeaderboardDoneButton", leaderboard.transform).AddComponent<EndGameLeaderboardAcceptButton>();

		// Runs last, so the entry, the leaderboard and all their children get layer 11.
		Build.SetLayer(endGame.gameObject, EndGameLayer);
		return endGame;
	}

	static LeaderboardRunTimeIcon RunTimeIcon(string name, Transform parent)
	{
		LeaderboardRunTimeIcon icon = Build.Add<LeaderboardRunTimeIcon>(name, parent);
		// One slot per icon. For example, name "Row1Icon" and i 2 give the object "Row1Icon2" with
		// sprite "RunIcon2".
		icon.iconArray = new UIWidget[TitleLevels.RunIconCount];
		for (int i = 0; i < TitleLevels.RunIconCount; i++)
		{
			icon.iconArray[i] = Build.Sprite(name + i, icon.transform, "RunIcon" + i);
		}
		return icon;
	}

	static GameOverLogic BuildGameOver(UIRoot hudRoot, Dictionary<string, Camera> cameras)
	{
		GameOverLogic gameOver = Build.Add<GameOverLogic>("GameOver", null);
		Transform root = gameOver.transform;
		gameOver.gameObject.AddComponent<UIRoot>();
		gameOver.gameObject.AddComponent<UIPanel>();
		Camera camera = Build.Add<Camera>("GameOverUICamera", root);
		// Draws layer 12 only: 1 << 12 = 4096.
		camera.cullingMask = 1 << GameOverLayer;
		camera.gameObject.AddComponent<UICamera>();
		gameOver.hudRoot = hudRoot;

		// Restart and GoToMainMenu are private: the buttons reach them by message.
		gameOver.restartRaceButton = Build.MessageButton("GameOverRestartButton", root, gameOver.gameObject, "Restart");
		gameOver.backToTitleButton = Build.MessageButton("GameOverTitleButton", root, gameOver.gameObject, "GoToMainMenu");
		// The title and the fade are stored as plain game objects, not as sprites.
		gameOver.gameOverTitle = Build.Sprite("GameOverTitle", root, "RunOver").gameObject;
		gameOver.fadeScreen = Build.Sprite("GameOverFade", root, "Black").gameObject;

		GameOverResults results = Build.Add<GameOverResults>("GameOverResults", root);
		gameOver.resultScreen = results;
		// Three sets of six icons: disabled, enabled and check marks. For example, the check set
		// is named "BossIconChecks" and holds sprites BossIconCheck0 to BossIconCheck5.
		results.disabledBossIcons = BossIcons("BossIconDisabled", results.transform);
		results.enabledBossIcons = BossIcons("BossIcon", results.transform);
		results.checkMarkIcons = BossIcons("BossIconCheck", results.transform);
		// A plain holder object for the distance slider and its fill.
		results.distanceResult = Build.Obj("GameOverDistance", results.transform);
		UISlider distance = Build.Add<UISlider>("GameOverDistanceBar", results.distanceResult.transform);
		distance.foreground = Build.Add<UIFilledSprite>("GameOverDistanceFill", distance.transform).transform;
		results.watchSprite = Build.Sprite("GameOverWatch", results.transform, "Watch");
		results.runTimeLabel = Build.Label("GameOverRunTime", results.transform, "");

		// Runs last, so the results and buttons get layer 12.
		Build.SetLayer(gameOver.gameObject, GameOverLayer);
		return gameOver;
	}

	// One icon per boss, hidden until the results show them.
	static GameOverBossIcons BossIcons(string name, Transform parent)
	{
		GameOverBossIcons icons = Build.Add<GameOverBossIcons>(name + "s", parent);
		// Six slots, one per boss.
		icons.bossIcons = new UIWidget[6];
		for (int i = 0; i < icons.bossIcons.Length; i++)
		{
			icons.bossIcons[i] = Build.Sprite(name + i, icons.transform, name + i);
			// Every icon starts inactive.
			icons.bossIcons[i].gameObject.active = false;
		}
		return icons;
	}

	// ---- the game manager and the run's prefabs ----

	static void BuildGameManager(GameOverLogic gameOver)
	{
		GameObject manager = Build.Obj("GameManager", null);
		// Scripts find the game manager by its tag.
		manager.tag = GlobalValues.gameManagerTag;

		GameManagerLogic game = manager.AddComponent<GameManagerLogic>();
		game.gameOverScreen = gameOver;
		// A run of minutes: 1.5 km at the runner's 10 kph is about nine minutes.
		game.marathonDistanceInKm = 1.5f;

		// The countdown prefab is built here and handed straight to the countdown manager.
		manager.AddComponent<CountdownToStartManagerLogic>().countdownHud = Build.Prefab(CountdownPrefab());

		// Ground, bar and glider detection boxes are 3 wide, covering ±1.5 around their attach.
		// Drop and apple boxes are 12 wide, covering ±6.
		ObstacleDetectionCollider groundDetection = Build.Prefab(Detection("GroundObstacleDetection", ObstacleDetectionCollider.ObstacleType.Manhole, 3f));
		ObstacleDetectionCollider barDetection = Build.Prefab(Detection("BarObstacleDetection", ObstacleDetectionCollider.ObstacleType.Roadblock, 3f));
		ObstacleDetectionCollider dropDetection = Build.Prefab(Detection("DropObstacleDetection", ObstacleDetectionCollider.ObstacleType.WaterBalloon, 12f));
		ObstacleDetectionCollider appleDetection = Build.Prefab(Detection("AppleObstacleDetection", ObstacleDetectionCollider.ObstacleType.AppleTree, 12f));
		ObstacleDetectionCollider gliderDetection = Build.Prefab(Detection("GliderObstacleDetection", ObstacleDetectionCollider.ObstacleType.HangGlider, 3f));
		// One hit effect prefab serves the manhole, the roadblock and the glider.
		GameObject hitEffect = Build.Prefab(HitEffect());

		// The tutorial and the obstacle manager share these five obstacle prefabs.
		Transform manhole = Build.Prefab(Manhole(groundDetection, hitEffect)).transform;
		Transform roadblock = Build.Prefab(Roadblock(barDetection, hitEffect)).transform;
		Transform lampPost = Build.Prefab(LampPost(dropDetection)).transform;
		Transform appleTree = Build.Prefab(AppleTree(appleDetection)).transform;
		Transform hangGlider = Build.Prefab(HangGlider(gliderDetection, hitEffect)).transform;

		TutorialManagerLogic tutorial = manager.AddComponent<TutorialManagerLogic>();
		// Part 1 teaches jump over the manhole and slide under the roadblock. Part 2 teaches the
		// two dodges with the droppers.
		tutorial.part1Steps = new TutorialManagerLogic.TutorialStep[] {
			TutorialStep(manhole, TutorialManagerLogic.TutorialPopupType.Jump),
			TutorialStep(roadblock, TutorialManagerLogic.TutorialPopupType.Slide),
		};
		tutorial.part2Steps = new TutorialManagerLogic.TutorialStep[] {
			TutorialStep(lampPost, TutorialManagerLogic.TutorialPopupType.DodgeLeft),
			TutorialStep(appleTree, TutorialManagerLogic.TutorialPopupType.DodgeRight),
		};
		// Each popup shows where a swipe from then to a quarter second after is in time at every speed
		// of its part: part 1 at the start's, part 2 from 3 kph to the maximum after the first boss.
		tutorial.part1Steps[0].popupDistanceFromRunner = 3.6f;
		tutorial.part1Steps[1].popupDistanceFromRunner = 3.6f;
		tutorial.part2Steps[0].popupDistanceFromRunner = 3f;
		// Set on array elements after the arrays are built, so each index must match the step
		// order listed above.
		tutorial.part2Steps[1].popupDistanceFromRunner = 3.9f;

		// The kinds come in the order of the bios: two from the start, two after the first boss, the
		// glider after the second.
		ObstacleManagerLogic obstacles = manager.AddComponent<ObstacleManagerLogic>();
		obstacles.obstacleCameraPosition = ObstacleCameraPosition;
		// The second argument is how many bosses must be beaten first: 0, 0, 1, 1 and 2.
		obstacles.obstacles = new ObstacleManagerLogic.ObstacleSpawnInfo[] {
			ObstacleInfo(manhole, 0), ObstacleInfo(roadblock, 0),
			ObstacleInfo(lampPost, 1), ObstacleInfo(appleTree, 1),
			ObstacleInfo(hangGlider, 2),
		};

		BattleManagerLogic battle = manager.AddComponent<BattleManagerLogic>();
		// The boss resource names come from Bosses.
		battle.enemyPrefabResourceNames = Bosses.ResourceNames;
		manager.AddComponent<FinishLineManagerLogic>().finishLinePrefab = Build.Prefab(FinishLinePrefab());
		ComicManagerLogic comic = manager.AddComponent<ComicManagerLogic>();
		// The comic names come from TitleLevels.
		comic.comicResourceName = TitleLevels.ComicNames;
		manager.AddComponent<GameSpeedMananagerLogic>();
		MusicManagerLogic music = manager.AddComponent<MusicManagerLogic>();
		// A 120 s music clip for the music manager.
		music.music = AudioClip.Create("MainMusic", 120f);

		// Six sections start disabled. GameManagerLogic, GameSpeedMananagerLogic and
		// MusicManagerLogic stay enabled.
		foreach (MonoBehaviour section in new MonoBehaviour[] {
			manager.GetComponent<CountdownToStartManagerLogic>(), tutorial, obstacles, battle,
			manager.GetComponent<FinishLineManagerLogic>(), comic })
		{
			section.enabled = false;
		}
	}

	static TutorialManagerLogic.TutorialStep TutorialStep(Transform obstacle, TutorialManagerLogic.TutorialPopupType popup)
	{
		// Fills in one tutorial step from the obstacle prefab and the popup type.
		TutorialManagerLogic.TutorialStep step = new TutorialManagerLogic.TutorialStep();
		step.obstaclePrefab = obstacle;
		step.popupType = popup;
		return step;
	}

	static ObstacleManagerLogic.ObstacleSpawnInfo ObstacleInfo(Transform obstacle, int bossesBeaten)
	{
		// Fills in one spawn entry: the obstacle prefab and how many bosses must be beaten before
		// it is offered.
		ObstacleManagerLogic.ObstacleSpawnInfo info = new ObstacleManagerLogic.ObstacleSpawnInfo();
		info.obstaclePrefab = obstacle;
		info.bossesBeatenBeforeOffered = bossesBeaten;
		return info;
	}

	static ObstacleDetectionCollider Detection(string name, ObstacleDetectionCollider.ObstacleType type, float width)
	{
		ObstacleDetectionCollider detection = Build.Add<ObstacleDetectionCollider>(name, null);
		// The tag is how the runner's trigger recognises these boxes.
		detection.gameObject.tag = GlobalValues.obstacleDetectionTag;
		detection.obstacleType = type;
		BoxCollider box = detection.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// Centre y 1 and height 2 cover heights 0 to 2, the same span as the runner's own
		// detection box.
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(width, 2f, 1f);
		return detection;
	}

	static GameObject HitEffect()
	{
		GameObject effect = Build.Obj("HitEffect", null);
		effect.AddComponent<SpawnPoolObject>();
		ParticleSystem particles = effect.AddComponent<ParticleSystem>();
		// Duration and lifetime are both 0.3 s and the system does not loop.
		// KillWhenParticleSystemDone then gets a system that finishes.
		particles.duration = 0.3f;
		particles.startLifetime = 0.3f;
		particles.loop = false;
		effect.AddComponent<KillWhenParticleSystemDone>();
		return effect;
	}

	// A scrolling obstacle with its hit trigger (a box over the given heights) and the bio it unlocks.
	static GameObject Obstacle(string name, float bottom, float top, UserDataManager.UnlockedBioType bio)
	{
		GameObject obstacle = Build.Obj(name, null);
		obstacle.AddComponent<SpawnPoolObject>();
		BoxCollider box = obstacle.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// For example, the manhole's 0 to 0.4 gives centre 0.2 and height 0.4. The roadblock's 0.8
		// to 2 gives centre 1.4 and height 1.2.
		box.center = new Vector3(0f, (bottom + top) / 2f, 0f);
		box.size = new Vector3(1f, top - bottom, 1f);
		obstacle.AddComponent<UnlockCharacterBio>().bioType = bio;
		return obstacle;
	}

	static ObstacleBasicMovement Movement(GameObject obstacle, FingerGestures.SwipeDirection hint)
	{
		ObstacleBasicMovement movement = obstacle.AddComponent<ObstacleBasicMovement>();
		// Every obstacle built through Movement moves horizontally. The hint is the swipe that
		// gets past it.
		movement.movementType = ObstacleBasicMovement.MovementType.Horizontal;
		movement.swipeDirectionHint = hint;
		return movement;
	}

	// Jumped over.
	static GameObject Manhole(ObstacleDetectionCollider detection, GameObject hitEffect)
	{
		// Covers heights 0 to 0.4. A standing body (0 to 1.8) overlaps it, while a jumping body
		// (1.2 to 3.0) clears it.
		GameObject manhole = Obstacle("Manhole", 0f, 0.4f, UserDataManager.UnlockedBioType.ManHole);
		Movement(manhole, FingerGestures.SwipeDirection.Up);
		ManHoleBasicHit hit = manhole.AddComponent<ManHoleBasicHit>();
		hit.detectionColliderPrefab = detection;
		hit.detectionColliderAttach = manhole.transform;
		hit.hitEffectPrefab = hitEffect;
		hit.hitEffectLocationTransform = manhole.transform;
		return manhole;
	}

	// Slid under.
	static GameObject Roadblock(ObstacleDetectionCollider detection, GameObject hitEffect)
	{
		// Covers heights 0.8 to 2. A standing body overlaps it, while a sliding body (0 to 0.6)
		// stays under it.
		GameObject roadblock = Obstacle("Roadblock", 0.8f, 2f, UserDataManager.UnlockedBioType.RoadBlock);
		Movement(roadblock, FingerGestures.SwipeDirection.Down);
		RoadBlockHit hit = roadblock.AddComponent<RoadBlockHit>();
		hit.detectionColliderPrefab = detection;
		hit.detectionColliderAttach = roadblock.transform;
		hit.hitEffectPrefab = hitEffect;
		hit.hitEffectLocationTransform = roadblock.transform;
		return roadblock;
	}

	// Slid under; flies faster than the ground scrolls.
	static GameObject HangGlider(ObstacleDetectionCollider detection, GameObject hitEffect)
	{
		// Same span as the roadblock, but with HangGliderMovement in place of Movement, so no
		// swipe hint is set.
		GameObject glider = Obstacle("HangGlider", 0.8f, 2f, UserDataManager.UnlockedBioType.HangGlider);
		glider.AddComponent<HangGliderMovement>();
		HangGliderBasicHit hit = glider.AddComponent<HangGliderBasicHit>();
		hit.detectionColliderPrefab = detection;
		hit.detectionColliderAttach = glider.transform;
		hit.hitEffectPrefab = hitEffect;
		hit.hitEffectLocationTransform = glider.transform;
		return glider;
	}

	// A figure that holds something out in its hand and lets it fall ahead of the runner: its
	// animated model with the "Idle" and "Drop" clips and the bones the scripts look up, and the
	// attach of its detection collider, whose wide box is over the runner while the thing falls.
	static GameObject Dropper(string name, UserDataManager.UnlockedBioType bio, FingerGestures.SwipeDirection hint, out Transform detectionAttach)
	{
		// The dropper's SpawnPoolObject is pointed at the model child, which carries the
		// Animation.
		GameObject dropper = Build.Obj(name, null);
		SpawnPoolObject spawnInfo = dropper.AddComponent<SpawnPoolObject>();
		GameObject model = Build.Obj(name + "Model", dropper.transform);
		Animation animation = model.AddComponent<Animation>();
		animation.playAutomatically = false;
		animation.AddClip(Build.Clip("Idle", 1f, WrapMode.Loop), "Idle");
		animation.AddClip(Build.Clip("Drop", 0.5f, WrapMode.Once), "Drop");
		spawnInfo.animationObject = model;
		// The head sits 3 up. Both hands sit 0.5 back and 2.5 up, 0.3 apart in z.
		Build.Obj("Bip01 Head", model.transform).transform.localPosition = new Vector3(0f, 3f, 0f);
		Build.Obj("Bip01 R Hand", model.transform).transform.localPosition = new Vector3(-0.5f, 2.5f, 0f);
		Build.Obj("Bip01 L Hand", model.transform).transform.localPosition = new Vector3(-0.5f, 2.5f, 0.3f);
		detectionAttach = Build.Obj("DetectionAttach", dropper.transform).transform;
		// The attach is 3.5 along +x from the dropper. A 12-wide detection box there covers x from
		// −2.5 to 9.5 relative to the dropper.
		detectionAttach.localPosition = new Vector3(3.5f, 0f, 0f);
		Movement(dropper, hint);
		dropper.AddComponent<UnlockCharacterBio>().bioType = bio;
		return dropper;
	}

	// Drops a water balloon just ahead of the runner: dodged backward.
	static GameObject LampPost(ObstacleDetectionCollider detection)
	{
		Transform attach;
		// Left is −x, backward for a runner facing +x.
		GameObject lampPost = Dropper("LampPost", UserDataManager.UnlockedBioType.LampPost, FingerGestures.SwipeDirection.Left, out attach);
		LampPostLogic logic = lampPost.AddComponent<LampPostLogic>();
		logic.dropObjectPrefab = Build.Prefab(WaterBalloonPrefab()).transform;
		LampPostHit hit = lampPost.AddComponent<LampPostHit>();
		hit.detectionColliderPrefab = detection;
		hit.detectionColliderAttach = attach;
		return lampPost;
	}

	// Drops an apple just behind the runner: dodged forward.
	static GameObject AppleTree(ObstacleDetectionCollider detection)
	{
		Transform attach;
		// Right is +x, a forward dodge.
		GameObject appleTree = Dropper("AppleTree", UserDataManager.UnlockedBioType.AppleTree, FingerGestures.SwipeDirection.Right, out attach);
		// The apple prefab goes to the tree's logic.
		AppleTreeLogic logic = appleTree.AddComponent<AppleTreeLogic>();
		logic.appleObjectPrefab = Build.Prefab(ApplePrefab()).transform;
		AppleTreeHit hit = appleTree.AddComponent<AppleTreeHit>();
		hit.detectionColliderPrefab = detection;
		hit.detectionColliderAttach = attach;
		return appleTree;
	}

	static void Falling(GameObject go)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		// A trigger sphere of radius 0.3. The kinematic rigidbody lets it report contacts with the
		// floor and the bone.
		sphere.radius = 0.3f;
		go.AddComponent<Rigidbody>().isKinematic = true;
	}

	static WaterBalloon WaterBalloonPrefab()
	{
		WaterBalloon balloon = Build.Add<WaterBalloon>("WaterBalloon", null);
		Falling(balloon.gameObject);
		return balloon;
	}

	static AppleLogic ApplePrefab()
	{
		AppleLogic apple = Build.Add<AppleLogic>("Apple", null);
		Falling(apple.gameObject);
		// Like the dropper, the apple keeps its clips on a model child and points its
		// SpawnPoolObject at it.
		GameObject model = Build.Obj("AppleModel", apple.transform);
		Animation animation = model.AddComponent<Animation>();
		animation.playAutomatically = false;
		animation.AddClip(Build.Clip("Idle", 1f, WrapMode.Loop), "Idle");
		animation.AddClip(Build.Clip("Hit", 0.3f, WrapMode.Once), "Hit");
		animation.AddClip(Build.Clip("Hit_Ground", 0.3f, WrapMode.Once), "Hit_Ground");
		// Added last, so animationObject can point at the model made above.
		apple.gameObject.AddComponent<SpawnPoolObject>().animationObject = model;
		return apple;
	}

	static FinishLine FinishLinePrefab()
	{
		FinishLine line = Build.Add<FinishLine>("FinishLine", null);
		line.gameObject.AddComponent<PhysicsDelegate>();
		BoxCollider box = line.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, 2f, 0f);
		// Centre y 2 with size (0.5, 4, 4) covers heights 0 to 4 and 4 in depth, so the runner's
		// box meets it.
		box.size = new Vector3(0.5f, 4f, 4f);
		return line;
	}
}

/// <summary>
/// Placeholder for the runner's art: the runner's clips are blank, so this moves the body bone's
/// collider as the moves would, while their states play: up for a jump, low for a slide, a step back,
/// or ducking forward under what comes from ahead. The move clears the way from 10% to 90% of the
/// clip. A dodge takes the body from under what falls just ahead of it (back) or just behind it
/// (forward), not from under what falls on the side it goes to.
/// </summary>
public class RunnerBones : MonoBehaviour
{
	/// <summary>
	/// The spine's box collider. Its object's local position and its own centre and size are
	/// rewritten every frame.
	/// </summary>
	public BoxCollider bone;

	/// <summary>
	/// A standing body covers local heights 0 to 1.8: centre 0.9, half of 1.8 either way.
	/// </summary>
	static readonly Vector3 StandingCenter = new Vector3(0f, 0.9f, 0f);
	static readonly Vector3 StandingSize = new Vector3(1f, 1.8f, 1f);
	/// <summary>
	/// Raising the body by 1.2 puts it at 1.2 to 3.0, above the manhole's top of 0.4.
	/// </summary>
	public float jumpHeight = 1.2f;
	/// <summary>
	/// A sliding body is 0.6 tall and sits on the ground, under the roadblock's bottom of 0.8.
	/// </summary>
	public float slideHeight = 0.6f;
	public float dodgeBackDistance = 1.1f;
	public float dodgeForwardDistance = 1.3f;

	Animation runnerAnimation;

	void Awake()
	{
		// Reads the Animation on the runner, where BuildRunner adds it.
		runnerAnimation = GetComponent<Animation>();
	}

	/// <summary>
	/// Rebuilt from the standing shape every frame, so once no move is in its window the body
	/// returns to standing. Where more than one state is in its window, the first match in the
	/// order jump, slide, back, forward wins.
	/// </summary>
	void LateUpdate()
	{
		Vector3 offset = Vector3.zero;
		Vector3 size = StandingSize;
		if (InMove("Jump") || InMove("Jump_Slow"))
		{
			offset.y = jumpHeight;
		}
		else if (InMove("Slide") || InMove("Slide_Slow"))
		{
			size.y = slideHeight;
			// (0.6 − 1.8) / 2 = −0.6 moves the centre from 0.9 to 0.3, so the body spans 0 to 0.6.
			offset.y = (slideHeight - StandingSize.y) / 2f;
		}
		else if (InMove("Dodge_Backward") || InMove("Dodge_Backward_Slow"))
		{
			// The body moves to x −1.6 to −0.6.
			offset.x = -dodgeBackDistance;
		}
		else if (InMove("Dodge_Forward") || InMove("Dodge_Forward_Slow"))
		{
			size.y = slideHeight;
			// Low like a slide and 1.3 forward: x 0.8 to 1.8, heights 0 to 0.6.
			offset = new Vector3(dodgeForwardDistance, (slideHeight - StandingSize.y) / 2f, 0f);
		}
		// Only the position moves. The centre is put back to the standing one every frame.
		bone.transform.localPosition = offset;
		bone.center = StandingCenter;
		bone.size = size;
	}

	bool InMove(string clipName)
	{
		string stateName = clipName + "_Duplicated";
		// Checks the state under its "_Duplicated" name and under that name with "_2" added. A
		// lookup that finds no state gives null, which counts as not in the move.
		return InMove(runnerAnimation[stateName]) || InMove(runnerAnimation[stateName + "_2"]);
	}

	static bool InMove(AnimationState state)
	{
		// The window is 10% to 90% of the clip. For a 1 s Jump that is 0.1 s to 0.9 s: 0.05 gives
		// false and 0.5 gives true.
		return state != null && state.enabled && state.normalizedTime >= 0.1f && state.normalizedTime <= 0.9f;
	}
}
