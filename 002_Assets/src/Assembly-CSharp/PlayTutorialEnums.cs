////////////////////////////////////////
// Enums of the ingame play tutorial (PlayTutorialManager phases, direction_tutorial_process / _system).
////////////////////////////////////////

/// <summary>
/// 플레이 튜토리얼 단계의 종류 (단계 스크립트의 이름 그대로)
/// </summary>
public enum PLAYTUTORIAL_PHASE_TYPE
{
	START,
	SEND_PACKET,
	SAVEROOM,
	FILL_PLAY_MONEY,
	SET_TUTORIAL_BLOCK,
	SUPPLY_SKILLCARD,
	SHOW_TOOLTIP,
	HIDE_TOOLTIP,
	TOUCH_TOOLTIP,
	SHOW_TOAST,
	SHOW_BLOCK_TOLL,
	SHOW_BLOCK_TOLL2,
	SKILL_RECOMMAND_TOOLTIP,
	SKILLCARD_UI_VISIBLE,
	SLING_SHOT_VISIBLE,
	SLING_SHOT_LOCK,
	ACTIVE_TOUCH_UI,
	USE_TOUCH_EFFECT,
}

/// <summary>
/// 플레이 튜토리얼 단계를 끝내는 조건 (단계 스크립트의 이름 그대로)
/// </summary>
public enum PLAYTUTORIAL_END_TRIGGER_TYPE
{
	CONTINUOUS,				// 바로 다음 단계
	TIME,					// 인자[0] 초 뒤
	ANIMATION_END,
	WAIT_GUIDE,
	GIVE_TURN,
	ROLL_BTN_PRESS,
	ROLL_BTN_CLICK,
	ACQUIRING_POPUP_CLICK,
	BETTING_CLICK,
	BETTING_SELECT_CLICK,
	SKILL_CARD_CLICK,
	SKILL_CARD_USE_CLICK,
	SKILL_CARD_TARGET_CLICK,
	SKILLCARD_SLINGSHOT,
}

/// <summary>
/// 인게임 튜토리얼 단계 (GameGlobal._playTutorialStep: 1 ~ 3, 스킬카드는 2단계부터)
/// </summary>
public enum IngameTutorialPlayStep
{
	STEP_DRAW_SKILL_CARD = 2,
}
