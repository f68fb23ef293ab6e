// Stand-in of the game server's lobby requests of the outgame screens: the nickname (first one and changes, a
// nickname another account has is refused), the server clock, today's buff, the national flag, the user settings
// and buying a shop product with the wallet (the product's price and reward are the shop table's; a price the wallet
// can't pay is refused); the free joy charge (Data/globaldata__freecharge.csv: below its limit joy, the charge's joy, then
// none until its wait, in seconds, is over; USER_CHARGE_INFO carries that time); the app review (kept on the account, carried by
// its privileges; no reward: no table names one). Answers the packets the client's Decoding reads.
using System;
using System.Text;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>When the next free joy charge may be used (UTC seconds; 0: now).</summary>
		public long FreeChargeTime;
		/// <summary>The account reviewed the app (CG_USE_APP_REVIEW): its privileges carry it, so the lobby does not ask again.</summary>
		public bool AppReview;
	}

	public static class OutgameGame
	{
		public const int CG_UPDATE_USER_INFO = 10020, CG_SERVER_TIME = 10021, CG_DAY_BUFF_EVENT = 10022, CG_BUY_ITEM = 10032,
			CG_BUY_ITEM_CHANGE_NICKNAME = 10034, CG_UPDATE_USER_NATIONAL_FLAG = 10053, CG_USE_FREE_CHARGE = 10046,
			CG_USE_APP_REVIEW = 10048;
		public const int GC_ERROR = 20003, GC_SERVER_TIME = 20023, GC_DAY_BUFF_EVENT = 20024, GC_BUY_ITEM_WALLET = 20048,
			GC_BUY_ITEM_CHANGE_NICKNAME = 20049, GC_UPDATE_USER_NATIONAL_FLAG = 20069, GC_USE_FREE_CHARGE = 20061,
			GC_USE_APP_REVIEW = 20063;

		/// <summary>NetworkProcess.ERROR_NICKNAME_ALREADY_USED; a refused purchase (the wallet can't pay, no such product).</summary>
		public const int ERROR_NICKNAME_ALREADY_USED = 20034, ERROR_BUY_ITEM = 20032;

		/// <summary>Today's buff (Define.DAY_BUFF_EVENT) by day of the week, Sunday first.</summary>
		static readonly int[] s_dayBuff = { 1, 2, 3, 4, 5, 6, 7 };

		const int USER_ITEM_OTHER_SIZE = Sizes.USER_ITEM_OTHER;

		/// <summary>Answers the packet when it is one of these; false otherwise.</summary>
		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			switch (packet.Type)
			{
				case CG_SERVER_TIME:
					session.Send(new PacketWriter(GC_SERVER_TIME).Long(DateTime.UtcNow.Ticks).ToArray(), "GC_SERVER_TIME");
					return true;
				case CG_DAY_BUFF_EVENT:
					{
						DateTime now = DateTime.UtcNow;
						DateTime end = now.Date.AddDays(1);
						session.Send(new PacketWriter(GC_DAY_BUFF_EVENT).Int(s_dayBuff[(int)now.DayOfWeek]).Long(end.Ticks).ToArray(), "GC_DAY_BUFF_EVENT");
						return true;
					}
				case CG_UPDATE_USER_NATIONAL_FLAG:
					{
						int flag = packet.Int();
						lock (store.Lock)
							a.NationalFlag = flag;
						session.Send(new PacketWriter(GC_UPDATE_USER_NATIONAL_FLAG).Int(flag).ToArray(), "GC_UPDATE_USER_NATIONAL_FLAG");
						return true;
					}
				case CG_UPDATE_USER_INFO:
					return true;
				case CG_BUY_ITEM_CHANGE_NICKNAME:
					ChangeNickName(store, session, packet);
					return true;
				case CG_BUY_ITEM:
					BuyItem(store, session, packet);
					return true;
				case CG_USE_FREE_CHARGE:
					FreeCharge(store, session);
					return true;
				case CG_USE_APP_REVIEW:
					lock (store.Lock)
						a.AppReview = true;
					Log.Write("game: account " + a.AccountSeq + " reviewed the app");
					session.Send(SocialGame.Privilege(new PacketWriter(GC_USE_APP_REVIEW), store, a).ToArray(), "GC_USE_APP_REVIEW");
					return true;
			}
			return false;
		}

		/// <summary>USER_CHARGE_INFO: the next free charge's time, the SNS joy's (none).</summary>
		public static PacketWriter ChargeInfo(PacketWriter w, Account a)
		{
			return w.Long(a.FreeChargeTime).Long(0);
		}

		/// <summary>CG_USE_FREE_CHARGE: the free charge table's joy into the wallet, the next charge after its wait (GC_USE_FREE_CHARGE:
		/// the charge info, the wallet). Refused before that time and at the table's limit joy or above.</summary>
		static void FreeCharge(Store store, Session session)
		{
			Account a = session.Account;
			var row = Store.Rows("globaldata__freecharge")[0];
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			lock (store.Lock)
			{
				if (a.FreeChargeTime > now || Store.WalletValue(a, (int)Store.Number(row, "limit_itemtype")) >= Store.Number(row, "limit_itemvalue"))
				{
					Log.Write("game: account " + a.AccountSeq + " free charge refused (next at " + a.FreeChargeTime + ", joy " + a.Joy + ")");
					Error(session, ERROR_BUY_ITEM, CG_USE_FREE_CHARGE, "(no free charge now)");
					return;
				}
				Store.AddWallet(a, (int)Store.Number(row, "charge_itemtype"), Store.Number(row, "charge_itemvalue"));
				a.FreeChargeTime = now + Store.Number(row, "limit_change_time");
				Log.Write("game: account " + a.AccountSeq + " free charge: joy " + a.Joy + ", next at " + a.FreeChargeTime);
				session.Send(OptionsGame.Wallet(ChargeInfo(new PacketWriter(GC_USE_FREE_CHARGE), a), a).ToArray(), "GC_USE_FREE_CHARGE");
			}
		}

		static void Error(Session session, int code, int value, string what)
		{
			session.Send(new PacketWriter(GC_ERROR).Int(code).Int(value).ToArray(), "GC_ERROR " + what);
		}

		/// <summary>CG_BUY_ITEM_CHANGE_NICKNAME: productID, userItemSeq, nickName[61]. The first nickname (productID -1) is free.</summary>
		static void ChangeNickName(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			int productID = packet.Int();
			packet.Long();
			string nick = Encoding.UTF8.GetString(packet.Bytes(Sizes.NickName)).TrimEnd('\0').Trim();
			if (nick.Length == 0 || !store.SetNickName(a, nick))
			{
				Log.Write("game: nickname '" + nick + "' refused for account " + a.AccountSeq);
				Error(session, ERROR_NICKNAME_ALREADY_USED, CG_BUY_ITEM_CHANGE_NICKNAME, "(nickname in use)");
				return;
			}
			Log.Write("game: account " + a.AccountSeq + " is now '" + nick + "'");
			PacketWriter w = new PacketWriter(GC_BUY_ITEM_CHANGE_NICKNAME).Int(productID).Text(nick, Sizes.NickName);
			lock (store.Lock)
				OptionsGame.Wallet(w, a);
			w.Zeros(USER_ITEM_OTHER_SIZE);
			session.Send(w.ToArray(), "GC_BUY_ITEM_CHANGE_NICKNAME");
		}

		/// <summary>CG_BUY_ITEM: productID. A product that gives wallet money: its price leaves the wallet, its reward
		/// comes in (GC_BUY_ITEM_WALLET). Other products are for the jobs that sell them.</summary>
		static void BuyItem(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			int productID = packet.Int();
			ShopProduct product = store.Product(productID);
			if (product != null && product.RewardItemType == ShopGame.TREASURE_BOX) { ShopGame.OpenTreasureBox(store, session, product); return; }
			lock (store.Lock)
			{
				if (product == null || Store.WalletValue(a, product.RewardItemType) < 0)
				{
					Log.Write("game: product " + productID + " is not sold here");
					Error(session, ERROR_BUY_ITEM, productID, "(no such product)");
					return;
				}
				if (Store.WalletValue(a, product.SellItemType) < product.SellValue)
				{
					Log.Write("game: account " + a.AccountSeq + " can't pay product " + productID);
					Error(session, ERROR_BUY_ITEM, productID, "(not enough money)");
					return;
				}
				Store.AddWallet(a, product.SellItemType, -product.SellValue);
				Store.AddWallet(a, product.RewardItemType, product.RewardValue);
				Log.Write("game: account " + a.AccountSeq + " bought product " + productID + ": gold " + a.Gold + ", joy " + a.Joy + ", cash " + a.Cash);
				PacketWriter w = new PacketWriter(GC_BUY_ITEM_WALLET).Int(productID);
				OptionsGame.Wallet(w, a);
				ChargeInfo(w, a).Zeros(Sizes.USER_MAIL_INFO);
				session.Send(w.ToArray(), "GC_BUY_ITEM_WALLET");
			}
		}
	}
}
