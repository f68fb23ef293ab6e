public partial class Define
{
    //////////////////////////////////////////////////
    // 기본 정의
    public const int    NULL_VALUE = -1;
    public const int    AI_USER_START_ID = -10;
    public const int    FAKE_USER_START_ID = -100;
	
    public const int    MAX_SNS_UID_LEN = 40;
    public const int    MAX_SNS_PICURL_LEN = 512;
    public const int    MAX_MCC_LEN = 4;
    public const int    MIN_NICKNAME_LEN = 2;
    /// <summary>
    /// Both screen sizes are 16:9. Going from the standard size to the maximum scales each axis by
    /// 1.5 (1280 × 1.5 = 1920, 720 × 1.5 = 1080).
    /// </summary>
    public enum MAXIMUM_SCREEN
    {
        WIDTH = 1920,
        HEIGHT = 1080
    }

    public enum STANDARD_SCREEN
    {
        WIDTH = 1280,
        HEIGHT = 720
    }

    public const int MAX_NICKNAME_LEN = 20;
    /// <summary>
    /// 60 is 20 × 3. A 20-character nickname fits even if every character takes 3 UTF-8 bytes,
    /// which is the size of any Basic Multilingual Plane character such as Hangul.
    /// </summary>
    public const int MAX_NICKNAME_BYTE_LEN = 60;

    public const int MAX_MAIL_MESSAGE_LEN = 128;
    public const int MAX_ROOM_USER_COUNT = 4;
    public const int MAX_ROOM_NPC_COUNT = 3;
    public enum RegionType
    {
        West,
        East,
        China
    }
    /// <summary>
    /// Being const, this value is compiled into every place that reads it. A comparison against
    /// another region folds to false at build time, so changing regions needs a rebuild of all code
    /// that uses it.
    /// </summary>
    public const RegionType Region = Define.RegionType.East;  //현재 지역을 입력 한다.
    public const int MAX_TODAY_BUFF_EFFECT_CITY_COUNT = 4;
    public const int PACKET_LIST_LENGTH = 50;

    public const int MAX_USER_MAIL_LIST_COUNT = 20;          // 최대 메일 개수
    public const int MAX_USER_ITEM_LIST_COUNT = 20;           // 한번에 오갈 수 있는 아이템 갯수

    public const int MAX_RESOURCE_NAME_LEN = 16;        // 리소스 관리
    
    public enum MAIL_STRING_TYPE
    {
        STRING_NORMAL = 0,
        STRING_INDEX = 1,
        STRING_MISSION
    }
    public const int MAX_STRING_NAME_LEN = 16;
    public const int MAX_STRING_INDEX_LEN = 32;
    public const int MAX_STRING_IMG_NAME_LEN = 32;
	public const int MAX_STRING_ATLAS_IMG_NAME_LEN = 64;
    public const int MAX_STRING_FILENAME_LEN = 64;
    public const int MAX_STRING_URL_LEN = 128;
    public const int MAX_IAP_PRODUCTID_LEN = 64;

    public const int MAX_STRING_EXPLAIN_LEN = 64;


    public const int MAX_SOUND_NAME_LEN = 64;

    public const int MAX_DETAIL_TICKET_ID_LIST = 128;           // infinite 갯수 * 2
    
    /// <summary>
    /// INVALID is 0, so an unset field reads as INVALID.
    /// </summary>
    public enum LOGIN_MODE
    {
        INVALID = 0,
        GUEST,
        FACEBOOK,
        EMAIL
    }

    /// <summary>
    /// Dense indices from 0 to 7, with MAX (8) as the exclusive bound. Because BEGIN and
    /// CHARACTER_GRADE_TYPE_2 are both 0, the three 5-star tiers after NORMAL sit at 4, 5 and 6.
    /// </summary>
    public enum CHARACTER_GRADE_TYPE
    {
        CHARACTER_GRADE_TYPE_BEGIN = 0,
        CHARACTER_GRADE_TYPE_2 = CHARACTER_GRADE_TYPE_BEGIN,
        CHARACTER_GRADE_TYPE_3,
        CHARACTER_GRADE_TYPE_4,
        CHARACTER_GRADE_TYPE_5_NORMAL,
        CHARACTER_GRADE_TYPE_5_GOLD,
        CHARACTER_GRADE_TYPE_5_PLATINUM,
        CHARACTER_GRADE_TYPE_5_DIAMOND,
        CHARACTER_GRADE_TYPE_6,
        CHARACTER_GRADE_TYPE_MAX,
    }
    
    /// <summary>
    /// The tens digit of each code is the star count, and the units digit separates the four 5-star
    /// tiers (50 to 53). The codes are not contiguous, so they cannot index an array the way
    /// CHARACTER_GRADE_TYPE can.
    /// </summary>
    public enum CHARACTER_FAKE_GRADE_TYPE
    {
        CHARACTER_GRADE_TYPE_2 = 20,
        CHARACTER_GRADE_TYPE_3 = 30,
        CHARACTER_GRADE_TYPE_4 = 40,
        CHARACTER_GRADE_TYPE_5_NORMAL = 50,
        CHARACTER_GRADE_TYPE_5_GOLD = 51,
        CHARACTER_GRADE_TYPE_5_PLATINUM = 52,
        CHARACTER_GRADE_TYPE_5_DIAMOND = 53,
        CHARACTER_GRADE_TYPE_6 = 60
    }
    /// <summary>
    /// Converts the dense grade index into its two-digit code. For example,
    /// CHARACTER_GRADE_TYPE_5_GOLD (4) becomes 51. The round trip through CharacterFakeGradeToGrade
    /// gives back the same value for all eight real grades.
    /// </summary>
    public static CHARACTER_FAKE_GRADE_TYPE CharacterGradeToFakeGrade(CHARACTER_GRADE_TYPE value)
    {
        switch (value)
        {
            // CHARACTER_GRADE_TYPE_2 has the same value (0) as BEGIN, so this one case covers it.
            // A second case for CHARACTER_GRADE_TYPE_2 would not compile, because the case label
            // would be a duplicate.
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_2;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_3: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_3;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_4;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND;
            case CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_6: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_6;
            // CHARACTER_GRADE_TYPE_MAX (8) and any out-of-range cast land here. They quietly
            // become grade 2 and no exception is thrown.
            default: return CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_2;
        }
    }
    /// <summary>
    /// Inverse of CharacterGradeToFakeGrade. A code missing from the enum, such as 0, 54 or 61, is
    /// not rejected.
    /// </summary>
    public static CHARACTER_GRADE_TYPE CharacterFakeGradeToGrade(CHARACTER_FAKE_GRADE_TYPE value)
    {
        switch (value)
        {
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_2: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_3: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_3;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_4: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND;
            case CHARACTER_FAKE_GRADE_TYPE.CHARACTER_GRADE_TYPE_6: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_6;
            // Any unlisted code comes back as BEGIN, which is the same value as
            // CHARACTER_GRADE_TYPE_2.
            default: return CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN;
        }
    }

    
    /// <summary>
    /// Equal to the number of VALUE_PER_ABILITY members (0 to 6).
    /// </summary>
    public const int MAX_CHARACTER_ABILITY = 7;
    public const int MAX_CHARACTER_ENCHANT = 40;

    public enum ABILITY_TYPE                // CHARACETER_ABILITY_TYPE 와 연계되지 않음 
    {       
        ABILITY_START_MONEY_BONUS = 0,
        ABILITY_PRISON_DISCOUNT,
        ABILITY_TAX_DISCOUNT,
        ABILITY_DEAL_TOLL_INCREASE,
        ABILITY_RESORT_TOLL_INCREASE,
        ABILITY_TOLL_DISCOUNT,
        ABILITY_DICE_CONTROL,
        ABILITY_MINI_BATTLE_REWARD_INCREASE,
        ABILITY_SUPPORT_INVESTMENT,
        ABILITY_SECRET_PATH,
        ABILITY_MINI_BATTLE_FIGHTER,
        ABILITY_LUCKY_LOAD_JUMP,
        ABILITY_SPECIAL_BENEFIT,
        ABILITY_RESCUE,
        ABILITY_RAPID_GROWTH,
        ABILITY_STRENGTHEN_BETTING,
        ABILITY_STRENGTHEN_MONOPOLY,
        ABILITY_GOOD_TAXPLAYER,
        ABILITY_DOUBLE_BUYOUT,
        ABILITY_CRISIS_TO_CHANCE,
        ABILITY_STRENGTHEN_LANDMARK,
        ABILITY_STRENGTHEN_VACATION
    }

    /// <summary>
    /// A field of this type left unset reads as 0, which is ITEM_TYPE_BEGIN and not a real kind.
    /// </summary>
    public enum ITEM_TYPE
    {
        ITEM_TYPE_BEGIN = 0,
        ITEM_TYPE_CASH,                         // 현금
        ITEM_TYPE_CASH_P,                       // 프리미엄 현금
        ITEM_TYPE_GOLD,                         // 제니
        ITEM_TYPE_JOY,                          // 조이
        ITEM_TYPE_DUST,                         // 가루
        ITEM_TYPE_SOCIAL,                       // 소셜 아이템
        ITEM_TYPE_CHARACTER,                    // 캐릭터
        ITEM_TYPE_DICE,                         // 다이스
        ITEM_TYPE_SKILLCARD,                    // 스킬카드(뻥 스킬카드 포함)
        ITEM_TYPE_CHARACTER_TICKET,             // 캐릭터뽑기권
        ITEM_TYPE_SKILLCARD_TICKET,             // 스킬카드뽑기권
        ITEM_TYPE_INSTANCE,                     // 인스턴스 아이템
        ITEM_TYPE_DICE_DUST_TICKET,             // 주사위가루뽑기권
        ITEM_TYPE_SKILLCARD_MIX,                // 스킬카드 합성권 - 지양
        ITEM_TYPE_PACKAGE,                      // 패키지
        ITEM_TYPE_DAY_PASS,                     // 데이패스
        ITEM_TYPE_CHANGE_NICKNAME,              // 닉네임변경권
        ITEM_TYPE_DICE_DUST,                    // 주사위 뽑기 가루.
        ITEM_TYPE_CHANNEL_TICKET,               // 채널 이동 티켓
        ITEM_TYPE_MILEAGE_POINT,                // 마일리지
        ITEM_TYPE_RANDOM_BOX,                   // 랜덤 박스
        ITEM_TYPE_TREASURE_BOX,                 // 보물 상자
        ITEM_TYPE_SKILLCARD_DUST,               // 스킬카드 가루. 획득용.
        ITEM_TYPE_SPECIAL_PRODUCT,              // 스페셜 상품
        ITEM_TYPE_SUBSCRIPTION,									// 구독

        /// <summary>
        /// Ordinary item kinds run from 1 to 25, and this marks 26. Inserting a member above this
        /// line renumbers every later kind. Adding it just before this line keeps the existing
        /// numbers.
        /// </summary>
        ITEM_TYPE_END,

        /// <summary>
        /// These start at 1001, so they run 1001 to 1015 and fall outside any check against
        /// ITEM_TYPE_END. The same holds for the 2001 and 3001 to 3003 members below.
        /// </summary>
        GEM = 1001, EM, STAMINA, SUPER_STAMINA, RESURRECTION, FEVER, PET, RUNE, RUNE_CHOICE_NORMAL, RUNE_CHOICE_SPECIAL, EQUIP, EQUIP_CHOICE_NORMAL, EQUIP_CHOICE_SPECIAL, PET_CHOICE, GOODS_LEGEND,   // kinds the cheat toast table (Cheat_Toast_Popup) names; no item of this game is one
        ITEM_TYPE_GIFT_SHOP_DISPLAY_DIRECT = 2001,   // the mailbox row's (ITEM_common_popup_mailbox_list) shop gift shown by its own picture; no item of this game is one
        ITEM_TYPE_CH_PIECE = 3001, ITEM_TYPE_SKILLCARD_PIECE, ITEM_TYPE_RWD_ITEM,   // the crafting list row's (COMPLETE_complete_item) parts: character piece, skill card piece, reward item; no item of this game is one
    }

    public enum CREATE_ITEM_RESULT
    {
        CREATE_ITEM_FAILED = -1,
        CREATE_ITEM_NONE = 0,
        CREATE_ITEM_SUCCESS = 1,       // 최초 획득
        CREATE_ITEM_UPGRADE = 2,       // 업그레이드
        CREATE_ITEM_REWARD = 3,       // 보상으로 말아오는 경우 
    };

    /// <summary>
    /// Each group restarts at 0. So CHARACTER_NORMAL, SKILLCARD_NORMAL and DICEDUST_NORMAL are all
    /// 0, and CHARACTER_CASH, SKILLCARD_CASH and DICEDUST_PRIMIUM are all 1. A value alone does not
    /// say which group it came from. A switch cannot list two members that share a value, and
    /// ToString on 0 or 1 may print any of the matching names.
    /// </summary>
    public enum TICKET_TYPE
    {
        CHARACTER_NORMAL = 0,
        CHARACTER_CASH,
        SKILLCARD_NORMAL = 0,
        SKILLCARD_CASH,
        DICEDUST_NORMAL = 0,
        DICEDUST_PRIMIUM,
        DICEDUST_VIP
    }

    /// <summary>
    /// The only privilege shares 0 with BEGIN, which makes END equal to 1.
    /// </summary>
    public enum VIP_PRIVILEGE_TYPE
    {
        VIP_PRIVILEGE_BEGIN = 0,
        VIP_PRIVILEGE_SKILLCARD_TICKET = VIP_PRIVILEGE_BEGIN,

        VIP_PRIVILEGE_END
    }
    public const int MAX_CHARACTER_SKILL_VALUE_COUNT = 4;
    public const int MAX_CHARACTER_SKILL_TARGET_COUNT = 4;

    public const int MAX_DICE_ABILITY = 4;
    public const int MAX_DICE_ENCHANT_VALUE = 10;

    public const int MAX_EQUIP_SKILL = 9;
    public const int MAX_EQUIP_SKILL_DECK = 3;

    public const int MAX_CONTINUE_TICKET = 3;			// 계속하기 가능 횟수

    /// <summary>
    /// Only 0 means success. The positive values are account states that still refuse entry, and -1
    /// is a plain failure.
    /// </summary>
    public enum LOGIN_SERVER_RESULT
    {
        LOGIN_FAILED = -1,
        LOGIN_SUCCESS = 0,
        ACCOUNT_WITHDRAWAL_WAIT,	// 탈퇴 대기
        ACCOUNT_WITHDRAWAL,			// 탈퇴 된 아이디
        ACCOUNT_BLOCK,				// 계정 정지
    }


    /// <summary>
    /// GAME_START shares 0 with BEGIN, and END (7) is one past BANKRUP_ME.
    /// </summary>
    public enum FAKE_USER_EMOTICION_CONDITION
    {
        FEC_BEGIN = 0,
        FEC_GAME_START = FEC_BEGIN,
        FEC_RECV_TOLL_GOOD,
        FEC_RECV_TOLL_BAD,
        FEC_PAY_TOLL_BAD,
        FEC_PAY_TOLL_GOOD,
        FEC_AFFECT_SKILL,
        FEC_BANKRUP_ME,
        FEC_END
    }

    public const int MAX_CREATE_ITEM_COUNT = 10;

    public const int MAX_INVENTORY_SKILL_CARD = 300;
    public const int MAX_MIX_CHARACTER = 2;
    /// <summary>
    /// Together with MAX_MIX_SKILL_CARD this gives a range of 2 to 6 cards.
    /// </summary>
    public const int MIN_MIX_SKILL_CARD = 2;
    public const int MAX_MIX_SKILL_CARD = 6;

    public const int MAX_DISENCHANT_SKILL_CARD = 4;

    public const int MAX_USER_LEVELUP_REWARD = 2;                               // 유저 레벨업 보상
    public const int MAX_CONTINUOUS_LOSE_REWARD = 3;                            // 연패 보상
    public const int MAX_CUSTOM_EVENT_REWARD = 3;                               // 커스텀 이벤트 보상

	public const int MAX_WEEK_RANK_NAME_LEN = 50;								// 랭크 주차

	public const int MAX_GUILD_REWARD_COUNT = 2;						// 길드 전 보상

	public const int MAX_RANK = 25;

    public const int MAX_SHARED_STATUS_LEN = 64;                                   // 소셜 마스터 상태 메시지
    public const int MAX_CHAEAT_COMMAND_LEN = 32;                               // 치팅용 스트링 길이
    public const int MAX_INGAME_CHAT_LEN = 128;                                 // 인게임 채팅
    public const int MAX_DEBUG_LOG_LEN = 256;                                   // 디버그용 스크링 길이

    public const int MAX_THROWDICE = 3;													// 주사위 던지기 제한
    public const int MAX_LOAN_COUNT = 1;												// 대출 제한
    public const int MAX_CHAR_BUFF_COUNT = 2;											// 캐릭부프 제한
    public const int MAX_SKILL_COUNT_IN_BATTLE = 3;										// 미니게임 스킬제한
    public const int MAX_START_ITEM_COUNT = 4;											// 스타트 시 선택할수 있는 아이템

    public const int MAX_MONTH_STAMP_COUNT = 12;                                        // 길드스탬프 기간

    public const int MAX_SKILL_SCRIPT_LEN = 128;

    public const int MAX_GOLD_COW_STEP = 4;                         // 황금소 보상단계
    public const int MAX_BETTING_STEP = 2;                          // 길드 베팅제 베팅용 버튼 종류 최대수량

    //////////////////////////////////////////////////////////////////////////
    // 건물 등급
    public const int MAX_BLOCK_GRADE = 6;

    /// <summary>
    /// Each base sits 1000 above the one before, so an index of 1000 or more from one range would
    /// run into the next range. Nothing here uses the 7000 and 8000 bases.
    /// </summary>
    public const int START_BUFF_IDX_FOR_CAUSE = 1000;
    public const int START_ABILITY_IDX_FOR_CAUSE = 2000;
    public const int START_INSTANCE_IDX_FOR_CAUSE = 3000;
    public const int START_MAP_ABILITY_IDX_FOR_CAUSE = 4000;
    public const int START_CHAR_SKILL_IDX_FOR_CAUSE = 5000;
    public const int START_BLOCK_IDX_FOR_CAUSE = 6000;
    public const int START_CUSTOM_LOGIN_IDX_FOR_CAUSE = 9000;

    public const int MAX_TUTORIAL_COUNT = 13;

    public const int MAX_CHAT_EVENT_COUNT = 30;
    // 테이블 ////////////////////////////////////////////////////////////////
    public const int MAX_ITEM_INSTANCE_COUNT = 3;
    public const int MAX_PACKAGE_REWARD_ITEM_COUNT = 6;
    public const int MAX_JOY_MALL_REWARD_ITEM_COUNT = 3;
    public const int MAX_MILEAGE_MALL_REWARD_ITEM_COUNT = 3;

    public enum CHAR_SKILL_TYPE
    {
        CHAR_SKILL_THREAT = 0,          // 협박
        CHAR_SKILL_DOUBLE_BUILD,        // 건물을 2채 사겠다~
        CHAR_SKILL_BOMB,                // 건물파괴
        CHAR_SKILL_EGG,                 // 유리창 깨지기
        CHAR_SKILL_TEASE,               // 정신교란
        CHAR_SKILL_EMERGENCY_LOAN,      // 위급한 상황인데요...
        CHAR_SKILL_RIP_OFF,             // 강탈
        CHAR_SKILL_LESSON_FEE,          // 교습비..
        CHAR_SKILL_SUBTRACTION_DICE,	// 판돈 투자
        CHAR_SKILL_BETTING_BONUS,       // 배팅 보너스
    }

    public const int MAX_CHAT_SIZE = 1024;

    public const int MAX_SKILLID_LIST_LEN = 128;                           // 스킬카드 100개 까지 인벤토리에 들어갈 수 있음. 스킬카드마다 ~,로 구분해서 4라 가정함.
    /// <summary>
    /// Read as inclusive bounds, the rookie NPCs span 5 indices (101 to 105) and the pro NPCs span
    /// 10 (106 to 115). The two ranges touch without a gap or overlap.
    /// </summary>
    public const int MIN_FAKE_USER_SINGLE_NPC_IDX_ROOKIE = 101;
    public const int MAX_FAKE_USER_SINGLE_NPC_IDX_ROOKIE = 105;
    public const int MIN_FAKE_USER_SINGLE_NPC_IDX_PRO = 106;
    public const int MAX_FAKE_USER_SINGLE_NPC_IDX_PRO = 115;

    public const int MAX_RANK_REWARD_COUNT = 2;                             // 랭크 보상
    public const int MAX_CHARACTER_GACHA_RANGE = 5;                         // 뽑기 - 뽑힌 캐릭터를 제외한 1~5 성 캐릭터를 뽑기 리스트에서 제거하여 3등급으로 승급 
    public const int MATCH_ROOM_WAIT_DURATION = 5;					        // 방장이 기다리는 시간
    public const int MAX_SKILLCARD_LEVEL = 5;					            // 기획톨 레벨과는 다른 정의. 내부 테이블의 레벨은 2~6으로 표시가 된다.
    public const int MAX_SKILLCARD_MIX_TOOLTIP_LEN = 32;                   // 합성에 필요한 재료 정보
    public const int MAX_SKILL_GACHA_COUNT = 5;                             // 일반 뽑기권 세팅 값.
    
    public const int MAX_SKILL_CHARGING_TIME = 300;					        // 인게임 스킬버튼 차징 최대 치
    public const int MAX_TONE_LENGTH = 3;                                   // 본인 기준으로 만들지 않고, 나의 스킬 사운드와 상대 톤 사운드의 톤 값 차이 (ex: +3, +1, 0, -1, -3 etc.)

    public const int MAX_SKILL_SOUND_TONE_LENGTH = 2;                       // 피치 최대
    public const float MAX_BGM_VOLUME = 0.6f;                               // 티오 게임/미니게임 같은 경우 최대 볼륨
    public const float MIN_BGM_VOLUME = 0.2f;                               // 최소 볼륨. 이벤트에서 최대 볼륨 재조정
    public const int MAX_DICE_STAR_COUNT = 6;
    public const int MAX_DICE_EFFECT_COUNT = 6;

    public const string SPECIAL_CHAR_FILTER = "\u001F[]/`~|()#@+-^_\"'\\\n%!*@&= \u3000:<>$;?.{}";
    public const int MAX_USER_MISSION_COUNT = 7;
    public const int MAX_MISSION_DESC_LEN = 16;
    public const int MAX_SPECIAL_STRING_LEN = 16;
    public const int MAX_SPECIAL_PATH_LEN = 128;

    public const int MAX_CUSTOM_EVENT_VALUE = 10;

    /// <summary>
    /// Equals VIP_PRIVILEGE_END (1) while the enum has a single privilege.
    /// </summary>
    public const int MAX_VIP_PRIVILEGE_COUNT = 1;							// VIP_PRIVILEGE 종류 개수 +1
    public const int MAX_COMPLETE_PARTS = 10;                               // 한 조각에는 n 컬렉션에 총 10개가 있다.
    public const int MAX_COMPLETE_ITEM_INFO = 30;                           // 한 카테고리 당 컬렉션에는 최대 3개가 존재할 수 있다.

    public enum MISSION_TYPES
    {
        DAILY = 0,
        SEASON = 1,
        ACHIEVEMENT = 2,
        ATTENDANCE = 3,
        TIME = 4
    }

    public enum CUSTOM_LOGIC_TYPE
    {
        CLT_FORCE_MOVE_BY_ALLIVE = 0,
        CLT_TOLL_INCREASE
    }

    public enum PLAY_TYPE               // 시나리오 대전 종류
    {
        PLAY_TYPE_BEGIN = 0,

        PLAY_TYPE_INDIVIDUAL_BEGIN,
        PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE,              // [STEP 2] 3인 개인전 - 연습(풀계급 /100%대전) (레이팅 미적용(비정형), 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE,                    // [STEP 2] 3인 개인전 - 루키 (레이팅 적용, 조이 미소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED,                  // [STEP 2] 3인 개인전 - 어드밴스 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO,                       // [STEP 2] 3인 개인전 - 프로 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER,                    // [STEP 2] 3인 개인전 - 마스터 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND,                     // [STEP 2] 3인 개인전 - 그랜마 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS,                   // [STEP 2] 3인 개인전 - 유니버스 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_INDIVIDUAL_3_HEAVEN,                    // [STEP 2] 3인 개인전 - 천국 (테이블 없음, 하드코딩 수준의 정보)
        PLAY_TYPE_FREE_INDIVIDUAL_2,											// [STEP 1] 2인 개인전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_FREE_INDIVIDUAL_3,											// [STEP 1] 3인 개인전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_FREE_INDIVIDUAL_4,											// [STEP 1] 4인 개인전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_INDIVIDUAL_END,

        PLAY_TYPE_TEAM_BEGIN,
        PLAY_TYPE_GRADE_TEAM_4_ROOKIE,                          // [STEP 2] 4인 팀대전 - 루키 (레이팅 적용, 조이 소모. 미니게임 점수 산출)
        PLAY_TYPE_GRADE_TEAM_4_ADVANCED,                        // [STEP 2] 4인 팀대전 - 어드밴스 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_TEAM_4_PRO,                             // [STEP 2] 4인 팀대전 - 프로 (레이팅 적용, 조이 소모, 미니게임 점수 산출)								  
        PLAY_TYPE_GRADE_TEAM_4_MASTER,                          // [STEP 2] 4인 팀대전 - 마스터 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_TEAM_4_GRAND,                           // [STEP 2] 4인 팀대전 - 그랜드 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_TEAM_4_UNIVERS,                         // [STEP 2] 4인 팀대전 - 유니버스 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_TEAM_4_HEAVEN,                          // [STEP 2] 4인 팀대전 - 천국 (테이블 없음, 하드코딩 수준의 정보 - 미구현)
        PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR,                     // [STEP 2] 길드전 - 4인 팀대전(소) 길드랭킹전 (길드 내 최하위 ~ 최상위 대전 - 레이팅 적용, 조이 소모, 미니게임 점수 산출, 길드 랭킹전 경험치 획득 가능)
        PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR,                     // [STEP 2] 길드전 - 4인 팀대전(대) 길드최강전 (길드 최상위 ~ 길드 최상위 대전 - 레이팅 적용, 조이 소모, 미니게임 점수 산출, 길드 랭킹전 경험치 획득 불가)
        PLAY_TYPE_FREE_TEAM_4,													// [STEP 1] 4인 팀대전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_TEAM_END,

        PLAY_TYPE_DUEL_BEGIN,
        PLAY_TYPE_GRADE_DUEL_2_ROOKIE,                          // [STEP 2] 2인 결투전 - 루키 (레이팅 적용, 조이 소모. 미니게임 점수 산출)                   
        PLAY_TYPE_GRADE_DUEL_2_ADVANCED,                        // [STEP 2] 2인 결투전 - 어드밴스 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_DUEL_2_PRO,                             // [STEP 2] 2인 결투전 - 프로 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_DUEL_2_MASTER,                          // [STEP 2] 2인 결투전 - 마스터 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_DUEL_2_GRAND,                           // [STEP 2] 2인 결투전 - 그랜드 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_DUEL_2_UNIVERS,                         // [STEP 2] 2인 결투전 - 유니버스 (레이팅 적용, 조이 소모, 미니게임 점수 산출)
        PLAY_TYPE_GRADE_DUEL_2_HEAVEN,                          // [STEP 2] 2인 결투전 - 천국 (테이블 없음, 하드코딩 수준의 정보 - 미구현)
        PLAY_TYPE_DUEL_END,

        PLAY_TYPE_STANDALONE_BEGIN,
        PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2,										// [STEP 1] 초대 2인 개인전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3,									    // [STEP 1] 초대 3인 개인전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_FREE_INDIVIDUAL_INVITE_4,									    // [STEP 1] 초대 4인 개인전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_FREE_TEAM_INVITE_4,											// [STEP 1] 초대 4인 팀대전 자유대전 (미적용, 조이 미소모, 미니게임 점수 미산출)
        PLAY_TYPE_STANDALONE_END,

        PLAY_TYPE_SINGLE_BEGIN,
        PLAY_TYPE_SINGLE_TEST,                                  // [STEP 1] 서버 테스트용 - 존재하지 않음
        PLAY_TYPE_AI_2,															// [STEP 1] 서버 AI대전 - 현재 유지 확인 안됨
        PLAY_TYPE_SINGLE_END,

        PLAY_TYPE_FAKE_USER_INDIVIDUAL_BEGIN,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ROOKIE,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ADVANCED,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_PRO,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_MASTER,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_GRAND,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_UNIVERS,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_HEAVEN,
        PLAY_TYPE_FAKE_USER_INDIVIDUAL_END,

        PLAY_TYPE_FAKE_USER_TEAM_BEGIN,
        PLAY_TYPE_FAKE_USER_TEAM_4_ROOKIE,
        PLAY_TYPE_FAKE_USER_TEAM_4_ADVANCED,
        PLAY_TYPE_FAKE_USER_TEAM_4_PRO,
        PLAY_TYPE_FAKE_USER_TEAM_4_MASTER,
        PLAY_TYPE_FAKE_USER_TEAM_4_GRAND,
        PLAY_TYPE_FAKE_USER_TEAM_4_UNIVERS,
        PLAY_TYPE_FAKE_USER_TEAM_4_HEAVEN,
        PLAY_TYPE_FAKE_USER_TEAM_END,

        PLAY_TYPE_FAKE_USER_DUEL_BEGIN,
        PLAY_TYPE_FAKE_USER_DUEL_2_ROOKIE,
        PLAY_TYPE_FAKE_USER_DUEL_2_ADVANCED,
        PLAY_TYPE_FAKE_USER_DUEL_2_PRO,
        PLAY_TYPE_FAKE_USER_DUEL_2_MASTER,
        PLAY_TYPE_FAKE_USER_DUEL_2_GRAND,
        PLAY_TYPE_FAKE_USER_DUEL_2_UNIVERS,
        PLAY_TYPE_FAKE_USER_DUEL_2_HEAVEN,
        PLAY_TYPE_FAKE_USER_DUEL_END,

        PLAY_TYPE_RANDOM_BEGIN,
        PLAY_TYPE_QUICK,
        PLAY_TYPE_WINNING_STREAK,
		PLAY_TYPE_RANDOM_END,

        PLAY_TYPE_PROXY,							// 테스트 용 플레이

        PLAY_TYPE_TERMINATE,					    // 서버테스트 용 우승자 강제 결정 호출

        /// <summary>
        /// These aliases share values with the members they name. A switch cannot give an alias and
        /// its target separate cases, and ToString may print either name.
        /// </summary>
        PT_SOLO = PLAY_TYPE_FREE_INDIVIDUAL_2,			// dummy_server: test play, 2 players, free
        PT_SP_CLASSICTUTO = PLAY_TYPE_SINGLE_TEST,	// dummy_server: the ingame tutorial, a single play
    }

    public enum VIP_LEVEL
    {
        LEVEL_1 = 1,
        LEVEL_2,
        LEVEL_3,
        LEVEL_4,
        LEVEL_5,
        LEVEL_6,
        LEVEL_7,
        LEVEL_8,
        LEVEL_9,

        /// <summary>
        /// LEVEL_MAX is an inclusive top (9), unlike the exclusive MAX sentinels elsewhere in this
        /// file. Because numbering starts at 1, an unset field reads as 0, which has no name.
        /// </summary>
        LEVEL_MAX = LEVEL_9
    }

    /// <summary>
    /// Starts at 1, so an unset field reads as 0, which has no name.
    /// </summary>
    public enum DURATION_TYPE
    {
        DURATION_TYPE_COUNT = 1,
        DURATION_TYPE_TIME,
        DURATION_TYPE_ONCE,
    }

    /// <summary>
    /// GUEST shares 0 with BEGIN, and END is 4.
    /// </summary>
    public enum SNSTYPE
    {
        SNS_BEGIN = 0,
        SNS_GUEST = SNS_BEGIN,
        SNS_DRADEVO,
        SNS_KAKAO,
        SNS_FACEBOOK,
        SNS_END
    }
    public enum ROOM_STATE
    {
        ROOM_STATE_NONE = 0,		// 보류
        ROOM_STATE_WAIT,			// 대기
        ROOM_STATE_PLAY,			// 게임중
        ROOM_STATE_PLAY_END,		// 게임종료
        ROOM_STATE_DELETE,			// 삭제
        ROOM_STATE_END
    }
    public enum PLAYER_STATE
    {
        PLAYER_STATE_NONE = 0,
        PLAYER_STATE_PLAYING,			// 게임중
        PLAYER_STATE_WAIT_LOADING,      // 1세트 로딩 대기
        PLAYER_STATE_WAIT_CONFIRM_CONTINUE,      // 계속 할 것인지 확인 대기
        PLAYER_STATE_RESULT,
    }
    public enum USER_READY_STATE
    {
        USER_READY_STATE_NONE = 0,
        USER_READY_STATE_OK,
    }
    public enum STAGE_TYPE
    {
        NONE = 0,
        SINGLE,
        FREE,
        EVENT
    }

    /// <summary>
    /// Numbering starts at NORMAL = 1, so an unset field reads as 0. That is neither NOT_SELECTED
    /// nor any map.
    /// </summary>
    public enum MAP_ID
    {
        NOT_SELECTED = -1,
        NORMAL = 1,
        EVENT,
        SMALL,
        END
    }

    public enum LOSE_CONDITION_TYPE
    {
        SOLO,
        TEAM,
    }

    public enum TEAM_TYPE
    {
        TEAM_NONE = 0,
        TEAM_RED,
        TEAM_BLUE,
        /// <summary>
        /// Shares 0 with TEAM_NONE, so a solo player and a player without a team cannot be told
        /// apart by this value.
        /// </summary>
        TEAM_TYPE_SOLO = TEAM_NONE
    }

    public enum RIBBON_TYPE
    {
        NONE = 0,
        DISCOUNT,
        RECOMMAND,
        LIMITED
    }
    public const int MAX_RANDOM_BOX_REWARD_COUNT = 3;

    /// <summary>
    /// Every value is set explicitly, and the list is not in numeric order past 63. The next free
    /// number is 69.
    /// </summary>
    public enum MISSION_LOG_TYPE
    {
        MLT_CONNECTED = 1,
        MLT_LOGIN = 2,
        MLT_ASSEMBLE_COMPLETE_ITEM = 3,
        MLT_BUY_CHARACTER_4 = 4,
        MLT_BUY_CHARACTER_5 = 5,
        MLT_BUY_CHARACTER_COUNT = 6,
        MLT_BUY_DICE_DUST = 7,
        MLT_BUY_DICE_TYPE = 8,
        MLT_BUY_INSTANCE_ITEM = 9,
        MLT_JOY_MALL_COUNT = 10,
        MLT_BUY_LIMIT_PACKAGE = 11,
        MLT_BUY_PRODUCT_WITH_REWARD = 12,
        MLT_BUY_SHOP_ITEM = 13,
        MLT_BUY_SKILL_CARD = 14,
        MLT_CHARACTER_STAR_GRADE = 15,
        MLT_CHARACTER_TYPE_AND_GRADE = 16,
        MLT_DICE_STAR_GRADE = 17,
        MLT_DICE_TYPE_AND_GRADE = 18,
        MLT_ENCHANT_CHARACTER_COUNT = 19,
        MLT_FRIENDS_COUNT = 20,
        MLT_GET_GOLD = 21,
        MLT_GUILD_STAMP = 22,
        MLT_HOT_DEAL = 23,
        MLT_MIX_CHARACTER_COUNT = 24,
        MLT_MIX_SKILL_CARD = 25,
        MLT_OWN_CHARACTER = 26,
        MLT_OWN_DICE = 27,
        MLT_OWN_GOLD_COW = 28,
        MLT_PLAY_TYPE_GRADE_AND_GUILD = 29,
        MLT_PLAY_TYPE_GRADE_AND_GUILD_WIN = 30,
        MLT_PLAY_TYPE_GRADE_GRANDMASTER = 31,
        MLT_PLAY_TYPE_GRADE_GRANDMASTER_WIN = 32,
        MLT_PLAY_TYPE_GRADE_GUILD_MAJOR = 33,
        MLT_PLAY_TYPE_GRADE_GUILD_MAJOR_WIN = 34,
        MLT_PLAY_TYPE_GRADE_GUILD_MINOR = 35,
        MLT_PLAY_TYPE_GRADE_GUILD_MINOR_WIN = 36,
        MLT_PLAY_TYPE_GRADE_INDIVIDUAL = 37,
        MLT_PLAY_TYPE_GRADE_MASTER = 38,
        MLT_PLAY_TYPE_GRADE_MASTER_WIN = 39,
        MLT_PLAY_TYPE_GRADE_PRO = 40,
        MLT_PLAY_TYPE_GRADE_PRO_WIN = 41,
        MLT_PLAY_TYPE_GRADE_ROOKIE = 42,
        MLT_PLAY_TYPE_GRADE_ROOKIE_WIN = 43,
        MLT_PLAY_TYPE_GRADE_TEAM = 44,
        MLT_PLAY_TYPE_GRADE_TEAM_AND_GUILD = 45,
        MLT_PLAY_TYPE_GRADE_TEAM_AND_GUILD_WIN = 46,
        MLT_PLAY_TYPE_GRADE_TEAM_WIN = 47,
        MLT_PLAY_TYPE_GRADE_WIN = 48,
        MLT_PLAY_TYPE_GUILD = 49,
        MLT_PLAY_TYPE_GUILD_WIN = 50,
        MLT_SEND_GIFT_POINT = 51,
        MLT_SKILL_CARD_TYPE = 52,
        MLT_SUCCEED_BETTING = 53,
        MLT_SUCCEED_BUYOUT = 54,
        MLT_SUCCEED_COLOR_MONOPOLY = 55,
        MLT_SUCCEED_MINIGAME = 56,
        MLT_SUCCEED_PRISON_BREAK = 57,
        MLT_TAKE_DONATE = 58,
        MLT_TAKE_JOY_WIN = 59,
        MLT_TREASURE_CUBE_REWARD = 60,
        MLT_USE_CASH = 61,
        MLT_USER_LEVEL = 62,
        MLT_USE_SKILL_CARD = 63,
        MLT_PLAY_TYPE_GRADE_ADVANCED = 64,
        MLT_PLAY_TYPE_GRADE_ADVANCED_WIN = 65,
        MLT_PLAY_TYPE_GRADE_UNIVERSE = 66,
        MLT_PLAY_TYPE_GRADE_UNIVERSE_WIN = 67,
        MLT_FACEBOOK_FRIEND_COUNT = 68,
    }
    public enum MatchingNoticeCause
    {
        MNC_NONE = 0,
        MNC_HOST_GONE,					///< 매칭중 방장이 사라져서 방파괴  
        MNC_JOIN_FAILED,				///< 인원수 맞추지 못해서 매칭 실패
        MNC_MATCHING_BREAKED,			///< 자동매칭중 매칭 방해해서 매칭 파괴
        MNC_GUEST_GONE,					///< 매칭초대중 참여자가 접속을 끊음
        MNC_USER_UNABLE,				///< 매칭초대중 참여자가 초대 거부
        MNC_LEAVE_HOST,					///< 매칭초대중 참여자에게 초대해제
        MNC_START_FAILED,				///< 게임 시작 예외처리 에러
        MNC_LEAVE_MATCH_SCENE,			///< 게임 종료시 매칭 씬을 종료한 경우
        MNC_JOY_UNSUITABLE,				///< 매칭중 참여자가 변경된 조이에 의해 매칭에서 이탈
        MNC_INSTANCE_UNSUITABLE,		///< 매칭중 참여자가 변경된 인스턴스 여부에 의해 매칭에서 이탈
        MNC_CANNOT_LEAVE_MATCH,			///< 매칭중 이탈 불가조건이 붙은 경우
        MNC_DUO_TO_MATCH,				///< 중복 접속을 알리고 매칭 이탈
        MNC_GUILD_UNSUITABLE			///< 길드전 신청한 길드원이 더 이상 소속 유저가 아닌 경우
    }
    public enum NOTICE_TARGET_TYPE
    {
        NOTICE_TARGET_USER_ALL,
        NOTICE_TARGET_USER_IN_LOBBY,
    }


    public enum GUILD_USER_EVENT
    {
        GUILD_USER_INVATE,
        GUILD_USER_BANISH
    }

    public enum GUILD_INFO_SETTING_TYPE
    {
        GUILD_INFO_SETTING_MEMBER,
        GUILD_INFO_SETTING_ADMIN,
        GUILD_INFO_SETTING_MASTER,
    }

	public enum USER_MISSION_STATE
	{
		USER_MISSION_STATE_INIT,							// 시작되지 않음
		USER_MISSION_STATE_ACTIVE,							// 미션 진행
		USER_MISSION_STATE_WAITING_REWARD,					// 수령 가능
		USER_MISSION_STATE_FAILED,							// 실패
		USER_MISSION_STATE_CLOSED,							// 수령 완료 (완전히 종료되었습니다)
	}

    /// <summary>
    /// The numbers are fixed explicitly, so reordering the lines does not change any value.
    /// Changing a number does change what a stored or received value means.
    /// </summary>
    public enum GUILD_HISTORY_TYPE
    {
        GUILD_HISTORY_CREATE = 1,                         //! 길드 생성
        GUILD_HISTORY_JOIN = 2,                           //! 가입
        GUILD_HISTORY_LEAVE = 3,                          //! 탈퇴
        GUILD_HISTORY_BANISH = 4,                         //! 추방
        GUILD_HISTORY_ADMIN_UP = 5,                       //! 승급
        GUILD_HISTORY_ADMIN_DOWN = 6,                     //! 강등
        GUILD_HISTORY_MASTER_CHANGE = 7,                  //! 이임
        GUILD_HISTORY_CHANGE_ABOUT = 8,                   //! 한줄소개 변경
        GUILD_HISTORY_CHANGE_NOTICE = 9,                  //! 공지사항 변경
        GUILD_HISTORY_CHANGE_FLAG = 10,                   //! 깃발 변경
        GUILD_HISTORY_GUILD_BATTLE_WIN = 11,              //! 길드전 승리
        GUILD_HISTORY_UNIQUE_CARD = 12,                   //! 특수건물카드
        GUILD_HISTORY_DICE_5STAR = 13,                    //! 주사위 5성
        GUILD_HISTORY_CHARACTER_5STAR_GOLD = 14,          //! 건물 황금
        GUILD_HISTORY_MASTER_CLASS = 15,                  //! 마스터 승급,
        GUILD_HISTORY_CONTINUE_WIN = 16                   //! 연승
    }
    public enum eURL_TYPE
    {
        NONE = 0,
        COMMUNITY,
        POLICY,
        MARKET_REVIEW,
        PRIVACY,
        CUSTOMER_CENTER,
    }

    public enum INSTANCE_TYPE
    {
        INSTANCE_TAKE_OVER = 0,	                    // 뺏-1
        INSTANCE_DICE_DOUBLE,                       // 주사위-1
        INSTANCE_BONUS_MONEY,                       // 보너스영수증-1
        INSTANCE_CITY_CONQUEST,                     // 정복명령서-1
    }

    /// <summary>
    /// END is 8, one past GUILD_BATTLE. BEGIN (0) is a member of its own and not only a marker.
    /// </summary>
    public enum DAY_BUFF_EVENT
    {
        DAY_BUFF_BEGIN = 0,         // 첫번째 이벤트는 기능으로 넣으면. 연승보너스 이벤트임.

        DAY_BUFF_CONTINUOUS_WIN,        // 연승이벤트. 기능.
        DAY_BUFF_MINI_BATTLE,           // 미니게임.effect.mini_game_4_plus
        DAY_BUFF_BETTING,               // 베팅제.effect.taxRate4_plus
        DAY_BUFF_TOLL,                  // 무료톨.effect.taxRate5_plus
        DAY_BUFF_GOLD_COW,              // 황금소.effect.taxRate3_plus
        DAY_BUFF_RESORT,                // 휴양지.effect.taxRate1_plus
        DAY_BUFF_GUILD_BATTLE,          // 길드전.effect.taxRate2_plus

        DAY_BUFF_END
    }

    public enum SAVE_LAST_GAME_TYPE
    {
        SAVE_NONE = 0,
        SAVE_SHIELD = 1,
        SAVE_BEGINNER = 2
    }

    /// <summary>
    /// START and PRACTICE share 0, and the values rise with class from ROOKIE (1) to UNIVERSE (6),
    /// then GUILD (7) and MAX (8).
    /// </summary>
    public enum CLASS_TYPE
    {
        INVAILD = -1,
        
        START = 0,
        PRACTICE = 0,
        ROOKIE,
        ADVANCED,
        PROFESSIONAL,
        MASTER,
        GRANDSLAM,
        UNIVERSE,

        GUILD,

        MAX,

        /// <summary>
        /// CLASS_COUNT is 7, which counts PRACTICE (0) through UNIVERSE (6) and leaves GUILD out.
        /// </summary>
        CLASS_NONE = INVAILD, CLASS_FREE = PRACTICE, CLASS_COUNT = GUILD,   // GameGuideManager's names: no class, the free (practice) class, the count of the playing classes
    }

    public enum CLASS_ENTER_TYPE
    {
        POSSIBLE = 0,
        USE_TICKET,
        IMPOSSIBLE,
        IMPOSSIBLE_LACK_JOY,        // 보유조이 부족
        IMPOSSIBLE_OVER_JOY,        // 최대조이 초과
        IMPOSSIBLE_CLOSE_GUILD_MATCH,
    }

    /// <summary>
    /// Numbered independently of CLASS_TYPE: PROFESSIONAL is 1 here but 3 there. A plain cast
    /// between the two gives a different class.
    /// </summary>
    public enum CLASS_DOWN_TYPE
    {
        PROFESSIONAL = 1,
        MASTER,
        GRANDSLAM,
        UNIVERS,
        MAX
    }

    /// <summary>
    /// DIAMOND has the lowest number (1) and BRONZE the highest (5), so an ascending sort lists
    /// DIAMOND first. NONE (0) sorts ahead of all of them.
    /// </summary>
    public enum GUILD_RANK_GRADE
    {
        NONE = 0,
        DIAMOND = 1,
        PLATINUM = 2,
        GOLD = 3,
        SILVER = 4,
        BRONZE = 5,

        MAX
    }

    public const int MAX_SKILLCARD_TYPE = 3;

    /// <summary>
    /// Here each value equals its grade digit, from 2 to 5. MAX (6) is one past the last grade.
    /// </summary>
    public enum SKILLCARD_GRADE_TYPE
    {
        SKILLCARD_GRADE_TYPE_2 = 2,
        SKILLCARD_GRADE_TYPE_3 = 3,
        SKILLCARD_GRADE_TYPE_4 = 4,
        SKILLCARD_GRADE_TYPE_5 = 5,
        SKILLCARD_GRADE_TYPE_MAX = 6,
    }

    /// <summary>
    /// BEGIN and SKILLCARD_LEVEL_TYPE_2 are both 2, and MAX (6) is one past SKILLCARD_LEVEL_TYPE_5.
    /// </summary>
    public enum SKILLCARD_LEVEL_TYPE
    {
        SKILLCARD_LEVEL_TYPE_BEGIN = 2,
        SKILLCARD_LEVEL_TYPE_2 = 2,
        SKILLCARD_LEVEL_TYPE_3 = 3,
        SKILLCARD_LEVEL_TYPE_4 = 4,
        SKILLCARD_LEVEL_TYPE_5 = 5,
        SKILLCARD_LEVEL_TYPE_MAX = 6
    }

    /// <summary>
    /// The sale states are single bits: 1, 2, 4 and 8. The enum has no [Flags] attribute, so a
    /// combination without its own member, for example 5 (1|4), prints as a bare number.
    /// </summary>
    public enum TREASURE_BOX_TYPE
    {
        INVALID = -1,
        READY = 0,
        SALE_NORMAL = 1,
        SALE_NORMAL_P = 2,
        SALE_VIP = 4,
        SALE_VIP_P = 8,
        /// <summary>
        /// 3 is SALE_NORMAL|SALE_NORMAL_P and 12 is SALE_VIP|SALE_VIP_P. Each sold-out state is
        /// both bits of its tier set together.
        /// </summary>
        SALE_NORMAL_SOLDOUT = 3,
        SALE_VIP_SOLDOUT = 12
    }

    /// <summary>
    /// Private, so only code inside Define can use it, though that includes every partial part of
    /// the class.
    /// </summary>
    private enum TUTORIAL_TYPE
    {
        TUTORIAL_NORMAL = 0,
        TUTORIAL_ENCHANT_CHARACTER = 1,
        TUTORIAL_BUY_DICE = 2,
        TUTORIAL_MIX_SKILLCARD = 3,
    }

    public enum TUTORIAL_STATE
    {
        TUTORIAL_STATE_NONE = 0,
        TUTORIAL_STATE_SUCCESS,
        TUTORIAL_STATE_EXIT
    }

    /// <summary>
    /// Each value is one less than its grade digit: DICE_GRADE_TYPE_1 is 0 and DICE_GRADE_TYPE_6 is
    /// 5. SKILLCARD_GRADE_TYPE does not follow this rule.
    /// </summary>
    public enum DICE_GRADE_TYPE
    {
        DICE_GRADE_TYPE_BEGIN = 0,
        DICE_GRADE_TYPE_1 = DICE_GRADE_TYPE_BEGIN,
        DICE_GRADE_TYPE_2,
        DICE_GRADE_TYPE_3,
        DICE_GRADE_TYPE_4,
        DICE_GRADE_TYPE_5,
        DICE_GRADE_TYPE_6,
        DICE_GRADE_TYPE_MAX,
    }
    public enum CUSTOM_EVENT_VALUE_STATE
    {
        CUSTOM_EVENT_VALUE_NONE = 0,
        CUSTOM_EVENT_VALUE_SUCCESS,
        CUSTOM_EVENT_VALUE_REWARD,
    }
    /// <summary>
    /// GUILD_USER_MASTER is 0, so a field of this type that was never assigned reads as master and
    /// not as INVALID.
    /// </summary>
    public enum GUILD_USER_GRADE
    {
        INVALID = -1,
        GUILD_USER_MASTER = 0,
        GUILD_USER_ADMIN,
        GUILD_USER_USER,
    }
    /// <summary>
    /// Only the first six members line up with ABILITY_TYPE.
    /// VALUE_PER_ABILITY_MINI_BATTLE_REWARD_INCREASE is 6, while
    /// ABILITY_MINI_BATTLE_REWARD_INCREASE is 7 (6 there is ABILITY_DICE_CONTROL). A cast between
    /// the two enums picks the wrong ability from that point on.
    /// </summary>
    public enum VALUE_PER_ABILITY
    {
        VALUE_PER_ABILITY_START_MONEY_BONUS = 0,
        VALUE_PER_ABILITY_PRISON_DISCOUNT,
        VALUE_PER_ABILITY_TAX_DISCOUNT,
        VALUE_PER_ABILITY_DEAL_TOLL_INCREASE,
        VALUE_PER_ABILITY_RESORT_TOLL_INCREASE,
        VALUE_PER_ABILITY_TOLL_DISCOUNT,
        VALUE_PER_ABILITY_MINI_BATTLE_REWARD_INCREASE,
    }
    
}
