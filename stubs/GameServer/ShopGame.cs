// Stand-in of the game server's treasure boxes (the shop products whose reward is a box of the box table,
// Data/treasurebox__Item_Treasure_Box.csv): each box type opens once a day (USER_TODAY_TREASURE_BOX_INFO's open
// state bits are the table's box_type), a box opened again that day or a VIP box below its VIP grade is refused,
// the price leaves the wallet and the box's reward (gold) comes into it; answers GC_BUY_ITEM_TREASURE_BOX.
using System;
using System.IO;
using System.Linq;

namespace GameServer
{
	/// <summary>The treasure boxes the account opened: the (UTC) day and their open state bits (the box table's box_type).</summary>
	public partial class Account
	{
		public DateTime TreasureBoxDay;
		public int TreasureBoxState;
	}

	public static class ShopGame
	{
		public const int GC_BUY_ITEM_TREASURE_BOX = 20046;
		/// <summary>Define.ITEM_TYPE_TREASURE_BOX: a shop product's reward that is a box.</summary>
		public const int TREASURE_BOX = 22;

		/// <summary>CG_BUY_ITEM of a treasure box product.</summary>
		public static void OpenTreasureBox(Store store, Session session, ShopProduct product)
		{
			Account a = session.Account;
			int[] box = Box(product.RewardItemInfo);
			lock (store.Lock)
			{
				int state = TodayState(a);
				// no account has VIP points here (no store purchase is paid), so a VIP box (vip_grade above 0) stays shut
				if (box == null || (state & box[0]) != 0 || box[1] > 0 || Store.WalletValue(a, product.SellItemType) < product.SellValue)
				{
					Log.Write("game: account " + a.AccountSeq + " can't open treasure box " + product.RewardItemInfo);
					session.Send(new PacketWriter(OutgameGame.GC_ERROR).Int(OutgameGame.ERROR_BUY_ITEM).Int(product.ProductID).ToArray(), "GC_ERROR (treasure box)");
					return;
				}
				long reward = 100 * Random.Shared.Next(5, 16);
				Store.AddWallet(a, product.SellItemType, -product.SellValue);
				Store.AddWallet(a, ItemType.GOLD, reward);
				a.TreasureBoxDay = DateTime.UtcNow.Date;
				a.TreasureBoxState = state | box[0];
				Log.Write("game: account " + a.AccountSeq + " opened treasure box " + product.RewardItemInfo + ": gold +" + reward);
				PacketWriter w = new PacketWriter(GC_BUY_ITEM_TREASURE_BOX).Int(product.ProductID)
					.Long(a.Cash).Long(0).Long(a.Gold).Long(a.Joy).Long(a.Dust).Long(a.Mileage).Int(a.SkillcardDust);
				// USER_MAIL_INFO of the reward: seq, nickname, message, string type, send and limit time, item
				w.Long(0).Zeros(Sizes.NickName + 129).Int(0).Long(DateTime.UtcNow.Ticks).Long(0).Int(0).Int(ItemType.GOLD).Long(reward).Bool(false);
				TodayTreasureBox(w, a);
				session.Send(w.ToArray(), "GC_BUY_ITEM_TREASURE_BOX");
			}
		}

		/// <summary>The open state bits of the boxes the account opened today.</summary>
		static int TodayState(Account a)
		{
			return a.TreasureBoxDay == DateTime.UtcNow.Date ? a.TreasureBoxState : 0;
		}

		/// <summary>USER_TODAY_TREASURE_BOX_INFO: today's open state and when it resets.</summary>
		public static PacketWriter TodayTreasureBox(PacketWriter w, Account a)
		{
			return w.Int(TodayState(a)).Long(DateTime.UtcNow.Date.AddDays(1).Ticks);
		}

		/// <summary>The box table's box_type and vip_grade of a box; null when the table has no such box.</summary>
		static int[] Box(int itemInfoID)
		{
			string path = Store.DataFile("treasurebox__Item_Treasure_Box.csv");
			string row = path == null ? null : File.ReadAllLines(path).Skip(1).FirstOrDefault(l => l.Split(',')[0] == itemInfoID.ToString());
			if (row == null)
				return null;
			string[] f = row.Split(',');
			return new[] { int.Parse(f[1]), int.Parse(f[3]) };
		}
	}
}
