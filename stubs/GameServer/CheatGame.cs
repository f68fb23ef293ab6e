// Stand-in of the game server's cheat commands (CG_CHEAT_COMMAND, the debug console's "/" lines): those that change what the
// server keeps — exp (with the level up it crosses), gold, joy, mileage, skillcarddust (each "<name> <amount>", added) and
// weekend_rank (added to the week's accrued joy ranking) — are applied and the changed values sent as elsewhere (the owner's
// GC_USER_INFO, GC_UPDATE_WALLET_INFO); every command is answered with GC_CHEAT_COMMAND, success or error. cash and vipexp come
// only from purchases, which stay unpaid here: they are answered with the error, as is any other command.
using System;
using System.Text;

namespace GameServer
{
	public static class CheatGame
	{
		public const int CG_CHEAT_COMMAND = 10023, GC_CHEAT_COMMAND = 20025, RC_SUCCESS = 0, RC_ERROR = 1;
		const int CHEAT_COMMAND_LENGTH = 256;

		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			if (packet.Type != CG_CHEAT_COMMAND)
				return false;
			byte[] bytes = packet.Bytes(CHEAT_COMMAND_LENGTH);
			int end = Array.IndexOf(bytes, (byte)0);
			string[] words = Encoding.UTF8.GetString(bytes, 0, end < 0 ? bytes.Length : end).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Account a = session.Account;
			long amount;
			int result = RC_ERROR;
			lock (store.Lock)
			{
				if (words.Length == 2 && long.TryParse(words[1], out amount))
				{
					switch (words[0])
					{
						case "exp":
							UserLevel.AddExp(store, a, amount);
							RoomGame.Send(store, a, StartingItems.EquipInfo(RoomGame.UserInfo(new PacketWriter(RoomGame.GC_USER_INFO), store, a), a).ToArray(), "GC_USER_INFO");
							result = RC_SUCCESS;
							break;
						case "gold":
						case "joy":
						case "mileage":
						case "skillcarddust":
							int type = words[0] == "gold" ? ItemType.GOLD : words[0] == "joy" ? ItemType.JOY : words[0] == "mileage" ? ItemType.MILEAGE_POINT : ItemType.SKILLCARD_DUST;
							Store.AddWallet(a, type, amount);
							RoomGame.Send(store, a, OptionsGame.WalletUpdate(a), "GC_UPDATE_WALLET_INFO");
							result = RC_SUCCESS;
							break;
						case "weekend_rank":
							store.Social.AddAccrueJoy(a.AccountSeq, amount);
							result = RC_SUCCESS;
							break;
					}
				}
				Log.Write("game: cheat \"" + string.Join(" ", words) + "\" of account " + a.AccountSeq + (result == RC_SUCCESS ? " applied" : " refused"));
				RoomGame.Send(store, a, new PacketWriter(GC_CHEAT_COMMAND).Int(result).ToArray(), "GC_CHEAT_COMMAND " + result);
			}
			return true;
		}
	}
}
