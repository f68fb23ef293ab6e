using System.Collections.Generic;

/// <summary>
/// A weekly ranking as the friend server describes it (FriendManager._RankInfoMax and the base of
/// RankAccrueJoyInfo): whether it was received, the start of last, this and next week (UTC seconds), and the
/// rankers received so far by their ranking (1 = first).
/// </summary>
public class RankInfo
{
	public bool _received;

	public long lastWeekTime;
	public long thisWeekTime;
	public long nextWeekTime;

	public Dictionary<long, UserInfo> mapUserInfo = new Dictionary<long, UserInfo>();
}
