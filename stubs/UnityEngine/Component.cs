// Stand-in for Unity's Component and Behaviour: a part attached to a GameObject.
// Hooks for the other stand-ins: OnEngineFrame (called once per frame, after coroutines, for each
// component of an active GameObject, Behaviours only if enabled) and OnCloned (after Instantiate copied
// the component, to deep-copy private mutable state).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Animation animation
		{
			get { return go.GetComponent<Animation>(); }
		}

		public Collider collider
		{
			get { return go.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return go.GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return go.GetComponent<Rigidbody>(); }
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return go.GetComponents<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return go.GetComponentInChildren(type);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return go.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		internal virtual void OnEngineFrame()
		{
		}

		internal virtual void OnCloned()
		{
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag != value)
				{
					enabledFlag = value;
					Engine.RefreshLive(this);
				}
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
