using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules the login and lobby rest on: the studio's CSV reader (Aether.Csv.Table), the string table's
	/// look-ups and formats (StringManager), and which game guide the lobby offers (GameGuideManager).</summary>
	[Collection("Player")]
	public class LobbyRulesTests
	{
		static Aether.Csv.Table Table(string text)
		{
			string path = Path.Combine(Path.GetTempPath(), "csv-test-" + Guid.NewGuid().ToString("N"));
			File.WriteAllText(path + ".csv", text);
			return new Aether.Csv.Table(path);
		}

		[Fact]
		public void A_csv_table_reads_quotes_line_ends_and_empty_cells()
		{
			var rows = Table("\uFEFFid,text,n\r\n1,\"a, \"\"b\"\"\nc\",7\r\n\r\n2,,\n3\n").GetRecords().ToArray();

			Assert.Equal(3, rows.Length);
			Assert.Equal(1, rows[0].GetField("id").Get<int>());
			Assert.Equal("a, \"b\"\nc", rows[0].GetField("text").Get<string>());
			Assert.Equal(7L, rows[0].GetField("n").Get<long>());
			Assert.Equal("", rows[1].GetField("text").Get<string>());
			Assert.Equal(0, rows[1].GetField("n").Get<int>());
			Assert.Equal("", rows[2].GetField("text").Get<string>());
			Assert.Null(rows[0].GetField("no_such_column").Get<string>());
			Assert.Equal(0, rows[0].GetField("no_such_column").Get<int>());
		}

		[Fact]
		public void A_csv_table_refuses_a_missing_file_and_a_cell_that_is_no_number()
		{
			Assert.Throws<FileNotFoundException>(() => new Aether.Csv.Table("Data/no_such_table"));
			var row = Table("id\nx1\n").GetRecords().Single();
			Assert.Throws<FormatException>(() => row.GetField("id").Get<int>());
		}

		[Fact]
		public void The_string_table_gives_the_key_for_a_missing_string_and_formats_its_arguments()
		{
			Harness.Boot();
			Assert.True(Harness.RunUntil(() => StringManager.Instance().IsLoad, 60));
			var strings = StringManager.Instance();

			Assert.Equal("no_such_key", strings.GetString("no_such_key"));
			Assert.Equal("Day 3", strings.GetString("DATE_DAY", 3));
			Assert.Equal("Day {0}", strings.GetString("DATE_DAY"));
			Assert.Equal("Next stamp in {0}", strings.GetString("NewbieCalendar_ui_001", new object[0]));
			Assert.Equal("1,234,567", strings.GetStringFromMoney(1234567));
			Assert.Equal(string.Empty, strings.GetString(null));
		}

		[Fact]
		public void A_screen_starts_only_its_own_guide_and_a_finished_guide_is_not_offered()
		{
			Harness.EnterLobby();
			var guides = GameGuideManager.Instance();
			var finished = new[] { 1, 2, 3, 101 }.ToDictionary(t => t, guides.IsFinishedTutorial);
			guides.setTutorialStatus(new USER_TUTORIAL_INFO());
			int id = 0, order = 0;
			Assert.True(guides.FindEnterUIGameGuide("Shop_UI_Root", ref id, ref order));
			Assert.Equal(101, id);
			Assert.Equal(1, order);
			Assert.False(guides.FindEnterUIGameGuide("Dice_UI_Root", ref id, ref order));
			Assert.True(guides.IsEnableLobbyTutorial(101));

			// the login answer's tutorial state: bit <index> of the outgame guides' state
			guides.setTutorialStatus(new USER_TUTORIAL_INFO { type2_state = 1 });
			bool offered = guides.IsEnableLobbyTutorial(101), started = guides.FindEnterUIGameGuide("Shop_UI_Root", ref id, ref order);
			foreach (var pair in finished)
				guides.SetFinishTutorial(pair.Key, pair.Value);
			Assert.False(offered);
			Assert.False(started);
		}
	}
}
