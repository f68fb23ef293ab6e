// Stand-in of the game's databases, the part the friend, ranking and guild servers share: the list of accounts,
// the look-up by the publisher's user key, and the social store (SocialStore); the connections of the players
// online (game, chat room, guild chat), and the mailboxes.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>A mail of a mailbox: who sent it, and the item it brings (a Define.ITEM_TYPE, its value).</summary>
	public class Mail
	{
		public long Seq;
		public string From = "", Message = "";
		public int ItemType, ItemInfoId;
		public long Value;
		/// <summary>UTC ticks; a mail past its limit time is gone.</summary>
		public long SendTime, LimitTime;
	}

	public partial class Store
	{
		SocialStore _social;

		/// <summary>The chat room each chat connection is in; the guild chat connections (each online account's game
		/// connection is GameSessions). Held under Lock.</summary>
		public readonly Dictionary<Session, long> ChatRooms = new Dictionary<Session, long>();
		public readonly List<Session> GuildChatSessions = new List<Session>();
		readonly Dictionary<long, List<Mail>> _mailboxes = new Dictionary<long, List<Mail>>();
		/// <summary>The chat events each account used ("account:index").</summary>
		public readonly HashSet<string> UsedChatEvents = new HashSet<string>();
		long _nextMailSeq;

		/// <summary>The account's mails newer than afterSeq and not past their limit time, oldest first.</summary>
		public List<Mail> Mails(long accountSeq, long afterSeq)
		{
			lock (_lock)
			{
				List<Mail> box;
				if (!_mailboxes.TryGetValue(accountSeq, out box))
					return new List<Mail>();
				return box.FindAll(m => m.Seq > afterSeq && m.LimitTime > DateTime.UtcNow.Ticks);
			}
		}

		public void RemoveMail(long accountSeq, long seq)
		{
			lock (_lock)
				if (_mailboxes.ContainsKey(accountSeq))
					_mailboxes[accountSeq].RemoveAll(m => m.Seq == seq);
		}

		/// <summary>Puts a mail into the account's mailbox (for the servers' senders: rewards, gifts, the operators); an
		/// account online gets it at once.</summary>
		public Mail SendMail(long accountSeq, string from, int itemType, long value, TimeSpan keep, string message = "")
		{
			lock (_lock)
			{
				Mail m = new Mail { Seq = ++_nextMailSeq, From = from, Message = message ?? "", ItemType = itemType, Value = value, SendTime = DateTime.UtcNow.Ticks, LimitTime = DateTime.UtcNow.Add(keep).Ticks };
				if (!_mailboxes.ContainsKey(accountSeq))
					_mailboxes[accountSeq] = new List<Mail>();
				_mailboxes[accountSeq].Add(m);
				Session session;
				if (GameSessions.TryGetValue(accountSeq, out session))
					SocialGame.SendMails(session, new List<Mail> { m });
				return m;
			}
		}

		/// <summary>The client's English text of a string key (its string table), for the mails the servers write; the key
		/// itself when the table has no such row.</summary>
		public static string Text(string key)
		{
			if (string.IsNullOrEmpty(key))
				return "";
			string row = Array.Find(System.IO.File.ReadAllLines(DataFile("../ExcludeAssetBundle/String/string_en.csv")), l => l.StartsWith(key + ","));
			return row == null ? key : row.Substring(key.Length + 1).Trim('"');
		}

		public SocialStore Social
		{
			get
			{
				lock (_lock)
				{
					if (_social == null)
						_social = new SocialStore(this);
					return _social;
				}
			}
		}

		public List<Account> Accounts()
		{
			lock (_lock)
				return new List<Account>(_bySeq.Values);
		}

		public Account FindByUserKey(string userKey)
		{
			lock (_lock)
			{
				Account account;
				return userKey != null && _byUserKey.TryGetValue(userKey, out account) ? account : null;
			}
		}
	}
}
