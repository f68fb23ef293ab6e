// The inventory screens' prefabs (characters, dice, skill cards): the objects their code finds by searching.
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		static partial void RegisterInventoryPrefabs()
		{
			// the characters' lobby models: the mount their shadow stands on (GUIcharacter.Refresh3DCharacter)
			for (int id = 1; id <= 3; id++)
			{
				string name = "char_0" + id + "_lobby";
				Resources.RegisterPrefab("Model/character/char_0" + id + "/" + name, () => BuildPrefab(name, new[] { "shadow_mount" }, true));
			}
		}
	}
}
