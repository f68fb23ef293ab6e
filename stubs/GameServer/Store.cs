// Stand-in of the game's databases: accounts (by the publisher's user key), their session keys, users
// (nickname, flag, wallet) — in memory for the life of the server.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Account
	{
		public long AccountSeq;
		public string UserKey;
		public int CheckSum;
		/// <summary>False until the client creates its user (CG_CREATE_USER).</summary>
		public bool HasUser;
		public string NickName = "";
		public int NationalFlag;
		public int Mcc;
		public long Exp;
		public long Cash, Gold = 15000, Joy, Dust, Mileage;	// a new account's gold: enough for a few of the shop's gold products
		public int SkillcardDust;
		public long CreateTime;
	}

	public partial class Store
	{
		public int GamePort, ChatPort, GuildChatPort, WebPort;

		readonly object _lock = new object();
		readonly Dictionary<string, Account> _byUserKey = new Dictionary<string, Account>();
		readonly Dictionary<long, Account> _bySeq = new Dictionary<long, Account>();
		readonly Random _random = new Random();
		long _nextSeq = 1000;

		/// <summary>The account of a publisher user key; created at its first login. Each login gives a new session key.</summary>
		public Account Login(string userKey)
		{
			lock (_lock)
			{
				Account account;
				if (!_byUserKey.TryGetValue(userKey, out account))
				{
					account = new Account { AccountSeq = ++_nextSeq, UserKey = userKey, CreateTime = DateTime.UtcNow.Ticks };
					_byUserKey[userKey] = account;
					_bySeq[account.AccountSeq] = account;
				}
				account.CheckSum = _random.Next(1, int.MaxValue);
				return account;
			}
		}

		public Account Find(long accountSeq)
		{
			lock (_lock)
			{
				Account account;
				return _bySeq.TryGetValue(accountSeq, out account) ? account : null;
			}
		}

		/// <summary>Creates the account's user, named "Guest&lt;seq&gt;" unless a nickname is given (the client's CG_CREATE_USER gives ""
		/// as it carries none: the new user plays the tutorial, then the lobby asks for its nickname).</summary>
		public void CreateUser(Account account, int nationalFlag, string nickName = null)
		{
			lock (_lock)
			{
				account.HasUser = true;
				account.NickName = nickName ?? "Guest" + account.AccountSeq;
				account.NationalFlag = nationalFlag;
			}
		}
	}
}
