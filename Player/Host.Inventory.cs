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
			// popups whose buttons are bound by name when they wake (UIRootEx: OnButton_<name>); the rest is found later
			Popup("Dice_Dust_Compose_Popup", "RightInfo/DiceDust/btnCompose:UIButton", "btnClose:UIButton");
			Popup("Dice_Dust_Inven_Popup");
			Popup("Dice_Dust_Sell_Popup", "DiceDustSell/btn_plus:UIButton", "btn_sell:UIButton", "btn_close:UIButton");
		}

		static void Popup(string name, params string[] buttons)
		{
			Resources.RegisterPrefab("UI/Prefab/OutGame/" + name, () => BuildPrefab(name, buttons));
		}
	}
}
