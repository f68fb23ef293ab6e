// The shop's prefabs whose objects the shop code looks up (see Host.BuildPrefab): the buy popups, the treasure
// box result and the free joy charge bind their buttons by name (UIRootEx), so their objects and components are listed.
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		static partial void RegisterShopPrefabs()
		{
			Resources.RegisterPrefab("UI/Prefab/OutGame/Shop_Buy_Fool_Popup", () => BuildPrefab("Shop_Buy_Fool_Popup", s_shopBuyFoolPopup));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Shop_Buy_Popup", () => BuildPrefab("Shop_Buy_Popup", s_shopBuyPopup));
			// the free joy charge, below the rookie class's joy: its buttons are bound by name
			Resources.RegisterPrefab("UI/Prefab/OutGame/Free_Joy_Popup", () => BuildPrefab("Free_Joy_Popup", new[] { "lb_desc:UILabel", "btn_charge:UIButton", "btn_close:UIButton" }));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Treasurebox_Result_Popup", () =>
			{
				var popup = BuildPrefab("Treasurebox_Result_Popup", s_treasureboxResultPopup);
				// the reward's clips (SetTreasureboxData plays one a reward type): the close button, hidden while the reward shows, comes back at their end
				var animation = popup.AddComponent<Animation>();
				foreach (var reward in new[] { "treasurebox_cash", "treasurebox_joy", "treasurebox_gold" })
				{
					var clip = new AnimationClip { name = reward, length = 1.5f };
					clip.SetCurve("btn_close", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1.5f, 1f)));
					animation.AddClip(clip, reward);
				}
				return popup;
			});
		}

		static readonly string[] s_shopBuyFoolPopup =
		{
			"Anchor/set_nick/label:UILabel", "Anchor/set_nick/label_desc:UILabel",
			"Anchor/btn_ok:UIButton", "Anchor/btn_ok/label:UILabel", "Anchor/btn_cancel:UIButton", "Anchor/btn_cancel/label:UILabel",
		};

		static readonly string[] s_treasureboxResultPopup =
		{
			"reward_cash/lb_num:UILabel", "reward_joy/lb_num:UILabel", "reward_gold/lb_num:UILabel", "reward_box/treasurebox", "btn_close:UIButton",
		};

		static readonly string[] s_shopBuyPopup = { "item_txt/message:UILabel", "btn_ok:UIButton", "btn_cancel:UIButton", "btn_close:UIButton" };
	}
}
