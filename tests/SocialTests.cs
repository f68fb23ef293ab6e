using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The social jobs (guild, chat, friends, mail) with a second player on the server stand-in: an account
	/// of its store that acts through the server's own classes, or a chat client speaking the game's chat packets.</summary>
	[Collection("Player")]
	public class SocialTests
	{
		static Store Server { get { return GameServer.Store.Current; } }
		static long Me { get { return GameGlobal.Instance()._account_Seq; } }

		/// <summary>A second player: an account with its user.</summary>
		static Account Other(string userKey)
		{
			Account a = Server.Login(userKey);
			if (!a.HasUser)
				Server.CreateUser(a, 0);
			return a;
		}

		/// <summary>A web request of the other player to the server stand-in's friend or guild server.</summary>
		static System.Text.Json.Nodes.JsonObject Web(string path, long account, string key, string value)
		{
			return SocialRoutes.Answer(Server, path, new NameValueCollection { { "account_seq", account.ToString() }, { key, value } });
		}

		static bool Click(string path)
		{
			if (!Harness.RunUntil(() => Commands.FindObject(path) != null, 10))
				return false;
			Commands.Run("click " + path);
			return true;
		}

		/// <summary>Frames without waiting: the game's idle time-out counts frames, not the test's clock.</summary>
		static void BackToLobby()
		{
			GUIManager.Instance.ClearAllPopup();
			Harness.BackToLobby();
		}

		/// <summary>The owner without a guild, at level 5 (a guild can be made from there): a tester gets there with the debug console's "/ exp".</summary>
		static void GuildlessAtLevel5()
		{
			Server.Social.LeaveGuild(Me);
			var g = GameGlobal.Instance();
			g.OwnerInfo.guildSeq = 0;
			long need = DataManager.instance.UserLevelToExp(5) - g.OwnerInfo.exp;
			if (need <= 0)
				return;
			OptionsTests.Console("/ exp " + need);
			Assert.True(Harness.RunUntil(() => g.GetMyLevel() >= 5, 10), "the console's exp did not come");
			g.levelUp = -1;		// the lobby's level-up popup is tested by the game against the computer (IngameTests)
			Commands.Run("click ConsoleWindow/TitleField/BtnExit");
		}

		/// <summary>From the lobby to the guild screen of a player without a guild (the community popup's guild button).</summary>
		static void OpenGuildScreen()
		{
			Assert.True(Click("btn_community"));
			Harness.Frames(60);
			Assert.True(Click("Community_Popup/btn_guild"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE, 30));
			Harness.Frames(60);
		}

		/// <summary>From the lobby to the guild creation popup.</summary>
		static void OpenGuildCreation()
		{
			OpenGuildScreen();
			Assert.True(Click("Anchor/Left/btn_create"));
			Harness.Frames(30);
		}

		/// <summary>The lobby chat's text so far.</summary>
		static string LobbyChat() { return GUIManager.Instance.GetChat().GetComponentsInChildren<UILabel>(true).First(l => l.name == "lblContents").text; }

		/// <summary>A second player's chat connection, speaking the game's own chat packets.</summary>
		sealed class ChatClient : IDisposable
		{
			readonly TcpClient _tcp;

			public ChatClient(int port, PACKET_BASE login)
			{
				_tcp = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 };
				Assert.Equal((int)Packet_HC.PACKET_HC.HC_CONNECT_OK, Read().type);
				Send(login);
				Read();
			}

			public void Send(PACKET_BASE packet) { byte[] b = packet.Encoding(); _tcp.GetStream().Write(b, 0, b.Length); }

			/// <summary>The next packet: its header, and its bytes after the header's 8 bytes plus the text size.</summary>
			public (int type, string text) Read()
			{
				byte[] header = ReadExactly(8);
				byte[] body = ReadExactly(BitConverter.ToInt32(header, 0) - 8);
				int type = BitConverter.ToInt32(header, 4);
				return (type, body.Length > 4 ? Encoding.UTF8.GetString(body, 4, body.Length - 4) : "");
			}

			byte[] ReadExactly(int n)
			{
				byte[] b = new byte[n];
				for (int read = 0; read < n;)
					read += _tcp.GetStream().Read(b, read, n - read);
				return b;
			}

			public void Dispose() { _tcp.Dispose(); }
		}

		static P_CH_CHAT Line(string text) { byte[] b = Encoding.UTF8.GetBytes(text); return new P_CH_CHAT { chatData = b, chatSize = b.Length }; }

		// ------------------------------------------------------------------------------------------------------------
		// the jobs

		[Fact]
		public void A_guild_created_on_the_screens_is_found_by_another_player_who_joins_it()
		{
			Harness.EnterLobby();
			GuildlessAtLevel5();
			long gold = GameGlobal.Instance().WalletInfo.gold_value;
			string name = "Dicers" + (Me % 1000);

			OpenGuildCreation();
			Commands.Run("type pop_create/moveObj/insert_nick/Input " + name);
			Assert.True(Click("pop_create/moveObj/btn_ok_price"));
			Assert.True(Click("Resize_Yes_No_Popup/Anchor/btn_ok"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD, 30), "the guild scene did not come up");
			Guild guild = Server.Social.GuildOf(Me);
			Assert.Equal(name, guild.Name);
			Assert.Equal(gold - DataManager.instance._guildCreateInfo.iteminfo_value, GameGlobal.Instance().WalletInfo.gold_value);

			Account other = Other("social-tests-joiner");
			var found = Web("/guild/GuildSearchByGuildName", other.AccountSeq, "text", name);
			Assert.Equal(guild.Seq, (long)found["guilds"][0]["guild_seq"]);
			Assert.Equal(0, Server.Social.JoinGuild(other.AccountSeq, guild.Seq, 0));

			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD);
			Assert.True(Harness.RunUntil(() => GuildManager.instance._lstGuildUserInfo.Count == 2, 30), "the members are not both listed");
			BackToLobby();
		}

		/// <summary>A guild member (he joined another player's guild on the screens) who logs in again is still in it: the guild
		/// button opens his guild. The join clears the invitations that waited for him, two of them side by side.</summary>
		[Fact]
		public void A_guild_member_who_logs_in_again_is_still_in_his_guild()
		{
			Harness.EnterLobby();
			Server.Social.LeaveGuild(Me);
			GameGlobal.Instance().OwnerInfo.guildSeq = 0;
			Account master = Other("social-tests-master");
			Guild guild = Server.Social.GuildOf(master.AccountSeq);
			if (guild == null)
				Assert.Equal(0, Server.Social.CreateGuild(master.AccountSeq, "Keepers" + (master.AccountSeq % 1000), 0, out guild));
			Account inviter = Other("social-tests-inviter");
			if (Server.Social.GuildOf(inviter.AccountSeq) == null)
				Assert.Equal(0, Server.Social.CreateGuild(inviter.AccountSeq, "Inviters" + (inviter.AccountSeq % 1000), 0, out _));
			foreach (Account m in new[] { master, inviter })
				Web("/guild/GuildInvite", m.AccountSeq, "target_seq", Me.ToString());
			OpenGuildScreen();
			Assert.True(Click("Anchor/Right/tab/btn_tab_search"));
			Commands.Run("type Anchor/Right/search/search/Input " + master.NickName);
			Assert.True(Click("Anchor/Right/search/search/btn_search"));
			Assert.True(Click("Guild_List_Item(Clone)"));
			Assert.True(Click("Anchor/Left/select/btn_join"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD, 30), "the guild scene did not come up");
			Assert.Equal(guild, Server.Social.GuildOf(Me));
			Assert.True(Harness.RunUntil(() => !Server.Social.GuildEvents(Me).Any(e => e.Type == GuildEventType.Invite), 10), "an invitation is left after the join");
			BackToLobby();

			Harness.LogOut();
			Assert.True(Click("TouchScreen"));
			Assert.True(Click("btn_GuestLogin"));
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come up");
			Assert.True(Click("btn_community"));
			Harness.Frames(60);
			Assert.True(Click("Community_Popup/btn_guild"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD || GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE, 30));
			Assert.Equal(GameGlobal.SCENE.SCENE_GUILD, GameGlobal.Instance().GetCurrentScene());
			BackToLobby();
		}

		[Fact]
		public void A_chat_line_reaches_the_other_player_in_the_lobby_room_and_in_the_guild()
		{
			Harness.EnterLobby();
			Assert.True(Harness.RunUntil(() => { lock (Server.Lock) return Server.ChatRooms.Any(p => p.Key.Account.AccountSeq == Me); }, 30), "the player is in no chat room");
			long room;
			lock (Server.Lock)
				room = Server.ChatRooms.First(p => p.Key.Account.AccountSeq == Me).Value;
			Account other = Other("social-tests-chatter");

			using (var chat = new ChatClient(Server.ChatPort, new P_CH_LOGIN { accountSeq = other.AccountSeq }))
			{
				chat.Send(new P_CH_JOIN_ROOM { roomID = room });
				Assert.Equal((int)Packet_HC.PACKET_HC.HC_JOIN_ROOM, chat.Read().type);
				chat.Send(Line("[" + other.NickName + "] hello"));
				Assert.True(Harness.RunUntil(() => LobbyChat().Contains("[" + other.NickName + "] hello"), 10));
				chat.Read();
				Assert.True(Click("btn_chat"));
				Commands.Run("type Chat/Input hi there");
				Assert.EndsWith("hi there", chat.Read().text);
			}

			// the guild chat: both in a guild of the other player
			GuildlessAtLevel5();
			Server.Social.LeaveGuild(other.AccountSeq);
			Guild guild;
			Server.Social.CreateGuild(other.AccountSeq, "Talkers" + (Me % 1000), 0, out guild);
			Server.Social.JoinGuild(Me, guild.Seq, 0);
			GameGlobal.Instance().OwnerInfo.guildSeq = guild.Seq;
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD);
			Assert.True(Harness.RunUntil(() => { lock (Server.Lock) return Server.GuildChatSessions.Any(s => s.Account.AccountSeq == Me); }, 30), "no guild chat connection");
			using (var guildChat = new ChatClient(Server.GuildChatPort, new P_CH_GUILD_LOGIN { accountSeq = other.AccountSeq, guildSeq = guild.Seq }))
			{
				guildChat.Send(new P_CH_GUILD_CHAT { chatData = Encoding.UTF8.GetBytes("welcome"), chatSize = 7 });
				Assert.True(Harness.RunUntil(() => GuildManager.instance._lstGuildBoardInfo.Any(b => b.comment == "welcome" && b.userKey == other.AccountSeq), 10));
			}
			BackToLobby();
		}

		[Fact]
		public void A_friend_request_from_the_recommendations_accepted_by_the_other_makes_them_friends()
		{
			Harness.EnterLobby();
			Account other = Other("social-tests-friend");
			Server.Social.DeleteFriend(Me, other.AccountSeq);
			other.Exp = GameGlobal.Instance().OwnerInfo.exp;

			Assert.True(Click("btn_community"));
			Harness.Frames(60);
			Assert.True(Click("Community_Popup/btn_friend"));
			Assert.True(Click("btn_game_friends"));
			Func<GameObject> row = () => UnityEngine.Object.FindObjectsOfType<ITEM_Game_Friends_List>()
				.Select(i => i.gameObject).FirstOrDefault(go => go.GetComponentsInChildren<UILabel>().Any(l => l.text == other.NickName));
			Assert.True(Harness.RunUntil(() => row() != null, 10), "the other player is not recommended");
			Commands.Click(row().transform.Find("btns/btn_add").gameObject);
			Assert.True(Harness.RunUntil(() => Server.Social.FriendRequests(other.AccountSeq).Any(a => a.AccountSeq == Me), 10));

			Assert.Equal(0, (int)Web("/friend/AcceptFriend", other.AccountSeq, "accept_user_key", Me.ToString())["result"]);
			Assert.True(Click("Game_Friends_Popup/btn_close"));
			Assert.True(Harness.RunUntil(() => FriendManager.instance._mapFriendUserInfo.ContainsKey(other.AccountSeq), 10), "the friend is not listed");
			Assert.True(Click("Community_Popup/btn_close"));
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Community_Popup") == null, 5), "the community popup did not close");
			BackToLobby();
		}

		[Fact]
		public void A_hidden_word_in_the_chat_brings_a_mail_whose_gold_goes_into_the_wallet()
		{
			Harness.EnterLobby();
			long gold = GameGlobal.Instance().WalletInfo.gold_value;
			Assert.True(Harness.RunUntil(() => { lock (Server.Lock) return Server.ChatRooms.Any(p => p.Key.Account.AccountSeq == Me); }, 30), "the player is in no chat room");

			int mails = GameGlobal.Instance().Inventory.GetMailCount();
			Assert.True(Click("btn_chat"));
			Commands.Run("type Chat/Input " + StringManager.Instance().GetString("chatevent_word_0"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().Inventory.GetMailCount() == mails + 1, 10), "no mail came");
			var mail = GameGlobal.Instance().Inventory._mailList.OrderBy(m => m.seq).Last();
			Assert.Equal(StringManager.Instance().GetString("chatevent_mail_from"), Utility.ByteToString(mail.nickName, -1));
			Assert.Equal(StringManager.Instance().GetString("chatevent_mail_0"), Utility.ByteToString(mail.message, -1));
			Assert.True(Click("btn_mailbox"));
			Assert.True(Click("Mailbox_Popup_List_0/btn_reward"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().WalletInfo.gold_value == gold + 500, 10), "the gold did not come");
			Assert.Equal(gold + 500, Server.Find(Me).Gold);

			// two more mails, all received at once
			Server.SendMail(Me, "", ItemType.GOLD, 100, TimeSpan.FromDays(1));
			Server.SendMail(Me, "", ItemType.GOLD, 200, TimeSpan.FromDays(1));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().Inventory.GetMailCount() >= 2, 10), "the mails did not come");
			Assert.True(Click("Mailbox_Popup/Anchor/btn_all"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().WalletInfo.gold_value == gold + 800, 10), "not all the gold came");
			Assert.Empty(Server.Mails(Me, 0));
			BackToLobby();
		}

		/// <summary>The row of the friends popup that shows the player, and its button.</summary>
		static GameObject FriendButton(Account friend, string button)
		{
			var row = UnityEngine.Object.FindObjectsOfType<ITEM_Freinds_Popup_List>().Select(i => i.gameObject)
				.FirstOrDefault(go => go.GetComponentsInChildren<UILabel>().Any(l => l.text == friend.NickName));
			var go = row == null ? null : row.transform.Find("btns/" + button);
			return go != null && go.gameObject.activeInHierarchy ? go.gameObject : null;
		}

		/// <summary>A friend's row's picture opens his details (the server's GC_USER_DETAIL_INFO): his nickname and guild, and the skill
		/// card wheel with the cards of his deck (each of a grade the cards show), on which a touched card opens large.</summary>
		[Fact]
		public void A_friends_details_open_from_his_row_with_his_guild_and_deck()
		{
			string thrown = null;
			Action<string, string, LogType> log = (text, stack, type) => { if (type == LogType.Exception && (text.Contains("User_Character_Popup") || text.Contains("SteeringWheel"))) thrown ??= text; };
			Application.logMessageReceived += log;
			try { FriendsDetails(); }
			finally { Application.logMessageReceived -= log; }
			Assert.Null(thrown);
		}

		static void FriendsDetails()
		{
			Harness.EnterLobby();
			Account other = Other("social-tests-detail");
			Guild guild = Server.Social.GuildOf(other.AccountSeq);
			if (guild == null)
				Assert.Equal(0, Server.Social.CreateGuild(other.AccountSeq, "Details" + (other.AccountSeq % 1000), 0, out guild));
			Server.Social.DeleteFriend(Me, other.AccountSeq);
			Server.Social.RequestFriend(other.AccountSeq, Me);
			Assert.Equal(0, Server.Social.AcceptFriend(Me, other.AccountSeq));

			Assert.True(Click("btn_community"));
			Harness.Frames(60);
			Assert.True(Click("Community_Popup/btn_friend"));
			Assert.True(Harness.RunUntil(() => FriendButton(other, "btn_del") != null, 10), "the friend is not listed");
			Commands.Click(FriendButton(other, "btn_del").transform.parent.parent.Find("img_pic").gameObject);
			Assert.True(Harness.RunUntil(() => Commands.FindObject("User_Character_Popup/Anchor/user_info/sp_nickname") != null, 10), "no details");
			Assert.Equal(other.NickName, Commands.FindObject("User_Character_Popup/Anchor/user_info/sp_nickname").GetComponent<UILabel>().text);
			Assert.Equal(guild.Name, Commands.FindObject("User_Character_Popup/Anchor/user_info/sp_guildname").GetComponent<UILabel>().text);
			var cards = Commands.FindObject("User_Character_Popup/Panel/Wheel").GetComponentsInChildren<Skillcard_Popup_Book_Card>();
			Assert.Equal(other.Items.Decks[other.Items.DeckIndex].Select(seq => other.Items.Skills.Find(k => k.Seq == seq).Id), cards.Select(c => c._SkillCardItem?._SkillCard.iteminfo_skill_ID ?? 0));
			Commands.Click(cards[0].gameObject);
			Assert.True(Click("Skill_Large_Popup/btn_close"), "the card did not open");
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SKILL_LARGE) == null, 10));
			Assert.True(Click("User_Character_Popup/btn_close"));
			Assert.True(Click("Friends_Popup/btn_close"));
			BackToLobby();
		}

		/// <summary>The chat event's word, once used, is refused after a relogin by the game itself ("s2342"): the login's privileges
		/// carry it.</summary>
		[Fact]
		public void The_chat_events_word_once_used_is_refused_after_a_relogin_with_the_games_message()
		{
			Harness.EnterLobby();
			string word = StringManager.Instance().GetString("chatevent_word_0");
			Assert.True(Click("btn_chat"));
			Commands.Run("type Chat/Input " + word);
			Assert.True(Harness.RunUntil(() => Server.UsedChatEvents.Contains(Me + ":0"), 10), "the word was not used");
			Harness.LogOut();
			Assert.True(Click("TouchScreen"));
			Assert.True(Click("btn_GuestLogin"));
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come up");

			int mails = GameGlobal.Instance().Inventory.GetMailCount();
			Assert.True(Click("btn_chat"));
			Commands.Run("type Chat/Input " + word);
			const string toast = "Resize_Toast_Popup/pivot/common/lblMessage";
			Assert.True(Harness.RunUntil(() => Commands.FindObject(toast)?.GetComponent<UILabel>().text == StringManager.Instance().GetString("s2342"), 5), "the word was not refused");
			Harness.Frames(30);
			Assert.Equal(mails, GameGlobal.Instance().Inventory.GetMailCount());
			BackToLobby();
		}

		[Fact]
		public void Friend_gifts_a_gift_is_taken_one_goes_back_and_a_deleted_friend_leaves_the_list()
		{
			Harness.EnterLobby();
			Account other = Other("social-tests-gifter");
			Server.Social.DeleteFriend(Me, other.AccountSeq);
			Server.Social.RequestFriend(other.AccountSeq, Me);
			Assert.Equal(0, Server.Social.AcceptFriend(Me, other.AccountSeq));
			Assert.Equal(0, Server.Social.SendGift(other.AccountSeq, Me));
			long joy = GameGlobal.Instance().WalletInfo.joy_value;

			Assert.True(Click("btn_community"));
			Harness.Frames(60);
			Assert.True(Click("Community_Popup/btn_friend"));
			Assert.True(Harness.RunUntil(() => FriendButton(other, "btn_receive_gp") != null, 10), "the friend's gift is not shown");
			Commands.Click(FriendButton(other, "btn_receive_gp"));
			long gift = SocialStore.GlobalData((int)Define.CONFIG1.GIFT_JOY_GET);
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().WalletInfo.joy_value == joy + gift, 10), "the gift's joy did not come");
			Assert.Equal(joy + gift, Server.Find(Me).Joy);

			// once taken, a gift goes back (one a friend a day, counted)
			Assert.True(Harness.RunUntil(() => FriendButton(other, "btn_send_gp") != null, 10), "no send button");
			Commands.Click(FriendButton(other, "btn_send_gp"));
			Assert.True(Harness.RunUntil(() => Server.Social.User(other.AccountSeq).GiftsIn.ContainsKey(Me), 10), "the gift did not reach the friend");
			Assert.True(Harness.RunUntil(() => FriendButton(other, "btn_send_disable") != null, 10), "the friend can be sent another gift today");
			Assert.Equal(1, (int)GiftRankRoutes.Answer(Server, "/friend/GetSendGiftJoyCount", new NameValueCollection { { "account_seq", Me.ToString() } })["send_cnt"]);

			// deleted, he leaves the open list
			Commands.Click(FriendButton(other, "btn_del"));
			Assert.True(Click("Resize_Yes_No_Popup/Anchor/btn_ok"));
			Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ITEM_Freinds_Popup_List>()
				.All(i => !i.gameObject.activeInHierarchy || !i.GetComponentsInChildren<UILabel>().Any(l => l.text == other.NickName)), 10), "the deleted friend is still listed");
			Assert.DoesNotContain(Server.Social.Friends(Me), a => a.AccountSeq == other.AccountSeq);
			Assert.True(Click("Friends_Popup/btn_close"));
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.FRIENDS) == null, 10));
			Click("Community_Popup/btn_close");
			Harness.RunUntil(() => GameGlobal.Instance()._PopupCnt == 0, 10);
			BackToLobby();
		}

		[Fact]
		public void A_members_weekly_rank_comes_from_the_guilds_points_and_the_rank_reward_is_taken_once()
		{
			Harness.EnterLobby();
			GuildlessAtLevel5();
			Guild guild;
			Assert.Equal(0, Server.Social.CreateGuild(Me, "Rankers" + (Me % 1000), 0, out guild));
			GameGlobal.Instance().OwnerInfo.guildSeq = guild.Seq;
			Server.Social.AddGuildRankPoint(Me, 70);
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD);
			Assert.True(Harness.RunUntil(() => GuildManager.instance._ownerGuildInfo != null && GuildManager.instance._ownerInfo != null, 30), "the guild scene did not load the guild");

			WeekMyInfo rank = null;
			WebNetworkMgr.instance.SendGetMyRank(pw => rank = ((ObveVik.Packet.ReceiveGetMyRankInfoPacket)pw._ReceivePacket).curWeekMyInfo, Me);
			Assert.True(Harness.RunUntil(() => rank != null, 10));
			Assert.Equal(1, rank.rank);
			Assert.Equal(70, rank.rankpoint);

			// the reward of this week's ranking: a mail, once
			int mails = GameGlobal.Instance().Inventory.GetMailCount();
			string week = GuildManager.instance._ownerGuildInfo.week_rankname;
			NetworkProcess.Instance().Send_CG_USE_GUILD_RANK_REWARD(week);
			Assert.True(Harness.RunUntil(() => PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GUILD_RANKING_REWARD_RESULT) != null, 10), "no reward popup");
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().Inventory.GetMailCount() == mails + 1, 10), "no reward mail");
			Assert.Equal(week, guild.Member(Me).RewardRankName);
			NetworkProcess.Instance().Send_CG_USE_GUILD_RANK_REWARD(week);
			Harness.RunUntil(() => false, 1);
			Assert.Equal(mails + 1, GameGlobal.Instance().Inventory.GetMailCount());
			Assert.Single(Server.Mails(Me, 0), m => m.From == StringManager.Instance().GetString("GUILD_RANK_MAIL_FROM"));
			BackToLobby();
		}

		[Fact]
		public void The_ranking_popup_counts_the_season_down_to_the_weeks_end()
		{
			Harness.EnterLobby();
			Assert.True(Click("btn_community"));
			Harness.Frames(60);
			Assert.True(Click("Community_Popup/btn_ranking"));
			Assert.True(Harness.RunUntil(() => FriendManager.instance._RankInfoAccrueJoy._received, 10));
			long weekEnd = SocialStore.WeekStart(SocialStore.Now) + SocialStore.Week;
			Assert.InRange(GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.RANK_REWARD), weekEnd - SocialStore.Now - 60, weekEnd - SocialStore.Now + 60);
			Harness.Frames(30);
			var time = Commands.FindObject("time/lblTime");
			if (time != null)
				Assert.NotEqual(StringManager.Instance().GetString("s2288"), time.GetComponent<UILabel>().text);
			BackToLobby();
		}

		// ------------------------------------------------------------------------------------------------------------
		// the rules

		[Fact]
		public void Guild_rules_a_taken_or_too_short_name_is_refused_and_a_full_guild_takes_no_one()
		{
			Harness.EnterLobby();
			GuildlessAtLevel5();

			Account master = Other("social-tests-full");
			Server.Social.LeaveGuild(master.AccountSeq);
			Guild full;
			Server.Social.CreateGuild(master.AccountSeq, "Full" + (Me % 1000), 0, out full);
			full.MaxMembers = 1;
			int guilds = Server.Social.Guilds().Count;
			long gold = GameGlobal.Instance().WalletInfo.gold_value;

			OpenGuildCreation();

			// a name another guild has is refused by the server: no guild, no price paid
			Commands.Run("type pop_create/moveObj/insert_nick/Input " + full.Name);
			Assert.True(Click("pop_create/moveObj/btn_ok_price"));
			Assert.True(Click("Resize_Yes_No_Popup/Anchor/btn_ok"));
			Harness.RunUntil(() => false, 1);
			Assert.Null(Server.Social.GuildOf(Me));
			Assert.Equal(gold, GameGlobal.Instance().WalletInfo.gold_value);
			Assert.Equal(GameGlobal.SCENE.SCENE_GUILD_CREATE, GameGlobal.Instance().GetCurrentScene());

			Commands.Run("type pop_create/moveObj/insert_nick/Input A");
			Assert.True(Click("pop_create/moveObj/btn_ok_price"));
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Resize_Ok_Popup") != null, 5), "no refusal");
			Assert.Null(Commands.FindObject("Resize_Yes_No_Popup"));
			Assert.Equal(guilds, Server.Social.Guilds().Count);

			Commands.Run("click Resize_Ok_Popup/Anchor/btn_ok");
			Commands.Run("click pop_create/moveObj/btn_close");
			Assert.True(Click("Anchor/Right/tab/btn_tab_search"));
			Harness.Frames(10);
			Commands.Run("type Anchor/Right/search/search/Input " + master.NickName);
			Assert.True(Click("Anchor/Right/search/search/btn_search"));
			Assert.True(Click("Guild_List_Item(Clone)"), "the search did not find the guild");
			Assert.True(Click("Anchor/Left/select/btn_join"));
			Harness.Frames(30);
			Assert.Single(full.Members);
			Assert.Null(Server.Social.GuildOf(Me));
			Assert.Equal(0L, GameGlobal.Instance().OwnerInfo.guildSeq);
			Assert.Equal(GameGlobal.SCENE.SCENE_GUILD_CREATE, GameGlobal.Instance().GetCurrentScene());
			BackToLobby();
		}

		[Fact]
		public void Chat_rule_an_empty_line_goes_to_no_one()
		{
			Harness.EnterLobby();
			Assert.True(Harness.RunUntil(() => { lock (Server.Lock) return Server.ChatRooms.Any(p => p.Key.Account.AccountSeq == Me); }, 30), "the player is in no chat room");
			long room;
			lock (Server.Lock)
				room = Server.ChatRooms.First(p => p.Key.Account.AccountSeq == Me).Value;
			using (var chat = new ChatClient(Server.ChatPort, new P_CH_LOGIN { accountSeq = Other("social-tests-quiet").AccountSeq }))
			{
				chat.Send(new P_CH_JOIN_ROOM { roomID = room });
				chat.Read();
				string before = LobbyChat();
				Assert.True(Click("btn_chat"));
				Commands.Run("type Chat/Input ");
				chat.Send(Line(""));
				chat.Send(Line("after"));
				Assert.Equal("after", chat.Read().text);
				Harness.Frames(30);
				Assert.Equal(before + "\nafter", LobbyChat());
			}
		}

		[Fact]
		public void Mail_rule_an_expired_mail_is_not_listed_and_not_given()
		{
			Harness.EnterLobby();
			long gold = GameGlobal.Instance().WalletInfo.gold_value;
			Mail mail = Server.SendMail(Me, "", ItemType.GOLD, 100, TimeSpan.FromMinutes(1));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().Inventory._mailList.Any(m => m.seq == mail.Seq), 10), "the mail did not come");
			mail.LimitTime = DateTime.UtcNow.AddSeconds(-1).Ticks;

			Assert.DoesNotContain(Server.Mails(Me, 0), m => m.Seq == mail.Seq);
			NetworkProcess.Instance().Send_CG_RECIVE_MAIL(GameGlobal.Instance().Inventory._mailList.First(m => m.seq == mail.Seq));
			Harness.Frames(30);
			Assert.Equal(gold, GameGlobal.Instance().WalletInfo.gold_value);
			Assert.Equal(gold, Server.Find(Me).Gold);
		}
	}
}
