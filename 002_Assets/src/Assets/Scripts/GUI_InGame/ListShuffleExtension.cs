using System.Collections.Generic;

/// <summary>
/// List.Shuffle() as the guild creation screens call it on the recommended and searched guild lists: puts the
/// items in a random order in place (Fisher-Yates, with the engine's Random).
/// </summary>
public static class ListShuffleExtension
{
	public static void Shuffle<T>(this List<T> list)
	{
		if (list == null)
			return;
		for (int i = list.Count - 1; i > 0; --i)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}
