using UnityEngine;

/// <summary>
/// The util look-ups in extension form, as ingame_main calls them (goRegion.transform.FindChildRecursive(...),
/// go.Find(path, false), go.AddChild(prefab)); each hands on to util.
/// </summary>
public static class UtilExtension
{
	public static Transform FindChildRecursive(this Transform This, string name, bool exactly = false)
	{
		return util.FindChildRecursive(This, name, exactly);
	}

	public static GameObject Find(this GameObject target, string path, bool isIgnoreNullLog = false)
	{
		return util.Find(target, path, isIgnoreNullLog);
	}

	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		return util.AddChild(parent, prefab);
	}
}
