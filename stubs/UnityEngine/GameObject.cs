// Stand-in for Unity's GameObject (3.5 API: per-object `active` flag, SetActiveRecursively).
// `internal static List<GameObject> GameObject.Live` holds every live, non-asset GameObject of the scene
// (active or not), in creation order; assets (prefabs/resources, see Engine.MakeAsset) are not in it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static List<GameObject> Live = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool isAsset;
		internal bool keptOnLoad;
		Transform cachedTransform;
		string tagName = "Untagged";
		int layerIndex;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			cachedTransform = (Transform)AddComponentInternal(typeof(Transform));
			Live.Add(this);
		}

		// Used by Instantiate: an empty object whose components are filled in by the cloner.
		internal GameObject(bool bare)
		{
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return cachedTransform; }
		}

		public bool active
		{
			get { return activeFlag; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public string tag
		{
			get { return tagName; }
			// Any string is taken as the tag here, unlike Unity, which throws when the tag is not
			// defined in the tag manager.
			set { tagName = value; }
		}

		public int layer
		{
			get { return layerIndex; }
			// Any int is stored here, unlike Unity, which logs an error and keeps the old layer
			// for a value outside 0 to 31.
			set { layerIndex = value; }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		internal void SetTransform(Transform t)
		{
			cachedTransform = t;
		}

		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is Transform)
			{
				cachedTransform = (Transform)c;
			}
			return c;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(rc.m_Type0) == null)
				{
					AddComponent(rc.m_Type0);
				}
			}
			Component c = AddComponentInternal(type);
			Engine.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			if (activeFlag)
			{
				Component c = GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			foreach (Transform child in transform.children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentInChildren(typeof(T)) as T;
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (includeInactive || activeFlag)
			{
				foreach (Component c in components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, found);
			}
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found);
			return found.ConvertAll(c => (T)c).ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		// Inactive objects get nothing, but their children (each with its own flag) are still visited.
		bool Broadcast(string methodName, object parameter)
		{
			bool received = Messages.Send(this, methodName, parameter);
			foreach (Transform child in transform.children.ToArray())
			{
				received |= child.gameObject.Broadcast(methodName, parameter);
			}
			return received;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined matches no object and gives null in this stub, unlike Unity,
		/// which throws for an undefined tag; FindWithTag goes through here and gets the same
		/// result.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Live)
			{
				if (go.activeFlag && !go.destroyed && go.tagName == tag)
				{
					return go;
				}
			}
			return null;
		}
	}
}
