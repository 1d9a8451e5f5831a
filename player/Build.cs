// Helpers the level builders share: plain objects, interface widgets and buttons, placeholder clips.
using UnityEngine;

public static class Build
{
	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.parent = parent;
		}
		return go;
	}

	/// <summary>
	/// Makes the tree a prefab (an asset, out of the scene) and returns it.
	/// </summary>
	public static GameObject Prefab(GameObject go)
	{
		Engine.MakeAsset(go);
		return go;
	}

	public static T Prefab<T>(T component) where T : Component
	{
		Engine.MakeAsset(component.gameObject);
		return component;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A clickable interface object: a sprite of that name and a collider for UICamera.
	/// </summary>
	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>().spriteName = name;
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// A button that sends functionName to target through UIButtonMessage.
	/// </summary>
	public static GameObject MessageButton(string name, Transform parent, GameObject target, string functionName)
	{
		GameObject button = Button(name, parent);
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return button;
	}

	public static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName)
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// A blank placeholder clip of that length, carrying events as (time, function) pairs.
	/// </summary>
	public static AnimationClip Clip(string name, float length, WrapMode wrapMode, params object[] events)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrapMode;
		for (int i = 0; i + 1 < events.Length; i += 2)
		{
			AnimationEvent animationEvent = new AnimationEvent();
			animationEvent.time = (float)events[i];
			animationEvent.functionName = (string)events[i + 1];
			clip.AddEvent(animationEvent);
		}
		return clip;
	}
}
