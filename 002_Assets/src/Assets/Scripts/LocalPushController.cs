using UnityEngine;
using System.Collections;
using System;
using GodLib;
using System.Collections.Generic;

internal class LocalPushController : MonoBehaviour
{
    public enum TYPE
    {
        TREASUREBOX = 1,                //보물 상자
        GUILDMATCH = 2,                 //길드전
        GUILDMATCHREWARD = 3,           //길드전 보상
        RANKINGREWARD = 4,              //랭킹 보상
        SKILLCARDFREE = 5,              //스킬 카드 무료
        NEWBIESTAMP = 6,                //뉴비 출석 이벤트 보상 (1일)
        NEWBIESTAMP_2ND = 7,            //뉴비 출석 이벤트 보상 (3일) - 2번째 보상
        WINNINGSTREAKS_MATCH = 8,       //연승 매치 이벤트
    };

    struct LocalPushInfo
    {
        public int _push_id;

        public int _push_year;
        public int _push_month;
        public int _push_day;

        public int _push_hour;
        public int _push_minute;
    }

    const int PUSH_START_INDEX = 10000;
    const int PUSH_DAY_COUNT = 5;

    private static LocalPushController s_Instance;

    public static LocalPushController instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(LocalPushController)) as LocalPushController;

                if (s_Instance == null)
                {
                    GameObject oNewSound = new GameObject();
                    oNewSound.name = "LocalPushController";
                    s_Instance = oNewSound.AddComponent(typeof(LocalPushController)) as LocalPushController;
                    DontDestroyOnLoad(s_Instance);
                }
            }

            return s_Instance;
        }
    }

    private void Awake()
    {
        GameObject platformRoot = GameObject.Find("PlatformControllerBase");
        if (platformRoot == null)
        {
            platformRoot = new GameObject("PlatformControllerBase");
            UnityEngine.Object.DontDestroyOnLoad(platformRoot);
        }
        platformRoot.transform.localPosition = Vector3.zero;
        platformRoot.transform.localScale = Vector3.one;
        platformRoot.transform.localRotation = Quaternion.identity;

        transform.parent = platformRoot.transform;
    }

    public void Init()
    {
        SetActive(false);
    }

    IEnumerator SetLPStart()
    {
        MLog.LogInfo("[LP_Unregist]");

        if (!LP_TreasureBox())
        {
            LP_Unregist(TYPE.TREASUREBOX);
        }
        yield return null;

        //길드 매치
        GuildManager.instance.SendGuildSeasonInfo((bool success) =>
        {
            //코루틴 끝나면 gameobject가 사라질 수 있으므로
            if (this == null || this.gameObject == null || NetworkProcess.Instance()._showDisconnectPopup)
                return;
            if (!LP_GuildMatch())
            {
                LP_Unregist(TYPE.GUILDMATCH);
            }

        });

        yield return null;
        if (!LP_GuildMatchReward())
        {
            LP_Unregist(TYPE.GUILDMATCHREWARD);
        }
        yield return null;

        if (!LP_RankingReward())
        {
            LP_Unregist(TYPE.RANKINGREWARD);
        }
        yield return null;

        if (!LP_SkillcardFree())
        {
            LP_Unregist(TYPE.SKILLCARDFREE);
        }
        yield return null;

        if (!LP_NewbieStampReward())
        {
            LP_Unregist(TYPE.NEWBIESTAMP);
            LP_Unregist(TYPE.NEWBIESTAMP_2ND);
        }
        yield return null;

        if (!LP_WinningStreaksMatch())
        {
            LP_Unregist(TYPE.WINNINGSTREAKS_MATCH);
        }
        yield return null;

        GameGlobal.Instance().isRegistLocalPush = true;
    }

    IEnumerator SetLPStop()
    {
        DateTime _time = DateTime.Now;

        // 이전에 사용됐던 빌드를 위하여 예외 처리
        if (PlayerPrefs.HasKey("LOCAL_PUSH_COUNT"))
        {
            int local_push_count = PlayerPrefs.GetInt("LOCAL_PUSH_COUNT");
            for (int push_index = 0; push_index < local_push_count; ++push_index)
            {
                LocalPushController.CancelLocalPushAnd(PUSH_START_INDEX + push_index);
            }
            PlayerPrefs.DeleteKey("LOCAL_PUSH_COUNT");
        }

        int charge = PlayerPrefs.GetInt("LOCALPUSH_CHARGE", 0);
        if (charge != 0)
        {
            LocalPushController.CancelLocalPushAnd(charge);
        }
        PlayerPrefs.DeleteKey("LOCALPUSH_CHARGE");

        foreach (TYPE type in Enum.GetValues(typeof(TYPE)))
        {
            LP_Unregist(type);
        }

        yield return null;
    }

    /// <summary>
    /// 로컬푸시 기본 세팅
    /// </summary>
    /// <param name="type">LOCAL_BASIC_PUSH.basicPush_id</param>
    /// <param name="addSecond">현재로부터 추가할 초</param>
    void LP_Regist(TYPE type, long addSecond, string str1 = "")
    {
        if (!DataManager.instance._dicBasicPush.ContainsKey((int)type))
            return;

        // 로컬푸시 등록
        DateTime AddTime = DateTime.Now.AddSeconds(addSecond);
        MLog.LogInfo("[LP_Regist] " + type.ToString() + ": " + AddTime.ToString() + "(" + addSecond + ")");

        LOCAL_BASIC_PUSH basicPush = DataManager.instance._dicBasicPush[(int)type];

        string title = StringManager.Instance().GetString(basicPush.titleStringIndex);
        string message = StringManager.Instance().GetSpecialString(basicPush.descStringIndex, str1);

        LocalPush(PUSH_START_INDEX + (int)type, title, message
            , AddTime.Year, AddTime.Month, AddTime.Day, AddTime.Hour, AddTime.Minute);
    }

    void LP_Unregist(TYPE type)
    {
        LocalPushController.CancelLocalPushAnd(PUSH_START_INDEX + (int)type);
    }

    /// <summary>
    /// 보물상자
    /// </summary>
    bool LP_TreasureBox()
    {
        if (!GameGlobal.Instance().GetTreasureboxSoldout(Define.TREASURE_BOX_TYPE.SALE_NORMAL))
            return false;

        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.TREASURE_BOX);
        if (remindTime <= 0)
            return false;

        LP_Regist(TYPE.TREASUREBOX, remindTime);
        return true;
    }

    /// <summary>
    /// 길드전 알림
    /// </summary>
    bool LP_GuildMatch()
    {
        //길드에 가입되어 있지 않음
        if (GameGlobal.Instance().OwnerInfo.guildSeq <= 0) return false;

        // 길드 매치 참여 중
        if (GuildManager.instance.IsGuildMatchTime()) return false;

        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.GUILD_MATCH);
        if (remindTime <= 0) return false;

        LP_Regist(TYPE.GUILDMATCH, remindTime);
        return true;
    }

    /// <summary>
    /// 길드전 보상 알림
    /// </summary>
    bool LP_GuildMatchReward()
    {
        //길드에 가입되어 있지 않음
        if (GameGlobal.Instance().OwnerInfo.guildSeq <= 0) return false;

        //리더보드 정보 없음
        if (GuildManager.instance._guildSeasonInfo == null) return false;

        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.GUILD_REWARD);
        if (remindTime <= 0) return false;

        //이미 업데이트 함
        string cache = PlayerPrefs.GetString(PlayerPrefsKey.LP_GUILD_REWARD);
        if (cache.CompareTo(GuildManager.instance._guildSeasonInfo._thisWeekEndTime.ToString()) != 0) return false;

        LP_Regist(TYPE.GUILDMATCHREWARD, remindTime);
        return true;
    }

    /// <summary>
    /// 랭킹 보상 알림
    /// </summary>
    bool LP_RankingReward()
    {
        if (Singleton<FriendManager>.instance._RankInfoAccrueJoy == null) return false;

        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.RANK_REWARD);
        if (remindTime <= 0) return false;

        //이미 업데이트 함
        string cache = PlayerPrefs.GetString(PlayerPrefsKey.LP_RANKING_REWARD);
        if (cache.CompareTo(Singleton<FriendManager>.instance._RankInfoAccrueJoy.nextWeekTime.ToString()) != 0) return false;

        LP_Regist(TYPE.RANKINGREWARD, remindTime);
        return true;
    }

    /// <summary>
    /// 스킬카드 1장 무료 알림
    /// </summary>
    bool LP_SkillcardFree()
    {
        // 스킬카드 1장 무료 이벤트
        //
        // 1. VIP 정보
        // 2. 현재 레벨에서의 무료 카드 수량
        // 3. 받은 무료 카드 수량

        if (util.IsAbleVipEnhanceFreeSkillCard()) return false;

        VIP_INFO vipInfo = DataManager.instance.ExpToVipInfo(GameGlobal.Instance().privileageInfo.vip_exp);
        if (vipInfo == null) return false;

        if (vipInfo.freeSkillticketCount <= 0) return false;
        if (GameGlobal.Instance().privileageInfo.vip_privilege[(int)eVipPrivilege.LUCKY_F_POWER_UP] < vipInfo.freeSkillticketCount) return false;

        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.SKILLCARD_FREE);
        if (remindTime <= 0) return false;

        LP_Regist(TYPE.SKILLCARDFREE, remindTime);
        return true;
    }

    bool LP_NewbieStampReward()
    {
        // 뉴비 출석 이벤트 보상을 받지 않음
        if (GameGlobal.Instance().monthStampInfo == null) return false;
        if (!GameGlobal.Instance().monthStampInfo.isNewbe) return false;
        if (GameGlobal.Instance().monthStampInfo.newbeStampCount >= DataManager.instance._newbestampList.Count) return false;

        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.NEWBIE_STAMP);
        if (remindTime <= 0) return false;

        if (GameGlobal.Instance().monthStampInfo.newbeStampCount == 1)
        {
            LP_Regist(TYPE.NEWBIESTAMP_2ND, remindTime, StringManager.Instance().GetCountStringFromItemType(
                (Define.ITEM_TYPE)DataManager.instance._newbestampList[1].rewardItemInfo.reward_ItemType,
                DataManager.instance._newbestampList[1].rewardItemInfo.reward_iteminfo_value));
        }
        else
        {
            LP_Regist(TYPE.NEWBIESTAMP, remindTime);
        }

        return true;
    }

    /// <summary>
    /// 연승 매치 이벤트
    /// </summary>
    bool LP_WinningStreaksMatch()
    {
        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.WINNINGSTREAKS_MATCH);
        if (remindTime <= 0) return false;

        LP_Regist(TYPE.WINNINGSTREAKS_MATCH, remindTime);
        return true;
    }

    void LP_TimeAlert()
    {
        DateTime dateTime = DateTime.Now;

        List<LocalPushInfo> local_push_id_list = new List<LocalPushInfo>();
        GenerateLocalPushIDList(PUSH_DAY_COUNT, ref local_push_id_list);

        // 오늘 12시, 18시 푸쉬 확인 + 지속 체크 하면서 count 계산
        int push_count = 0;
        string titleString = StringManager.Instance().GetString("push_title");
        for (int i = 0; i < local_push_id_list.Count; ++i)
        {
            LocalPushInfo pi = local_push_id_list[i];

            int local_push_id = pi._push_id;

            bool is_regist = false;
            if (dateTime.Year < pi._push_year)
            {
                is_regist = true;
            }
            else if ((dateTime.Year == pi._push_year) && (dateTime.Month < pi._push_month))
            {
                is_regist = true;
            }
            else if ((dateTime.Year == pi._push_year) && (dateTime.Month == pi._push_month) && (dateTime.Day < pi._push_day))
            {
                is_regist = true;
            }
            else if (dateTime.Hour < pi._push_hour)
            {
                is_regist = true;
            }
            else if (dateTime.Hour == pi._push_hour && dateTime.Minute < pi._push_minute)
            {
                is_regist = true;
            }

            if (is_regist == true)
            {
                string messageString = string.Format("push_desc_{0}_{1}_1", pi._push_month, pi._push_day);
                if(pi._push_hour == 18)
                {
                    messageString = string.Format("push_desc_{0}_{1}_2", pi._push_month, pi._push_day);
                }
                messageString = StringManager.Instance().GetString(messageString);
                LocalPush(PUSH_START_INDEX + push_count, titleString, messageString
                    , pi._push_year, pi._push_month, pi._push_day, pi._push_hour, pi._push_minute);

                ++push_count;
            }
        }

        PlayerPrefs.SetInt("LOCAL_PUSH_COUNT", push_count);
        MLog.Log("[SetLPStart] LOCAL_PUSH_COUNT: " + push_count);

        local_push_id_list = null;
    }

    void GenerateLocalPushIDList(int day_count, ref List<LocalPushInfo> local_push_id_list)
    {
        DateTime dateTime = DateTime.Now;
        for (int i = 0; i < day_count; ++i)
        {
            int local_push_id = Int32.Parse(string.Format("1{0}12", dateTime.ToString("MMdd")));
            LocalPushInfo lpi;
            lpi = new LocalPushInfo();
            lpi._push_id = local_push_id;
            lpi._push_year = dateTime.Year;
            lpi._push_month = dateTime.Month;
            lpi._push_day = dateTime.Day;
            lpi._push_hour = 12;
            lpi._push_minute = 33;
            local_push_id_list.Add(lpi);

            local_push_id = Int32.Parse(string.Format("1{0}18", dateTime.ToString("MMdd")));
            lpi = new LocalPushInfo();
            lpi._push_id = local_push_id;
            lpi._push_year = dateTime.Year;
            lpi._push_month = dateTime.Month;
            lpi._push_day = dateTime.Day;
            lpi._push_hour = 18;
            lpi._push_minute = 33;
            local_push_id_list.Add(lpi);

            dateTime = dateTime.AddDays(1);
        }
    }

    public void LocalPush()
    {
        bool pushSet = PlayerPrefs.GetInt("PushSet", 1) == 1;
        if (pushSet == true)
        {
            SetActive(true);
        }
        else
        {
            GameGlobal.Instance().isRegistLocalPush = true;
        }
    }

    public void SetActive(bool use)
    {
        if (use)
        {
            if (GameGlobal.Instance()._isReviewServer)
                return;

            StartCoroutine(SetLPStart());
        }
        else
        {
            StartCoroutine("SetLPStop");
        }

        MLog.Log("[LocalPush] SetPush : " + use);
    }

    /// <summary>
    /// 디버그 테스트용 로컬 푸쉬
    /// </summary>
    public void SetLocalPush_AddMinute(int id, string title, string message, int minute)
    {
        SetActive(false);

        DateTime AddTime = DateTime.Now.AddMinutes(minute);
        LocalPush(id, title, message
            , AddTime.Year, AddTime.Month, AddTime.Day, AddTime.Hour, AddTime.Minute);
    }

    public void SetLocalPush_AddDay(int id, string title, string message, int day)
    {
        DateTime AddTime = DateTime.Now.AddDays(day);
        LocalPush(id, title, message
            , AddTime.Year, AddTime.Month, AddTime.Day, AddTime.Hour, AddTime.Minute);
    }

    #region External functions
    static string fullClassName = "com.welmeza.abdice.UnityNotificationManager";

    public static void LocalPush(int id, string title, string message, int year, int month, int day, int hour, int minute)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
        if (jc != null)
        {
            jc.CallStatic("LocalPush", id, title, title, message, year, month, day, hour, minute);
        }
#endif
    }

    public static void LocalPushDay(int id, string title, string message, int year, int month, int day, int hour, int minute)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
        if (jc != null)
        {
            jc.CallStatic("LocalPushDAY", id, title, title, message, year, month, day, hour, minute);
        }
#endif
    }

    public static void CancelLocalPushAnd(int id)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
        if (jc != null)
        {
            jc.CallStatic("CancelNotification", id);
        }
#endif
    }


    public static void CancelLocalPushiOS()
    {
    }
#endregion
}
