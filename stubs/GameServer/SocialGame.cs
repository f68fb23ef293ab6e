// Stand-in of the game server's guild and mailbox requests: a player's details, the player's guild events, creating, joining, leaving
// and deleting a guild (the SocialStore's rules), the mailbox (the mails the Store keeps: the list, taking a mail's
// wallet item), and the chat event (a hidden word typed in the chat: its reward, once, as a mail; the words and
// rewards are the client's table chatevent__chatevent, the mail's sender and message its string keys), joy gifts
// between friends (sent, taken one by one or all at once: the SocialStore's rules) and the guild rank reward (once
// a week, as a mail of the row of the client's table rank__rankreward_guild that the guild's rank reaches). A
// refused request answers GC_ERROR (code: the SocialError, value: the request's type).
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	public static class SocialGame
	{
		public const int CG_USER_DETAIL_INFO = 10007, GC_USER_DETAIL_INFO = 20008;
		public const int CG_USER_MAIL_LIST = 10014, CG_USER_GUILD_EVENT_LIST = 10024, CG_DELETE_USER_GUILD_EVENT = 10025, CG_RECEIVE_MAIL = 10031, CG_USE_CHAT_EVENT = 10058,
			CG_CREATE_GUILD = 10061, CG_JOIN_GUILD = 10062, CG_LEAVE_GUILD = 10063, CG_DELETE_GUILD = 10064, CG_USE_GUILD_RANK_REWARD = 10065,
			CG_RECEIVE_FRIEND_GIFT_JOY = 10054, CG_RECEIVE_FRIEND_GIFT_JOY_ALL = 10055, CG_SEND_FRIEND_GIFT_JOY = 10056;
		public const int GC_ERROR = 20003, GC_USER_MAIL_LIST = 20014, GC_USER_GUILD_EVENT_LIST = 20027, GC_RECEIVE_MAIL_WALLET = 20042, GC_USE_CHAT_EVENT = 20074,
			GC_CREATE_GUILD = 20077, GC_JOIN_GUILD = 20078, GC_LEAVE_GUILD = 20079, GC_DELETE_GUILD = 20080, GC_USE_GUILD_RANK_REWARD = 20081,
			GC_RECEIVE_FRIEND_GIFT_JOY = 20070, GC_RECEIVE_FRIEND_GIFT_JOY_ALL = 20071, GC_SEND_FRIEND_GIFT_JOY = 20072;
		/// <summary>A mail that is gone, past its limit time or of an item this stand-in does not hand out; a guild the
		/// wallet can't pay; a chat event that is off or was used.</summary>
		public const int ERROR_RECEIVE_MAIL = 20031, ERROR_CREATE_GUILD = 20061, ERROR_CHAT_EVENT = 20058;

		/// <summary>Answers the packet when it is one of these; false otherwise. Every packet marks its session as the
		/// account's game connection (where its new mails are sent).</summary>
		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			SocialStore s = store.Social;
			lock (store.Lock)
				store.GameSessions[a.AccountSeq] = session;
			int code = 0;
			Guild g = null;
			switch (packet.Type)
			{
				case CG_USER_DETAIL_INFO:
					{
						// a player's details (the friends list's and the guild member row's user info): his USER_INFO and equipment
						Account d = s.Account(packet.Long());
						if (d != null)
							session.Send(StartingItems.EquipInfo(RoomGame.UserInfo(new PacketWriter(GC_USER_DETAIL_INFO), store, d), d).ToArray(), "GC_USER_DETAIL_INFO " + d.AccountSeq);
						return true;
					}
				case CG_USER_MAIL_LIST:
					SendMails(session, store.Mails(a.AccountSeq, packet.Long()));
					return true;
				case CG_RECEIVE_MAIL:
					ReceiveMail(store, session, packet.Long());
					return true;
				case CG_USE_CHAT_EVENT:
					{
						int index = packet.Int();
						// index,enable,chat,reward_itemtype,reward_itemInfoID,reward_itemvalue,...
						string row = Array.Find(System.IO.File.ReadAllLines(Store.DataFile("chatevent__chatevent.csv")), l => l.StartsWith(index + ","));
						string[] f = (row ?? "").Split(',');
						lock (store.Lock)
						{
							if (row == null || f[1] != "1" || !store.UsedChatEvents.Add(a.AccountSeq + ":" + index))
								code = ERROR_CHAT_EVENT;
						}
						if (code != 0)
							break;
						Mail m = store.SendMail(a.AccountSeq, Store.Text(f[6]), int.Parse(f[3]), long.Parse(f[5]), TimeSpan.FromDays(7), Store.Text(f[7]));
						session.Send(MailInfo(new PacketWriter(GC_USE_CHAT_EVENT).Int(index), m).ToArray(), "GC_USE_CHAT_EVENT");
						return true;
					}
				case CG_USER_GUILD_EVENT_LIST:
					{
						long last = packet.Long();
						PacketWriter w = new PacketWriter(GC_USER_GUILD_EVENT_LIST);
						List<GuildEvent> events = s.GuildEvents(a.AccountSeq).FindAll(e => e.Seq > last);
						w.Int(events.Count);
						for (int i = 0; i < 20; i++)
						{
							GuildEvent e = i < events.Count ? events[i] : null;
							g = e == null ? null : s.FindGuild(e.GuildSeq);
							w.Long(e == null ? 0 : e.Seq).Long(e == null ? 0 : e.CreateTime).Int(e == null ? 0 : (int)e.Type)
								.Long(e == null ? 0 : e.GuildSeq).Text(g == null ? "" : g.Name, Sizes.GuildName).Int(g == null ? 0 : g.Mcc);
						}
						session.Send(w.ToArray(), "GC_USER_GUILD_EVENT_LIST");
						return true;
					}
				case CG_DELETE_USER_GUILD_EVENT:
					s.DeleteGuildEvent(a.AccountSeq, packet.Long());
					return true;
				case CG_CREATE_GUILD:
					{
						string name = Encoding.UTF8.GetString(packet.Bytes(Sizes.GuildName)).TrimEnd('\0').Trim();
						int flag = packet.Int();
						// the price: the client's table guild__guild_create (itemType, iteminfo_value)
						string[] price = System.IO.File.ReadAllLines(Store.DataFile("guild__guild_create.csv"))[1].Split(',');
						int type = int.Parse(price[2]);
						long value = long.Parse(price[3]);
						lock (store.Lock)
							if (Store.WalletValue(a, type) < value)
								code = ERROR_CREATE_GUILD;
						if (code == 0)
							code = s.CreateGuild(a.AccountSeq, name, flag, out g);
						if (code == 0)
						{
							PacketWriter w = new PacketWriter(GC_CREATE_GUILD).Long(g.Seq).Text(g.Name, Sizes.GuildName);
							lock (store.Lock)
							{
								Store.AddWallet(a, type, -value);
								OptionsGame.Wallet(w, a);
							}
							session.Send(w.ToArray(), "GC_CREATE_GUILD " + g.Name);
						}
						break;
					}
				case CG_JOIN_GUILD:
					{
						long guildSeq = packet.Long();
						code = s.JoinGuild(a.AccountSeq, guildSeq, packet.Long());
						g = s.FindGuild(guildSeq);
						if (code == 0)
							session.Send(new PacketWriter(GC_JOIN_GUILD).Long(g.Seq).Text(g.Name, Sizes.GuildName).ToArray(), "GC_JOIN_GUILD " + g.Name);
						break;
					}
				case CG_LEAVE_GUILD:
				case CG_DELETE_GUILD:
					{
						g = s.GuildOf(a.AccountSeq);
						code = packet.Type == CG_LEAVE_GUILD ? s.LeaveGuild(a.AccountSeq) : s.DeleteGuild(a.AccountSeq);
						int answer = packet.Type == CG_LEAVE_GUILD ? GC_LEAVE_GUILD : GC_DELETE_GUILD;
						if (code == 0)
							session.Send(new PacketWriter(answer).Long(g.Seq).ToArray(), answer == GC_LEAVE_GUILD ? "GC_LEAVE_GUILD" : "GC_DELETE_GUILD");
						break;
					}
				case CG_SEND_FRIEND_GIFT_JOY:
					{
						long friend = packet.Long();
						code = s.SendGift(a.AccountSeq, friend);
						if (code == 0)
							session.Send(new PacketWriter(GC_SEND_FRIEND_GIFT_JOY).Long(friend).Long(s.GiftCoolTime(a.AccountSeq, friend)).ToArray(), "GC_SEND_FRIEND_GIFT_JOY");
						break;
					}
				case CG_RECEIVE_FRIEND_GIFT_JOY:
				case CG_RECEIVE_FRIEND_GIFT_JOY_ALL:
					{
						bool all = packet.Type == CG_RECEIVE_FRIEND_GIFT_JOY_ALL;
						long friend = all ? 0 : packet.Long();
						int count = 0;
						long joy = 0;
						foreach (Account f in all ? s.Friends(a.AccountSeq) : new List<Account> { s.Account(friend) })
						{
							long got = f == null ? 0 : s.TakeGift(a.AccountSeq, f.AccountSeq);
							count += got > 0 ? 1 : 0;
							joy += got;
						}
						if (count == 0)
						{
							code = SocialError.GIFT_JOY;
							break;
						}
						PacketWriter w = all ? new PacketWriter(GC_RECEIVE_FRIEND_GIFT_JOY_ALL).Int(count) : new PacketWriter(GC_RECEIVE_FRIEND_GIFT_JOY).Long(friend);
						lock (store.Lock)
						{
							Store.AddWallet(a, ItemType.JOY, joy);
							OptionsGame.Wallet(w, a);
						}
						s.AddAccrueJoy(a.AccountSeq, joy);
						session.Send(w.ToArray(), all ? "GC_RECEIVE_FRIEND_GIFT_JOY_ALL " + count : "GC_RECEIVE_FRIEND_GIFT_JOY");
						return true;
					}
				case CG_USE_GUILD_RANK_REWARD:
					{
						string rankName = Encoding.UTF8.GetString(packet.Bytes(51)).TrimEnd('\0');
						long week = SocialStore.WeekStart(SocialStore.Now);
						g = s.GuildOf(a.AccountSeq);
						code = rankName != SocialStore.RankName(week) ? SocialError.GUILD_RANK_REWARD : s.TakeGuildRankReward(a.AccountSeq);
						if (code != 0)
							break;
						// No,Rank_min,Rank_max,Rank_fix,reward_itemType1,reward_iteminfo1,reward_iteminfo_value1,...: the first row whose Rank_max the rank reaches
						int rank = s.GuildRanking(week).IndexOf(g) + 1;
						string[][] rows = Array.ConvertAll(System.IO.File.ReadAllLines(Store.DataFile("rank__rankreward_guild.csv")), l => l.Split(','));
						string[] reward = Array.Find(rows, f => f[0] != "No" && rank <= int.Parse(f[2]));
						Mail m = reward == null ? new Mail() : store.SendMail(a.AccountSeq, Store.Text("GUILD_RANK_MAIL_FROM"), int.Parse(reward[4]), long.Parse(reward[6]), TimeSpan.FromDays(7), Store.Text(reward[7]));
						session.Send(MailInfo(MailInfo(MailInfo(new PacketWriter(GC_USE_GUILD_RANK_REWARD), m), new Mail()), new Mail()).ToArray(), "GC_USE_GUILD_RANK_REWARD");
						return true;
					}
				default:
					return false;
			}
			if (code != 0)
				session.Send(new PacketWriter(GC_ERROR).Int(code).Int(packet.Type).ToArray(), "GC_ERROR " + code);
			return true;
		}

		/// <summary>USER_PRIVILEGE_INFO as its Decoding reads it: of what it holds the stand-in keeps only the app review and the chat
		/// events the account used (1 each); no day pass, VIP exp or purchase (nothing is paid).</summary>
		public static PacketWriter Privilege(PacketWriter w, Store store, Account a)
		{
			w.Long(0).Long(0).Bool(false).Zeros(13 * 4).Bool(a.AppReview);
			lock (store.Lock)
				for (int i = 0; i < 30; i++)
					w.Int(store.UsedChatEvents.Contains(a.AccountSeq + ":" + i) ? 1 : 0);
			return w.Long(0).Int(0);
		}

		/// <summary>GC_USER_MAIL_LIST: the newest mail's seq and up to 20 mails (USER_MAIL_INFO), oldest first (the client
		/// puts each on top of its box).</summary>
		public static void SendMails(Session session, List<Mail> mails)
		{
			PacketWriter w = new PacketWriter(GC_USER_MAIL_LIST).Long(mails.Count > 0 ? mails[mails.Count - 1].Seq : 0);
			for (int i = 0; i < 20; i++)
				MailInfo(w, i < mails.Count ? mails[i] : new Mail());
			session.Send(w.ToArray(), "GC_USER_MAIL_LIST (" + mails.Count + " mails)");
		}

		/// <summary>USER_MAIL_INFO as its Decoding reads it.</summary>
		static PacketWriter MailInfo(PacketWriter w, Mail m)
		{
			return w.Long(m.Seq).Text(m.From, Sizes.NickName).Text(m.Message, 129).Int(0).Long(m.SendTime).Long(m.LimitTime)
				.Int(m.ItemInfoId).Int(m.ItemType).Long(m.Value).Bool(false);
		}

		/// <summary>CG_RECEIVE_MAIL (USER_MAIL_INFO, the server reads its seq): the mail's wallet item goes into the wallet.</summary>
		static void ReceiveMail(Store store, Session session, long seq)
		{
			Account a = session.Account;
			lock (store.Lock)
			{
				Mail m = store.Mails(a.AccountSeq, 0).Find(x => x.Seq == seq);
				if (m == null || Store.WalletValue(a, m.ItemType) < 0)
				{
					session.Send(new PacketWriter(GC_ERROR).Int(ERROR_RECEIVE_MAIL).Int(CG_RECEIVE_MAIL).ToArray(), "GC_ERROR (no such mail)");
					return;
				}
				store.RemoveMail(a.AccountSeq, seq);
				Store.AddWallet(a, m.ItemType, m.Value);
				session.Send(OptionsGame.Wallet(new PacketWriter(GC_RECEIVE_MAIL_WALLET).Long(seq), a).ToArray(), "GC_RECEIVE_MAIL_WALLET");
			}
		}
	}
}
