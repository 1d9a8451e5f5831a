// The developer tools of the "Main" level, built at the end of the Main builder: the DEBUG-tagged
// object with DebugGameplayOption and its interface (shown while the pause menu is), the FPS counter
// label, DebugCapture, DebugLoadedObjects, PrintAllObjectOfType, and DemoEndScript with its buttons on
// the end game's screen.
using UnityEngine;

public static class DebugTools
{
	// The debug interface's layer, seen by its own camera only.
	public const int DebugLayer = 13;

	public static void Build(RenderingManager renderingManager, EndGameLogic endGame)
	{
		// The FPS counter: its label shows the rate the counter computes.
		GameObject fpsCounter = global::Build.Obj("FPSCounter", null);
		fpsCounter.AddComponent<FPSCounter>().fpsLabel = fpsCounter.AddComponent<UILabel>();

		GameObject debug = global::Build.Obj("Debug", null);
		debug.tag = GlobalValues.debugTag;
		DebugGameplayOption option = debug.AddComponent<DebugGameplayOption>();
		option.debugUIRoot = DebugInterface(renderingManager);
		DemoEnd(endGame);

		DebugCapture capture = debug.AddComponent<DebugCapture>();
		capture.fpsCounter = fpsCounter;
		capture.hudCamera = renderingManager.hudCamera;
		debug.AddComponent<DebugLoadedObjects>();
		debug.AddComponent<PrintAllObjectOfType>();

		// The level's light, which PrintAllObjectOfType lists.
		global::Build.Add<Light>("DirectionalLight", null);
	}

	/// <summary>
	/// The debug interface: its own root and camera (RenderingManager's debug camera), the god mode
	/// and time scale checkboxes and sliders. It starts hidden;
	/// DebugGameplayOption shows it while the pause menu is up.
	/// </summary>
	static UIRoot DebugInterface(RenderingManager renderingManager)
	{
		UIRoot root = global::Build.Add<UIRoot>("DebugUI", null);
		GameObject camera = global::Build.Obj("DebugCamera", root.transform);
		Camera debugCamera = camera.AddComponent<Camera>();
		debugCamera.cullingMask = 1 << DebugLayer;
		camera.AddComponent<UICamera>();
		renderingManager.debugCamera = debugCamera;

		UICheckbox godMode = Checkbox("GodModeCheckbox", root.transform, "SetGodMode");
		godMode.gameObject.AddComponent<GodModeCheckbox>();
		// The sliders start at the options' values: god mode's 8 of the runner's 10 kph, time scale 0.5.
		UISlider godModeSlider = global::Build.Add<UISlider>("GodModeSlider", root.transform);
		godModeSlider.sliderValue = 0.8f;
		godModeSlider.gameObject.AddComponent<GodModeSlider>();

		UICheckbox timeScale = Checkbox("TimeScaleCheckbox", root.transform, "SetTimeScale");
		timeScale.gameObject.AddComponent<TimeScaleCheckbox>();
		UISlider timeScaleSlider = global::Build.Add<UISlider>("TimeScaleSlider", root.transform);
		timeScaleSlider.sliderValue = 0.5f;
		timeScaleSlider.gameObject.AddComponent<TimeScaleSlider>();


		global::Build.SetLayer(root.gameObject, DebugLayer);
		root.gameObject.SetActiveRecursively(false);
		return root;
	}

	/// <summary>
	/// DemoEndScript swaps the end game's entry screen and its leaderboard; two buttons on the end
	/// game's interface reach its methods through UIButtonMessage.
	/// </summary>
	static void DemoEnd(EndGameLogic endGame)
	{
		DemoEndScript demoEnd = global::Build.Add<DemoEndScript>("DemoEnd", null);
		demoEnd.endScreen = endGame.leaderboardEntry.gameObject;
		demoEnd.leaderboardScreen = endGame.leaderboardScreen.gameObject;
		global::Build.MessageButton("DemoLeaderboardButton", endGame.transform, demoEnd.gameObject, "ShowLeaderboard").layer = MainLevel.EndGameLayer;
		global::Build.MessageButton("DemoEndScreenButton", endGame.transform, demoEnd.gameObject, "OnLeaderboardDone").layer = MainLevel.EndGameLayer;
	}

	static UICheckbox Checkbox(string name, Transform parent, string functionName)
	{
		UICheckbox checkbox = global::Build.Button(name, parent).AddComponent<UICheckbox>();
		// Off at the start, as DebugGameplayOption's options are.
		checkbox.startsChecked = false;
		checkbox.functionName = functionName;
		return checkbox;
	}
}
