// The host side of the engine stand-in (no Unity counterpart): scene bookkeeping, object life cycle and
// the frame loop. Host API (for player/ and tests):
//   Engine.Reset()                     drop the scene, assets, registrations, pending work, time, input, prefs
//   Engine.Step()                      run one frame of Engine.StepSeconds x Time.timeScale
//   Engine.Run(seconds)                run frames until that much unscaled time has passed
//   Engine.RegisterLevel(name, build)  builder called by Application.LoadLevel(name), inside Engine.Build
//   Engine.Build(build)                run a builder with Awake/OnEnable deferred until it returns (as a
//                                      scene load does: fields set by the builder are seen by Awake)
//   Engine.MakeAsset(go)               the tree becomes a prefab/asset: out of the scene, never updated
//   Engine.RegisterResource(name, o)   what Resources.Load(name) returns
//   Engine.SendToAll(message, arg)     send a message to every enabled behaviour of every active object
//                                      (as the engine sends OnGUI, OnApplicationPause)
//   Engine.PlayerPrefsPath, Engine.QuitRequested, Engine.Output
// Application.LoadLevel called from the host (outside Step) loads at once; from a script, at the end of
// the frame (a load asked for by a Start run then waits for the next frame's end).
// Frame order: Start of new behaviours, FixedUpdate + Physics.Simulate (not when timeScale is 0), Update,
// Invoke timers, coroutines, Component.OnEngineFrame, Start of what they enabled, LateUpdate, rendering,
// WaitForEndOfFrame coroutines, pending Destroys, async operations, pending level load, Start of what
// these enabled (Start runs before the frame is drawn and before the next frame reads input).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public static float StepSeconds = 1f / 30f;
		public static string PlayerPrefsPath = "playerprefs.txt";
		public static bool QuitRequested;
		public static Action<string> Output = Console.WriteLine;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
		}

		internal class PendingDestroy
		{
			internal Object target;
			internal double due;
		}

		internal static double timeD;
		internal static double realtimeD;
		internal static bool inFrame;
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> operations = new List<AsyncOperation>();
		internal static List<GameObject> assets = new List<GameObject>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static List<PendingDestroy> destroys = new List<PendingDestroy>();
		static List<MonoBehaviour> startPending = new List<MonoBehaviour>();
		static List<Component> deferredAwake = new List<Component>();
		static int buildDepth;
		static string pendingLevel;

		// Everything of the old scene and assets compares equal to null afterwards (no messages are sent).
		// The host's settings (StepSeconds, PlayerPrefsPath, Output) are kept.
		public static void Reset()
		{
			List<GameObject> all = new List<GameObject>(GameObject.Live);
			all.AddRange(assets);
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			foreach (Object o in resources.Values)
			{
				o.destroyed = true;
			}
			GameObject.Live.Clear();
			Object.loose.Clear();
			assets.Clear();
			resources.Clear();
			levels.Clear();
			invokes.Clear();
			coroutines.Clear();
			operations.Clear();
			destroys.Clear();
			startPending.Clear();
			deferredAwake.Clear();
			buildDepth = 0;
			pendingLevel = null;
			inFrame = false;
			timeD = 0;
			realtimeD = 0;
			Time.frameCountValue = 0;
			Time.deltaTimeValue = 0f;
			Time.timeScale = 1f;
			QuitRequested = false;
			Application.loadedLevel = "";
			Input.Reset();
			PlayerPrefs.Reset();
			EngineStatics.Reset();
			Random.seed = 0;
		}

		public static void RegisterLevel(string name, Action builder)
		{
			levels[name] = builder;
		}

		public static void RegisterResource(string name, Object o)
		{
			resources[name] = o;
		}

		public static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			GameObject.Live.Remove(go);
			if (!assets.Contains(go))
			{
				assets.Add(go);
			}
			foreach (Transform child in go.transform.children)
			{
				MakeAsset(child.gameObject);
			}
		}

		public static void Build(Action builder)
		{
			buildDepth++;
			try
			{
				builder();
			}
			finally
			{
				buildDepth--;
			}
			if (buildDepth == 0)
			{
				List<Component> list = new List<Component>(deferredAwake);
				deferredAwake.Clear();
				foreach (Component c in list)
				{
					((MonoBehaviour)c).deferred = false;
				}
				foreach (Component c in list)
				{
					Wake(c);
				}
			}
		}

		public static void Run(float seconds)
		{
			double end = realtimeD + seconds - 1e-6;
			while (realtimeD < end && !QuitRequested)
			{
				Step();
			}
		}

		// Sends a message to every enabled behaviour of every active object (as the engine sends OnGUI or
		// OnApplicationPause).
		public static void SendToAll(string message, object arg)
		{
			foreach (GameObject go in GameObject.Live.ToArray())
			{
				if (!go.activeFlag || go.destroyed)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && !mb.destroyed)
					{
						Messages.Call(mb, message, arg);
					}
				}
			}
		}

		internal static void ReportException(Exception e)
		{
			Output("Exception: " + e);
		}

		// ---- life cycle ----

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				return;
			}
			if (buildDepth > 0)
			{
				mb.deferred = true;
				deferredAwake.Add(mb);
				return;
			}
			Wake(mb);
		}

		// Awake (once) and OnEnable for a behaviour of an active scene object.
		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.deferred || mb.go.isAsset || !mb.go.activeFlag)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake", null);
			}
			RefreshLive(mb);
		}

		// Sends OnEnable/OnDisable when a behaviour starts or stops being enabled on an active object.
		internal static void RefreshLive(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.deferred || mb.go.isAsset)
			{
				return;
			}
			bool should = !mb.destroyed && mb.enabled && mb.go.activeFlag;
			if (should && !mb.awoken)
			{
				Wake(mb);
				return;
			}
			if (should && !mb.live)
			{
				mb.live = true;
				if (!mb.started)
				{
					startPending.Add(mb);
				}
				Messages.Call(mb, "OnEnable", null);
			}
			else if (!should && mb.live)
			{
				mb.live = false;
				Messages.Call(mb, "OnDisable", null);
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeFlag == value)
			{
				return;
			}
			go.activeFlag = value;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
				{
					continue;
				}
				if (value)
				{
					Wake(mb);
				}
				else
				{
					RefreshLive(mb);
					mb.StopCoroutines();
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null))
			{
				return;
			}
			destroys.Add(new PendingDestroy { target = obj, due = timeD + delay });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				// As in the engine, the whole tree is disabled before any of it is destroyed.
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
				{
					if (mb.live)
					{
						mb.live = false;
						Messages.Call(mb, "OnDisable", null);
					}
				}
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform))
					{
						DestroyNow(c);
					}
				}
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				go.transform.SetParentRaw(null);
				go.transform.destroyed = true;
				go.destroyed = true;
				GameObject.Live.Remove(go);
				assets.Remove(go);
			}
			else if (comp != null)
			{
				if (comp is Transform)
				{
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					bool wasAwake = mb.awoken;
					if (mb.live)
					{
						mb.live = false;
						Messages.Call(mb, "OnDisable", null);
					}
					if (wasAwake)
					{
						Messages.Call(mb, "OnDestroy", null);
					}
					mb.StopCoroutines();
					invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
				}
				comp.destroyed = true;
				comp.go.components.Remove(comp);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		// ---- levels ----

		internal static void RequestLevel(string name)
		{
			if (inFrame)
			{
				pendingLevel = name;
			}
			else
			{
				LoadLevelNow(name);
			}
		}

		internal static void LoadLevelNow(string name)
		{
			Action builder;
			if (!levels.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in GameObject.Live.ToArray())
			{
				if (!go.destroyed && go.transform.parentT == null && !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			Application.loadedLevel = name;
			Build(builder);
		}

		// ---- the frame ----

		public static void Step()
		{
			inFrame = true;
			try
			{
				Input.BeginFrame();
				Time.frameCountValue++;
				Time.deltaTimeValue = StepSeconds * Time.timeScale;
				timeD += Time.deltaTimeValue;
				realtimeD += StepSeconds;

				RunStarts();
				if (Time.timeScale > 0f)
				{
					CallAll("FixedUpdate");
					Physics.Simulate();
				}
				RunStarts();
				CallAll("Update");
				RunInvokes();
				RunCoroutines(false);
				foreach (GameObject go in GameObject.Live.ToArray())
				{
					if (!go.activeFlag || go.destroyed)
					{
						continue;
					}
					foreach (Component c in go.components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (!c.destroyed && (b == null || b.enabled))
						{
							c.OnEngineFrame();
						}
					}
				}
				RunStarts();
				CallAll("LateUpdate");
				Camera.RenderAll();
				RunCoroutines(true);
				RunDestroys();
				RunOperations();
				if (pendingLevel != null)
				{
					string name = pendingLevel;
					pendingLevel = null;
					LoadLevelNow(name);
				}
				// What a frame or a level load enabled has started before the next frame reads input.
				RunStarts();
			}
			finally
			{
				inFrame = false;
			}
		}

		static void RunStarts()
		{
			while (startPending.Count > 0)
			{
				MonoBehaviour[] list = startPending.ToArray();
				startPending.Clear();
				foreach (MonoBehaviour mb in list)
				{
					if (mb.live && !mb.started && !mb.destroyed)
					{
						mb.started = true;
						Messages.Call(mb, "Start", null);
					}
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (GameObject go in GameObject.Live.ToArray())
			{
				if (!go.activeFlag || go.destroyed)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && mb.started && !mb.destroyed)
					{
						Messages.Call(mb, message, null);
					}
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due <= timeD + 1e-6 && invokes.Contains(i))
				{
					invokes.Remove(i);
					if (!i.owner.destroyed)
					{
						Messages.Call(i.owner, i.method, null);
					}
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.finished)
				{
					continue;
				}
				bool ready = endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame : co.Ready;
				if (ready)
				{
					co.Advance();
				}
			}
		}

		static void RunDestroys()
		{
			foreach (PendingDestroy d in destroys.ToArray())
			{
				if (d.due <= timeD + 1e-6)
				{
					destroys.Remove(d);
					DestroyNow(d.target);
				}
			}
		}

		static void RunOperations()
		{
			foreach (AsyncOperation op in operations.ToArray())
			{
				op.framesLeft--;
				op.progress = op.framesLeft <= 0 ? 1f : Math.Min(0.9f, op.progress + 0.3f);
				if (op.framesLeft <= 0)
				{
					operations.Remove(op);
					if (op.onDone != null)
					{
						op.onDone();
					}
					op.isDone = true;
				}
			}
		}
	}
}
