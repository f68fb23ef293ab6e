/// <summary>
/// WinningStreaksManager, what the lobby shows by itself when the owner comes back from a winning streaks game
/// (GameGlobal._autoWinningStreaksPopupCase).
/// </summary>
partial class WinningStreaksManager
{
	public enum WINNING_CASE
	{
		NONE = 0,
		NEXT_START = 1,		// the class screen opens the winning streaks entry again (GUIClass)
		TIMEOUT = 2,		// the lobby shows the end popup: time is over (WinningStreaks_Try_Popup)
		DEFEATED = 3,		// the lobby shows the end popup: defeated
	}
}
