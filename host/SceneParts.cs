// Small builders the scene and the UI templates share: named objects, NGUI widgets, wired buttons.
using System.Reflection;
using UnityEngine;

public static class SceneParts
{
	public static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A faded-out full-screen sprite behind a popup.
	public static UISprite Grey(string name, GameObject parent)
	{
		UISprite sprite = Sprite(name, parent, "grey");
		sprite.alpha = 0f;
		return sprite;
	}

	// A button is a sprite with a UIButton; a handler is added when target is given.
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UISprite>();
		UIButton button = go.AddComponent<UIButton>();
		if (target != null)
			Wire(button, target, method);
		return button;
	}

	// A button whose own UIButton subclass handles OnClick (MenuButtonScript, TabButton).
	public static T Button<T>(string name, GameObject parent) where T : UIButton
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UISprite>();
		return go.AddComponent<T>();
	}

	public static void Wire(UIButton button, MonoBehaviour target, string method)
	{
		button.onClick.Add(new EventDelegate(target, method));
	}

	// For the inspector fields a script keeps private ([SerializeField]).
	public static void Set(object obj, string field, object value)
	{
		obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(obj, value);
	}
}
