/// <summary>
/// Define, the values the friend screens name.
/// </summary>
public partial class Define
{
	/// <summary>Rows of the global data table that the friend screens read (DataManager._globalDataList,
	/// Data/globaldata__globaldata: the row's index).</summary>
	public enum CONFIG1
	{
		FRIEND_MAX_CNT = 5,			// the most friends a player can have
		GIFT_JOY_GET = 8,			// the joy a friend's gift gives
		GIFT_JOY_DAILY_LIMIT = 9,	// the gifts a player can send a day
	}
}
