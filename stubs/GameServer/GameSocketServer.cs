// Stand-in of the game server's lobby side: the login on the game socket (CG_LOGIN checked against the
// session key the web login gave; user creation; the owner's data); every other packet goes to the handler of
// its job (items, rooms, missions, shop, lobby, guilds and mail, cheats). A player whose game connection closes leaves his game.
// It does not play the game's rules.
using System;

namespace GameServer
{
	public class GameSocketServer : SocketServer
	{
		public GameSocketServer(Store store, int port) : base(store, port, "game") { }

		protected override void Handle(Session session, PacketReader packet)
		{
			int type = packet.Type;
			switch (type)
			{
				case PacketType.CG_PONG:
				case PacketType.CG_PING:
					return;
				case PacketType.CG_LOGIN:
					Login(session, packet);
					return;
				case PacketType.CG_CREATE_USER:
					CreateUser(session, packet);
					return;
			}
			if (session.Account == null)
			{
				Log.Write("game: packet " + type + " before login");
				return;
			}
			if (InventoryGame.Handle(_store, session, packet))
				return;
			if (RoomGame.Handle(_store, session, packet))
				return;
			if (IngameGame.Handle(_store, session, packet))
				return;
			if (OptionsGame.Handle(_store, session, packet))
				return;
			if (OutgameGame.Handle(_store, session, packet))
				return;
			if (LobbyGame.Handle(_store, session, packet))
				return;
			if (SocialGame.Handle(_store, session, packet))
				return;
			if (TutorialGame.Handle(_store, session, packet))
				return;
			if (CheatGame.Handle(_store, session, packet))
				return;
			Log.Write("game: no answer for packet " + type);
		}

		/// <summary>The connection closed: a player in a game (this connection his game connection) leaves it.</summary>
		protected override void Disconnected(Session session)
		{
			if (session.Account == null)
				return;
			lock (_store.Lock)
			{
				Session current;
				if (_store.GameSessions.TryGetValue(session.Account.AccountSeq, out current) && current == session)
					IngameGame.Leave(_store, session.Account);
			}
		}

		/// <summary>CG_LOGIN: version_CG, version_GC, accountSeq, checkSum, ...</summary>
		void Login(Session session, PacketReader packet)
		{
			packet.Int();
			packet.Int();
			long accountSeq = packet.Long();
			int checkSum = packet.Int();
			Log.Write("game: CG_LOGIN account " + accountSeq);
			Account account = _store.Find(accountSeq);
			if (account == null || account.CheckSum != checkSum)
			{
				session.Send(new PacketWriter(PacketType.GC_LOGIN).Int((int)LoginResult.RC_INVALID_SERVICE_KEY).Int(-1).ToArray(), "GC_LOGIN RC_INVALID_SERVICE_KEY");
				return;
			}
			session.Account = account;
			if (!account.HasUser)
			{
				session.Send(new PacketWriter(PacketType.GC_LOGIN).Int((int)LoginResult.RC_CREATE_USER).Int(-1).ToArray(), "GC_LOGIN RC_CREATE_USER");
				return;
			}
			StartingItems.SendLists(session, account);
			OptionsGame.LastWeekStreak(_store, session, account);
			session.Send(LoginUserInfo(account), "GC_LOGIN_USER_INFO");
		}

		/// <summary>CG_CREATE_USER: sex, itemInfoID_Char, national_flag_id.</summary>
		void CreateUser(Session session, PacketReader packet)
		{
			if (session.Account == null)
			{
				Log.Write("game: CG_CREATE_USER before login");
				return;
			}
			packet.Int();
			packet.Int();
			int flag = packet.Int();
			_store.CreateUser(session.Account, flag, "");
			Log.Write("game: CG_CREATE_USER account " + session.Account.AccountSeq + " nick " + session.Account.NickName);
			StartingItems.SendLists(session, session.Account);
			session.Send(LoginUserInfo(session.Account), "GC_LOGIN_USER_INFO");
		}

		/// <summary>P_GC_LOGIN_USER_INFO, as its Decoding reads it; the parts the server keeps nothing of are blank.</summary>
		byte[] LoginUserInfo(Account a)
		{
			PacketWriter w = new PacketWriter(PacketType.GC_LOGIN_USER_INFO);
			w.Long(DateTime.UtcNow.Ticks).Int(0);
			RoomGame.UserInfo(w, _store, a);
			OutgameGame.ChargeInfo(w, a);
			// WALLET_INFO
			w.Long(a.Cash).Long(0).Long(a.Gold).Long(a.Joy).Long(a.Dust).Long(a.Mileage).Int(a.SkillcardDust);
			StartingItems.EquipInfo(w, a);
			OptionsGame.Record(TutorialGame.States(SocialGame.Privilege(w, _store, a), a), _store, a);
			LobbyGame.MonthStamp(w, _store, a);
			ShopGame.TodayTreasureBox(StartingItems.Decks(w, a), a);
			OptionsGame.LoginMissions(_store, w, a);
			w.Short(a.Items.SkillSlots).Byte(0).Long(a.CreateTime).Bool(false).Bool(false).Byte(0);
			return w.ToArray();
		}
	}

	/// <summary>Stand-in of the chat and guild chat servers: login and ping; chat itself is for the chat job.</summary>
	public class ChatSocketServer : SocketServer
	{
		readonly bool _guild;

		public ChatSocketServer(Store store, int port, bool guild) : base(store, port, guild ? "guild chat" : "chat")
		{
			_guild = guild;
		}

		/// <summary>HC_CONNECT_OK (connectedChatServerID) greets each new connection; the client logs in after it.</summary>
		protected override void Connected(Session session)
		{
			session.Send(new PacketWriter(PacketType.HC_CONNECT_OK).Int(_guild ? 2 : 1).ToArray(), "HC_CONNECT_OK");
		}

		protected override void Handle(Session session, PacketReader packet)
		{
			if (SocialChat.Handle(_store, session, packet))
				return;
			switch (packet.Type)
			{
				case PacketType.CH_PONG:
					return;
				case PacketType.CH_LOGIN:
				case PacketType.CH_GUILD_LOGIN:
					{
						packet.Int();
						packet.Int();
						long accountSeq = packet.Long();
						session.Account = _store.Find(accountSeq);
						int answer = packet.Type == PacketType.CH_LOGIN ? PacketType.HC_LOGIN : PacketType.HC_GUILD_LOGIN;
						if (session.Account == null)
							session.Send(new PacketWriter(PacketType.HC_ERROR).Int(1).Int(0).ToArray(), "HC_ERROR (unknown account)");
						else
							session.Send(new PacketWriter(answer).ToArray(), answer == PacketType.HC_LOGIN ? "HC_LOGIN" : "HC_GUILD_LOGIN");
						return;
					}
			}
			Log.Write((_guild ? "guild chat" : "chat") + ": no answer for packet " + packet.Type);
		}
	}
}
