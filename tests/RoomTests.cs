using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using Player;
using Xunit;

namespace Game.Tests
{
	/// <summary>A second player on the server stand-in's game protocol: an account logged in as the web login makes it,
	/// its game socket logged in as the client does, and the packets the server sends it.</summary>
	sealed class ProtocolClient : IDisposable
	{
		readonly TcpClient _tcp;
		readonly List<byte[]> _received = new List<byte[]>();
		public readonly Account Account;

		public ProtocolClient()
		{
			Store store = Store.Current;
			Account = store.Login("room-test-" + Guid.NewGuid().ToString("N"));
			store.CreateUser(Account, 0);
			store.Social.Touch(Account.AccountSeq);
			_tcp = new TcpClient("127.0.0.1", store.GamePort);
			new Thread(Read) { IsBackground = true }.Start();
			Send(new PacketWriter(PacketType.CG_LOGIN).Int(96).Int(96).Long(Account.AccountSeq).Int(Account.CheckSum));
			Send(new PacketWriter(PacketType.CG_USER_MAIL_LIST).Long(0));
			WaitFor(PacketType.GC_USER_MAIL_LIST);	// logged in: the server answers a request a moment after it came, as a real one does
		}

		public void Send(PacketWriter packet)
		{
			byte[] bytes = packet.ToArray();
			_tcp.GetStream().Write(bytes, 0, bytes.Length);
		}

		void Read()
		{
			try
			{
				var stream = _tcp.GetStream();
				while (true)
				{
					byte[] header = new byte[8];
					stream.ReadExactly(header, 0, 8);
					byte[] packet = new byte[BitConverter.ToInt32(header, 0)];
					header.CopyTo(packet, 0);
					stream.ReadExactly(packet, 8, packet.Length - 8);
					lock (_received)
						_received.Add(packet);
				}
			}
			catch (Exception) { }
		}

		/// <summary>The next packet of the type the server sent (the player's frames run meanwhile); null when none came.</summary>
		public PacketReader WaitFor(int type, double seconds = 30)
		{
			byte[] found = null;
			Harness.RunUntil(() =>
			{
				lock (_received)
				{
					found = _received.Find(p => BitConverter.ToInt32(p, 4) == type);
					_received.Remove(found);
				}
				return found != null;
			}, seconds);
			return found == null ? null : new PacketReader(found);
		}

		public void Dispose()
		{
			_tcp.Close();
		}
	}

	/// <summary>The room job: an owner opens a room from the room settings, invites a player found by his user key, he joins, both see the
	/// two members and the owner's start of the full room moves both to the game; and the rules the room rests on.</summary>
	[Collection("Player")]
	public class RoomTests
	{
		const int INVITE_2 = (int)Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2;
		const int INVITE_3 = (int)Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3;

		static GameGlobal Global { get { return GameGlobal.Instance(); } }

		static int Members()
		{
			return Global.Users.FindAll(x => x._userInfo.gameDBNo != -1).Count;
		}

		/// <summary>The room settings as the class screen's practice button opens them; then the world map's 1 vs 1 vs 1 room.</summary>
		internal static void OpenRoom()
		{
			Global.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE);
			PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SETTINGS, arg = new Setting_Popup.ARG { _IsFree = true } });
			Assert.True(Harness.RunUntil(() => GUIManager.Instance.GetPopupRoot<Setting_Popup>() != null && GUIManager.Instance.GetPopupRoot<Setting_Popup>()._Step0.IsTouchEnabled(), 10));
			Commands.Run("click step0_map/btn_original");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("step1_free/btn_1vs1vs1") != null, 10));
			Commands.Run("click step1_free/btn_1vs1vs1");
			Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIroom>() != null && UICamera.isEnableInput, 30), "the room did not come up");
		}

		/// <summary>The owner invites the guest from the room's second slot, finding him by his user key; the guest gets the invitation.</summary>
		internal static PacketReader Invite(ProtocolClient guest)
		{
			Commands.Run("click User2/Room_User_List(Clone)/invite/btn_friend");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("tab/tab3") != null, 10), "the invitation popup did not open");
			Commands.Run("click tab/tab3");
			Commands.Run("type search/Input " + guest.Account.AccountSeq);
			Commands.Run("click search/btn_search");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("frame_on/btn_invite") != null, 10), "the guest was not found");
			Commands.Run("click frame_on/btn_invite");
			return guest.WaitFor(RoomGame.GC_SUGGEST_GUEST);
		}

		/// <summary>The owner's 1 vs 1 vs 1 room: the second player invited and joining, the third taking the last slot; the full room starts.</summary>
		internal static void FillRoom(ProtocolClient second, ProtocolClient third)
		{
			OpenRoom();
			Join(second, Invite(second));
			Join(third, INVITE_3, 1, Global._account_Seq, 2);
		}

		/// <summary>The guest joins the host's room (CG_JOIN_HOST: play type, map, host's server, host, slot, items, ticket).</summary>
		internal static void Join(ProtocolClient guest, int pt, int map, long host, int slot)
		{
			guest.Send(new PacketWriter(RoomGame.CG_JOIN_HOST).Int(pt).Int(map).Int(1).Long(host).Int(slot).Zeros(12 + 24 + 8));
		}

		internal static void Join(ProtocolClient guest, PacketReader suggest)
		{
			int pt = suggest.Int(), map = suggest.Int();
			suggest.Int();
			Join(guest, pt, map, suggest.Long(), suggest.Int());
		}

		[Fact]
		public void A_guest_joins_the_owners_room_and_the_start_of_the_full_room_moves_them_to_the_game()
		{
			Harness.EnterLobby();
			using var guest = new ProtocolClient();
			using var third = new ProtocolClient();
			OpenRoom();
			PacketReader suggest = Invite(guest);
			Assert.NotNull(suggest);
			Join(guest, suggest);

			// both see two members: the owner's room slots, the guest's user infos of the two
			Assert.True(Harness.RunUntil(() => Members() == 2, 30), "the owner does not see two members");
			Assert.NotNull(guest.WaitFor(RoomGame.GC_USER_INFO));
			Assert.NotNull(guest.WaitFor(RoomGame.GC_USER_INFO));

			// a third player takes the last slot: the full room counts down and the owner starts it
			Join(third, INVITE_3, 1, Global._account_Seq, 2);
			Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME, 30), "the owner did not go to the game");
			Assert.NotNull(guest.WaitFor(RoomGame.GC_GAME_START));
			Assert.NotNull(third.WaitFor(RoomGame.GC_GAME_START));
			Assert.Equal(INVITE_3, Global.RoomInfo.playType);
			Assert.Equal(new[] { Global._account_Seq, guest.Account.AccountSeq, third.Account.AccountSeq }, Global.Users.ConvertAll(x => x._userInfo.accountSeq).ToArray());
			Harness.BackToLobby();
		}

		/// <summary>The room invitation opens on its friends tab, which lists the friend the friends popup showed a moment ago (a fresh
		/// list): invited from his row, he joins, and the full room (a third player) moves them to the game.</summary>
		[Fact]
		public void A_friend_invited_from_the_rooms_friends_tab_joins_and_plays()
		{
			Harness.EnterLobby();
			using var friend = new ProtocolClient();
			using var third = new ProtocolClient();
			Store.Current.Social.RequestFriend(friend.Account.AccountSeq, Global._account_Seq);
			Assert.Equal(0, Store.Current.Social.AcceptFriend(Global._account_Seq, friend.Account.AccountSeq));
			Commands.Run("click btn_community");
			Harness.Frames(60);
			Commands.Run("click Community_Popup/btn_friend");
			Assert.True(Harness.RunUntil(() => FriendManager.instance._mapFriendUserInfo.ContainsKey(friend.Account.AccountSeq), 10), "the friends popup does not list him");
			Harness.CloseAll("Friends_Popup/btn_close", 5);
			Harness.CloseAll("Community_Popup/btn_close", 5);

			OpenRoom();
			Commands.Run("click User2/Room_User_List(Clone)/invite/btn_friend");
			Func<ITEM_room_invite_friends_list> row = () => Array.Find(UnityEngine.Object.FindObjectsOfType<ITEM_room_invite_friends_list>(),
				i => Array.Exists(i.GetComponentsInChildren<UILabel>(), l => l.text == friend.Account.NickName));
			Assert.True(Harness.RunUntil(() => row() != null, 10), "the friends tab does not list him");
			Commands.Click(row().transform.Find("img/frame_on/btn_invite").gameObject);
			Join(friend, friend.WaitFor(RoomGame.GC_SUGGEST_GUEST));
			Assert.True(Harness.RunUntil(() => Members() == 2, 30), "the friend did not join");
			Join(third, INVITE_3, 1, Global._account_Seq, 2);
			Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME, 30), "the owner did not go to the game");
			Assert.NotNull(friend.WaitFor(RoomGame.GC_GAME_START));
			Assert.Contains(friend.Account.AccountSeq, Global.Users.ConvertAll(x => x._userInfo.accountSeq));
			Harness.BackToLobby();
		}

		[Fact]
		public void A_quick_match_starts_when_enough_players_wait_and_moves_the_owner_to_the_game()
		{
			Harness.BuyJoyFor(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE);	// the rookie class's joy at least
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			StartQuickMatch(second, third);
			Assert.Equal((int)Global.GetCurClassType() + 2, Global.RoomInfo.playType);	// played as the class of the owner's joy (GRADE_INDIVIDUAL_3_ROOKIE..UNIVERS)
			Assert.Equal(3, Global.Users.Count);
			Harness.BackToLobby();
		}

		/// <summary>The lobby's quick match, which the owner waits for first (he hosts it), joined by two players of the protocol.</summary>
		static void StartQuickMatch(ProtocolClient second, ProtocolClient third)
		{
			Commands.Run("click btn_quick_start");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Instance_Item_Buy_Popup/btn_ok") != null, 10), "no match popup");
			Commands.Run("click Instance_Item_Buy_Popup/btn_ok");
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.COMMON_MATCH) != null, 10), "the match did not start waiting");

			int quick = (int)Define.PLAY_TYPE.PLAY_TYPE_QUICK;
			Assert.True(Harness.RunUntil(() => { lock (Store.Current.Lock) return Store.Current.MatchQueue.TryGetValue(quick, out var q) && q.Exists(x => x.AccountSeq == Global._account_Seq); }, 10), "the owner does not wait first");	// he hosts the match
			second.Send(new PacketWriter(RoomGame.CG_AUTO_MATCH).Int(quick).Int(1).Zeros(12 + 24 + 8));
			third.Send(new PacketWriter(RoomGame.CG_AUTO_MATCH).Int(quick).Int(1).Zeros(12 + 24 + 8));
			Assert.NotNull(second.WaitFor(RoomGame.GC_GAME_START));
			Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME, 30), "the owner did not go to the game");
		}

		/// <summary>The owner leaves a quick match played as a class (his connection drops): the game is lost, he pays the class's
		/// Loss_Joy_Max, kept on the server, and the lobby's result of the game left shows it after his next login.</summary>
		[Fact]
		public void A_class_game_left_is_lost_and_costs_the_class_loss()
		{
			Harness.BuyJoyFor(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO);
			Account kept = Store.Current.Find(Global._account_Seq);
			long joy = kept.Joy;
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			StartQuickMatch(second, third);
			long loss = Math.Min(joy, DataManager.instance.GetClassGradeInfo(Global.RoomInfo.playType).lossJoyMax);
			Ready(new[] { second, third });
			// his connection drops (as when his Player quits): he is out of the game; his next login's lobby shows the game left
			lock (Store.Current.Lock)
				Store.Current.GameSessions[kept.AccountSeq].Close();
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Resize_Ok_Popup/Anchor/btn_ok") != null, 10), "the drop was not told");
			Commands.Run("click Resize_Ok_Popup/Anchor/btn_ok");
			OptionsTests.LogInAgain();
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Disconnect_Result_Popup/lb_joy") != null, 30), "no result of the game left");
			Assert.True(loss > 0);
			Assert.Equal(joy - loss, kept.Joy);
			Assert.Equal(StringManager.Instance().GetStringFromMoney(-loss), Commands.FindObject("Disconnect_Result_Popup/lb_joy").GetComponent<UILabel>().text);
			Commands.Run("click Disconnect_Result_Popup/btn_ok");
			Assert.True(Harness.RunUntil(() => Global.gameRecordInfo.lastType != (int)Define.GAME_TYPE.GAME_TYPE_DISCONNETED, 5), "the result was not cleared");
			Assert.Equal(kept.Joy, Global.WalletInfo.joy_value);
			Harness.CloseClassChange();
		}

		/// <summary>A class game from the class screen's pro class (its room settings tell the joy the class wins) with two players of the
		/// protocol, played for a round to its end: the owner's joy moves by the class's Class_Grade_Info row (Gain_Joy_Max won,
		/// Loss_Joy_Max lost), kept on the server and shown by the result and the lobby.</summary>
		[Fact]
		public void A_class_games_end_moves_the_joy_by_the_class_row()
		{
			const Define.PLAY_TYPE PRO = Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO;
			Harness.BuyJoyFor(PRO);
			CLASS_GRADE_INFO row = DataManager.instance.GetClassGradeInfo((int)PRO);
			Account kept = Store.Current.Find(Global._account_Seq);
			long joy = kept.Joy;
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			var others = new[] { second, third };
			try
			{
				Commands.Run("click btn_champion");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Grid/professional/on")?.activeInHierarchy == true && UICamera.isEnableInput, 10), "the pro class is not on");
				Commands.Run("click Grid/professional");
				Assert.True(Harness.RunUntil(() => GUIManager.Instance.GetPopupRoot<Setting_Popup>()?._Step0?.IsTouchEnabled() == true, 10), "no room settings");
				Commands.Run("click step0_map/btn_original");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("step1/label_desc") != null, 10));
				Assert.Contains(StringManager.Instance().GetStringFromMoney(row.gainJoyMax / 2), Commands.FindObject("step1/label_desc").GetComponent<UILabel>().text);
				Commands.Run("click step1_ranking/btn_1vs1vs1");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Instance_Item_Buy_Popup/btn_ok") != null, 10), "no match popup");
				Commands.Run("click Instance_Item_Buy_Popup/btn_ok");
				foreach (var c in others)
				{
					c.Send(new PacketWriter(CheatGame.CG_CHEAT_COMMAND).Text("joy " + row.limitJoyMin, 256));
					c.Send(new PacketWriter(RoomGame.CG_AUTO_MATCH).Int((int)PRO).Int(1).Zeros(12 + 24 + 8));
				}
				Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME, 30), "the owner did not go to the game");
				var game = Store.Current.Games[kept.AccountSeq];
				game.Cycles = 1;
				PlayARound(game, others, () =>	// the owner throws by the slingshot
				{
					Assert.True(Harness.RunUntil(() => Commands.FindObject("slingshot_rollbutton/StartPoint") != null, 30), "the slingshot is not shown");
					Commands.Run("drag slingshot_rollbutton/StartPoint 1223 56 20");
				});
				Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<popup_result>() != null, 60), "no result");
				bool win = Global.LastGameInfo._isWin;
				Assert.Equal(win ? row.gainJoyMax : -Math.Min(row.lossJoyMax, joy), kept.Joy - joy);
				Assert.NotEqual(joy, kept.Joy);
				var result = UnityEngine.Object.FindObjectOfType<popup_result>();
				Func<string> money = () => Array.Find(result.GetComponentsInChildren<UILabel>(true), l => l.name == "text_money")?.text;
				Assert.True(Harness.RunUntil(() => money() == StringManager.Instance().GetStringFromMoney(kept.Joy - joy, true), 30), "the result shows no joy");
				Assert.True(Harness.RunUntil(() => result.GetComponents<UIEventTrigger>().Length > 0, 30), "the result takes no touch");
				Commands.Click(result.gameObject);
				Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
				Assert.Equal(kept.Joy, Global.WalletInfo.joy_value);
				Harness.CloseClassChange();
			}
			finally
			{
				if (!Harness.InLobby())
					Harness.BackToLobby();
			}
		}

		/// <summary>The small map's 1 vs 1 room from the class screen's practice (the room settings' btn_small, btn_1vs1): the guest invited
		/// joins, the full room starts the game on the small board (its cross side), both load it, and a round played ends it with the result.</summary>
		[Fact]
		public void A_one_to_one_game_on_the_small_map_is_played_to_its_result()
		{
			Harness.EnterLobby();
			using var guest = new ProtocolClient();
			try
			{
				Commands.Run("click btn_champion");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("practice") != null && UICamera.isEnableInput, 10), "no class screen");
				Commands.Run("click practice");
				Assert.True(Harness.RunUntil(() => GUIManager.Instance.GetPopupRoot<Setting_Popup>()?._Step0?.IsTouchEnabled() == true, 10), "no room settings");
				Commands.Run("click step0_map/btn_small");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("step1_free_small/btn_1vs1") != null, 10));
				Commands.Run("click step1_free_small/btn_1vs1");
				Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIroom>() != null && UICamera.isEnableInput, 30), "the room did not come up");
				Join(guest, Invite(guest));
				Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME, 30), "the owner did not go to the game");
				Assert.Equal((int)Define.MAP_ID.SMALL, Global.RoomInfo.mapID);
				Assert.Equal(2, Global.Users.Count);
				var game = Store.Current.Games[Global._account_Seq];
				game.Cycles = 1;
				PlayARound(game, new[] { guest }, () =>
				{
					Assert.True(Harness.RunUntil(() => Commands.FindObject("slingshot_rollbutton/StartPoint") != null, 30), "the slingshot is not shown");
					Commands.Run("drag slingshot_rollbutton/StartPoint 1223 56 20");
				});
				Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<popup_result>()?.GetComponents<UIEventTrigger>().Length > 0, 60), "no result");
				Commands.Click(UnityEngine.Object.FindObjectOfType<popup_result>().gameObject);
				Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
			}
			finally
			{
				if (!Harness.InLobby())
					Harness.BackToLobby();
			}
		}

		/// <summary>The others load and get ready; then one round in slot order: the others throw by the protocol, the owner as
		/// <paramref name="ownerThrows"/> does (null: his turn's time-out throws), every player finishing each turn.</summary>
		internal static void PlayARound(GameServer.Game game, ProtocolClient[] others, Action ownerThrows)
		{
			Ready(others);
			foreach (Account p in game.Room.Slots)
			{
				foreach (var c in others)
					Assert.NotNull(c.WaitFor(IngameGame.GC_GIVE_TURN, 60));
				ProtocolClient other = Array.Find(others, c => c.Account == p);
				if (other != null)
					other.Send(new PacketWriter(IngameGame.CG_THROW_DICE).Zeros(4));
				else if (ownerThrows != null)
					ownerThrows();
				foreach (var c in others)
				{
					Assert.NotNull(c.WaitFor(IngameGame.GC_TURN_END, 60));
					c.Send(new PacketWriter(IngameGame.CG_FINISH_TURN));
				}
			}
		}

		/// <summary>The others load and get ready.</summary>
		static void Ready(ProtocolClient[] others)
		{
			foreach (var c in others)
				c.Send(new PacketWriter(IngameGame.CG_LOADING_SUCCESS));
			foreach (var c in others)
			{
				Assert.NotNull(c.WaitFor(IngameGame.GC_APPLY_START_ITEM, 60));
				c.Send(new PacketWriter(IngameGame.CG_READY_OK));
			}
		}

		/// <summary>A protocol client's host invites the owner (the Player) into his room: the invitation popup shows.</summary>
		static void Invited(ProtocolClient host, int pt)
		{
			host.Send(new PacketWriter(RoomGame.CG_INVITE_GUEST).Int(pt).Int(1).Long(Global._account_Seq).Int(1).Long(0));
			Assert.True(Harness.RunUntil(() => Commands.FindObject("message_invite/btn_on") != null, 10), "no invitation popup");
		}

		[Fact]
		public void A_full_room_sends_the_joining_owner_back_to_the_lobby()
		{
			Harness.EnterLobby();
			using var host = new ProtocolClient();
			using var other = new ProtocolClient();
			Invited(host, INVITE_2);
			// the host gives the slot to another player, who takes it before the owner accepts
			host.Send(new PacketWriter(RoomGame.CG_INVITE_GUEST).Int(INVITE_2).Int(1).Long(other.Account.AccountSeq).Int(1).Long(0));
			Join(other, other.WaitFor(RoomGame.GC_SUGGEST_GUEST));
			Assert.NotNull(other.WaitFor(RoomGame.GC_FRIENDS_INFO));
			Commands.Run("click message_invite/btn_on");
			Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM, 10));
			Assert.True(Harness.RunUntil(Harness.InLobby, 30), "the owner stayed in the full room");
			Assert.Equal(new[] { host.Account, other.Account }, Store.Current.Rooms[host.Account.AccountSeq].Slots);
		}

		[Fact]
		public void A_guest_who_leaves_frees_his_slot_and_the_owner_who_leaves_closes_the_room()
		{
			Harness.EnterLobby();
			using var guest = new ProtocolClient();
			OpenRoom();
			Join(guest, Invite(guest));
			Assert.True(Harness.RunUntil(() => Members() == 2, 30), "the guest did not join");

			guest.Send(new PacketWriter(RoomGame.CG_LEAVE_MATCH));
			Assert.True(Harness.RunUntil(() => Members() == 1 && Commands.FindObject("User2/Room_User_List(Clone)/invite/btn_friend") != null, 30), "the guest's slot was not freed");

			Commands.Run("click title_title/btn_back");
			Assert.True(Harness.RunUntil(Harness.InLobby, 30), "the owner did not go back to the lobby");
			Assert.False(Store.Current.Rooms.ContainsKey(Global._account_Seq));
		}

		[Fact]
		public void A_room_of_a_class_the_owner_cannot_enter_sends_him_back_to_the_lobby()
		{
			Harness.EnterLobby();
			using var host = new ProtocolClient();
			Account owner = Store.Current.Find(Global._account_Seq);
			long joy = owner.Joy;
			owner.Joy = 1;	// above the rookie team class's limit (Class_Grade_Info Limit_Joy_Max)
			try
			{
				Invited(host, (int)Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE);
				Commands.Run("click message_invite/btn_on");
				Assert.True(Harness.RunUntil(() => Global.GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM, 10));
				Assert.True(Harness.RunUntil(Harness.InLobby, 30), "the owner stayed in the room");
				Assert.DoesNotContain(owner, Store.Current.Rooms[host.Account.AccountSeq].Slots.Where((a, i) => Store.Current.Rooms[host.Account.AccountSeq].Joined[i]));
			}
			finally
			{
				owner.Joy = joy;
			}
		}
	}
}
