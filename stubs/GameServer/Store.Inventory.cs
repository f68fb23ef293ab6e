// Stand-in of the game's databases, the owner items part: each account's characters, dice, skill cards, other items
// (dice dust) and skill card decks, with what is equipped; and the client's shipped data tables the item rules read
// (prices, enchant costs) — in memory for the life of the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	public class OwnedCharacter { public int Id, Grade; public long Enchant; }
	public class OwnedDice { public long Seq; public int Id, Grade; public long Enchant; }
	public class OwnedSkill { public long Seq; public int Id, Grade; }
	public class OwnedOther { public long Seq; public int Type, Id; public long Value; }

	/// <summary>What an account owns; a new account has the starting items (StartingItems).</summary>
	public class Items
	{
		/// <summary>How many skill cards the inventory holds (the skill card inventory table's first size; bought larger).</summary>
		public short SkillSlots = (short)Store.Number(Store.Rows("skillcard__skillcardInventory")[0], "Max_inventory");

		public readonly SortedDictionary<int, OwnedCharacter> Characters = new SortedDictionary<int, OwnedCharacter>();
		public int EquippedCharacter;
		public readonly List<OwnedDice> Dice = new List<OwnedDice>();
		public long EquippedDice;
		public readonly List<OwnedSkill> Skills = new List<OwnedSkill>();
		public readonly List<OwnedOther> Others = new List<OwnedOther>();
		/// <summary>The skill card decks (3 of 9 seqs, 0 an empty slot) and the one in use.</summary>
		public readonly long[][] Decks = { new long[9], new long[9], new long[9] };
		public int DeckIndex;

		public OwnedOther Other(int type, int id) { return Others.Find(o => o.Type == type && o.Id == id); }
	}

	public partial class Account
	{
		/// <summary>The accounts whose items were asked for, by account seq (what a test reads the kept items through).</summary>
		public static readonly System.Collections.Concurrent.ConcurrentDictionary<long, Account> WithItems = new System.Collections.Concurrent.ConcurrentDictionary<long, Account>();

		Items _items;
		public Items Items
		{
			get
			{
				if (_items == null)
				{
					_items = StartingItems.Create();
					WithItems[AccountSeq] = this;
				}
				return _items;
			}
		}
	}

	public partial class Store
	{
		static long s_nextItemSeq = 1000;
		static readonly Dictionary<string, List<Dictionary<string, string>>> s_tables = new Dictionary<string, List<Dictionary<string, string>>>();

		public static long NextItemSeq() { return System.Threading.Interlocked.Increment(ref s_nextItemSeq); }

		/// <summary>The rows of a shipped data table (Data/&lt;name&gt;.csv) by column name; none when it is missing.</summary>
		public static List<Dictionary<string, string>> Rows(string name)
		{
			lock (s_tables)
			{
				List<Dictionary<string, string>> rows;
				if (s_tables.TryGetValue(name, out rows))
					return rows;
				rows = new List<Dictionary<string, string>>();
				string path = DataFile(name + ".csv");
				if (path != null)
				{
					string[] lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
					string[] columns = lines.Length > 0 ? lines[0].Split(',').Select(c => c.Trim()).ToArray() : new string[0];
					foreach (string line in lines.Skip(1))
					{
						string[] fields = line.Split(',');
						var row = new Dictionary<string, string>();
						for (int i = 0; i < columns.Length; i++)
							row[columns[i]] = i < fields.Length ? fields[i].Trim() : "";
						rows.Add(row);
					}
				}
				s_tables[name] = rows;
				return rows;
			}
		}

		/// <summary>The row of a table whose column has the value; null when none.</summary>
		public static Dictionary<string, string> Row(string table, string column, object value)
		{
			return Rows(table).Find(r => r.TryGetValue(column, out var v) && v == value.ToString());
		}

		public static long Number(Dictionary<string, string> row, string column)
		{
			long v;
			return row != null && row.TryGetValue(column, out var s) && long.TryParse(s, out v) ? v : 0;
		}
	}
}
