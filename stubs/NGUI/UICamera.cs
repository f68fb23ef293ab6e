// Stand-in of NGUI's UICamera: the event system. Nothing is ray-cast; the host names the touched object
// and UICamera.Click(go) delivers what a touch on it delivers (OnPress, selection, OnClick); UICamera.Drag(go, ...)
// what a touch pressed on it, moved and held elsewhere, then lifted delivers (OnPress, the release to the pressed object).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> s_list = new List<UICamera>();
	static GameObject s_selected;

	/// <summary>The studio's switch that turns all touch input off.</summary>
	public static bool isEnableInput = true;
	/// <summary>Screen position of the last touch.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;
	/// <summary>Touches in progress (1 while a host click is delivered).</summary>
	public static int touchCount { get; private set; }

	/// <summary>The camera of the first enabled event camera.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (var c in s_list)
				if (c != null && c.enabled)
				{
					var cams = c.gameObject.GetComponents<Camera>();
					if (cams.Length > 0) return cams[0];
				}
			return null;
		}
	}

	/// <summary>The object that has the focus (e.g. the UIInput being typed into); changing it sends OnSelect.</summary>
	public static GameObject selectedObject
	{
		get { return s_selected != null ? s_selected : null; }
		set
		{
			var old = s_selected != null ? s_selected : null;
			if (old == value) return;
			s_selected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	void OnEnable() { if (!s_list.Contains(this)) s_list.Add(this); Resort(); }
	void OnDisable() { s_list.Remove(this); }

	/// <summary>Orders the event cameras by their camera depth, deepest first.</summary>
	public void Resort()
	{
		s_list.RemoveAll(c => c == null);
		s_list.Sort((a, b) => Depth(b).CompareTo(Depth(a)));
	}
	static float Depth(UICamera c) { var cams = c.gameObject.GetComponents<Camera>(); return cams.Length > 0 ? cams[0].depth : 0f; }

	/// <summary>Sends the named event (OnClick, OnPress, OnSelect, ...) to the scripts of an active object.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// What a touch on the object delivers: OnPress(true), the selection, OnPress(false), OnClick.
	/// Nothing happens (false) when input is off, the object is inactive, or its collider or button is disabled.
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (!isEnableInput || go == null || !go.activeInHierarchy) return false;
		foreach (var col in go.GetComponents<Collider>()) if (!col.enabled) return false;
		foreach (var btn in go.GetComponents<UIButton>()) if (!btn.isEnabled) return false;
		touchCount = 1;
		Input.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
		try
		{
			Notify(go, "OnPress", true);
			selectedObject = go;
			Notify(go, "OnPress", false);
			Notify(go, "OnClick", null);
		}
		finally { touchCount = 0; }
		return true;
	}

	/// <summary>
	/// A touch pressed on the object, moved to the screen position and held there for that many frames, then lifted:
	/// OnPress(true) to it now, Input.mousePosition at the position meanwhile, OnPress(false) to it at the release
	/// (NGUI sends the release to the pressed object; a drag is no click).
	/// </summary>
	public static bool Drag(GameObject go, Vector2 to, int frames)
	{
		if (!isEnableInput || go == null || !go.activeInHierarchy) return false;
		foreach (var col in go.GetComponents<Collider>()) if (!col.enabled) return false;
		Input.Touch(to);
		touchCount = 1;
		Notify(go, "OnPress", true);
		Input.Hold(to, frames, () => { touchCount = 0; Notify(go, "OnPress", false); });
		return true;
	}
}
