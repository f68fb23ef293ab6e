/// <summary>The keys the game keeps in PlayerPrefs.</summary>
public static class PlayerPrefsKey
{
	public const string LOG_ON = "LOG_ON";
	public const string LOGIN_AUTO = "LOGIN_AUTO";
	public const string LOGIN_MODE = "LOGIN_MODE";
	public const string PLAY_COUNT = "PLAY_COUNT";
	public const string PLAY_COUNT_PER_MAP = "PLAY_COUNT_PER_MAP";
	public const string CLASS_DOWN_TYPE = "CLASS_DOWN_TYPE";
	public const string CLASS_DOWN_DURATION_TIME = "CLASS_DOWN_DURATION_TIME";
	public const string CLASS_DOWN_BUY_COUNT = "CLASS_DOWN_BUY_COUNT";
	public const string LAST_CLASS_ENTER_TYPE = "LAST_CLASS_ENTER_TYPE";
	public const string GUILD_NOTICE_OPEN_TIME = "GUILD_NOTICE_OPEN_TIME";
	public const string INGAME_RESULT_AD = "INGAME_RESULT_AD";
	public const string INGAME_RESULT_START_TIME = "INGAME_RESULT_START_TIME";
	public const string INSTANCE_ITEM_NOTIFY_DONT_SHOW = "INSTANCE_ITEM_NOTIFY_DONT_SHOW";
	public const string INSTANCE_ITEM_SELECT_1 = "INSTANCE_ITEM_SELECT_1";
	public const string INSTANCE_ITEM_SELECT_2 = "INSTANCE_ITEM_SELECT_2";
	public const string INSTANCE_ITEM_SELECT_3 = "INSTANCE_ITEM_SELECT_3";
	public const string LP_GUILD_REWARD = "LP_GUILD_REWARD";
	public const string LP_RANKING_REWARD = "LP_RANKING_REWARD";
	public const string RANK_ACCRUEJOY_SEASON_START_TICK = "RANK_ACCRUEJOY_SEASON_START_TICK";
	public const string SPECIAL_SHOP_COOL_TIME = "SPECIAL_SHOP_COOL_TIME";
	public const string SPECIAL_SHOP_EVENT_ID = "SPECIAL_SHOP_EVENT_ID";
	public const string WINNING_STREAKS_WEEKLY_RECORD = "WINNING_STREAKS_WEEKLY_RECORD";

	public static string TOTAL_PLAY_COUNT_EVENT(int eventType)
	{
		return "TOTAL_PLAY_COUNT_EVENT_" + eventType;
	}

	/// <summary>The next start logs in again the same way.</summary>
	public static void CacheAutoLogin(Define.LOGIN_MODE mode)
	{
		UnityEngine.PlayerPrefs.SetInt(LOGIN_AUTO, 1);
		UnityEngine.PlayerPrefs.SetInt(LOGIN_MODE, (int)mode);
		UnityEngine.PlayerPrefs.Save();
	}

	public static void DeleteAutoLoginCache()
	{
		UnityEngine.PlayerPrefs.DeleteKey(LOGIN_AUTO);
		UnityEngine.PlayerPrefs.DeleteKey(LOGIN_MODE);
		UnityEngine.PlayerPrefs.Save();
	}
}

/// <summary>String keys still waiting for their real text; the login screen warns while any is left.</summary>
public static class TempStringKey
{
	public static int GetTempStringCount()
	{
		return typeof(TempStringKey).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Length;
	}
}
