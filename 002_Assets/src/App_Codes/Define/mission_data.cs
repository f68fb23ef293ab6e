using System;
using System.Collections.Generic;
////////////////////////////////////////
// [어뷰징 방지]
////////////////////////////////////////

/// <summary>
/// 앱 리뷰 보상
/// </summary>
public class APP_REVIEW_REWARD_INFO
{
    public REWARD_ITEM_INFO rewardItemInfo;

    public APP_REVIEW_REWARD_INFO()
    {
        // Allocated here, so a new instance never carries a null reward.
        rewardItemInfo = new REWARD_ITEM_INFO();
    }
}

/// <summary>
/// 첫 충전 보상 정보
/// </summary>
public class BEGINNER_CHARGE_INFO
{
    public int resetHour;
    public int limitLevel;
    public int chargeCount;
    public int limitItemType;
    public long limitItemValue;
    public int chargeItemType;
    public long chargeItemValue;
    public int chargeItemType_bonus;
    public long chargeItemValue_bonus;
}

/// <summary>
/// 조이쉴드 정보
/// </summary>
public class JOYSHIELD_INFO
{
    public int limitChargeTimeHour;
}

////////////////////////////////////////
// [튜토리얼]
////////////////////////////////////////

/// <summary>
/// 튜토리얼 정보
/// </summary>
public class TUTORIAL_INFO
{
    public int tutorialIndex;
    public int episode;
    public int mission;
    public int tutorialType;
    public REWARD_ITEM_INFO rewardItemInfo;
    public string configFileName;

    public TUTORIAL_INFO()
    {
        rewardItemInfo = new REWARD_ITEM_INFO();
    }
}

////////////////////////////////////////
// [받기 보상]
////////////////////////////////////////

/// <summary>
// 월 출석 보상정보
/// </summary>
public class MONTH_STAMP_INFO
{
    public int count;
    public REWARD_ITEM_INFO rewardItemInfo;
    public int vipGrade;
    public REWARD_ITEM_INFO rewardItemInfo_vip;

    public MONTH_STAMP_INFO()
    {
        rewardItemInfo = new REWARD_ITEM_INFO();
        // Both the normal and VIP rewards are allocated, so neither is null on a new instance.
        rewardItemInfo_vip = new REWARD_ITEM_INFO();
    }
}

/// <summary>
/// 뉴비 스탬프 정보
/// </summary>
public class NEWBE_STAMP_INFO
{
    public int count;
    public REWARD_ITEM_INFO rewardItemInfo;
    public string dispIndex;

    public NEWBE_STAMP_INFO()
    {
        rewardItemInfo = new REWARD_ITEM_INFO();
    }
}

/// <summary>
/// SNS 공유 보상정보
/// </summary>
public class SNS_REWARD_INFO
{
    public long limitChargeTime;
    public REWARD_ITEM_INFO rewardItemInfo;

    public SNS_REWARD_INFO()
    {
        limitChargeTime = 0;
        rewardItemInfo = new REWARD_ITEM_INFO();
    }
}


////////////////////////////////////////
// [인게임 이벤트]
////////////////////////////////////////

/// <summary>
/// 채팅 이벤트 정보
/// </summary>
public class CHAT_EVENT_INFO
{
    public int chateventIndex;
    public int enable;
    public string stringIndex;
    public REWARD_ITEM_INFO rewardItemInfo;

    public CHAT_EVENT_INFO()
    {
        rewardItemInfo = new REWARD_ITEM_INFO();
    }
}

/// <summary>
/// 에피소드 정보
/// </summary>
public class ADVENTURE_INFO
{
    public int episodeID;
    public int used;
    public string episodeNumber;
    public string episodeName;
}

/// <summary>
/// 플레이어 장착 스킬
/// </summary>
public class PLAYER_EQUIP_SKILL
{
    /// <summary>
    /// Nine skill slots, fixed at construction; each reads 0 until assigned.
    /// </summary>
    public Int32[] skillID = new Int32[9];
}

/// <summary>
/// 미션 정보
/// </summary>
public class AVENTURE_EPISODE_INFO
{
    public int missionID;
    public int used;
    public string missionName;
    public string missionExplain;
    public int tutorialIndex;
    public int gameType;
    public Int64 battingJoy;
    public Int64 playerStartJoy;
    public Int64 playerJoy;
    /// <summary>
    /// Not allocated here, so it stays null until a PLAYER_EQUIP_SKILL is assigned.
    /// </summary>
    public PLAYER_EQUIP_SKILL equipSkill;
    public long enemyStartJoy;
    public long enemyJoy;
    public int aiID_1;
    public int aiID_2;
    public int aiID_3;
}


////////////////////////////////////////
// [AI]
////////////////////////////////////////

/// <summary>
/// AI 정보
/// </summary>
public class AI_INFO
{
    // AI ID
    public int aiID;

    // 캐릭터 정보
    public int charItemInfoID;

    // 캐릭터 등급
    public int charGrade;
    // 캐릭터 레벨
    public int level;

    // 전용 주사위
    public int itemInfoID_Dice;
    public Int32 diceEnchant;

    // 장착 스킬
    public PLAYER_EQUIP_SKILL equipSkill;

}
////////////////////////////////////////
// [버프]
////////////////////////////////////////

/// <summary>
/// 버프 정보
/// </summary>
public class BUFF_INFO
{
    // 버프구분
    public BUFF_TYPE buffType;

    // 버프고유이펙트구분
    public BUFF_EFFECT_TYPE buffEffectType;

    // 버프명칭
    public string buffName;

    // 경감율
    public double value;

    // 버프 설명
    public string buffDesc;

    // 버프 발동 캐릭터
    public long triggerPlayerId;

    // 버프 남은 턴 수
    public int remainTurnCount;

    // 남은 턴 수가 무제한(-1)인지 체크
    public bool isInfinity;

    /// <summary>
    /// Starts with no type, zero value, zero turns and finite duration. buffEffectType keeps its
    /// enum default and buffDesc stays null, while buffName gets an empty string.
    /// </summary>
    public BUFF_INFO()
    {
        buffName = string.Empty;
        buffType = BUFF_TYPE.BFT_NONE;
        value = 0;
        triggerPlayerId = 0;
        remainTurnCount = 0;
        isInfinity = false;
    }

    /// <summary>
    /// Copies every field one by one. Later changes to the copy's turn count or flags leave the
    /// source untouched, and the shared strings are immutable. info must not be null. A field added
    /// to BUFF_INFO has to be added here too, or copies silently drop it.
    /// </summary>
    public BUFF_INFO(BUFF_INFO info)
    {
        buffType = info.buffType;
        buffEffectType = info.buffEffectType;
        buffName = info.buffName;
        value = info.value;
        buffDesc = info.buffDesc;
        triggerPlayerId = info.triggerPlayerId;
        remainTurnCount = info.remainTurnCount;
        isInfinity = info.isInfinity; 
    }
}


////////////////////////////////////////
// [맵]
////////////////////////////////////////

/// <summary>
/// 맵 기본 정보
/// </summary>
public class MAP_BASE_INFO
{
    public int id;
    public string name;
    public string blockPrefabPath;
    public string bgPrefabPath;
    public string spritePath;
    public string dataPath;
}

/// <summary>
/// 맵 로직 정보
/// </summary>
public class MAP_LOGIC_INFO
{
    // 맵 ID
    public Int32 mapID;

    // 사용가능 유유급수 제한
    public Int32 limitLevel;

    // 감옥 갇힘 칸 수
    public Int32 maxPrisonStay;

    // 탈출 비용
    public Int64 prisonBreakCharge;

    // 전체 진행 사이클
    public Int32 battleTotalCycle;

    // 최대 진행 턴
    public Int32 playerTurnLimiTime;

    // 융자 금액
    public Int64 loanAmount;

    // 기본 점령 수
    public Int32 baseBuyoutCount;

    // 맥스 점령 수
    public Int32 maxBuyoutCount;

    // 고스톱 주사위 출현 레벨
    public Int32 doubleDiceLimitCount;

    // 운수사나움 팝업 시간
    public Int32 luckBadPopupTime;

    // 미니배틀 최대 칸 수
    public Int32 miniBattleMaxStep;

    // 미니배틀 승리값
    public double miniBattleSuccessValue;

    // 미니배틀 패배값
    public double miniBattleFailValue;

    // 미니배틀 팝업 시간
    public Int32 miniBattlePopupTime;

    // 로또 보상 칸 수
    public Int32 lottoReward;

    // 세금 금액
    public double taxMoneyValue;

    // 일반 칸 팝업 시간
    public Int32 normalPopupTime;

    // 유령도시 적용 여부
    public Int32 useGhostCity;

    // 유령도시 발현 확률
    public Int32[] ghostCityRate = new Int32[4];

    // 황금소 보상 칸 수별 배율
    public double[] goldCowReward = new double[4];

    // 우주 공간 보상 칸수 / 보상 값
    public Int32[] timeOverBalloonTime = new Int32[2];

    // 스킬 카드 랜덤 획득 시스템 사용 여부
    public Int32 useSkillRandomDraw;

    // 맵에 아이템 드랍 이벤트 기능 사용 여부
    public Int32 useDropItem;

    // 맵에 적용시킬 맵 어빌리티 ID
    public Int32 mapAbilityID;

    // BGM 변경 턴
    public Int32 bgmChangeTurn;

    // 스킬 카드 hud 타입
    public Int32 skillCardHudType;

    // 첫 스킬카드 획득 턴
    public Int32 firstSkillCardGiveTurn;

    // 스킬 카드 획득 주기 턴
    public Int32 skillCardGiveInterval;
}

////////////////////////////////////////
// [이벤트]
////////////////////////////////////////

/// <summary>
/// 이벤트 랜덤 스킬 카드 정보
/// </summary>
public class EVENT_GET_SKILL_CARD_INFO
{
    public Int32 skillID;
    public Int32 prob;
    public string cardFrameResource;
}

/// <summary>
/// 드랍 아이템 정보
/// </summary>
public class EVENT_DROP_ITEM_SETTING_INFO
{
    public int remainTurn;
    public int dropProbInRookie;
    public int dropProbInPro;
    public int dropProbInMaster;
    public int dropProbInGrand;
    public int dropProbID;
    public int dropNumMin;
    public int dropNumMax;
}


public class DROP_ITEM_INFO
{
    public long itemValue;
    public int grade;                //최소 적용 등급
}

/// <summary>
/// 드랍 아이템 확률 정보
/// </summary>
public class EVENT_DROP_ITEM_PROB_INFO
{
    public int dropItemID;
    public int itemType;
    public int iteminfoID;

    public string nameIndex;
    public string messageIndex;

    /// <summary>
    /// All six tier entries are allocated up front, so a lookup by tier never meets null.
    /// </summary>
    public DROP_ITEM_INFO dropItemInfoInRookie = new DROP_ITEM_INFO();
    public DROP_ITEM_INFO dropItemInfoInAdvanced = new DROP_ITEM_INFO();
    public DROP_ITEM_INFO dropItemInfoInPro = new DROP_ITEM_INFO();
    public DROP_ITEM_INFO dropItemInfoInMaster = new DROP_ITEM_INFO();
    public DROP_ITEM_INFO dropItemInfoInGrand = new DROP_ITEM_INFO();
    public DROP_ITEM_INFO dropItemInfoInUnivers = new DROP_ITEM_INFO();
}
////////////////////////////////////////
// [맵 어빌리티]
////////////////////////////////////////

/// <summary>
/// IG-5300 맵 어빌리티 인포
/// </summary>
public class MAP_ABILITY_INFO
{
    public Int32 conditionType;
    public Int32 conditionValue1;
    public Int32 conditionValue2;

    public string nameIndex;
    public string descIndex;

    public string iconName;

    /// <summary>
    /// Starts as an empty list, not null.
    /// </summary>
    public List<SKILL_SCRIPT> scriptList = new List<SKILL_SCRIPT>();
}

////////////////////////////////////////
// [맵 블록통행료]
////////////////////////////////////////

/// <summary>
/// 블록 통행료 정보
/// </summary>
public class BLOCK_TOLL_INFO
{
    public int id;
    /// <summary>
    /// Six toll values per block id, fixed length; each starts at 0.
    /// </summary>
    public Int64[] tolls = new Int64[6];
}

////////////////////////////////////////
// [랭킹]
////////////////////////////////////////

public class RANK_INFO
{
    public int week;
    public int hour;
    public int weekCycle;
}
/// <summary>
/// 랭킹 보상 정보
/// </summary>
public class RANK_REWARD_INFO
{
    public REWARD_ITEM_INFO[] rewardItemInfo;

    /// <summary>
    /// -1 marks a bound or id as not set, so a zero loaded from data can be told apart from an
    /// unset field.
    /// </summary>
    public int rank_id = -1;
    public int rank_min = -1;
    public int rank_max = -1;
    public int grade;

    public Int64 score_min = -1;
    public Int64 score_max = -1;

    // 스킬 카드 장착 수 증가 가능수
    public Int32 view_effect = -1;

    //우승자 or 보상스트링인덱스
    public string rankStringIndex = string.Empty;

    // 칭호 심볼 연출 리소스
    public string displayResource = string.Empty;

    public RANK_REWARD_INFO()
    {
        // Exactly two reward slots, each allocated, so callers can index 0 and 1 without a null
        // check. The three reward slots in JOY_MALL_INFO and MILEAGE_MALL_INFO are not allocated
        // and start null.
        rewardItemInfo = new REWARD_ITEM_INFO[2];

        for (int i = 0; i < 2; i++)
        {
            rewardItemInfo[i] = new REWARD_ITEM_INFO();
        }
    }
}


////////////////////////////////////////
// [VFM-1600 VIP 전착 아이템 정책]
////////////////////////////////////////

public class VIP_ITEM_INSTANCE_INFO
{
    // 인스턴스 아이템 ID
    public int iteminfoID_instance;

    // 판매 아이템 타입
    public int sell_ItemType;

    // 판매 아이템 값
    public Int64 sell_value;
}

/// <summary>
/// Vip 등급별 아이템 지급 정보
/// </summary>
public class VIP_PRIVILEGE_INFO
{
    public int iteminfoID;
    public int count;
}

/// <summary>
/// 전투 보상 정보
/// </summary>
public class BATTLE_REWARD_INFO
{
    /// 승리시 경험치
    public int win_exp;

    /// 패배시 경험치
    public int lose_exp;
}

/// <summary>
/// 조이몰 등급 정보
/// </summary>
public class JOY_MALL_GRADE_INFO
{
    /// <summary>
    /// -1 defaults mark grade and limits not yet loaded.
    /// </summary>
    public int channel_grade = -1;
    public Int64 limit_grade_joy = -1;
    public Int64 limit_use_joy = -1;
}

/// <summary>
/// 조이몰 데이터
/// </summary>
public class JOY_MALL_INFO
{
    /// 상품 식별자
    public int productID = -1;

    //VFN-1200. 조이몰 판매 타입
    public Define.RIBBON_TYPE ribbonType;

    /// 상품 판매 구분 enum SHOP_ITEM_TYPE
    public int saleType = -1;

    /// 상품 1개 구매시 VIP 지급 량
    public int vipGrade = -1;

    /// 판매 상품 타입
    public int sell_ItemType = -1;

    /// 판매 상품 아이템 식별자
    public Int64 sell_value = -1;

    /// 구매 보상 정보
    public REWARD_ITEM_INFO[] rewardItemInfo = new REWARD_ITEM_INFO[3];

    /// 진열 순서(-1일 경우 진열안함)
    public int displayOrder = -1;

    /// 상품 보너스 뱃지 인덱스
    public int displayBonus = -1;

    /// 상품명
    public string nameIndex = string.Empty;

    /// 상품설명
    public string itemDescIndex = string.Empty;

    /// 판매가격(있다면)
    public double displayPrice;

    /// 진열시 리소스(없을 경우 sell_ItemType기반)
    public string displayResource = string.Empty;

    /// 메세지 타입 (1:기간티켓, 2:계정연동);
    public int mallType = -1;

}

/// <summary>
/// VFM-1400 마일리지 몰 데이터
/// </summary>
public class MILEAGE_MALL_INFO
{
    /// 상품 식별자
    public int productID = -1;

    /// 상품 1개 구매시 VIP 지급 량
    public int vipGrade = -1;

    /// 판매 상품 타입
    public int sell_ItemType = -1;

    /// 판매 상품 아이템 식별자
    public Int64 sell_value = -1;

    /// 구매 보상 정보
    public REWARD_ITEM_INFO[] rewardItemInfo = new REWARD_ITEM_INFO[3];

    /// 진열 순서(-1일 경우 진열안함)
    public int displayOrder = -1;

    /// 상품 보너스 뱃지 인덱스
    public int displayBonus = -1;

    /// 상품명
    public string nameIndex = string.Empty;

    /// 상품설명
    public string itemDescIndex = string.Empty;

    /// 판매가격(있다면 > 이벤트별 필요 포인트)
    public double displayPrice;

    /// 디폴트 진열 - 페이지 열때 처음 상태
    public int defaultDisplay;

    /// 진열시 리소스(없을 경우 sell_ItemType기반)
    public string displayResource = string.Empty;

}

/// <summary>
/// 연승 보상 정보
/// </summary>
public class WINNING_STREAKS_REWARD_INFO
{
    /// 연승 횟수
    public int winningCount;

    /// 보상 정보
    public List<REWARD_ITEM_INFO> rewardItemInfo;

    /// <summary>
    /// The list starts empty, so a streak with no rewards still iterates without a null check.
    /// </summary>
    public WINNING_STREAKS_REWARD_INFO()
    {
        winningCount = 0;
        rewardItemInfo = new List<REWARD_ITEM_INFO>();
    }
}

////////////////////////////////////////
// [VFE-1234 가챠 사운드 정보]
////////////////////////////////////////

#region [VFE-1234] 케릭터 가챠 & 스킬 카드 획득

/// <summary>
/// 캐릭터 뽑기 비율
/// </summary>
public class ChracterGachaInfo
{
    /// <summary>
    /// Five ratio slots; a new int array already holds zeros, so each ratio reads 0 until data
    /// fills it.
    /// </summary>
    public int[] gachaTypeRatio = new int[5];

    public ChracterGachaInfo()
    {
        // 배열 초기화
        gachaTypeRatio.Each(x => x = 0);
    }
}

/// <summary>
/// 캐릭터 눈깜빡임 설정 정보
/// </summary>
public class CharacterEyesInfo
{
    // 눈 감기는 시간
    public float closeTime;

    // 눈 떠지는 시간
    public float openTime;
}

/// <summary>
/// 캐릭터 가챠 1차 사운드
/// </summary>
public class CharacterGachaSoundFirst
{
    // 등급
    public int grade;

    // 비율
    public int ratio;

    // 사운드 이름
    public string soundName = string.Empty;

    // 음계
    public int[] tone = new int[3];
}

/// <summary>
/// 캐릭터 가챠 2차 사운드
/// </summary>
public class CharacterGachaSoundSecond
{
    // 캐릭터 인포
    public int characterInfoId;

    // 음색
    public string[] toneSoundName = new string[3];
}

/// <summary>
/// 스킬카드 뽑기 1차 사운드
/// </summary>
public class SkillGachaSoundFirst
{
    // 등급
    public int grade;

    // 비율
    public int ratio;

    // 사운드 이름
    public string soundName = string.Empty;

    // 음계
    public int[] skillSoundTone = new int[2];
}

/// <summary>
/// 스킬카드 뽑기 2차 사운드
/// </summary>
public class SkillGachaSoundSecond
{
    // 타입
    public int skillType;

    // 음계
    public string[] toneSoundName = new string[2];
}

#endregion

////////////////////////////////////////
// [VFE-1243 스킬카드 프리팹]
////////////////////////////////////////

#region [VFE-1243] 스킬카드 프리팹

public class SkillResourceInfo
{
    // 스킬 레벨
    public int level;

    // 일반 연출 프리팹
    public string frame_small = string.Empty;

    // 고급 연출 프리팹
    public string frame_large = string.Empty;
}

#endregion

////////////////////////////////////////
// [VFN-5177 로딩 팁]
////////////////////////////////////////

#region [VFN-5177] 로딩 팁

public class LoadingTipInfo
{
    // 팁 타입
    public LOADING_TIP_INFO_TYPE type;

    // 프리팹 이름
    public string prefabName = string.Empty;

    // 팁 문구 인덱스
    public string tip_stringIndex = string.Empty;

    // 랜덤 비율
    public int randomRatio;

    // 유저 레벨 제한
    public int limitUserLevel;

    // 플레이 횟수 제한
    public int limitPlayCount;
}

#endregion

////////////////////////////////////////
// [VFE-1300 맞춤 메세지 정보]
////////////////////////////////////////

#region [VFE-1300] 맞춤 메세지

/// <summary>
/// 매칭된 직후 팁 정보
/// </summary>
public class MatchingTipInfo : ICloneable, IEquatable<MatchingTipInfo>
{
    // 팁 문구 인덱스
    public string tip_stringIndex = string.Empty;

    // 팁 노출 확률
    public int randomRatio;

    // 유저 최소 제한 레벨
    public int limitUserLevel;

    /// <summary>
    /// Explicit interface member, reachable only through an ICloneable reference; it returns
    /// object, so callers cast back. The copy is member-wise, and every field is an int or an
    /// immutable string, so the copy shares no mutable state.
    /// </summary>
    object ICloneable.Clone()
    {
        return new MatchingTipInfo
        {
            tip_stringIndex = tip_stringIndex,
            randomRatio = randomRatio,
            limitUserLevel = limitUserLevel,
        };
    }

    /// <summary>
    /// Explicit interface member: calling Equals on a MatchingTipInfo variable still resolves to
    /// object.Equals, which is reference equality here. This method runs only through
    /// IEquatable&lt;MatchingTipInfo&gt;, for example via
    /// EqualityComparer&lt;MatchingTipInfo&gt;.Default. other must not be null, since it is
    /// dereferenced without a check. The string test is ordinal and case-sensitive. A new field has
    /// to be added here and in Clone to keep the two in step.
    /// </summary>
    bool IEquatable<MatchingTipInfo>.Equals(MatchingTipInfo other)
    {
        // 팁 문구 인덱스
        if (tip_stringIndex != other.tip_stringIndex)
        {
            return false;
        }

        // 팁 노출 확률
        if (randomRatio != other.randomRatio)
        {
            return false;
        }

        // 유저 최소 제한 레벨
        if (limitUserLevel != other.limitUserLevel)
        {
            return false;
        }

        return true;
    }
}

/// <summary>
/// 타이틀 팁 정보
/// </summary>
public class TitleTipInfo : ICloneable, IEquatable<TitleTipInfo>
{
    // 팁 문구 인덱스
    public string tip_stringIndex = string.Empty;

    // 팁 노출 확률
    public int randomRatio;

    /// <summary>
    /// Member-wise copy through ICloneable only; callers cast the returned object back to
    /// TitleTipInfo.
    /// </summary>
    object ICloneable.Clone()
    {
        return new TitleTipInfo
        {
            tip_stringIndex = tip_stringIndex,
            randomRatio = randomRatio,
        };
    }

    /// <summary>
    /// Explicit interface member, used only through IEquatable&lt;TitleTipInfo&gt;; plain Equals on
    /// the class is reference equality. other must not be null. Keep the compared fields in step
    /// with Clone.
    /// </summary>
    bool IEquatable<TitleTipInfo>.Equals(TitleTipInfo other)
    {
        // 팁 문구 인덱스
        if (tip_stringIndex != other.tip_stringIndex)
        {
            return false;
        }

        // 팁 노출 확률
        if (randomRatio != other.randomRatio)
        {
            return false;
        }

        return true;
    }
}

#endregion

////////////////////////////////////////
// [VFM-1365 공지사항 정보]
////////////////////////////////////////

#region [VFM-1365] 공지사항 정보

/// <summary>
/// 공지사항 정보
/// </summary>
public class NoticeInfo
{
    // 게시물
    public string noticeURL = string.Empty;

    // 공지사항 이미지
    public string noticeImg = String.Empty;
}

#endregion

////////////////////////////////////////
// [VFM-1324 Vip 혜택 문구 정보]
////////////////////////////////////////

#region [VFM-1324] Vip 혜택 문구 정보

/// <summary>
/// Vip 혜택 문구 정보
/// </summary>
public class VipRewardsInfo
{
    // 풀장착 문구(String) viplevel
    public int grade_limit;

    // 고정 문구 Y/N
    public int fix_desc;

    // Str index
    public string reward_desc_index;
};

#endregion

////////////////////////////////////////
// [VFE-1331 캐릭터 감정표현 테이블]
////////////////////////////////////////

#region [VFE-1331] 캐릭터 감정표현 테이블

/// <summary>
/// 캐릭터 감정표현 정보
/// </summary>
public class EMOTION_INFO
{
    // 감정표현 타입
    public int emotionType;

    // 사운드 파일 이름
    public string soundName;

    public string stringID;
}

/// <summary>
/// 캐릭터 별 감정표현 정보
/// </summary>
public class CHARACTER_EMOTION_INFO
{
    // 감정표현 정보
    public EMOTION_INFO[] emotionInfos;

    // 생성자
    public CHARACTER_EMOTION_INFO()
    {
        // Twenty-one slots, all null until filled; each entry has to be created before its fields
        // are set.
        emotionInfos = new EMOTION_INFO[21];
    }
}

#endregion

/// <summary>
/// JMH-290
/// 에셋 사전 로드(UWA) eggs 파일 규칙 수정
/// </summary>
public class PRELOAD_DATA_INFO
{
    // type - 0:default, 1:map_common, 2:map_normal, 3:map_ghostCity, 4:map_locked
    public int type;

    // enum_MAP_ID
    public int mapID;

    // 상황별 프리로드 데이터 파일 명칭
    public string dataName;
}

////////////////////////////////////////
// [VFP-167 캐릭터 뽑기 명칭 및 판매 수량, 비용 수정]
////////////////////////////////////////

/// <summary>
/// 캐릭터 뽑기 여러번 뽑기 정보
/// </summary>
public class CharacterGachaDisplayInfo
{
    // 연속 뽑기 가능 여부
    public int is_continuing;

    // 뽑을 아이템 연출 인덱스1
    public string desc_index1;

    // 뽑을 아이템 연출 인덱스2
    public string desc_index2;

    // 보너스 연출 인덱스
    public string bonus_index;

    // 상품 식별자
    public int product_id = -1;
};

/// <summary>
/// 스킬카드 뽑기 여러번 뽑기 정보
/// </summary>
public class SkillCardGachaDisplayInfo
{
    // 연속 뽑기 가능 여부
    public int is_continuing;

    // 뽑을 아이템 연출 인덱스1
    public string desc_index1;

    // 뽑을 아이템 연출 인덱스2
    public string desc_index2;

    // 보너스 연출 인덱스
    public string bonus_index;

    // 상품 식별자
    public int product_id = -1;
};

// [VFM-1110] 채널 이용권 연출 정보

/// <summary>
/// 채널이용권 정보
/// </summary>
public class ChannelTicketDisplayInfo
{
    // 상품 식별자
    public int product_id = -1;
}

////////////////////////////////////////
// [VFM-1401 도감정보]
////////////////////////////////////////

#region [VFM-1401] 도감 기본 정보

/// <summary>
/// 캐릭터 도감 정보
/// </summary>
public class CharacterBookInfo
{
    // 아이템 인포
    public int iteminfo_id;

    // 최소 등급
    public int min_grade;

    // 최대 등급
    public int max_grade;
}

/// <summary>
/// 스킬카드 도감 정보
/// </summary>
public class SkillCardBookInfo
{
    // 스킬 카드 타입
    public int type;

    //  카드 최소 레벨
    public int min_level;

    // 카드 최대 레벨
    public int max_level;

    // 스킬 카드 등급
    public int drop_class;

    // 스킬 카드 노출 순서
    public int order;

    // 스킬 카드 설명
    public string desc_index;

    public string desc_link_index;
}

#endregion

////////////////////////////////////////
// [VFM-1420 핫딜 기용권 데이터]
////////////////////////////////////////

#region [VFM-1420] 핫딜 기용권 기본 정보

/// <summary>
/// 핫딜 이용권 기본 정보
/// </summary>
public class HotDealCharacterInfo : ICloneable, IEquatable<HotDealCharacterInfo>
{
    // 캐릭터 핫딜 기용권 식별자
    public int item_character_ticket_id;

    // 캐릭터 아이디
    public int item_character_id;

    // 캐릭터 아이템 등급
    public int grade;

    /// <summary>
    /// Member-wise copy of the three int fields through ICloneable only; callers cast the result
    /// back.
    /// </summary>
    object ICloneable.Clone()
    {
        return new HotDealCharacterInfo
        {
            item_character_ticket_id = item_character_ticket_id,
            item_character_id = item_character_id,
            grade = grade
        };
    }

    /// <summary>
    /// Explicit interface member, used only through IEquatable&lt;HotDealCharacterInfo&gt;; plain
    /// Equals on the class is reference equality. other must not be null. All three ids must match;
    /// keep this list in step with Clone.
    /// </summary>
    bool IEquatable<HotDealCharacterInfo>.Equals(HotDealCharacterInfo other)
    {
        if (item_character_ticket_id != other.item_character_ticket_id)
        {
            return false;
        }
        if (item_character_id != other.item_character_id)
        {
            return false;
        }
        if (grade != other.grade)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// 스킬 카드 핫딜 기용권 기본 정보
/// </summary>
public class HotDealSkillCardInfo
{
    /// 스킬 카드 핫딜 기용권 식별자
    public int item_skillcard_ticket_id;

    /// 스킬 카드 아이디
    public int item_skillcard_id;
}

#endregion


////////////////////////////////////////
// [VFN-2800 싱글 NPC 데이터]
////////////////////////////////////////

#region [VFN-2800] 싱글 NPC 데이터

public class SINGLE_NPC
{
    // 싱글 NPC 인덱스
    public Int32 index;

    // 페이크유저용 OX 값
    public bool fakeuser;

    // 노출 조건 - 등급티켓 구간
    public Int32 play_type_grade;

    // 캐릭터 고유 아이템 ID
    public Int32 character_index;

    // 캐릭터 등급
    public Int32 character_grade;

    // 캐릭터 레벨
    public Int32 character_level;

    // 주사위 고유 아이템 ID
    public Int32 dice_index;

    // 주사위 등급
    public Int32 dice_grade;

    // 스킬 인덱스리스트
    public Int32[] skill_index = new Int32[9];
}

/// <summary>
///  VFN_3000 mission_data 페이크 유저 이모티콘 정보
/// </summary>
public class FAKEUSER_EMOTICON
{
    // 이모티콘 호출 시간 최소
    public int min_time;

    // 이모티콘 호출 시간 최대
    public int max_time;

    // 이모티콘 출력 확률
    public int probability;

    // 랜덤 이모티콘 -> 이모티콘 type 리스트
    public List<int> emoticon_type_list = new List<int>();
}

#endregion

/// <summary>
/// HUD 주사위 색 정보 (헤더)
/// </summary>
public class HONOR_REWARD
{
    public int rankHonorIdx;
    public string hudIconName;
    public string groundEffectName;
}

/// <summary>
/// 캐릭터 TailEffect 정보
/// </summary>
public class CHARACTER_TAIL_EFFECT
{
    public int gradeIdx;
    public string tailEffectName;
}

public class NETWORK_STATUS
{
    public Int64 refresh_time;
    public Int64 network_best;
    public Int64 network_good;
    public Int64 network_normal;
}

////////////////////////////////////////
// [주사위 연출 이펙트 정보]
////////////////////////////////////////

#region [VFM-1338] 아이템 상점 (상자) 통한 판매 정책
public class DICE_EFFECT
{
    public int itemInfoID;
    public int bouncePoint;

    public string bouncePointSound;
    /// <summary>
    /// Each effect and sound array here has six entries, fixed at construction, and every entry is
    /// null until data fills it.
    /// </summary>
    public string[] tailEffectName = new string[6];    // 육위각 이펙트
    public string[] bounceEffectName = new string[6];  // 탄젠트 이펙트
    public string[] bounceSpecialEffectName = new string[6];  // SpecialBounce 이펙트
    public string[] bounceGlobalEffectName = new string[6];
    public string[] bounceSoundName = new string[6];
    public string[] bounceSpecialSoundName = new string[6];
}
#endregion

////////////////////////////////////////
// [VFS-1865 캐릭터 전시 데이터]
////////////////////////////////////////

public class CharacterAbilityDisplay
{
    // 특성 타입
    public int abilityType;

    // 표시 여부
    public int abilityDisplay;

    // 비활성시 특성명 색상
    public string disableNameColor;

    // 비활성시 특성내용에 표시 문구
    public string disableString;
}

#region [VFS-1863 광역주기 - 데일리 버프 이벤트 정보]

public class TodayBuffEventInfo
{
    public Define.DAY_BUFF_EVENT dayBuffEvent;
    public string textureName;
    public string titleIndex;
    public string descIndex;
};

#endregion

#region [VFU-2048 국기 리소스 정보]
public class NationalFlagInfo
{
    // 국기 식별 ID
    public int flagID;

    // MCC 값
    public int mcc;

    // 국가 현지화 코드
    public string countryCode;

    // 국가명 현지화 키값
    public string stringIndex;

    // 리소스 경로
    public string resourcePath;
}

#endregion

#region [CSV - URL]

public class UrlInfo
{
    public int index;
    public string url_android;
    public string url_ios;
    public bool btn_enable;
};

#endregion

////////////////////////////////////////
// [VFS-1937 로비 맵스킨 자동 결정 규칙 추가]
////////////////////////////////////////

#region [VFS-1937] 로비 맵스킨 자동 결정 규칙 추가

/// <summary>
/// 맵스킨 선택비중정보
/// </summary>
public class MAP_SKIN_INFO
{
    // 맵스킨 배경
    public string mapBGImageName;

    // 맵스킨 BGM
    public string mapBGMName;

    // (UX Pack #1) 맵스킨별 배경이미지 / 타원 or None
    public string ChooseBGName;

    // 맵 선택 비중
    public int rate;

    // 타원유무(영상 통화창에 들어갈때)
    public bool useVignetting;
};

public class MAP_SKIN_INFO_LIST
{
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<MAP_SKIN_INFO> list = new List<MAP_SKIN_INFO>();
};
#endregion

#region [VFX-0733 결정난 조이 평균값 표시 기능]
public class JOY_GRADE_DISPLAY_INFO
{
    public long min;

    public long max;

    public string dispIndex;
}
#endregion

////////////////////////////////////////
// [VFO-3000 편성 완료] 관련 파트 데이터
////////////////////////////////////////

#region [편성 완료] - 완성된 파트 정보
public class COMPLETE_PARTS_INFO
{
    /// 부품 구분 번호 / CTI
    public int itemType = 0;

    /// 부품 고유 식별자 / ItemInfoID
    public int itemInfoID = 0;

    /// 부품 값 / ItemValue
    public long itemValue = 0;

    /// 부품 등급 / Grade
    public int grade = 0;

    /// 부품 강화 단계 / Enchant
    public int enchantValue = 0;

    /// <summary>
    /// Reads 24 bytes in this order: Int32 type, Int32 info ID, Int64 value, Int32 grade, Int32
    /// enchant. BinaryReader reads them little-endian. Reordering a read or changing its width
    /// shifts every later field in the stream. If fewer than 24 bytes remain, BinaryReader throws
    /// EndOfStreamException.
    /// </summary>
    public void Decoding(System.IO.BinaryReader br)
    {
        itemType = br.ReadInt32();
        itemInfoID = br.ReadInt32();
        itemValue = br.ReadInt64();
        grade = br.ReadInt32();
        enchantValue = br.ReadInt32();
    }
}
#endregion

#region [편성 완료] - 기간 도달시 지급 아이템 정보
/// <summary>
/// partsInfo has ten slots that start null, while rewardInfo is allocated up front. startTime,
/// startEnd and limitCount default to -1 as not-set markers.
/// </summary>
public class COMPLETE_ITEM_INFO
{
    /// 편성 완료 시 제공한 타입 종류
    public string index = string.Empty;

    /// 타입 시작시간
    public long startTime = -1;

    /// 타입 종료시간
    public long startEnd = -1;

    /// 지급 횟수 체크
    public int limitCount = -1;

    /// 아이템명
    public string nameIndex = string.Empty;

    /// 아이템 설명
    public string messageIndex = string.Empty;

    /// 받기 보상설정 확인창의 탄생! 연출용 리소스 - Prefabs/LobbyCharacter/Prefab/(리소스 명)
    public string displayResource = string.Empty;

    /// 보상
    public REWARD_ITEM_INFO rewardInfo = new REWARD_ITEM_INFO();

    /// 부품들
    public COMPLETE_PARTS_INFO[] partsInfo = new COMPLETE_PARTS_INFO[10];
}
#endregion

#region [VFO-4230 아이템 소비 = 팝업으로 처리] 
public class TICKET_DETAIL_INFO
{   
    /// ticket index
    public int index = -1;

    // 포함된 아이템 ID List
    public List<int> lstTicketContainsID = new List<int>();
}

/// <summary>
/// Extends TICKET_DETAIL_INFO, so it carries index and the contained-ID list alongside its own
/// grade list.
/// </summary>
public class TICKET_DETAIL_CHAR_INFO : TICKET_DETAIL_INFO
{
    // 포함된 캐릭터 등급 List
    public List<int> lstCharGrades = new List<int>();
}
#endregion

#region [VFS-2030 전투시 캐릭터 스탯 버프 적용]
public class CHARACTER_STAT_BUFF_INFO
{
    /// index
    public int index;

    /// 스탯치 상승치
    public int stat_value;

    /// 이벤트 시작 시간
    public string start_time;

    /// 이벤트 종료 시간
    public string end_time;

    /// 스탯 이름 Str index
    public string stat_string_key;

    /// 시간 Str Index
    public string time_string_key;
}
#endregion

#region SKW-1415 조이 얻는 연출 개선
public class IAP_POPUP_STORE_INFO
{
    // id csv값
    public Int32 storeInfoID;  

    // 상점이 보여줄 씬 (각씬에서 대기중인 상점이 있을 경우에만 표시)
    public GameGlobal.SCENE appearSceneType;

    // 노출 조건 (해당 리스트에서 하나라도 겹칠 시 노출)
    public IAP_POPUP_STORE_APPEAR_CONDITION appearCondition;

    // 상점 대상 IAP 상품 ID
    public Int32 iap_package_productID;

    // 상점 타이틀 스트링 인덱스
    public string titleStringIndex;

    // 상품 노출조건 최소 VIP 등급
    public Int32 vipLevelMin;

    // 상품 노출조건 최대 VIP 등급
    public Int32 vipLevelMax;

    // 상품 노출조건 최소 유저 레벨
    public Int32 userLevelMin;

    // 상품 노출조건 최대 유저 레벨
    public Int32 userLevelMax;

    // 장착캐릭터 등급 노출 조건 최소 값
    public Int32 equipCharGradeMin;

    // 장착캐릭터 등급 노출 조건 최대 값
    public Int32 equipCharGradeMax;

    // 장착캐릭터 레벨 노출 조건 최소 값
    public Int32 equipCharLevelMin;

    // 장착캐릭터 레벨 노출 조건 최대 값
    public Int32 equipCharLevelMax;

    // 소지캐릭터 갯수 노출 조건 최소 값
    public Int32 ownCharCountMin;

    // 소지캐릭터 갯수 노출 조건 최대 값
    public Int32 ownCharCountMax;

    // 장착주사위 등급 노출 조건 최소 값
    public Int32 equipDiceGradeMin;

    // 장착주사위 등급 노출 조건 최대 값
    public Int32 equipDiceGradeMax;

    // 장착캐릭터 스킬 등급합 노출 조건 최소 값
    public Int32 equipSkillGradeSumMin;

    // 장착캐릭터 스킬 등급합 노출 조건 최대 값
    public Int32 equipSkillGradeSumMax;

    // 소지캐릭터 스킬 갯수 노출 조건 최소 값
    public Int32 ownSkillCountMin;

    // 소지캐릭터 스킬 갯수 노출 조건 최대 값
    public Int32 ownSkillCountMax;

    // 소유조이 노출 조건 최소 값
    public Int64 joyMin;

    // 소유조이 노출 조건 최대 값
    public Int64 joyMax;

    // 구매 완료 후 노출 중단 시간
    public Int32 delayBuyHour;

    // 상점 팝업 노출 후 noShow 까지 시간
    public Int32 delayViewHour;

    // 상품 사용자 정의 ID
    public Int32 packageCustomID = -1;

    /// <summary>
    /// Leaves every field at its default, 0 or null, except packageCustomID, whose initializer sets
    /// -1.
    /// </summary>
    public IAP_POPUP_STORE_INFO()
    {

    }
}
#endregion

#region [VFM-1353 소셜 팀 전용 요청 페이스북 연동 리워드 정책 작업]
public class FACEBOOK_MISSION_INFO
{
    /// 미션 그룹(Login, Connect)
    public string group;

    /// 이미지 리소스 파일명
    public string imageName;

    /// 제목 String Index
    public string titleStringIndex;

    /// 설명 String Index
    public string descStringIndex;

    /// <summary>
    /// Looks up each column by name, so the four names here must stay in step with the CSV headers.
    /// </summary>
    public FACEBOOK_MISSION_INFO(Aether.Csv.Record record)
    {
        group = record.GetField("group").Get<string>();
        imageName = record.GetField("imageName").Get<string>();
        titleStringIndex = record.GetField("titleStringIndex").Get<string>();
        descStringIndex = record.GetField("descStringIndex").Get<string>();
    }
}
#endregion

#region
public class CHOOSE_FONT_INFO
{
    public string dynamicFont;
}

#endregion

////////////////////////////////////////
// [VFM-1352 소셜 팀 전용] 해당 정보 클래스
////////////////////////////////////////

#region [ Facebook 업적 데이터 구성 ]
public class FACEBOOK_ACHIEVEMENT_DISPLAY_INFO
{
    /// seq
    public int seq;

    /// 리소스 명
    public string imageName;

    /// 이미지 리소스 다운로드 URL
    public string imageUrl;

    /// 업적명 스트링
    public string titleStringIndex;

    /// 설명
    public string descStringIndex;
}
#endregion

////////////////////////////////////////
// [VFS-1940 1사 1케릭터 테이블 추가]
////////////////////////////////////////
#region [브랜드 정보 - 1사 1케릭터]
/// 캐릭터별 HUD 이미지 색상 관련 인덱스
public class CHARACTER_HUD_COLOR
{
    /// 캐릭터 아이템 정보 ID
    public int characterID = 0;

    /// 재료에 따른 색상 1 및 2, 3 ~ n 다수 이상(일경우 밑 이미지를 보지 않는다)
    public bool isNumerousMaterials = false;

    /// 컬러 태이블 식별 아이디
    public Dictionary<HUD_TYPE, int> colorID = new Dictionary<HUD_TYPE, int>();
}

/// <summary>
/// 색상 인덱스에 따른 컬러 셋팅 정보
/// Hex값에는 FF가 빠진 6Byte로만 작성한다.
/// </summary>
public class CHARACTER_HUD_COLORSET
{
    /// 컬러 식별 아이디
    public int colorID = 0;

    /// 칠할 부위 색상값
    public string paintColor;

    /// 재료에 따른 색상 1 및 2, 3 ~ n 다수 이상(일경우 밑 이미지를 보지 않는다)
    public string[] materialColor = new string[3];

    /// 지붕 왼쪽 채색(상단)
    public COLORSET gradient_Top = new COLORSET();

    /// 지붕 Left 오른쪽 채색(하단)
    public COLORSET gradient_Bottom = new COLORSET();

    /// (HUD) 지붕/재료 위 캐릭터 이름/동급 배경
    public COLORSET bg = new COLORSET();

    /// (HUD) 보유 자금 및 결투 보유자금
    public COLORSET moenyBg = new COLORSET();

    /// (HUD) 미니 게임 승패 부분
    public COLORSET minibattleNameFrame = new COLORSET();

    /// (HUD) 게이지
    public COLORSET gauge = new COLORSET();

    /// (HUD) 캐릭터 초상화
    public COLORSET portraitBg = new COLORSET();

    /// (HUD) 캐릭터 초상화
    public COLORSET portraitFrame = new COLORSET();

    /// (HUD) 캐릭터 이름 string
    public COLORSET characterName = new COLORSET();

    /// (HUD) 동급 Rank
    public COLORSET ranking = new COLORSET();

    /// (회원정보창) 소유 캐릭터
    public COLORSET CharacterName_UserInfo = new COLORSET();

    /// (회원정보창) 소속 길드
    public COLORSET GuildName_UserInfo = new COLORSET();

    /// 편성창 힌트 다이얼로그
    public COLORSET BrushColor_UserInfo = new COLORSET();

    /// Draw Mode name frame
    public COLORSET drawNameFrame = new COLORSET();
}

/// <summary>
/// Keeps one color both as the hex text read from data and as the converted UnityEngine.Color; Init
/// sets both together.
/// </summary>
public class COLORSET
{
    public string hexColor;
    public UnityEngine.Color rgbColor;

    /// <summary>
    /// alpha is on a 0–255 scale. Any value above 0 is divided by 255, and 0 or below means fully
    /// opaque. Example: alpha 128 gives 128/255 ≈ 0.502, and alpha 0 gives 1.0.
    /// </summary>
    public void Init(string hexcolor, float alpha)
    {
        hexColor = hexcolor;
        if (alpha > 0.0f)
        {
            rgbColor = MakeRBGColor(hexcolor, alpha / 255.0f);
        }
        else
        {
            rgbColor = MakeRBGColor(hexcolor, 1.0f);
        }
    }

    /// <summary>
    /// Parses the first six characters as RRGGBB hex pairs, each divided by 255, and ignores
    /// anything after them. Example: "FF8000" gives r = 1, g = 128/255 ≈ 0.502, b = 0. Null or
    /// empty input yields black with the given alpha.
    /// </summary>
    private UnityEngine.Color MakeRBGColor(string hexcolor, float alpha)
    {
        UnityEngine.Color coltmp = new UnityEngine.Color(0f, 0f, 0f, alpha);
        if (hexcolor != null && hexcolor.Length > 0)
        {
            // A string shorter than six characters makes Substring throw, and a pair that is not
            // hex, such as one holding '#', makes int.Parse throw. Both end in the catch below.
            try
            {
                // Takes the whole string unchanged; nothing is trimmed and no prefix is stripped.
                string hex = hexcolor.Substring(0, hexcolor.Length);
                coltmp.r = int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier) / 255f; //Convert Red from hex to RGB
                coltmp.g = int.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier) / 255f; //Convert Green from hex to RGB
                coltmp.b = int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier) / 255f; //Convert Blue from hex to RGB
            }
            catch (System.Exception e)
            {  //Catch errors
                Debug.Log("Could not convert " + hexcolor + " to Color. " + e);
                // The failure result has alpha 0 as well, so it is invisible rather than opaque
                // black, which differs from the null or empty result.
                return new UnityEngine.Color(0f, 0f, 0f, 0f); //return transparent black if an error ocurred
            }
        }
        return coltmp;
    }
}
#endregion

#region [브랜드 정보 - 현지화 정책]
public class MCCToRegionIDInfo
{
    public string region_id;

    public List<string> mccList = new List<string>();
}
#endregion

#region [특수 상품 정보 - IAP 정책 3차]
public class SPECIAL_SHOP_UI
{
    // 식별자
    public int id = 0;

    // 연쇄 풀장착 개수
    public int rewardNum = 0;

    // 로비 폴더 리소스 경로
    public string lobbyIconPath;

    // 캐릭터 폴더 리소스 경로
    public string characterPath;
}

public class SPECIAL_SHOP_DISPLAY_ITEM
{

    // 지급하는 아이템의 Type(SellType-CTI 참고)
    public int type = 0;

    // 지급하는 아이템의 ID(Character 식별자, Dice 식별자 등)
    public int infoID = 0;

    // 아이템에 들어가는 최소 Value(캐릭터 등급 등)
    public Int64 minValue = 0;

    // 연출에 사용할 Path(Resource폴더 하위에 시작하며 끝에 '/'는 붙히지 않음)
    public string resourcePath;

    // 특수 상품 표기용 String Index
    public string name_stringIndex;

    // 패키지 만 있을 때 String Index
    public string name_package_stringIndex;

    // 패키지 + $ 있을 때 String Index
    public string value_package_stringIndex;
}
#endregion

#region [클래스 다운 정보]
public class CLASS_DOWN
{
    public int productID = 0;                  // 해당 클래스다운에서 사용하는 판매앵커 ID
    public int iapProductID = 0;               // 해당 상품이 속한 IAP 패키지ID
    public int durationTime = 0;               // 판매 기간
    public int coolTime = 0;                   // 다시 보이기전 쿨타임
    public int priority = 0;                   // 우선순위
    public int probability = 0;                // 판매 확률
    public int beforeDisplayPrice = 0;         // 할인전 가격
    public int displayPrice = 0;               // 할인후 판매가
    public int buyMax = 0;                     // 판매 갯수 제한
    public string titleStringIndex;       // 타이틀의 String Index
    public string descStringIndex;        // 상품명의 String Index
}
#endregion

#region [유휴 모션 정보]
public class IdleMotionInfo
{
    /// <summary>
    /// 유휴 모션 명칭
    /// </summary>
    public string motionName;

    /// <summary>
    /// 유휴 모션 발생 확률(%)
    /// </summary>
    public Int32 playRate;
}
#endregion

#region [VFU-3341 현지화 광고 정책]
public class IngameAd
{
    // 전장별 광고 타입 리스트
    public List<int> lstRegion = new List<int>();

    // 전장별 광고 플레이 횟수 리스트
    public List<int> lstPlayCount = new List<int>();
}

public class LOCATION_LIMITED_CONTENTS_INFO
{
    /// <summary>
    /// Both region lists start empty rather than null.
    /// </summary>
    public List<int> lstAllowedRegionID = new List<int>();
    public List<int> lstDeniedRegionID = new List<int>();
}
#endregion

#region [VFU-2493 광고 정책]
public class AD_LIMITED_CONTENTS_INFO
{
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<int> lstValue = new List<int>();
}
#endregion

#region [VFM-1580 인게임 글로벌 할인 팩 정책]
public class GRADUAL_GROUP_INFO
{
    public int groupNo;                 // 묶음
    public int orderNo;                 // 순서
    public int priceValue;              // 조이
}
#endregion

#region [치트 컨트롤러 팝업 정보]
public class CHEAT_POPUP_INFO
{
    public int no;                        // 순서 ID
    public string title;           // 제목 스트링 인덱스
    public string content;        // 본문 스트링 인덱스
    public string value_1;          // Binding 변수명(1)
    public string value_2;          // Binding 변수명(2)
    public string value_3;          // Binding 변수명(3)
    public string value_4;          // Binding 변수명(4)
    public string btn_ok;          // 확인 버튼명 스트링 인덱스
    public string btn_cancel;      // 취소 버튼명 스트링 인덱스
}
#endregion

#region [치트 컨트롤러 토스트 정보]
public class CHEAT_TOAST_INFO
{
    public int no;                        // 순서 ID
    public string type;                   // 토스트 타입
    public string content;         // 본문 스트링 인덱스
    public string value_1;          // Binding 변수명(1)
    public string value_2;          // Binding 변수명(2)
    public string value_3;          // Binding 변수명(3)
    public string value_4;          // Binding 변수명(4)
}
#endregion

#region [VFO-4835] 튜토리얼 컨텐츠 개선
public class GAME_GUIDE_OVERVIEW_INFO
{
    /// 튜토리얼 종류 구분 - 인게임 or 아웃게임
    public int type;

    /// index
    public int index;

    /// 튜토리얼 ID
    public int tutorial_ID;

    /// 보상 지급 타입
    public int reward_itemtype_1;

    /// 보상 지급 ID
    public int reward_itemInfoID_1;

    /// 보상 지급 양
    public int reward_itemvalue_1;

    /// 보상 지급 타입
    public int reward_itemtype_2;

    /// 보상 지급 ID
    public int reward_itemInfoID_2;

    /// 보상 지급 양
    public int reward_itemvalue_2;
}

public class GAME_GUIDE_OUTGAME_INFO
{
    /// 튜토리얼 ID
    public int tutorial_ID;

    /// 선행 튜토리얼 ID
    public int prev_tuto_ID;

    /// 지급 조건 (필요 칭호 레벨)
    public int user_level;

    /// 순서
    public int order;

    /// 제한사항
    public string limitation;

    /// 강제완료 조건
    public string forcedCompleteCondition;

    /// 달성 조건
    public string condition;

    /// 달성 조건 서브데이터
    public string condition_subdata;

    /// 이벤트 타입
    public string event_type;

    /// 이벤트 데이터 1
    public string event_subdata_1;

    /// 이벤트 데이터 2
    public string event_subdata_2;

    /// 튜토리얼 종료 타입
    public string finish_type;

    /// 튜토리얼 종료 인수
    public string finish_args;
}

public class GAME_GUIDE_LOBBY_UI_TOOLTIP_INFO
{
    /// 튜토리얼 ID
    public int tutorial_ID;

    /// 툴팁 우선순위
    public int priority;

    /// 팝업 활성화 되어있을 때 표시 여부 (제한적 진입 구분)
    public string enter_location;

    /// 바인딩 변수
    public string tooltip_subdata_1;

    /// 바인딩 변수
    public string tooltip_subdata_2;
}

public class GAME_GUIDE_TOOLTIP_INFO
{
    // 화살표 타입
    public int id;

    // 화살표 방향
    public string arrowDirection;

    // 화살표 위치
    public int arrowPosition;

    // 타겟과 화살표 공백
    public int gap;

    // 폰트 크기
    public int fontSize;

    // 스크롤뷰 클리핑 처리
    public bool needClipping;

    // 동적 툴팁 리사이징 방향
    public string resizeDirection;

    // 유휴 모션 구분
    public int playIdleMode;
}
#endregion

#region [VFM-5097 기본 푸시 설정 부터 ON 으로 처리]
public class LOCAL_BASIC_PUSH
{
    public int index;
    public string titleStringIndex;
    public string descStringIndex;
}
#endregion

#region [VFU-2978 SoundEffectConfig 와 SoundEffect 정리 ]
public class SoundEffectInfo
{
    public string fileName;     // 파일명
    public int overlapCount;    // 동시재생수
}
#endregion

#region [VFS-1295 룰렛보상 캐릭터 송출]
/// <summary>
/// 캐릭터 판매 설정 정보
/// </summary>
public class CHARACTER_SHOP
{
    public int characterID = 0;            // 캐릭터 아이템 정보 ID
    public int order = 0;                  // 캐릭터 노출 순서
    public int grade = 0;                  // 캐릭터 초기 등급
    public int sellAssetType = 0;          // 판매 자산 타입

    public int sellPrice = 0;              // 판매 가격
    public int newProductFlag = 0;         // 신제품 체크
}

/// <summary>
/// 캐릭터 레벨업 설정 정보
/// </summary>
public class CHARACTER_LEVELUP
{
    public int grade = 0;              // Grade
    public int level = 0;              // Level

    public int assetType = 0;          // 자산 구분
    public long assetPrice = 0;        // 자산 가격
}

public class REWARD_ITEM_INFO
{
    public int reward_ItemType = 0;
    public int reward_iteminfoID = 0;
    public long reward_iteminfo_value = 0;
    public string nameIndex = string.Empty;
    public string messageIndex = string.Empty;

    /// <summary>
    /// Reads 80 bytes: Int32 item type, Int32 info ID, Int64 value, then two fixed 32-byte blocks
    /// for the name and message indexes. The blocks are always 32 bytes whatever the text length,
    /// so read order and sizes must match the stream layout byte for byte.
    /// </summary>
    public void Decoding(System.IO.BinaryReader br)
    {
        reward_ItemType = br.ReadInt32();
        reward_iteminfoID = br.ReadInt32();
        reward_iteminfo_value = br.ReadInt64();
        nameIndex = Utility.ByteToString(br.ReadBytes(32));
        messageIndex = Utility.ByteToString(br.ReadBytes(32));
    }
}

public class CHARACTER_QUICK_UPGRADE
{
    public int grade = 0;              // Grade
    public int assetType = 0;          // 자산 구분
    public long assetPrice = 0;        // 자산 가격
}
#endregion
