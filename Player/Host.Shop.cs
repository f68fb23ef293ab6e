// The shop's prefabs whose objects the shop code looks up (see Host.BuildPrefab): the buy popups bind their
// buttons by name (UIRootEx), so their objects and components are listed.
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		static partial void RegisterShopPrefabs()
		{
			Resources.RegisterPrefab("UI/Prefab/OutGame/Shop_Buy_Fool_Popup", () => BuildPrefab("Shop_Buy_Fool_Popup", s_shopBuyFoolPopup));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Shop_Buy_Popup", () => BuildPrefab("Shop_Buy_Popup", s_shopBuyPopup));
		}

		static readonly string[] s_shopBuyFoolPopup =
		{
			"Anchor/set_nick/label:UILabel", "Anchor/set_nick/label_desc:UILabel",
			"Anchor/btn_ok:UIButton", "Anchor/btn_ok/label:UILabel", "Anchor/btn_cancel:UIButton", "Anchor/btn_cancel/label:UILabel",
		};

		static readonly string[] s_shopBuyPopup = { "item_txt/message:UILabel", "btn_ok:UIButton", "btn_cancel:UIButton", "btn_close:UIButton" };
	}
}
