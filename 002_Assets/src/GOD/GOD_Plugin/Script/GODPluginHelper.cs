/*
 * Static helpers that turn game milestones into named events, each passed to SendEventBoth with
 * empty event data. Character creation and tutorial completion send a fixed name on every call,
 * play-count events are throttled through PlayerPrefs flags, and level events fire only for listed
 * levels.
 */
using UnityEngine;

public static class GODPluginHelper
{
	private static void SendEventBoth(string eventName, string eventData="")
	{
	}
	
	public static void SendPurchaseEventBoth(double dollar, string orderID, string productID)
	{
	}

	#region------------------
	// 회원가입 이벤트
	public static void SendEvent_CharacterCreate()
	{
		SendEventBoth("Character Create", string.Empty);
	}
	
	// 튜토리얼 완료 이벤트
	public static void SendEvent_TutorialComplete()
	{
		SendEventBoth("Tutorial Complete", string.Empty);
	}

	// 총 플레이수 이벤트
	public static void SendEvent_TotalPlayCount(ref USER_GAME_RECORD gameRecord)
	{
		// Total plays are wins plus losses; for example, 5 wins and 3 losses give 8, which meets
		// both the 2 and 8 thresholds in the same call.
		if (gameRecord.totalWin+gameRecord.totalLose >= 2)
		{
			if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(2), 0) == 0)
			{
				// The flag is written before the event is sent, and it keeps this threshold's
				// event from being sent again while the PlayerPrefs value is 1.
				PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(2), 1);
				SendEventBoth("2_Stage Clear", string.Empty);
			}
		}

		if (gameRecord.totalWin+gameRecord.totalLose >= 8)
		{
			if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(8), 0) == 0)
			{
				PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(8), 1);
				SendEventBoth("8_Stage Clear", string.Empty);
			}
		}
	}
	
	// 레벨달성시 이벤트
	public static void SendEvent_LevelUp(int level)
	{
		// Only levels 2 to 5, multiples of 10 from 10 to 90, and 99 send an event; every other
		// level sends nothing.
		switch (level)
		{
		case 2:
			SendEventBoth("Level_2_Complete", string.Empty);
			break;
		case 3:
			SendEventBoth("Level_3_Complete", string.Empty);
			break;
		case 4:
			SendEventBoth("Level_4_Complete", string.Empty);
			break;
		case 5:
			SendEventBoth("Level_5_Complete", string.Empty);
			break;
		case 10:
			SendEventBoth("Level_10_Complete", string.Empty);
			break;
		case 20:
			SendEventBoth("Level_20_Complete", string.Empty);
			break;
		case 30:
			SendEventBoth("Level_30_Complete", string.Empty);
			break;
		case 40:
			SendEventBoth("Level_40_Complete", string.Empty);
			break;
		case 50:
			SendEventBoth("Level_50_Complete", string.Empty);
			break;
		case 60:
			SendEventBoth("Level_60_Complete", string.Empty);
			break;
		case 70:
			SendEventBoth("Level_70_Complete", string.Empty);
			break;
		case 80:
			SendEventBoth("Level_80_Complete", string.Empty);
			break;
		case 90:
			SendEventBoth("Level_90_Complete", string.Empty);
			break;
		case 99:
			SendEventBoth("Level_99_Complete", string.Empty);
			break;
		}
	}
	#endregion
}
