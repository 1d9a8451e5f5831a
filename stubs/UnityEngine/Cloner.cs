// Part of the Object.Instantiate stand-in (no Unity counterpart): copies a GameObject tree. Each component
// is MemberwiseClone'd; then in every field (any visibility, whole class hierarchy) a reference to an object
// of the original tree is re-pointed to its copy, arrays and List<> are copied, [Serializable] plain classes
// and structs are deep-copied. In script classes (outside this assembly), fields of a type Unity does not
// serialize (Dictionary, delegates, other classes) take the value a new instance has, as in Unity.
// Then Component.OnCloned, then Awake/OnEnable as for any new object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject;
			if (root == null && original is Component)
			{
				root = ((Component)original).gameObject;
			}
			if (root == null)
			{
				// A plain asset, which is neither a GameObject nor a Component, is copied
				// shallowly under a new instance id and keeps the original's name, so its
				// reference fields stay shared; Unity names such a copy with "(Clone)" added.
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.instanceId = Object.NewInstanceId();
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject rootCopy = CopyTree(root, null, map, copies);
			rootCopy.name = root.name + "(Clone)";
			foreach (Component c in copies)
			{
				FixFields(c, c.GetType(), map, 0);
			}
			foreach (Component c in copies)
			{
				c.OnCloned();
			}
			if (position.HasValue)
			{
				rootCopy.transform.position = position.Value;
				rootCopy.transform.rotation = rotation.Value;
			}
			foreach (Component c in copies)
			{
				Engine.ComponentAdded(c);
			}
			object result;
			map.TryGetValue(original, out result);
			return (Object)result;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> copies)
		{
			GameObject go = new GameObject(true);
			go.name = source.name;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeFlag = source.activeFlag;
			map[source] = go;
			foreach (Component c in source.components)
			{
				Component copy = (Component)memberwiseClone.Invoke(c, null);
				copy.instanceId = Object.NewInstanceId();
				copy.destroyed = false;
				copy.go = go;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null)
				{
					mb.awoken = mb.started = mb.live = mb.deferred = false;
				}
				Transform t = copy as Transform;
				if (t != null)
				{
					t.children = new List<Transform>();
					t.parentT = null;
					go.SetTransform(t);
				}
				go.components.Add(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			go.transform.SetParentRaw(parent);
			GameObject.Live.Add(go);
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, go.transform, map, copies);
			}
			return go;
		}

		static void FixFields(object target, Type type, Dictionary<object, object> map, int depth)
		{
			object fresh = null;
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object value = f.GetValue(target);
					if (value == null || f.FieldType.IsPrimitive || f.FieldType.IsEnum || value is string)
					{
						continue;
					}
					if (target is Component && t.Assembly != typeof(Object).Assembly && !IsSerializable(f.FieldType))
					{
						if (fresh == null)
						{
							fresh = Activator.CreateInstance(type, true);
						}
						f.SetValue(target, f.GetValue(fresh));
						continue;
					}
					object copy = Copy(value, map, depth);
					if (!ReferenceEquals(copy, value))
					{
						f.SetValue(target, copy);
					}
				}
			}
		}

		static object Copy(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || depth > 8)
			{
				return value;
			}
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(Copy(source.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(Copy(item, map, depth + 1));
				}
				return copy;
			}
			bool plain = type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly;
			if (plain && (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false)))
			{
				object copy = memberwiseClone.Invoke(value, null);
				FixFields(copy, type, map, depth + 1);
				return copy;
			}
			return value;
		}

		// The field types Unity serializes (and so copies on Instantiate).
		static bool IsSerializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			return type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
