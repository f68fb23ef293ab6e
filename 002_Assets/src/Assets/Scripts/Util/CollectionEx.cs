using System.Collections.Generic;

/// <summary>Helpers on lists: RandomElement picks one element at random (dummy_server's skill choice, ingame_main's building names).</summary>
public static class CollectionEx
{
	public static T RandomElement<T>(this IList<T> list)
	{
		if (list == null || list.Count == 0)
			return default(T);
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
}
