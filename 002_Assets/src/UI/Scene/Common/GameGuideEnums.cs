////////////////////////////////////////
// Enums of the game guide (GameGuideManager, GameGuideInfo).
////////////////////////////////////////

/// <summary>
/// 가이드(튜토리얼) 종류 (overview 테이블의 type 1 ~ 3, USER_TUTORIAL_INFO.type1~3_state, 완료 패킷의 completedType).
/// STEP_*: 인게임 튜토리얼 단계 = 튜토리얼 ID (GameGlobal.PlayTutorialInGame 의 인자, -1 = 처음부터)
/// </summary>
public enum GAME_GUIDE_TYPE
{
	INGAME_TUTORIAL = 1,
	OUTGAME_TUTORIAL = 2,
	MATCH_TUTORIAL = 3,

	STEP_1 = -1,
	STEP_1_NEXT = 1,
	STEP_2 = 2,
	STEP_3 = 3,
}

/// <summary>
/// 가이드가 시작되는 조건 (테이블 문자열에서)
/// </summary>
public enum GAME_GUIDE_CONDITION_TYPE
{
	ENTER_SCENE,
	AFTER_PREVIOUS,
	AFTER_PREVIOUS_KEEP,
	ON_TOUCH_BUTTON,
	ON_CLOSE_POPUP,
	ON_CUSTOM,
}

/// <summary>
/// 가이드가 하는 일 (테이블 문자열에서)
/// </summary>
public enum GAME_GUIDE_EVENT_TYPE
{
	NONE,
	TOAST_ALERT,
	TOOL_TIP_NORMAL,
	TOOL_TIP_TOUCH_MARK,
	SET_UI_LABEL,
	BLOCK_INPUT,
	SHOW_EFFECT,
	CUSTOM,
	COMPLETE,
}

/// <summary>
/// 가이드가 끝나는 조건 (테이블 문자열에서)
/// </summary>
public enum GAME_GUIDE_FINISH_TYPE
{
	IMMEDIATELY,
	TIME_END,
	IMM_TOUCH_SCREEN,
	WAIT_TOUCH_SCREEN,
	CUSTOM,
}
