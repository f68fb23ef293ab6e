// Stand-in of the game's databases, the outgame part: the nicknames in use, the shop's products (read from the
// client's shipped shop table, Data/shoptable__Shop_List.csv, so that both sides sell the same things), the special
// shop's events and products (none open unless a test adds one), the owners' skill card ratings and promotion
// progress — in memory for the life of the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A shop product: what it costs (wallet type and value) and what it gives (item type, info id, value).</summary>
	public class ShopProduct
	{
		public int ProductID;
		public int SellItemType;
		public long SellValue;
		public int RewardItemType;
		public int RewardItemInfo;
		public long RewardValue;
	}

	/// <summary>The client's Define.ITEM_TYPE values the shop stand-in pays and gives.</summary>
	public static class ItemType
	{
		public const int CASH = 1, CASH_P = 2, GOLD = 3, JOY = 4, DUST = 5, MILEAGE_POINT = 20, SKILLCARD_DUST = 23;
	}

	public partial class Store
	{
		readonly Dictionary<string, long> _nickOwners = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
		Dictionary<int, ShopProduct> _products;

		/// <summary>The special shop's events (SpecialEventID's JSON) and products (SpecialListID's JSON); empty by default.</summary>
		public readonly List<JsonObject> SpecialEvents = new List<JsonObject>();
		public readonly List<JsonObject> SpecialProducts = new List<JsonObject>();

		/// <summary>The skill card ratings by account: skill card type → stars.</summary>
		public readonly Dictionary<long, Dictionary<int, float>> SkillCardRatings = new Dictionary<long, Dictionary<int, float>>();

		/// <summary>The last promotion progress each account sent (type, level, values).</summary>
		public readonly Dictionary<long, int[]> PromoProgress = new Dictionary<long, int[]>();

		/// <summary>The (UTC) day each account last got its daily login reward.</summary>
		public readonly Dictionary<long, DateTime> LoginRewardDays = new Dictionary<long, DateTime>();

		public object Lock { get { return _lock; } }

		/// <summary>Gives the account the nickname; false when another account has it.</summary>
		public bool SetNickName(Account account, string nickName)
		{
			lock (_lock)
			{
				long owner;
				if (_nickOwners.TryGetValue(nickName, out owner) && owner != account.AccountSeq)
					return false;
				if (!string.IsNullOrEmpty(account.NickName))
					_nickOwners.Remove(account.NickName);
				_nickOwners[nickName] = account.AccountSeq;
				account.NickName = nickName;
				return true;
			}
		}

		/// <summary>The shop product of the id; null when the shop table has none.</summary>
		public ShopProduct Product(int productID)
		{
			lock (_lock)
			{
				if (_products == null)
					_products = LoadProducts();
				ShopProduct product;
				return _products.TryGetValue(productID, out product) ? product : null;
			}
		}

		/// <summary>The amount of a wallet type the account has; -1 for a type the wallet does not hold.</summary>
		public static long WalletValue(Account a, int itemType)
		{
			switch (itemType)
			{
				case ItemType.CASH: return a.Cash;
				case ItemType.GOLD: return a.Gold;
				case ItemType.JOY: return a.Joy;
				case ItemType.DUST: return a.Dust;
				case ItemType.MILEAGE_POINT: return a.Mileage;
				case ItemType.SKILLCARD_DUST: return a.SkillcardDust;
			}
			return -1;
		}

		/// <summary>Adds (or with a negative value takes) an amount of a wallet type; false for a type the wallet does not hold.</summary>
		public static bool AddWallet(Account a, int itemType, long value)
		{
			switch (itemType)
			{
				case ItemType.CASH: a.Cash += value; return true;
				case ItemType.GOLD: a.Gold += value; return true;
				case ItemType.JOY: a.Joy += value; return true;
				case ItemType.DUST: a.Dust += value; return true;
				case ItemType.MILEAGE_POINT: a.Mileage += value; return true;
				case ItemType.SKILLCARD_DUST: a.SkillcardDust += (int)value; return true;
			}
			return false;
		}

		static Dictionary<int, ShopProduct> LoadProducts()
		{
			Dictionary<int, ShopProduct> products = new Dictionary<int, ShopProduct>();
			string path = DataFile("shoptable__Shop_List.csv");
			if (path == null)
			{
				Log.Write("shop: no shop table found");
				return products;
			}
			string[] lines = File.ReadAllLines(path);
			if (lines.Length == 0)
				return products;
			List<string> columns = lines[0].Split(',').Select(c => c.Trim()).ToList();
			Func<string[], string, string> field = (row, name) =>
			{
				int index = columns.IndexOf(name);
				return index >= 0 && index < row.Length ? row[index].Trim() : "";
			};
			foreach (string line in lines.Skip(1))
			{
				if (string.IsNullOrWhiteSpace(line))
					continue;
				string[] row = line.Split(',');
				ShopProduct p = new ShopProduct();
				int.TryParse(field(row, "product_ID"), out p.ProductID);
				int.TryParse(field(row, "sell_ItemType"), out p.SellItemType);
				long.TryParse(field(row, "sell_Value"), out p.SellValue);
				int.TryParse(field(row, "reward_itemType"), out p.RewardItemType);
				int.TryParse(field(row, "reward_iteminfo"), out p.RewardItemInfo);
				long.TryParse(field(row, "reward_iteminfo_value"), out p.RewardValue);
				products[p.ProductID] = p;
			}
			Log.Write("shop: " + products.Count + " products");
			return products;
		}

		/// <summary>A file of the client's shipped data tables: GAME_DATA_DIR when set, else found from the working folder up.</summary>
		public static string DataFile(string name)
		{
			string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (!string.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, name)))
				return Path.Combine(dir, name);
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				DirectoryInfo d = new DirectoryInfo(start);
				while (d != null)
				{
					string candidate = Path.Combine(d.FullName, "002_Assets", "src", "Assets", "Resources", "Data", name);
					if (File.Exists(candidate))
						return candidate;
					d = d.Parent;
				}
			}
			return null;
		}
	}
}
