/// <summary>
/// Another player as the friend, ranking and search answers of the web servers describe him: who he is,
/// how he looks, his guild, his points and the joy gifts between him and the owner.
/// </summary>
public class UserInfo
{
	public long userkey;
	public string nickname = string.Empty;
	public long exp;
	public int nationalFlag;

	public long guildseq;
	public string guildname = string.Empty;

	// profile picture
	public int iteminfo_char_ID;
	public string picture_url = string.Empty;
	public bool picture_reject_flag;
	public Define.SNSTYPE sns_type = Define.SNSTYPE.SNS_BEGIN;
	public string sns_uid = string.Empty;

	// connection (UTC seconds)
	public long lastConnectTime;
	public long logout_time;

	// ranking
	public long score;
	public long rankpoint;
	public int rank;				// his rank (ingame_main.OnFinishSendGetUsersInfo: GamePlayer.Rank)
	public long max_rankpoint;		// his best rank points (GamePlayer.maxRankpoint)

	public GiftJoyRecord giftJoyRecord = new GiftJoyRecord();

	/// <summary>The user key as the ranking list items keep it.</summary>
	public int _userkey32
	{
		get { return (int)userkey; }
	}

	public UserInfo ShallowCopy()
	{
		return (UserInfo)MemberwiseClone();
	}

	/// <summary>Connected now: his last connection came after his last logout.</summary>
	public bool IsOnline()
	{
		return lastConnectTime > logout_time;
	}

	/// <summary>Online, or last seen less than the given number of days ago.</summary>
	public bool IsConnectedInDays(int days)
	{
		if (IsOnline())
			return true;
		long lastSeen = System.Math.Max(lastConnectTime, logout_time);
		return TimeManager.GetCurrntUTCTime() - lastSeen < days * TimeManager.DAY_SEC;
	}

	/// <summary>He sent a joy gift that the owner has not taken yet and that is still valid.</summary>
	public bool IsReceivedEnabled()
	{
		return giftJoyRecord != null && !giftJoyRecord.isReceived && giftJoyRecord.receiveEffectiveTime > TimeManager.GetCurrntUTCTime();
	}

	/// <summary>The owner may send him a joy gift again (the cool time of the last one is over).</summary>
	public bool IsSendEnabled()
	{
		return giftJoyRecord == null || giftJoyRecord.sendCoolTime < TimeManager.GetCurrntUTCTime();
	}
}
