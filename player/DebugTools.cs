// The developer tools of the "Main" level, built at the end of the Main builder (MainLevel calls
// DebugTools.Build inside its Engine.Build, once the level's other objects exist): the DEBUG-tagged
// object with DebugGameplayOption and its interface (shown while the pause menu is), the FPS counter
// label, DebugCapture, DebugLoadedObjects, PrintAllObjectOfType and DemoEndScript.
using UnityEngine;
using Object = UnityEngine.Object;

public static class DebugTools
{
	// The debug interface's layer, seen by its own camera only.
	public const int DebugLayer = 13;

	public static void Build()
	{
		RenderingManager renderingManager = Find<RenderingManager>();

		// The FPS counter: its label shows the rate the counter computes.
		GameObject fpsCounter = global::Build.Obj("FPSCounter", null);
		fpsCounter.AddComponent<FPSCounter>().fpsLabel = fpsCounter.AddComponent<UILabel>();

		GameObject debug = global::Build.Obj("Debug", null);
		debug.tag = GlobalValues.debugTag;
		DebugGameplayOption option = debug.AddComponent<DebugGameplayOption>();
		option.debugUIRoot = DebugInterface(renderingManager);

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
		global::Build.Add<UISlider>("GodModeSlider", root.transform).gameObject.AddComponent<GodModeSlider>();

		UICheckbox timeScale = Checkbox("TimeScaleCheckbox", root.transform, "SetTimeScale");
		timeScale.gameObject.AddComponent<TimeScaleCheckbox>();
		global::Build.Add<UISlider>("TimeScaleSlider", root.transform).gameObject.AddComponent<TimeScaleSlider>();

		DemoEnd(root.transform);

		global::Build.SetLayer(root.gameObject, DebugLayer);
		root.gameObject.SetActiveRecursively(false);
		return root;
	}

	/// <summary>
	/// DemoEndScript swaps the end game's entry screen and its leaderboard; two buttons reach its
	/// methods through UIButtonMessage.
	/// </summary>
	static void DemoEnd(Transform parent)
	{
		EndGameLogic endGame = Find<EndGameLogic>();
		DemoEndScript demoEnd = global::Build.Add<DemoEndScript>("DemoEnd", null);
		demoEnd.endScreen = endGame.leaderboardEntry.gameObject;
		demoEnd.leaderboardScreen = endGame.leaderboardScreen.gameObject;
		MessageButton("DemoLeaderboardButton", parent, demoEnd.gameObject, "ShowLeaderboard");
		MessageButton("DemoEndScreenButton", parent, demoEnd.gameObject, "OnLeaderboardDone");
	}

	static UICheckbox Checkbox(string name, Transform parent, string functionName)
	{
		UICheckbox checkbox = global::Build.Button(name, parent).AddComponent<UICheckbox>();
		checkbox.functionName = functionName;
		return checkbox;
	}

	static void MessageButton(string name, Transform parent, GameObject target, string functionName)
	{
		UIButtonMessage message = global::Build.Button(name, parent).AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
	}


	// The level's T (none of these types is in a registered resource).
	static T Find<T>() where T : Component
	{
		return (T)Resources.FindObjectsOfTypeAll(typeof(T))[0];
	}
}
