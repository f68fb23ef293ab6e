////////////////////////////////////////
// Enums of the ingame screens (ingame_popup_manager, ingame_main, GamePlayer).
////////////////////////////////////////

/// <summary>
/// 인게임 팝업 구분 (ingame_popup_manager: CloseAllPopup 은 0 ~ 17 을 돈다)
/// </summary>
public enum INGAME_POPUP_TYPE
{
	NONE = 0,
	ACQUIRING,
	BETTING,
	LUCKY_CROSS_BLOCK,
	MISERY_CROSS_BLOCK,
	PRISON_BREAK,
	LOAN,
	MINI_BATTLE,
	SKILLCARD_DUMP,
	DRAW,
	PLAYER_INFO,
	EXIT,
	RESULT,
	TUTORIAL_DICE_CONTROL,
	TUTORIAL_EXIT,
	TUTORIAL_EXIT_REPLAY,
	TUTORIAL_RESULT,
}

/// <summary>
/// 이모티콘 구분 (P_GC_EMOTICON.emotionType; 1 ~ 4 는 유저 이모티콘 img_emo_1 ~ 4, 버튼 btn_emo_N 이 N 을 보낸다)
/// </summary>
public enum EMOTION_TYPE
{
	ET_HELLO = 1,
	ET_GOOD_GAME = 2,
	ET_SORRY = 3,
	ET_TIME_OVER_1 = 5,			// 시스템 (턴 시간 초과)
	ET_TIME_OVER_2 = 6,
	ET_MAX = 7,					// 이모티콘 아님: 안내 문구만
}

/// <summary>
/// 아이템 스킬 버프 주 구분 (P_GC_MOVE_MONEY.causeType - Define.MONEY_MOVE_CAUSE.CAUSE_ITEM).
/// 각 값은 그 스킬이 거는 버프의 BUFF_TYPE 값이다 (buffEffect_control: FUNDAGE_COLLECTION = XmarsMoney, BAN_PASS_BY = YourStop).
/// </summary>
public enum ITEM_SKILL_BUFF_TYPE_MAINTYPE
{
	ISBTMT_AMBUSH = (int)BUFF_TYPE.BFT_GET_MONEY_FROM_PASSED_CHAR,		// 암습
	ISBTMT_SPEEDING = (int)BUFF_TYPE.BFT_SPEEDING,						// 고속주행
	ISBTMT_LUCKYSEVEN = (int)BUFF_TYPE.BFT_LUCKY_SEVEN,					// 럭키 세븐
	ISBTMT_DICEBLESSING = (int)BUFF_TYPE.BFT_GET_MONEY_BY_DICE,			// 축복의 주사위
	ISBTMT_DIVINEJUDGMENT = (int)BUFF_TYPE.BFT_LOSE_MONEY_BY_DICE,		// 신의 심판
	ISBTMT_YOURSTOP = (int)BUFF_TYPE.BFT_BAN_PASS_BY,					// 너 멈춰
	ISBTMT_XMASMONEY = (int)BUFF_TYPE.BFT_FUNDAGE_COLLECTION,			// 뿌려라 돈돈돈!
}

/// <summary>
/// 블럭/스킬 효과 이름 (이동 패킷의 causeType; 이름의 숫자가 값: ingame_main 의 38, 1054, 2013)
/// </summary>
public enum BEFFECT_NAMES
{
	BE_38_REVERSE_CARD = 38,
	BE_1054_SKIP_NEXT_TURN = 1054,
	BE_2013_CHEAT = 2013,
}
