using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The string table (ExcludeAssetBundle/String/string_en.csv): the screens show its texts, not their keys.</summary>
	[Collection("Player")]
	public class StringTableTests
	{
		static readonly Regex RawKey = new Regex(@"^([A-Za-z][A-Za-z0-9]*(_[A-Za-z0-9]+)+|[a-z]{1,2}\d{3,5})$");

		static string[] RawKeysShown()
		{
			return UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy && RawKey.IsMatch(l.text ?? ""))
				.Select(l => Commands.PathOf(l.transform) + " = " + l.text).ToArray();
		}

		static void ClosePopups()
		{
			foreach (var popup in UnityEngine.Object.FindObjectsOfType<POPUP_Base>())
				PopupManager.ClosePopupEx(popup._PopupInfo, popup.gameObject, true);
			EngineLoop.Frame();
		}

		[Fact]
		public void The_lobby_the_options_and_the_quick_match_popup_show_texts_not_keys()
		{
			Harness.EnterLobby();
			var raw = new List<string>(RawKeysShown());
			Commands.Run("click btn_setting");
			Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<Option_Popup>() != null, 5));
			Harness.Frames(10);
			raw.AddRange(RawKeysShown());
			string member = Commands.FindObject("Option_Popup/option/lb_member_number").GetComponent<UILabel>().text;
			ClosePopups();
			Harness.BuyJoyFor(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE);	// a quick match needs the rookie class's joy
			Commands.Run("click btn_quick_start");
			Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<Instance_Item_Buy_Popup>() != null, 5));
			Harness.Frames(10);
			raw.AddRange(RawKeysShown());
			ClosePopups();
			Assert.Empty(raw);
			Assert.Equal("Member No. " + GameGlobal.Instance().OwnerInfo.accountSeq, member);
		}

		static string Root()
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
				dir = dir.Parent;
			return dir.FullName;
		}

		/// <summary>The arguments of the call whose argument list goes on at pos (its top-level commas up to its closing parenthesis).</summary>
		static int ArgsAfter(string code, int pos)
		{
			int depth = 0, commas = 0;
			for (int i = pos; i < code.Length; i++)
			{
				char c = code[i];
				if (c == '"')
				{
					while (code[++i] != '"')
						if (code[i] == '\\') i++;
				}
				else if (c == '(' || c == '[' || c == '{') depth++;
				else if (c == ')' || c == ']' || c == '}') { if (depth-- == 0) return commas; }
				else if (c == ',' && depth == 0) commas++;
			}
			return commas;
		}

		/// <summary>Every key the built code hands literally to the string table (GetString, GetSpecialString, GetPopupMessage,
		/// GetStringInfo, PopupManager.ShowToastID, a popup's button names, a timer's format) has a row, and a row that
		/// string.Format fills holds no more placeholders than the arguments the code gives it.</summary>
		[Fact]
		public void Every_key_the_built_code_names_has_a_row_that_fits_its_arguments()
		{
			string root = Root();
			var removed = Regex.Matches(File.ReadAllText(Path.Combine(root, "Assembly-CSharp.csproj")), "<Compile Remove=\"([^\"]+)\"")
				.Select(m => Path.GetFullPath(Path.Combine(root, m.Groups[1].Value))).ToHashSet();
			var table = new Aether.Csv.Table("ExcludeAssetBundle/String/string_en").GetRecords()
				.ToDictionary(r => r.GetField("key").Get<string>(), r => r.GetField("text").Get<string>());
			var call = new Regex(@"(?<!PlayerPrefs)\.\s*(GetString|GetSpecialString|GetPopupMessage|GetStringInfo)\s*\(\s*""([^""]*)""(?!\s*\+)"
				+ @"|\bShowToastID\s*\(\s*""([^""]*)""(?!\s*\+)|\b(?:okBtnName|cancelBtnName)\s*=\s*""([^""]*)"""
				+ @"|\bSetTimer\s*\([^""()]*?,[^""()]*?,\s*""([^""]*)""|\bTimeToStrDay\s*\([^""()]*?,\s*""([^""]*)""");
			var outerFormat = new Regex(@"Format\s*\(\s*StringManager\.Instance\s*\(\s*\)\s*$");
			var missing = new List<string>();
			var overfull = new List<string>();
			foreach (string file in new[] { "001_GodLib/src", "002_Assets/src" }.SelectMany(d => Directory.EnumerateFiles(Path.Combine(root, d), "*.cs", SearchOption.AllDirectories)))
			{
				if (removed.Contains(Path.GetFullPath(file)))
					continue;
				string code = File.ReadAllText(file);
				foreach (Match m in call.Matches(code))
				{
					string key = m.Groups.Cast<Group>().Skip(2).First(g => g.Success).Value;
					if (!table.TryGetValue(key, out string text))
					{
						missing.Add(key + " (" + Path.GetFileName(file) + ")");
						continue;
					}
					// string.Format(StringManager.Instance().GetString("key"), a, ...) throws on a placeholder past its arguments
					if (!m.Groups[1].Success || !outerFormat.IsMatch(code.Substring(Math.Max(0, m.Index - 80), Math.Min(80, m.Index))))
						continue;
					int close = code.IndexOf(')', m.Index + m.Length);
					int args = ArgsAfter(code, close + 1);
					int used = Regex.Matches(text, @"\{(\d+)").Select(p => int.Parse(p.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
					if (used > args)
						overfull.Add(key + " (" + Path.GetFileName(file) + ")");
				}
			}
			Assert.Empty(missing.Distinct());
			Assert.Empty(overfull);
		}

		/// <summary>The keys the code builds from ids and names: the classes, abilities, item types and play types (their enums),
		/// the guild news (GUILD_HISTORY_TYPE), the characters of the item table, the local pushes of each push type and the VIP benefits.</summary>
		[Fact]
		public void The_keys_built_from_ids_and_tables_have_rows()
		{
			Harness.Boot();
			Assert.True(Harness.RunUntil(() => StringManager.Instance().IsLoad && DataManager.instance._itemCharacterMap.Count > 0, 60));
			var strings = StringManager.Instance();
			var shown = new List<string>();
			shown.AddRange(Enum.GetValues<Define.CLASS_TYPE>().Select(t => strings.GetStringClassType(t)));
			shown.AddRange(Enum.GetValues<Define.ABILITY_TYPE>().Select(t => strings.GetAbilityDesc(t)));
			shown.AddRange(Enum.GetValues<Define.ITEM_TYPE>().Where(t => t <= Define.ITEM_TYPE.ITEM_TYPE_END).Select(t => strings.GetItemTypeString(t)));
			shown.AddRange(Enum.GetValues<Define.MatchingNoticeCause>().Select(c => strings.GetString("r_" + c)));
			shown.AddRange(Enum.GetValues<Define.PLAY_TYPE>().Where(t => !t.ToString().EndsWith("BEGIN") && !t.ToString().EndsWith("END"))
				.Select(t => strings.GetStringPlayType(t)));
			shown.AddRange(Enum.GetValues<Define.GUILD_HISTORY_TYPE>().Select(t => new GuildHistoryInfo { type = t, nickname = "Ann", value = "3" }.GetMessage()));
			shown.AddRange(DataManager.instance._itemCharacterMap.Values.SelectMany(c => new[] { strings.GetString(c.nameIndex), strings.GetString(c.explainIndex) }));
			var pushTypes = Enum.GetValues(typeof(DataManager).Assembly.GetType("LocalPushController+TYPE")).Cast<object>().Select(t => (int)t);
			shown.AddRange(pushTypes.SelectMany(t => new[] {
				strings.GetString(DataManager.instance._dicBasicPush[t].titleStringIndex),
				strings.GetSpecialString(DataManager.instance._dicBasicPush[t].descStringIndex, "100 Gold") }));
			shown.AddRange(DataManager.instance._vipRewardsList.Select((r, i) => strings.GetVipBenefitDesc(i, r, 1)));

			Assert.Empty(shown.Where(s => RawKey.IsMatch(s) || s.Length == 0));
			Assert.Equal("Ann won 3 games in a row.", new GuildHistoryInfo { type = Define.GUILD_HISTORY_TYPE.GUILD_HISTORY_CONTINUE_WIN, nickname = "Ann", value = "3" }.GetMessage());
		}
	}
}
