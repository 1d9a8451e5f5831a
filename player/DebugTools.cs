// The developer tools of the "Main" level, built at the end of the Main builder: the DEBUG-tagged
// object with DebugGameplayOption and its interface (shown while the pause menu is), the FPS counter
// label, DebugCapture, DebugLoadedObjects, PrintAllObjectOfType and DemoEndScript.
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
		option.debugUIRoot = DebugInterface(renderingManager, endGame);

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
	/// and time scale checkboxes and sliders, and the demo end buttons. It starts hidden;
	/// DebugGameplayOption shows it while the pause menu is up.
	/// </summary>
	static UIRoot DebugInterface(RenderingManager renderingManager, EndGameLogic endGame)
	{
		UIRoot root = global::Build.Add<UIRoot>("DebugUI", null);
		GameObject camera = global::Build.Obj("DebugCamera", root.transform);
		Camera debugCamera = camera.AddComponent<Camera>();
		debugCamera.cullingMask = 1 << DebugLayer;
		camera.AddComponent<UICamera>();
		renderingManager.debugCamera = debugCamera;

		UICheckbox godMode = Checkbox("GodModeCheckbox", root.transform, "SetGodMode");
		godMode.gameObject.AddComponent<GodModeCheckbox>();
		global::Build.Add<UISlider>("GodModeSlider", root.transform).gameObject.AddComponent<GodModeSlider>();

		UICheckbox timeScale = Checkbox("TimeScaleCheckbox", root.transform, "SetTimeScale");
		timeScale.gameObject.AddComponent<TimeScaleCheckbox>();
		global::Build.Add<UISlider>("TimeScaleSlider", root.transform).gameObject.AddComponent<TimeScaleSlider>();

		DemoEnd(root.transform, endGame);

		global::Build.SetLayer(root.gameObject, DebugLayer);
		root.gameObject.SetActiveRecursively(false);
		return root;
	}

	/// <summary>
	/// DemoEndScript swaps the end game's entry screen and its leaderboard; two buttons reach its
	/// methods through UIButtonMessage.
	/// </summary>
	static void DemoEnd(Transform parent, EndGameLogic endGame)
	{
		DemoEndScript demoEnd = global::Build.Add<DemoEndScript>("DemoEnd", null);
		demoEnd.endScreen = endGame.leaderboardEntry.gameObject;
		demoEnd.leaderboardScreen = endGame.leaderboardScreen.gameObject;
		global::Build.MessageButton("DemoLeaderboardButton", parent, demoEnd.gameObject, "ShowLeaderboard");
		global::Build.MessageButton("DemoEndScreenButton", parent, demoEnd.gameObject, "OnLeaderboardDone");
	}

	static UICheckbox Checkbox(string name, Transform parent, string functionName)
	{
		UICheckbox checkbox = global::Build.Button(name, parent).AddComponent<UICheckbox>();
		checkbox.functionName = functionName;
		return checkbox;
	}
}
