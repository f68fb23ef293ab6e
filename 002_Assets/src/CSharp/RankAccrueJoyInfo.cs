/// <summary>
/// The weekly ranking of accrued joy (FriendManager._RankInfoAccrueJoy): the week's times and rankers of a
/// RankInfo, and the owner's own place in this week's ranking.
/// </summary>
public class RankAccrueJoyInfo : RankInfo
{
	public WeekMyAccrueJoyRankInfo curWeekMyInfo = new WeekMyAccrueJoyRankInfo();
}
