using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The login and lobby jobs: the login screen's guest login goes out through the client's own packets and socket
	/// to the server stand-in; the lobby scene comes up with its screen (GUIlobby) and the HUD shows the owner's wallet as the server sent it.</summary>
	[Collection("Player")]
	public class LobbyTests
	{
		[Fact]
		public void Guest_login_reaches_the_lobby_with_the_servers_account_and_wallet()
		{
			Harness.EnterLobby();
			// the login answer filled the owner and the wallet from the account the server stand-in created
			var account = GameServer.Store.Current.Find(GameGlobal.Instance()._account_Seq);
			Assert.NotNull(account);
			Assert.StartsWith("Guest", Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName));
			Assert.Equal(account.Gold, GameGlobal.Instance().WalletInfo.gold_value);
			var gold = Commands.FindObject("Hud/AnchorTop/Panel/gold/cell/label");
			Assert.NotNull(gold);
			Assert.Equal(account.Gold.ToString("#,##0"), gold.GetComponent<UILabel>().text);
		}

		/// <summary>The lobby's shop guide (101): its pointer on the shop button, the shop's entry tooltip, then its COMPLETE step
		/// sends CG_COMPLETE_TUTORIAL(2, 0), which the server keeps: the guide is done, and neither the pointer nor the tooltip
		/// come back. (Another test may have opened the shop first in this process: then it is already done.)</summary>
		[Fact]
		public void The_shop_guide_points_at_the_shop_once_and_completes_there()
		{
			Harness.EnterLobby();
			var account = GameServer.Store.Current.Find(GameGlobal.Instance()._account_Seq);
			Func<GameObject> lobbyPointer = () => Commands.FindObject("btn_shop/Tutorial_Tooltip(Clone)/Label");
			Func<GameObject> shopTooltip = () => Commands.FindObject("Shop_UI_Root/Anchor/Tutorial_Tooltip(Clone)/Label");
			bool firstVisit = !GameGuideManager.Instance().IsFinishedTutorial(101);
			if (firstVisit)
				Assert.True(Harness.RunUntil(() => lobbyPointer()?.GetComponent<UILabel>().text == StringManager.Instance().GetString("GUIDE_LOBBY_SHOP"), 30), "no lobby guide");

			Commands.Run("click btn_shop");
			bool inShop = Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP, 30);
			// SceneMessageEx.CoSetGameGuide: the shop's entry guide (game_guide__outgame) as a tooltip on the screen
			bool guided = Harness.RunUntil(() => shopTooltip() != null && shopTooltip().GetComponent<UILabel>().text.Length > 0, 10);
			string text = guided ? shopTooltip().GetComponent<UILabel>().text : null;
			bool completed = Harness.RunUntil(() => (account.TutorialStates[1] & 1) == 1 && GameGuideManager.Instance().IsFinishedTutorial(101), 10);
			Harness.BackToLobby();
			Assert.True(inShop, "the shop button did not change to the shop scene");
			Assert.True(completed, "the guide was not completed on the server");
			if (firstVisit)
				Assert.Equal(StringManager.Instance().GetString("GUIDE_SHOP_ENTER"), text);

			// done: no pointer in the lobby, no tooltip in the shop
			bool pointerBack = Harness.RunUntil(() => lobbyPointer() != null, 5);
			Commands.Run("click btn_shop");
			Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP, 30);
			bool tooltipBack = Harness.RunUntil(() => shopTooltip() != null, 3);
			Harness.BackToLobby();
			Assert.False(pointerBack);
			Assert.False(tooltipBack);
		}

		[Fact]
		public void The_lobby_shows_the_publishers_image_notices_in_its_banner_and_popup()
		{
			Harness.EnterLobby();
			Assert.Equal(1, DradevoController.instance.GetImageNoticeCount());
			Assert.NotNull(Commands.FindObject("grp_notice/ScrollView/grid/Lobby_Image_Notice_Item(Clone)"));
			// the notice popup shows once a session, by itself, when the lobby comes up
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance()._IsImageNoticePopupShowed, 30), "the notice popup did not show");
			var page = Commands.FindObject("Notice_Popup/Anchor/page/Label");
			if (page != null)
				Assert.Equal("/ 1", page.GetComponent<UILabel>().text);
			Commands.Run("click Notice_Popup/Anchor/btn_cancel");
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.IMG_NOTICE) == null, 10));
		}

		[Fact]
		public void A_new_account_takes_todays_newbie_stamp_in_its_popup()
		{
			Harness.EnterLobby();
			Commands.Run("click Notice_Popup/Anchor/btn_cancel");
			// the lobby shows the popup by itself to a new account (after the notices); once shown, the lobby's stamp button opens it
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().isShowMonthStamp, 30), "the newbie stamp popup did not come up");
			if (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.NEWBIE_STAMP) == null)
				Commands.Run("click Lobby_Newbie_Stamp_Item(Clone)");
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.NEWBIE_STAMP) != null, 10));
			Assert.True(GameGlobal.Instance().monthStampInfo.isNewbe);
			Assert.Equal(0, GameGlobal.Instance().monthStampInfo.newbeStampCount);
			Assert.True(GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.NEWBIE_STAMP) < 0, "today's stamp is due");

			Commands.Run("click Newbie_Stamp_Popup/7days/1");
			bool taken = Harness.RunUntil(() => GameGlobal.Instance().monthStampInfo.newbeStampCount == 1, 10);
			Commands.Run("click Newbie_Stamp_Popup/btn_close");

			Assert.True(taken, "the server did not give the stamp");
			// day 1's row of the stamp table is paid as a mail
			var row = DataManager.instance._newbestampList[0].rewardItemInfo;
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().Inventory._mailList.Any(m => m.itemType == row.reward_ItemType && m.itemValue == row.reward_iteminfo_value
				&& Utility.ByteToString(m.nickName, -1) == StringManager.Instance().GetString(row.nameIndex)), 10), "the stamp's reward mail did not come");
			Assert.True(GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.NEWBIE_STAMP) > 0, "the next stamp is due later");
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.NEWBIE_STAMP) == null, 10));
		}

		[Fact]
		public void The_lobby_shows_the_servers_buff_of_the_day()
		{
			Harness.EnterLobby();
			Commands.Run("click Notice_Popup/Anchor/btn_cancel");
			Commands.Run("click Newbie_Stamp_Popup/btn_close");
			// the buff comes with the first lobby entry; its popup shows once the popups before it are closed (or on the next entry)
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().todayBuffEvent != Define.DAY_BUFF_EVENT.DAY_BUFF_BEGIN, 30));
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().lastDisplayedBuffEvent == GameGlobal.Instance().todayBuffEvent, 30), "the buff popup did not show");
			var info = DataManager.instance.GetTodayBuffEventInfo(GameGlobal.Instance().todayBuffEvent);
			var title = Commands.FindObject("Todaybuff_Popup/sub_title/sub_title_Label");
			if (title != null)
				Assert.Equal(StringManager.Instance().GetString(info.titleIndex), title.GetComponent<UILabel>().text);
		}
	}
}
