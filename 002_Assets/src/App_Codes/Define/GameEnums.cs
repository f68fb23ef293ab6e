////////////////////////////////////////
// Global enums of the game (the types of mission_data.cs and of the data tables / packets).
// Numbers: where a table, packet or dummy_server gives one it is kept; the rest follow in order.
////////////////////////////////////////

/// <summary>
/// 버프 구분 (buff__buff_list "ID", P_GC_ADD_BUFF_TO_BLOCK/CHAR.buffType)
/// </summary>
public enum BUFF_TYPE
{
	BFT_NONE = 0,							// 버프 없음 (서버의 0)
	BFT_INVALID = BFT_NONE,

	// 블럭 버프
	BFT_MULTIPLY_BLOCK_TOLL = 1,
	BFT_LIMIT_UPGRADE_BLOCK = 2,
	BFT_LIMIT_ACQUISITION_BLOCK = 3,
	BFT_INCREASE_BLOCK_TOLL = 4,			// dummy_server: ST_INCREASE_BLOCK_TOLL
	BFT_BLACK_OUT = 5,
	BFT_INCREASE_TOLL_BY_TODAY_EFFECT = 6,
	BFT_COLOR_MONOPOLY = 7,					// dummy_server: 컬러 독점 (통행료 x2)
	BFT_RESERVED_GET = 8,
	BFT_RESERVED_DESTORY = 9,
	BFT_RECONSTRUCTION = 10,
	BFT_MOVE_RANDOM_AT_ARRIVE = 11,
	BFT_MOVE_PRISON_AT_ARRIVE = 12,
	BFT_GOLD_COW = 13,
	BFT_BETTING_TYPE_1 = 14,
	BFT_BETTING_TYPE_2 = 15,
	BFT_BETTING_BONUS = 16,
	BFT_INCAPACITATION = 17,
	BFT_BAN_BUYOUT = 18,
	BFT_EMERGENCE_PIRATE = 19,
	BFT_DISCHARGE = 20,

	// 캐릭터 버프
	BFT_STEAL_BLOCK = 21,
	BFT_FIX_DOUBLE_DICE = 22,
	BFT_FIX_ODD_DICE = 23,
	BFT_FIX_EVEN_DICE = 24,
	BFT_USE_SINGLE_DICE = 25,
	BFT_USE_TRIPLE_DICE = 26,
	BFT_DICECONTROL = 27,
	BFT_DICEUPCHAR = 28,
	BFT_HIGH_JUMP = 29,
	BFT_APPLY_TOLL_INCREASE = 30,
	BFT_APPLY_TOLL_DECREASE = 31,			// dummy_server: ST_CHARORTILEBUFF_CHAR (value %, turn count)
	BFT_GET_MONEY_FROM_PASSED_CHAR = 32,
	BFT_SPEEDING = 33,
	BFT_LUCKY_SEVEN = 34,
	BFT_GET_MONEY_BY_DICE = 35,
	BFT_LOSE_MONEY_BY_DICE = 36,
	BFT_U_TURN = 37,
	BFT_CITY_TOUR = 38,
	BFT_POWER_BUILD = 39,
	BFT_MOVE_THE_BLESSING = 40,
	BFT_TOUR = 41,
	BFT_PUSH_MAN = 42,
	BFT_FRAUD_DEAL = 43,
	BFT_BAN_PASS_BY = 44,
	BFT_HOSTAGE_UNTIL_GET_SKILL = 45,
	BFT_WANTED_UNTIL_PASS_START = 46,
	BFT_CONFUSION = 47,
	BFT_SLOW = 48,
	BFT_LONG_JUMP = 49,
	BFT_SHARPSHOOTER = 50,
	BFT_SHIPWRECK = 51,
	BFT_ARRIVE_ENEMY_CITY = 52,
	BFT_AVOID_ENEMY_CITY = 53,
	BFT_FUNDAGE_COLLECTION = 54,
}

/// <summary>
/// 버프 고유 이펙트 구분 (buff__buff_list "Effect_Type")
/// </summary>
public enum BUFF_EFFECT_TYPE
{
	BET_BUFF = 0,
	BET_DEBUFF = 1,
	BET_BLOCK_OVERWRITE = 2,		// 블럭에 하나만 붙는 버프 (새 것이 이전 것을 덮어씀)
}

/// <summary>
/// 인게임 HUD 색상 구분 (개인전 0~2, 팀전 3~6: ingame_main.InitializeColorset)
/// </summary>
public enum HUD_TYPE
{
	HT_SOLO_1 = 0,
	HT_SOLO_2 = 1,
	HT_SOLO_3 = 2,
	HT_TEAM_1 = 3,
	HT_TEAM_2 = 4,
	HT_TEAM_3 = 5,
	HT_TEAM_4 = 6,
	HT_MAX = 7,
}

/// <summary>
/// IAP 팝업 상점 노출 조건 (IAP_POPUP_STORE_INFO.appearCondition)
/// </summary>
public enum IAP_POPUP_STORE_APPEAR_CONDITION
{
	NONE = 0,
}

/// <summary>
/// 로딩 팁 구분 (tip_info__loading_tip_{map} "type")
/// </summary>
public enum LOADING_TIP_INFO_TYPE
{
	NORMAL = 0,			// prefabName 의 팁 화면
	SEASON_RANK = 1,
	ASSET_RANK = 2,
	GUILD_RANK = 3,
}

/// <summary>
/// 스킬카드 사용 제한 (item table "Use_Restriction", P_GC_SKILL_STATE.useRestriction; 문자열 "Skill_{n}")
/// </summary>
public enum SKILL_USE_RESTRICTIONS_TYPE
{
	SUT_ENABLE_USE = 0,						// 사용 가능
	SUT_MY_TURN = 1,						// 내 턴이 아님
	SUT_ALEADY_USE_SKILL = 2,				// 이미 스킬 사용 / 주사위 굴리기 전이 아님
	SUT_NO_USE_SKILL_BLOCK = 3,				// 스킬 사용 불가 블럭
	SUT_NO_USE_SMALL_MAP = 4,				// 작은 맵에서 사용 불가
	SUT_NOT_EXIST_GRADE_4_CITY = 10,		// dummy_server
	SUT_EMPTY_BLOCK_COUNT_UP = 11,			// value: 빈 블럭 수
	SUT_REMAINED_GAME_CYCLE_UP = 12,		// value: 남은 바퀴 수
	SUT_NOT_EXIST_SKILL_COUNT_ENEMY = 13,	// value: 스킬 수
	SUT_REWARD_DOWN = 14,					// value: 시작 조이의 %
	SUT_MY_JOY_DOWN = 15,					// value: 시작 조이의 %
	SUT_NOT_EXIST_ENEMY_FOWARD = 16,		// dummy_server
	SUT_NOT_EXIST_ENEMY_BACK = 17,
	SUT_NOT_EXIST_ENEMY_SIDE = 18,
	SUT_MY_JOY_UP = 19,						// value: 시작 조이의 %
}

/// <summary>
/// 게임툴(운영툴) 아이템 구분 (DisableItem / NewItem 의 "type")
/// </summary>
public enum GAMETOOL_ITEM_TYPE
{
	GIT_SHOP = 0,
	GIT_JOYMALL = 1,
	GIT_DICE = 2,
	GIT_SKILLCARD = 3,
	GIT_GACHA_BEGIN = 4,		// 캐릭터 (뽑기)
}

/// <summary>
/// UI 텍스쳐 경로 구분 (StringManager.GetFullTextureName)
/// </summary>
public enum UITEXTURE_PATH_TYPE
{
	SHOP,
	DICE_DUST,
	NATIONAL_FLAG,
	RANK_ICON,
}

/// <summary>
/// 이벤트 구분 (PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT 의 키)
/// </summary>
public enum E_EVENT_TYPE
{
	GOLDEN_EGG = 0,
	BLASTCUBE_GOLDENEGG = 1,
}

/// <summary>
/// SNS 보상 구분 (globaldata__snsreward 의 행 순서, P_CG_USE_SNS_REWARD.snsRewardType "0:facebook")
/// </summary>
public enum SNS_REWARD_TYPE
{
	SNS_REWARD_TYPE_BEGIN = 0,
	SNS_REWARD_TYPE_JOY = SNS_REWARD_TYPE_BEGIN,	// 페이스북 공유 보상 (조이)
	SNS_REWARD_TYPE_END,
}

/// <summary>
/// 마일리지몰 구분 (mileagemall__MileageMall_{n} 의 n)
/// </summary>
public enum MILEAGE_MALL_TYPE
{
	MMT_NORMAL = 0,
	MMT_MAX = 1,
}

/// <summary>
/// 서버 기타 데이터 키 (DataManager._mapMiscServerData 의 키: 이름 그대로)
/// </summary>
public enum MISC_SERVER_DATA
{
	SkillCardRating_Reward_ItemType,
	SkillCardRating_Reward_ItemInfo,
	SkillCardRating_Reward_ItemValue,
}

/// <summary>
/// 채팅 서버(HC) 에러 코드 (P_HC_ERROR.errorCode)
/// </summary>
public enum PACKET_ERROR_CODE
{
	ERROR_LOGIN_ERROR = 10001,
	ERROR_ALREADY_LOGIN = 10002,
	ERROR_OVER_MAX_USERS = 10003,
	ERROR_SERVER_DISCONNECT = 10011,		// NetworkManager.Connect_Chat 이 연결 끊김 때 받는 패킷의 코드
	ERROR_CHAT_JOIN_ROOM = 10101,
	ERROR_CHAT_LEAVE_ROOM = 10102,
}

/// <summary>
/// 정렬 방향 (GUIskill)
/// </summary>
public enum SORT_STATE
{
	INCREASE,
	DECREASE,
}

/// <summary>
/// 정렬 기준 (GUIskill: _sortBtn[(int)NEW], _sortBtn[(int)GRADE])
/// </summary>
public enum SORT_TYPE
{
	NONE = -1,
	NEW = 0,
	GRADE = 1,
}

/// <summary>
/// 캐릭터 대기 모션 구분 (DataManager._characterIdleMotionMap 의 키; ingame_character 는 3)
/// </summary>
public enum IDLE_MOTION_STATE
{
	NORMAL = 0,
	LOBBY = 1,
	CHARACTER = 2,
	INGAME = 3,
	WAITING_ROOM = 4,
	USER_INFO_POPUP = 5,
	CHARACTER_BOOK = 6,
}

/// <summary>
/// 캐릭터 인터랙션 모션 구분 (DataManager._interactionMotionMap 의 키)
/// </summary>
public enum INTER_MOTION_STATE
{
	ENTRY = 0,
	HIGHLIGHT = 1,
	SELECT = 2,
	BUY = 3,
	LEVELUP = 4,
	UPGRADE = 5,
}

/// <summary>
/// 인게임 로직 값의 키 (DataManager._lstIngameLogic 의 키)
/// </summary>
public enum INGAME_LOGIC
{
	TAX_RATE,
}

// dice_control.cs imports this name as a namespace (`using GameEnums;`); the enums above are global.
namespace GameEnums { }
