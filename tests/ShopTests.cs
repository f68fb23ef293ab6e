using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop job: the lobby's shop button opens GUIshop with the shop table's products; buying one goes
	/// through ITEM_shop_list's wallet checks and the buy popup to the server stand-in (CG_BUY_ITEM), whose answer
	/// (GC_BUY_ITEM_WALLET, from the wallet it keeps) is the wallet the HUD shows.</summary>
	[Collection("Player")]
	public class ShopTests
	{
		static void OpenShopTab(string tab)
		{
			Harness.EnterLobby();
			Commands.Run("click btn_shop");
			// GUIshop sets up its tabs over its first frames (the shown tab "on", the others "off")
			Harness.RunUntil(() => Commands.FindObject(tab + "/off")?.activeInHierarchy == true || Commands.FindObject(tab + "/on")?.activeInHierarchy == true, 30);
			Harness.Frames(10);
			Commands.Run("click " + tab);
			Harness.RunUntil(() => Commands.FindObject("Shop_List")?.activeInHierarchy == true, 5);
		}

		/// <summary>Clicks the buy button of the shown product with that name, by its path as a user names it (the rows share the name
		/// Shop_List: the second is "Shop_List[2]").</summary>
		static string ClickBuy(string productName)
		{
			var item = Object.FindObjectsOfType<ITEM_shop_list>().First(i => i.gameObject.activeInHierarchy
				&& i.GetComponentsInChildren<UILabel>().Any(l => l.text == productName));
			string row = Commands.PathOf(item.transform);
			Commands.Run("click " + row.Substring(row.LastIndexOf("/Shop_List") + 1) + "/Anchor/ItemInfo/art_cam_4_panel/btn_purchase");
			EngineLoop.Frame();
			return row.Substring(row.LastIndexOf('/') + 1);
		}

		/// <summary>The OK of the buy popup the shop opened (the confirm popup of a wallet product, or the plain buy popup).</summary>
		static void ConfirmBuy()
		{
			Commands.Run(Object.FindObjectOfType<Shop_Buy_Fool_Popup>() != null ? "click Shop_Buy_Fool_Popup/Anchor/btn_ok" : "click Shop_Buy_Popup/btn_ok");
		}

		[Fact]
		public void Buying_joy_with_gold_lowers_the_gold_and_adds_the_joy()
		{
			OpenShopTab("btn_tab_joy");
			SHOP_INFO product = DataManager.instance._shopInfoMap[201];
			long gold = GameGlobal.Instance().WalletInfo.gold_value, joy = GameGlobal.Instance().WalletInfo.joy_value;

			ClickBuy(StringManager.Instance().GetString(product.nameIndex));
			Assert.NotNull(Object.FindObjectOfType<Shop_Buy_Fool_Popup>());
			ConfirmBuy();
			bool bought = Harness.RunUntil(() => GameGlobal.Instance().WalletInfo.joy_value != joy, 10);

			var wallet = GameGlobal.Instance().WalletInfo;
			var hudGold = Commands.FindObject("Hud/AnchorTop/Panel/gold/cell/label").GetComponent<UILabel>().text;
			// one receipt popup is up at a time (it is shown again after the golden egg effect, not twice)
			Harness.Frames(30);
			int receipts = Object.FindObjectsOfType<Resize_Ok_Popup>().Count(p => p.gameObject.activeInHierarchy);
			Harness.CloseAll("Resize_Ok_Popup/Anchor/btn_ok", 5);
			Harness.BackToLobby();
			Harness.CloseClassChange();	// the lobby tells a class the joy brought
			Assert.True(bought, "the server did not answer the purchase");
			Assert.Equal(gold - product.sell_value, wallet.gold_value);
			Assert.Equal(joy + product.rewardItemInfo.reward_iteminfo_value, wallet.joy_value);
			Assert.Equal(wallet.gold_value.ToString("N0"), hudGold);
			Assert.Equal(1, receipts);
		}

		/// <summary>A store product (the gem tab's in-app product) goes to the store's billing, which answers unpaid:
		/// no receipt reaches the server and the wallet keeps its gems.</summary>
		[Fact]
		public void A_store_product_stays_unpaid_and_gives_no_gems()
		{
			OpenShopTab("btn_tab_gem");
			IAP_INFO product = DataManager.instance._iapInfoMap[1001];
			long cash = GameGlobal.Instance().WalletInfo.cash_value;

			ClickBuy(StringManager.Instance().GetString(product.nameIndex));
			ConfirmBuy();
			Harness.Frames(30);

			long after = GameGlobal.Instance().WalletInfo.cash_value;
			Harness.BackToLobby();
			Assert.Equal(cash, after);
		}

		/// <summary>A product the gold can't pay: the move-to-shop popup takes the buy popup's place; once it is closed, the lobby's popups
		/// that wait for the open ones to close come (the level-up the console's exp brought).</summary>
		[Fact]
		public void A_product_the_gold_cannot_pay_is_refused_with_the_move_to_shop_popup()
		{
			OpenShopTab("btn_tab_joy");
			SHOP_INFO product = DataManager.instance._shopInfoMap[202];
			long gold = GameGlobal.Instance().WalletInfo.gold_value;
			Assert.True(gold < product.sell_value);

			Assert.Equal("Shop_List[2]", ClickBuy(StringManager.Instance().GetString(product.nameIndex)));
			ConfirmBuy();
			Harness.Frames(30);

			bool refused = Object.FindObjectsOfType<UILabel>().Any(l => l.text == StringManager.Instance().GetString("s1928"));
			long after = GameGlobal.Instance().WalletInfo.gold_value;
			Commands.Run("click btn_cancel");
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.OKCANCEL) == null, 5), "the popup did not close");
			var g = GameGlobal.Instance();
			OptionsTests.Console("/ exp " + (DataManager.instance.UserLevelToExp(g.GetMyLevel() + 1) - g.OwnerInfo.exp));
			Assert.True(Harness.RunUntil(() => g.levelUp > 0, 10), "the console's exp did not come");
			Commands.Run("click ConsoleWindow/TitleField/BtnExit");
			Harness.BackToLobby();
			Assert.True(Harness.RunUntil(() => Commands.FindObject("User_Levelup_Popup/btn_ok") != null, 10), "no level-up popup in the lobby");
			Commands.Run("click User_Levelup_Popup/btn_ok");
			Assert.True(refused, "no move-to-shop popup");
			Assert.Equal(gold, after);
		}
	
		/// <summary>The gem tab's VIP benefit button opens the VIP popup with the VIP points of the server's login answer
		/// (USER_PRIVILEGE_INFO) against the next VIP grade's limit of the VIP table; its arrow pages through the grades'
		/// benefits (the VIP benefit table, each with the grade's value of the VIP table).</summary>
		[Fact]
		public void The_VIP_popup_shows_the_servers_VIP_points_and_each_grades_benefits()
		{
			OpenShopTab("btn_tab_gem");
			Commands.Run("click btn_benefit");
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<Vip_Popup>() != null, 5));

			var shown = Commands.FindObject("Vip_Popup/my_status/progress/lb_value").GetComponent<UILabel>().text;
			int grade = GameGlobal.Instance().curUserVipInfo.grade;
			VIP_INFO next = DataManager.instance._vipInfoList.First(v => v.grade == grade + 1);
			Commands.Run("click vip_info/btn_>");
			Harness.Frames(2);
			var benefits = Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.transform.parent.name == "VIP_Info_List")
				.Select(l => l.text).ToArray();
			ClosePopups();
			Harness.BackToLobby();
			Assert.Equal(string.Format("[e5bb59]{0}[-] / {1}", GameGlobal.Instance().privileageInfo.vip_exp.ToString("N0"), next.limitVipExp.ToString("N0")), shown);
			Assert.Contains(StringManager.Instance().GetString("vip_benefit_gold", next.goldQuntity), benefits);
			Assert.Contains(StringManager.Instance().GetString("vip_benefit_skillcard_deck", next.skillcardDeckCount), benefits);
			Assert.Equal(DataManager.instance._vipRewardsList.Count(r => r.grade_limit <= next.grade), benefits.Length);
		}

		static void OpenTreasureBoxes()
		{
			Harness.EnterLobby();
			Commands.Run("click btn_inventory");
			Harness.RunUntil(() => Object.FindObjectOfType<Inventory_Popup>() != null, 5);
			Harness.Frames(30); // the inventory's buttons answer once their lock-open effects have played
			Commands.Run("click btn_treasure_box");
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<Treasurebox_Popup>() != null, 5));
		}

		static void ClosePopups()
		{
			foreach (var popup in Object.FindObjectsOfType<POPUP_Base>())
				PopupManager.ClosePopupEx(popup._PopupInfo, popup.gameObject, true);
			EngineLoop.Frame();
		}

		/// <summary>Today's free treasure box: its open button goes to the server, which opens it and pays its reward into the wallet;
		/// the result popup shows the reward. A box opens once a day: after it opened, the box popup shows it sold out
		/// (GameGlobal.GetBoxType from today's open state), and the server refuses it too.</summary>
		[Fact]
		public void The_free_treasure_box_opens_once_a_day_and_its_gold_comes_into_the_wallet()
		{
			OpenTreasureBoxes();
			long gold = GameGlobal.Instance().WalletInfo.gold_value;

			Commands.Run("click btn_normal/free/btn_open_free");
			bool opened = Harness.RunUntil(() => Object.FindObjectOfType<Treasurebox_Result_Popup>() != null, 5);

			long added = GameGlobal.Instance().WalletInfo.gold_value - gold;
			var shown = Commands.FindObject("Treasurebox_Result_Popup/reward_gold/lb_num")?.GetComponent<UILabel>().text;
			// the close button comes back at the end of the reward's animation, and a touch on it closes the popup
			bool closed = Harness.RunUntil(() => Commands.FindObject("Treasurebox_Result_Popup/btn_close") != null, 5)
				&& Commands.Run("click Treasurebox_Result_Popup/btn_close") == 0 && Harness.RunUntil(() => Object.FindObjectOfType<Treasurebox_Result_Popup>() == null, 5);
			ClosePopups();
			Assert.True(opened, "no result popup");
			Assert.True(closed, "the result popup was not closed by its close button");
			Assert.True(added > 0);
			Assert.Equal(added.ToString("N0"), shown);

			OpenTreasureBoxes();
			var soldOut = Commands.FindObject("btn_normal/sold_out/label_sold_out")?.GetComponent<UILabel>().text;
			gold = GameGlobal.Instance().WalletInfo.gold_value;
			NetworkProcess.Instance().Send_CG_BUY_ITEM(DataManager.instance.GetShopProductID(Define.TREASURE_BOX_TYPE.SALE_NORMAL));
			Harness.Frames(30);

			bool noResult = Object.FindObjectOfType<Treasurebox_Result_Popup>() == null;
			ClosePopups();
			Assert.Equal(StringManager.Instance().GetString("tbox_ui_005"), soldOut);
			Assert.True(noResult);
			Assert.Equal(gold, GameGlobal.Instance().WalletInfo.gold_value);
		}
	}
}
