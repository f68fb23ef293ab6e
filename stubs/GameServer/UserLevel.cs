// Stand-in of the game server's user levels and game rewards: the level an account's exp reaches (the client's
// globaldata__UserLevel table, a row a level from level 1, its Exp where the level starts, as util.GetUserLevel reads it);
// exp added by a game's end or a cheat, and GC_USER_LEVEL_UP when it crosses a level (the lobby's level-up popup). A game's
// reward is its play type's row of battle_reward (win_exp/lose_exp, win_gold/lose_gold; gold only up to globaldata's "game gold
// limit level", as the result popup says), and in a class game the class row's Gain_Joy_Max / Loss_Joy_Max of joy.
using System;
using System.Linq;

namespace GameServer
{
	public static class UserLevel
	{
		public const int GC_USER_LEVEL_UP = 20019;
		/// <summary>Define.GLOBAL_DATA.GLOBALDATA_GAME_GOLD_LIMIT_LEVEL</summary>
		const int GLOBALDATA_GAME_GOLD_LIMIT_LEVEL = 10;

		public static int Level(long exp)
		{
			return Math.Max(1, Store.Rows("globaldata__UserLevel").Count(r => Store.Number(r, "Exp") <= exp));
		}

		/// <summary>Exp onto the account (under the store's lock); a crossed level is sent to the client.</summary>
		public static void AddExp(Store store, Account a, long exp)
		{
			int before = Level(a.Exp);
			a.Exp += exp;
			int after = Level(a.Exp);
			if (after > before)
				RoomGame.Send(store, a, new PacketWriter(GC_USER_LEVEL_UP).Int(after).ToArray(), "GC_USER_LEVEL_UP " + after);
		}

		/// <summary>A player's reward at a game's end, kept on his account (and his new wallet sent): the exp and gold given.</summary>
		public static void GameReward(Store store, Account a, int playType, bool win, out long exp, out long gold)
		{
			var rows = Store.Rows("battle_reward__battle_reward");
			var row = playType >= 0 && playType < rows.Count ? rows[playType] : null;
			exp = Store.Number(row, win ? "win_exp" : "lose_exp");
			gold = Level(a.Exp) <= Store.Number(Store.Row("globaldata__globaldata", "index", GLOBALDATA_GAME_GOLD_LIMIT_LEVEL), "Value")
				? Store.Number(row, win ? "win_gold" : "lose_gold") : 0;
			ClassJoy(a, playType, win);
			a.Gold += gold;
			AddExp(store, a, exp);
			RoomGame.Send(store, a, OptionsGame.WalletUpdate(a), "GC_UPDATE_WALLET_INFO");
		}

		/// <summary>A class game's joy: the class row's Gain_Joy_Max to a winner, its Loss_Joy_Max from a loser (down to 0); false (no
		/// joy) when the play type's row is a free game's.</summary>
		public static bool ClassJoy(Account a, int playType, bool win)
		{
			var classes = Store.Rows("globaldata__Class_Grade_Info");
			if (playType < 0 || playType >= classes.Count || Store.Number(classes[playType], "Free") != 0)
				return false;
			a.Joy = Math.Max(0, a.Joy + (win ? Store.Number(classes[playType], "Gain_Joy_Max") : -Store.Number(classes[playType], "Loss_Joy_Max")));
			return true;
		}
	}
}
