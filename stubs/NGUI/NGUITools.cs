// Stand-in of NGUI's helpers NGUITools, NGUIMath, NGUIText, RealTime, NGUIDebug and BetterList<T>:
// adding children and widgets, layers, activation, destruction, parent look-ups, spring maths,
// stripping of text markup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
	/// <summary>A new empty child of the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject("GameObject");
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A copy of the prefab as a child of the parent, at its origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			var t = go.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child of the parent, named after T and holding a new T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		var go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>A new child holding a sprite of the atlas, drawn above the widgets already there.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		var child = AddChild(go);
		child.name = "Sprite";
		var sprite = child.AddComponent<UISprite>();
		sprite.depth = NextDepth(go);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static int NextDepth(GameObject go)
	{
		int depth = -1;
		foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) depth = Math.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>Gives the object a BoxCollider (if it has none) sized to its widget.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		var boxes = go.GetComponents<BoxCollider>();
		var box = boxes.Length > 0 ? boxes[0] : go.AddComponent<BoxCollider>();
		var widgets = go.GetComponents<UIWidget>();
		if (widgets.Length > 0)
		{
			var w = widgets[0];
			box.size = new Vector3(w.width, w.height, 0f);
			var p = w.PivotOffset;
			box.center = new Vector3((0.5f - p.x) * w.width, (0.5f - p.y) * w.height, 0f);
		}
		return box;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
	}

	/// <summary>The camera that draws the layer (its culling mask holds it), or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera best = null;
		foreach (var cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0 && (best == null || cam.depth > best.depth)) best = cam;
		return best;
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	/// <summary>Destroys the object; a GameObject leaves its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.SetParent(null, false);
		Object.Destroy(obj);
	}
	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
	/// <summary>Destroys every child of the transform.</summary>
	public static void DestroyChildren(this Transform t)
	{
		if (t == null) return;
		foreach (Transform child in t) Destroy(child.gameObject);
	}

	/// <summary>Tells the widgets under the object that its parent changed: nothing to redraw here.</summary>
	public static void MarkParentAsChanged(GameObject go) { }

	/// <summary>The first T on the object or above it (looks, never adds).</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (var t = trans; t != null; t = t.parent)
		{
			var found = t.gameObject.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>Moves from towards to, as a spring of the given strength does over deltaTime seconds.</summary>
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Mathf.Lerp(from, to, SpringFactor(strength, deltaTime));
	}
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringFactor(strength, deltaTime));
	}
	static float SpringFactor(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		return 1f - (float)Math.Exp(-strength * deltaTime);
	}
}

public static class NGUIText
{
	/// <summary>The text without NGUI markup: [rrggbb], [rrggbbaa], [-], [b] [i] [u] [s] [c] [sub] [sup] [url=..] and their closings.</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i + 1);
				if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1))) { i = close; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		switch (s)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "c": case "/c": case "sub": case "/sub": case "sup": case "/sup": case "/url":
				return true;
		}
		if (s.StartsWith("url=", StringComparison.Ordinal)) return true;
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (var ch in s) if (!Uri.IsHexDigit(ch)) return false;
		return true;
	}
}

public static class RealTime
{
	/// <summary>Seconds since the last frame, whatever the time scale.</summary>
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class NGUIDebug : MonoBehaviour
{
	/// <summary>Whether the event ray-casts are logged (no ray-casts here).</summary>
	public static bool debugRaycast;
}

/// <summary>NGUI's growable list.</summary>
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
		buffer[size++] = item;
	}
	public bool Contains(T item)
	{
		var cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; i++) if (cmp.Equals(buffer[i], item)) return true;
		return false;
	}
	public void Clear() { size = 0; }
	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
