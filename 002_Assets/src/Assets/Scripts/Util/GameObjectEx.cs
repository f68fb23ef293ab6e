using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectEx
{
	/// <summary>The names from the top of the hierarchy down to the object.</summary>
	public static IEnumerable<string> GetFullNames(this GameObject go)
	{
		var names = new List<string>();
		for (Transform t = go.transform; t != null; t = t.parent)
			names.Insert(0, t.name);
		return names;
	}

	public static GameObject FindDescendantsByName(GameObject go, string name)
	{
		Transform found = go.transform.FindDescendantsByName(name);
		return found != null ? found.gameObject : null;
	}

	/// <summary>The first component of the object that implements T.</summary>
	public static T GetInterface<T>(this GameObject go) where T : class
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			T found = c as T;
			if (found != null)
				return found;
		}
		return null;
	}

	public static IList<T> GetInterfaces<T>(this GameObject go) where T : class
	{
		List<T> list = new List<T>();
		foreach (Component c in go.GetComponents<Component>())
		{
			T found = c as T;
			if (found != null)
				list.Add(found);
		}
		return list;
	}

	/// <summary>The direct children of the object.</summary>
	public static IEnumerable<GameObject> GetChildAll(this GameObject go)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in go.transform)
			children.Add(child.gameObject);
		return children;
	}

	public static void RemoveComponent(GameObject go, Type type)
	{
		Component component = go.GetComponent(type);
		if (component != null)
			UnityEngine.Object.Destroy(component);
	}
}

public static class LinqEx
{
	public static void Each<T>(this IEnumerable<T> source, Action<T> action)
	{
		foreach (T item in source)
			action(item);
	}

	/// <summary>Whether an item of the source fits the predicate (called as LinqEx.Any, not as an extension,
	/// so that it does not clash with System.Linq's Any).</summary>
	public static bool Any<T>(IEnumerable<T> source, Func<T, bool> predicate)
	{
		foreach (T item in source)
		{
			if (predicate(item))
				return true;
		}
		return false;
	}
}
