using System.Collections.Generic;

/// <summary>
/// DataManager, the game guide tables (GameGuideManager builds its guides from them): the tutorials (overview),
/// the steps of the outgame guides, the lobby's tooltips and the tooltip presets. A table's columns are named
/// like the fields of its row class.
/// </summary>
public partial class DataManager
{
	private void LoadGameGuideInfo()
	{
		_lstGameGuideOverviewInfo = LoadRows<GAME_GUIDE_OVERVIEW_INFO>("Data/Client/game_guide__overview");
		_lstGameGuideOutgameInfo = LoadRows<GAME_GUIDE_OUTGAME_INFO>("Data/Client/game_guide__outgame");
		_lstGameGuideLobbyUITooltipInfo = LoadRows<GAME_GUIDE_LOBBY_UI_TOOLTIP_INFO>("Data/Client/game_guide__lobby_ui_tooltip");
		_lstGameGuideTooltipInfo = LoadRows<GAME_GUIDE_TOOLTIP_INFO>("Data/Client/game_guide__tooltip");
	}

	/// <summary>The rows of the table, each field of T from the column of its name.</summary>
	static List<T> LoadRows<T>(string path) where T : new()
	{
		var list = new List<T>();
		foreach (var record in new Aether.Csv.Table(path).GetRecords())
		{
			T row = new T();
			foreach (var f in typeof(T).GetFields())
			{
				var field = record.GetField(f.Name);
				f.SetValue(row, f.FieldType == typeof(int) ? field.Get<int>() : f.FieldType == typeof(bool) ? field.Get<bool>() : field.Get<string>());
			}
			list.Add(row);
		}
		return list;
	}
}
