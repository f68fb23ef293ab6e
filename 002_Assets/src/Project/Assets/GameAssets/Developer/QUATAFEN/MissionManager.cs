using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;
using GodLib;
using Aether.Csv;

public class MissionKeyValue
{
	public Define.MISSION_LOG_TYPE key;
	public long value;
	public int iValue;
	public string sValue; //디바이스 언어 계산등..은 스트링으로 보내야함. 다른데서 변환할바에 문자열 그대로 사용
	public int iValue2;

	public void Parsing(string nodeData)
	{
		if(string.IsNullOrEmpty(nodeData))
			return;
	}
	public void Parsing(SimpleJSON.JSONNode node) //서버로부터 받을데이터 파싱
	{
		key = (Define.MISSION_LOG_TYPE)node["type"].AsInt;
		value = node["arg1"].AsLong;
		iValue = node["arg1"].AsInt;
		sValue = node["arg1"].Value;

		iValue2 = node["arg2"].AsInt; //지속보상 서버에서 쿨타임으로 사용..
	}

}

public class AchieveMission
{
	public string msg;
	public string google;
	public string apple;
}

// DB AND UI情報変換 Helper
public class MissionInfoHelper
{
	public enum SPECIAL_TYPE
	{
		Common,
		BuyCharacterType,	// <Common>
		CharacterLevel,		// <Common>
		BuyDiceType,		// <20광 주사위 %s개 구매하기 챌린지 성공시 %d번째 받을 수 있음>
		LocalLogin,			// <지역보상의 경우 로컬 유저 로그인 보상 인증 완료일수 임무 인증 성공시 %d번째 받을 수 있음>
		CharacterStarGrade,	// <%s성 이상의 캐릭터 헌터를 달성하면 보상을 받을 수 있습니다.>
		DiceStarGrade,		// <%s성 이상의 캐릭터 헌터를 달성하면 보상을 받을 수 있습니다.>
		TakeJoyWin,			// <조이에서 %s만큼 당첨되면 보상을 받을 수 있습니다.>
		Invalid_GoogleCalendarOnlyMegaphone,	// CharacterGradeAndType, DiceGradeAndType, SkillCardType, GoogleCalendarEvent - 특정 기능만 있고 Popup은 없고 Megaphone만 있어서 리워드는 없는 임무. 
	}

	public static SPECIAL_TYPE SpecialType(MissionKeyValue complete)
	{
		if (complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_BUY_DICE_TYPE)
		{
			return SPECIAL_TYPE.BuyDiceType;
		}
		else if (complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_SKILL_CARD_TYPE || 
			complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_DICE_TYPE_AND_GRADE || 
			complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_CHARACTER_TYPE_AND_GRADE)
		{
			return SPECIAL_TYPE.Invalid_GoogleCalendarOnlyMegaphone;	// CharacterGradeAndType, DiceGradeAndType, SkillCardType, GoogleCalendarEvent - 특정 기능만 있고 Popup은 없고 Megaphone만 있어서 리워드는 없는 임무.
		}
		else if (complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_CHARACTER_STAR_GRADE)
		{
			return SPECIAL_TYPE.CharacterStarGrade;
		}
		else if (complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_DICE_STAR_GRADE)
		{
			return SPECIAL_TYPE.DiceStarGrade;
		}
		else if (complete != null && complete.key == Define.MISSION_LOG_TYPE.MLT_TAKE_JOY_WIN)
		{
			return SPECIAL_TYPE.TakeJoyWin;
		}
		return SPECIAL_TYPE.Common;
	}

	public static string Description(MissionKeyValue complete, string desc) //미션 한줄 설명
	{
		if (MissionInfoHelper.SpecialType(complete) == MissionInfoHelper.SPECIAL_TYPE.BuyDiceType)
		{
			ITEM_DICE info;
			if (DataManager.instance.GetItemInfo(complete.iValue, out info) == false)
			{
				MLog.LogError("Fail Mission BuyDiceType:" + complete.value);
				return "Fail Mission BuyDiceType:" + complete.value;
			}
			string diceName = StringManager.Instance().GetString(info.nameIndex);
			return StringManager.Instance().GetSpecialString(desc, diceName);
		}
		else if (MissionInfoHelper.SpecialType(complete) == MissionInfoHelper.SPECIAL_TYPE.CharacterStarGrade)
		{
			int starGrade = complete.iValue;	// 0 ~ 7
			string gradeString = starGrade.ToString();
			if (starGrade <= 3)
			{
				gradeString = (starGrade + 2).ToString();
			}
			else if (starGrade == 4)
			{
				gradeString = "5G";
			}
			else if (starGrade == 5)
			{
				gradeString = "5P";
			}
			else if (starGrade == 6)
			{
				gradeString = "5D";
			}
			else if (starGrade == 7)
			{
				gradeString = "6";
			}

			return StringManager.Instance().GetSpecialString(desc, gradeString);
		}
		else if (MissionInfoHelper.SpecialType(complete) == MissionInfoHelper.SPECIAL_TYPE.DiceStarGrade)
		{
			int starGrade = complete.iValue + 1;	// 1 ~ 7
			string gradeString = starGrade.ToString();

			return StringManager.Instance().GetSpecialString(desc, gradeString);
		}
		else if (MissionInfoHelper.SpecialType(complete) == MissionInfoHelper.SPECIAL_TYPE.TakeJoyWin)
		{
			long money = 0;
			long.TryParse(complete.sValue, out money);
			string moneyString = StringManager.Instance().GetSimpleStringFromMoney(money, false);

			return StringManager.Instance().GetSpecialString(desc, moneyString);
		}
		return StringManager.Instance().GetSpecialString(desc, complete.value.ToString("N0"), complete.iValue2);
	}
}

public class MissionManager
{
	public enum Type
	{
		INVALID = -1,
		TASK_AB = 99,			// 일반 임무
		DAILY = 1,				// 일일 임무
		ACHIEVE = 2,			// 업적
		DAILY_REWARD = 3,		// 연속된 로그인 임무
		CONTINUOS_WIN_MISSION = 4, // 연속 승리 임무
		GOOGLE_CALENDAR_MEGAPHONE_ONLY = 5,	// 구글 캘린더 이벤트
		BUY_PRODUCT_WITH_REWARD = 6, // 샵판매탭 상품으로 보상 획득
		JOYMALL_HOTDEAL = 7, // 조이몰 핫딜 업적
		MONTHLY_PASS = 8,	// 월정액 Legacy
		LIMITED_INAPP_PACKAGE = 9, // 한정상품 인앱상품팩
		EVENT_ON_MISSION_UI = 10,
		AUTO_PROCESS = 11, 			// 자동으로 처리됨, UI나 추가작업이 없음
		LINK = 12, // 링크를 통해서 알려줌 앱으로 돌아옴
		MILEAGE_MALL = 13, // 마일리지몰 구매 업적
	}

	public enum eBuyProductWithRewardPrefix
	{
		NONE = 0,
		SHOP = 1,
		INAPP = 2,
	}

	List<USER_MISSION_INFO> _lstMissionInfo_TaskAB = new List<USER_MISSION_INFO>();
	
	public MissionManager()
	{
		
	}

	public List<USER_MISSION_INFO> GetTaskAB_List()
	{
		return _lstMissionInfo_TaskAB;
	}

	public bool HasRewardableTaskAB()
	{
		foreach(USER_MISSION_INFO info in _lstMissionInfo_TaskAB)
		{
			if(info.state == (int)MissionState.In_Progress_Success)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasExpiredTaskAB()
	{
		foreach (USER_MISSION_INFO info in _lstMissionInfo_TaskAB)
		{
			if(info.state == (int)MissionState.Complete_Failed)
			{
				return true;
			}
			
			if(info.expire_time > 0 && TimeManager.GetCurrntUTCTime() > info.expire_time)
			{
				return true;
			}
		}
		return false;
	}
	
	public void SetTaskAB_List(USER_MISSION_INFO[] arrInfo)
	{
		_lstMissionInfo_TaskAB.Clear();
		for(int i = 0; i < arrInfo.Length; i++)
		{
			if(arrInfo[i].mission_seq <= 0)
				continue;
			_lstMissionInfo_TaskAB.Add(arrInfo[i].ShallowCopy());
		}
	}

	public bool InsertTaskAB(USER_MISSION_INFO info)
	{
		if(info == null || info.mission_seq <= 0)
			return false;

		bool exist = RemoveTaskAB(info.mission_seq);

		_lstMissionInfo_TaskAB.Add(info);
		
		return true;
	}

	public bool RemoveTaskAB(int mission_seq)
	{
		if(mission_seq <= 0)
			return false;

		USER_MISSION_INFO info = GetTaskAB(mission_seq);
		if(info == null)
			return false;

		_lstMissionInfo_TaskAB.Remove(info);

		return true;
	}

	public bool UpdateTaskAB(int mission_seq, long cval, int state)
	{		
		USER_MISSION_INFO info = GetTaskAB(mission_seq);
		if(info == null)
			return false;
		
		if(info.state == state && info.state == (int)MissionState.Complete_Failed)
		{
			info.cval = cval;
			return false;
		}

		bool bDirty = (state != info.state) ? true : false;

		info.cval = cval;
		info.state = state;

		return true;
	}

	public bool SetFailTaskAB(int mission_seq)
	{
		USER_MISSION_INFO info = GetTaskAB(mission_seq);
		if(info == null)
			return false;

		if(info.state == (int)MissionState.Complete_Failed)
			return false;
		
		long restTime = info.expire_time - TimeManager.GetCurrntUTCTime();
		if(restTime > 0)
			return false;

		info.state = (int)MissionState.Complete_Failed;

		return true;
	}

	public USER_MISSION_INFO GetTaskAB(int mission_seq)
	{
		foreach(USER_MISSION_INFO info in _lstMissionInfo_TaskAB)
		{
			if(info.mission_seq == mission_seq)
			{
				return info;
			}
		}
		return null;
	}
}
