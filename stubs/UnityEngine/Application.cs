// Stand-in for Unity's Application, AsyncOperation and Resources. Levels and resources are what the host
// registered with Engine.RegisterLevel / Engine.RegisterResource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		internal static string loadedLevel = "";

		public static string loadedLevelName
		{
			get { return loadedLevel; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static string dataPath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLevel(name);
		}

		// Completes over three frames; the level is loaded at the end of the last one.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation(3);
			op.onDone = () => Engine.LoadLevelNow(name);
			return op;
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Engine.Output(url);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int framesLeft;
		internal Action onDone;
		internal bool done;
		internal float progressValue;

		internal AsyncOperation(int frames)
		{
			framesLeft = frames;
			Engine.operations.Add(this);
		}

		public bool isDone
		{
			get { return done; }
			internal set { done = value; }
		}

		public float progress
		{
			get { return progressValue; }
			internal set { progressValue = value; }
		}
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (!Engine.resources.TryGetValue(path, out o) || !o)
			{
				return null;
			}
			if (systemTypeInstance.IsInstanceOfType(o))
			{
				return o;
			}
			GameObject go = o as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return go.GetComponent(systemTypeInstance);
			}
			Component c = o as Component;
			if (c != null && systemTypeInstance == typeof(GameObject))
			{
				return c.gameObject;
			}
			return null;
		}

		// Nothing is really unloaded; the operation is done after one frame.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(1);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		// Every GameObject (scene and assets), their components, the other live objects (clips, textures,
		// materials...) and the registered resources of that type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			List<GameObject> all = new List<GameObject>(GameObject.Live);
			all.AddRange(Engine.assets);
			foreach (GameObject go in all)
			{
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Object.loose.RemoveAll(o => o.destroyed);
			foreach (Object o in Object.loose)
			{
				if (type.IsInstanceOfType(o))
				{
					found.Add(o);
				}
			}
			foreach (Object o in Engine.resources.Values)
			{
				if (o && type.IsInstanceOfType(o) && !found.Contains(o))
				{
					found.Add(o);
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}
}
