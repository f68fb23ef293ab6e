/// <summary>
/// The game's global state, the owner's records that the managers read (newbie stamps, today's
/// treasure box and buff event, the local push registration, the last ranking season) and the owner's class.
/// The game server's login answer (GC_LOGIN_USER_INFO) and the packets of each content fill them.
/// </summary>
public partial class GameGlobal
{
	/// <summary>The season ranking the owner took part in last.</summary>
	public class SeasonRankRecord
	{
		/// <summary>The time the ranking week of the record ends, as the ranking server wrote it.</summary>
		public string thisWeekRankTime = string.Empty;
	}

	/// <summary>The owner's newbie stamps.</summary>
	public USER_MONTH_STAMP_INFO monthStampInfo = new USER_MONTH_STAMP_INFO();

	/// <summary>Today's treasure box state: openState holds the Define.TREASURE_BOX_TYPE bits of the boxes taken today.</summary>
	public USER_TODAY_TREASURE_BOX_INFO todayTreasureBoxInfo = new USER_TODAY_TREASURE_BOX_INFO();

	/// <summary>Today's buff event, when it ends (UTC seconds) and the one the lobby showed last.</summary>
	public Define.DAY_BUFF_EVENT todayBuffEvent = Define.DAY_BUFF_EVENT.DAY_BUFF_BEGIN;
	public long todayBuffEventLimitTime;
	public Define.DAY_BUFF_EVENT lastDisplayedBuffEvent = Define.DAY_BUFF_EVENT.DAY_BUFF_BEGIN;

	/// <summary>The local pushes of this session are registered (LocalPushController).</summary>
	public bool isRegistLocalPush;

	public SeasonRankRecord lastSeasonRankRecord = new SeasonRankRecord();

	/// <summary>Whether today's treasure box of the kind (SALE_NORMAL, SALE_VIP, ...) is already taken.</summary>
	public bool GetTreasureboxSoldout(Define.TREASURE_BOX_TYPE type)
	{
		if (todayTreasureBoxInfo == null || (int)type <= 0)
			return false;
		return (todayTreasureBoxInfo.openState & (int)type) == (int)type;
	}

	/// <summary>
	/// The owner's class: the highest class whose 3-player play type (globaldata Class_Grade_Info, key = play
	/// type) the owner's joy may enter (from its minimum joy on, as the class screen focuses it); ROOKIE when none.
	/// </summary>
	public Define.CLASS_TYPE GetCurClassType()
	{
		long joy = WalletInfo.joy_value;
		for (Define.CLASS_TYPE classType = Define.CLASS_TYPE.UNIVERSE; classType > Define.CLASS_TYPE.ROOKIE; --classType)
		{
			CLASS_GRADE_INFO info;
			if (!DataManager.instance._classGradeInfoMap.TryGetValue((int)GetIndividualPlayType(classType), out info) || info == null)
				continue;
			if (joy >= info.limitJoyMin)
				return classType;
		}
		return Define.CLASS_TYPE.ROOKIE;
	}

	/// <summary>The 3-player individual play type of a class.</summary>
	static Define.PLAY_TYPE GetIndividualPlayType(Define.CLASS_TYPE classType)
	{
		switch (classType)
		{
			case Define.CLASS_TYPE.ADVANCED: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED;
			case Define.CLASS_TYPE.PROFESSIONAL: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO;
			case Define.CLASS_TYPE.MASTER: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER;
			case Define.CLASS_TYPE.GRANDSLAM: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND;
			case Define.CLASS_TYPE.UNIVERSE: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS;
		}
		return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE;
	}
}
