/*
 * Holds the client's guild state in a lazily created singleton component. Each guild request goes
 * to WebNetworkMgr with a callback that stores the reply in this object's fields before calling
 * the caller's finishCb. Screens read the cached lists and owner records directly. The query
 * methods derive permissions, guild-match windows, attendance eligibility and reward rank ranges
 * from that cached data and the current time. Most send methods clear or replace their target
 * field first, so a field is only meaningful after its matching callback has fired.
 */
using System;
using System.Collections.Generic;
using GodLib;
using ObveVik;
using ObveVik.Packet;
using UnityEngine;

public class GuildManager : MonoBehaviour
{
    /// <summary>
    /// Host object created by the instance getter; it is reassigned each time a new instance is
    /// built.
    /// </summary>
    static GameObject _container;
    /// <summary>
    /// Backing field for the singleton. It is reset on application quit, and after that the next
    /// access to instance builds a fresh container.
    /// </summary>
    static GuildManager _instance = null;

    /// <summary>
    /// Holds search results from either guild search; both search methods empty it before sending,
    /// so the two searches overwrite each other.
    /// </summary>
    public List<GuildInfo> _lstSearchResultGuildInfo = new List<GuildInfo>();
    /// <summary>
    /// Filled by both user-search methods with entries converted through
    /// GuildUserInfo.ParseUserInfo, and cleared at the start of each of those requests.
    /// </summary>
    public List<GuildUserInfo> _lstSearchResultInviteGuildUserInfo = new List<GuildUserInfo>();
    /// <summary>
    /// Only guilds that accept joining and still have free seats end up here.
    /// </summary>
    public List<GuildInfo> _lstGuildRecommend = new List<GuildInfo>();
    /// <summary>
    /// Guild record of the local player, set by SendOwnerGuildInfo only when the server returns
    /// exactly one guild, otherwise null.
    /// </summary>
    public GuildInfo _ownerGuildInfo = null;
    /// <summary>
    /// The local player's own member record from SendOwnerInfo; the match and reward checks read
    /// its week_rankname and reward_rankname.
    /// </summary>
    public GuildUserInfo _ownerInfo = null;
    /// <summary>
    /// Member list sorted by ascending grade; GetGuildUserInfo, GetOwnerInfo and GetOwnerGrade
    /// search it linearly by account_seq.
    /// </summary>
    public List<GuildUserInfo> _lstGuildUserInfo = new List<GuildUserInfo>();
    public List<GuildBoardInfo> _lstGuildBoardInfo = new List<GuildBoardInfo>();
    public List<GuildHistoryInfo> _lstGuildHistoryInfo = new List<GuildHistoryInfo>();
    /// <summary>
    /// Kept newest first by createtime after each AddEvent; GetEventList relies on that order to
    /// pick one event per guild.
    /// </summary>
    public List<USER_GUILD_EVENT_INFO> _lstGuildEventInfo = new List<USER_GUILD_EVENT_INFO>();
    /// <summary>
    /// Per-account caches keyed by account sequence. The first entry stored for a key stays until
    /// the matching Clear method runs.
    /// </summary>
    Dictionary<long, P_GC_USER_DETAIL_INFO> _dicUserDetailInfo = new Dictionary<long, P_GC_USER_DETAIL_INFO>();
    Dictionary<long, WeekMyInfo> _dicUserRankInfo = new Dictionary<long, WeekMyInfo>();
    /// <summary>
    /// A single callback slot, not a list: SetGuildEvnetCb replaces any earlier callback.
    /// </summary>
    public Action _cbGuildEvent = null;
    public GuildStampInfo _guildStampInfo;
    /// <summary>
    /// Null until SendGuildSeasonInfo succeeds; every guild-match check treats null as closed.
    /// </summary>
    public GuildSeasonInfo _guildSeasonInfo = null;
    /// <summary>
    /// Replaced wholesale by the received packet object in SendGuildRankInfo, so references held
    /// elsewhere go stale after a refresh.
    /// </summary>
    public GuildRankInfo _guildRankInfo = new GuildRankInfo();
    public GuildInfo _searchGuildRankInfo = null;
    /// <summary>
    /// After SendGuildLastWeekRanker this holds the packet's own list object, sorted by weekly rank
    /// points with the highest first.
    /// </summary>
    public List<GuildInfo> _lstLastWeekRanker = new List<GuildInfo>();

    public static GuildManager instance
    {
        get
        {
            // Lazy creation: the first access builds a new GameObject and attaches the component,
            // so this getter does not return null.
            if (_instance == null)
            {
                _container = new GameObject();
                _container.name = "GuildManagerContainer";
                _instance = _container.AddComponent(typeof(GuildManager)) as GuildManager;
            }
            return _instance;
        }
    }

    void Start()
    {
        // Passing the component to DontDestroyOnLoad keeps its GameObject alive across scene
        // loads, so cached guild data survives scene changes.
        DontDestroyOnLoad(this);
    }

    void OnApplicationQuit()
    {
        _instance = null;
    }

    /// <summary>
    /// Resets the lists, owner records, user caches, the event callback and the season, stamp and
    /// rank data; _lstLastWeekRanker is left as it is.
    /// </summary>
    public void Clear()
    {
        _ownerGuildInfo = null;
        _lstSearchResultGuildInfo.Clear();
        _lstSearchResultInviteGuildUserInfo.Clear();
        _ownerInfo = null;
        _lstGuildRecommend.Clear();
        _lstGuildUserInfo.Clear();
        _lstGuildBoardInfo.Clear();
        _lstGuildHistoryInfo.Clear();
        _lstGuildEventInfo.Clear();
        _dicUserDetailInfo.Clear();
        _dicUserRankInfo.Clear();
        _cbGuildEvent = null;

        _guildStampInfo = null;
        _guildSeasonInfo = null;
        _guildRankInfo.Clear();
        _searchGuildRankInfo = null;
    }

    // 유저 랭킹 상세 정보 Map 구현
    public void AddUserRankInfo(long seq, WeekMyInfo info)
    {
        // A duplicate key is ignored rather than overwritten, so newer data for the same seq needs
        // ClearUserRankInfo first.
        if (_dicUserRankInfo.ContainsKey(seq))
            return;
        _dicUserRankInfo.Add(seq, info);
    }

    public void ClearUserRankInfo()
    {
        _dicUserRankInfo.Clear();
    }

    public WeekMyInfo GetUserRankInfo(long seq)
    {
        // Returns null for an unknown seq instead of throwing.
        if (!_dicUserRankInfo.ContainsKey(seq))
            return null;

        return _dicUserRankInfo[seq];
    }

    // 유저 상세 정보 Map 구현
    public void AddUserDetailInfo(P_GC_USER_DETAIL_INFO p)
    {
        // Keyed by the account sequence inside the packet's userInfo; a second packet for the same
        // account is dropped.
        if (_dicUserDetailInfo.ContainsKey(p.userInfo.accountSeq))
            return;
        _dicUserDetailInfo.Add(p.userInfo.accountSeq, p);
    }

    public void ClearUserDetailInfo()
    {
        _dicUserDetailInfo.Clear();
    }

    public P_GC_USER_DETAIL_INFO GetUserDetailInfo(long seq)
    {
        if (!_dicUserDetailInfo.ContainsKey(seq))
            return null;

        return _dicUserDetailInfo[seq];
    }

    // 길드멤버 리스트
    public GuildUserInfo GetGuildUserInfo(long seq)
    {
        // Linear scan that returns the first member with that account_seq, or null when the list
        // is empty or not yet loaded.
        for (int i = 0; i < _lstGuildUserInfo.Count; ++i)
        {
            if (_lstGuildUserInfo[i].account_seq == seq)
                return _lstGuildUserInfo[i];
        }
        return null;
    }

    public GuildUserInfo GetOwnerInfo()
    {
        // Looks up the local account in the member list, so the result is null until
        // SendGuildUserInfoList has filled the list.
        return GetGuildUserInfo(GameGlobal.Instance()._account_Seq);
    }

    public Define.GUILD_USER_GRADE GetOwnerGrade()
    {
        for (int i = 0; i < _lstGuildUserInfo.Count; ++i)
        {
            if (_lstGuildUserInfo[i].account_seq == GameGlobal.Instance()._account_Seq)
                return _lstGuildUserInfo[i].grade;
        }
        // When the local account is absent from the list, the plain-member grade is returned
        // rather than an error.
        return Define.GUILD_USER_GRADE.GUILD_USER_USER;
    }

    public Define.GUILD_INFO_SETTING_TYPE GetOwnerInfoSettingType()
    {
        // Maps master to master settings and admin to admin settings. Every other grade, including
        // GetOwnerGrade's fallback, gets member settings.
        Define.GUILD_USER_GRADE myGrade = GetOwnerGrade();
        if (myGrade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER)
            return Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MASTER;
        if (myGrade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN)
            return Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_ADMIN;

        return Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MEMBER;
    }

    // 길드 이벤트
    public void ClearEvent()
    {
        _lstGuildEventInfo.Clear();
    }

    public void AddEvent(P_GC_USER_GUILD_EVENT_LIST p)
    {
        // Skips entries with a non-positive seq or guildSeq. Valid entries are appended without
        // checking what is already stored, so calling this twice without ClearEvent stores
        // duplicates.
        for (int i = 0; i < p.itemlList.Length; ++i)
        {
            if (p.itemlList[i].seq <= 0)
                continue;
            if (p.itemlList[i].guildSeq <= 0)
                continue;

            _lstGuildEventInfo.Add(p.itemlList[i]);
        }

        // The whole list is re-sorted after each append, so earlier and new events interleave by
        // createtime, newest first.
        _lstGuildEventInfo.Sort((USER_GUILD_EVENT_INFO lhs, USER_GUILD_EVENT_INFO rhs) =>
        {
            // descending
            return -(lhs.createtime.CompareTo(rhs.createtime));
        });
    }

    public void RemoveEvent(long seq)
    {
        // Removes only the first event with this seq.
        for (int i = 0; i < _lstGuildEventInfo.Count; ++i)
        {
            if (_lstGuildEventInfo[i].seq != seq)
                continue;

            _lstGuildEventInfo.RemoveAt(i);
            break;
        }
    }

    public int GetEventCount(Define.GUILD_USER_EVENT type)
    {
        int ret = 0;
        // Counts events whose integer type equals the enum value; duplicates left by repeated
        // AddEvent calls are each counted.
        for (int i = 0; i < _lstGuildEventInfo.Count; ++i)
        {
            if (_lstGuildEventInfo[i].type != (int)type)
                continue;
            ++ret;
        }
        return ret;
    }

    public long GetLastEventSeq()
    {
        // Returns 0 for an empty list, otherwise the largest seq. A scan is needed because the
        // list is ordered by createtime, not seq. Example: seqs 7, 12 and 9 give 12.
        if (_lstGuildEventInfo.Count == 0)
            return 0;

        long ret = 0;
        for (int i = 0; i < _lstGuildEventInfo.Count; ++i)
        {
            if (ret < _lstGuildEventInfo[i].seq)
                ret = _lstGuildEventInfo[i].seq;
        }

        return ret;
    }

    // 길드 이벤트 후처리
    public void SetGuildEvnetCb(Action cb)
    {
        _cbGuildEvent = cb;
    }

    public void OnFinish_GC_USER_GUILD_EVENT_LIST()
    {
        // Fires the callback set by SetGuildEvnetCb, if any. It is not cleared after firing, so it
        // runs on every later finish until it is replaced or Clear runs.
        if (_cbGuildEvent != null)
            _cbGuildEvent();
    }

    public List<USER_GUILD_EVENT_INFO> GetEventList(Define.GUILD_USER_EVENT type)
    {
        List<USER_GUILD_EVENT_INFO> ret = new List<USER_GUILD_EVENT_INFO>();
        for (int i = 0; i < _lstGuildEventInfo.Count; ++i)
        {
            if (_lstGuildEventInfo[i].type != (int)type)
                continue;
            // Keeps one event per guildSeq for the type. With the list in AddEvent's newest-first
            // order, the event kept is the newest for each guild. Example: guild 5 with events at
            // times 300 and 100 yields only the time-300 event.
            if (ret.Find(x => x.guildSeq == _lstGuildEventInfo[i].guildSeq) != null)
                continue; // 길드 중복

            ret.Add(_lstGuildEventInfo[i]);
        }
        return ret;
    }

    public bool IsGuildMatchOpen()
    {
        if (_guildSeasonInfo == null)
            return false;

        // All three season times at zero is read as no season data, so the match is reported
        // closed.
        if (_guildSeasonInfo._thisWeekStartTime == 0 &&
            _guildSeasonInfo._thisWeekEndTime == 0 &&
            _guildSeasonInfo._nextWeekStartTime == 0)
            return false;

        return true;
    }

    public bool IsGuildMatchTime()
    {
        if (!IsGuildMatchOpen())
            return false;

        if (_guildSeasonInfo == null)
            return false;

        // Uses a half-open window from _thisWeekStartTime up to but not including
        // _thisWeekEndTime. Example: start 1000 and end 2000 give true at 1000 and at 1999, and
        // false at 2000.
        long utcTime = TimeManager.GetCurrntUTCTime();
        if (_guildSeasonInfo._thisWeekStartTime <= utcTime &&
            utcTime < _guildSeasonInfo._thisWeekEndTime)
        {
            return true;
        }

        return false;
    }

    public bool IsGuildRewardTime()
    {
        if (!IsGuildMatchOpen())
            return false;

        // A player whose OwnerInfo.guildSeq is zero or negative never gets a reward window.
        if (GameGlobal.Instance().OwnerInfo.guildSeq <= 0)
            return false;

        if (_guildSeasonInfo == null)
            return false;

        // The reward window runs from this week's end up to, not including, next week's start, so
        // it begins exactly where IsGuildMatchTime stops returning true. Example: end 2000 and
        // next start 2600 give true for 2000 through 2599.
        long utcTime = TimeManager.GetCurrntUTCTime();
        if (_guildSeasonInfo._thisWeekEndTime <= utcTime &&
            utcTime < _guildSeasonInfo._nextWeekStartTime)
        {
            return true;
        }
        return false;
    }

    public bool IsGuildMatchJoin()
    {
        if (!IsGuildMatchOpen())
            return false;

        if (_guildSeasonInfo == null)
            return false;

        // Reads through the instance property rather than this; both refer to the same object
        // while only the singleton exists.
        string curRankName = instance._guildSeasonInfo._curRankName;
        if (string.IsNullOrEmpty(curRankName))
            return false;

        if (_ownerGuildInfo == null)
            return false;

        string guildWeakName = instance._ownerGuildInfo.week_rankname;
        if (string.IsNullOrEmpty(guildWeakName))
            return false;

        if (_ownerInfo == null)
            return false;

        string rewardRankName = instance._ownerInfo.reward_rankname;
        // Only null counts as missing here; an empty reward_rankname still passes.
        if (rewardRankName == null)
            return false;

        // Joining means the guild's weekly rank name equals the season's current rank name.
        // Example: season "A" with guild "A" gives true, and guild "B" gives false.
        if (guildWeakName != curRankName)
            return false;

        return true;
    }

    public bool IsPossibleGuildReward()
    {
        if (!IsGuildMatchOpen())
            return false;

        // The join check and the reward-time check each repeat the open check, and all of them
        // must hold.
        if (!IsGuildMatchJoin())
            return false;

        if (!IsGuildRewardTime())
            return false;

        if (_ownerGuildInfo == null)
            return false;
        string guildWeakName = instance._ownerGuildInfo.week_rankname;
        if (string.IsNullOrEmpty(guildWeakName))
            return false;

        if (_ownerInfo == null)
            return false;
        string myWeakName = instance._ownerInfo.week_rankname;
        // The player's own weekly rank name must equal the guild's; a null or different value
        // blocks the reward.
        if (myWeakName != guildWeakName)
            return false;
        string rewardRankName = instance._ownerInfo.reward_rankname;
        if (rewardRankName == null)
            return false;
        // A reward_rankname equal to the guild's weekly rank name makes the reward unavailable;
        // any other non-null value, an empty one included, allows it.
        if (guildWeakName == rewardRankName)
            return false;

        return true;
    }

    public bool IsPossibleGuildAttenReward()
    {
        GuildUserInfo user = GetOwnerInfo();
        if (user == null)
            return false;

        // True when stamp_time falls in the 86400-second window ending just before NowDayTime.
        // Example: a NowDayTime of 172800 accepts stamp_time values 86400 through 172799.
        long nowDayTime = TimeManager.NowDayTime();
        long otherDayTime = nowDayTime - 86400L;
        if (otherDayTime <= user.stamp_time && user.stamp_time < nowDayTime)
            return true;

        return false;
    }

    public bool IsPossibleGuildAttend()
    {
        GuildUserInfo user = GetOwnerInfo();
        if (user == null)
            return false;

        // While the attendance reward check passes, attending is reported unavailable, so the two
        // checks never both return true.
        if (IsPossibleGuildAttenReward())
            return false;

        long nowDayTime = TimeManager.NowDayTime();
        // After the reward check has failed, this passes only for a stamp_time older than the
        // previous 86400-second window. Example: with NowDayTime 172800, stamp 50000 gives true
        // and stamp 172800 gives false.
        if (user.stamp_time < nowDayTime)
            return true;

        return false;
    }

    public void RefreshPopup_GuildMember()
    {
        // Does nothing when GetPopupRoot does not return a Guild_Info_Popup.
        Guild_Info_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GUILD_INFO) as Guild_Info_Popup;
        if (popup != null)
            popup.RefreshGuildMember(false);
    }

    public void RefreshGuildMember()
    {
        // Asks the current root UI's GUIguild, if it has one, to resend the member list request;
        // the result is not awaited here.
        GUIguild gui = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild>();
        if (gui != null)
            gui.SendGuildUserInfoList();
    }

    // 길드 랭킹 보상 정보
    public bool UsePercentValue()
    {
        // Decides whether GetRankRange uses percent ranges. Walking the enum down from BRONZE,
        // with DIAMOND excluded, it takes 200 divided by each grade's rank_min using integer
        // division and keeps the largest result. Percent mode applies when the total ranker count
        // reaches that largest value. Example: rank_min values 10, 20 and 40 give 20, 10 and 5, so
        // the threshold is 20. Then 25 rankers select percent mode and 15 select fixed mode.
        int totalRankerCount = instance._guildRankInfo._totalRankerCount;

        // 최소값에서
        int minValue = 0;

        // 보상 등급을 하나씩 올려가면서
        for (Define.GUILD_RANK_GRADE grade = Define.GUILD_RANK_GRADE.BRONZE; grade > Define.GUILD_RANK_GRADE.DIAMOND; --grade)
        {
            // p% 값 산출
            int v = 200 / DataManager.instance.GetRankRewardGuildInfo(grade).rank_min;

            // 최대값을 갱신
            if (minValue < v)
                minValue = v;
        }

        // 최대값이 전체 랭킹수를 넘으면 고정값으로 랭킹을 산정
        return (minValue <= totalRankerCount);
    }

    public bool GetRankRange(Define.GUILD_RANK_GRADE grade, out int min, out int max)
    {
        // Returns false when the grade's range is empty; min and max are assigned on every path.
        int totalRankerCount = instance._guildRankInfo._totalRankerCount;
        if (instance.UsePercentValue())
        {
            int platinumRate = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.PLATINUM).rank_max;
            int goldRate = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.GOLD).rank_max;
            int silverRate = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.SILVER).rank_max;

            // Each count is a grade's rank cutoff: the total times that grade's rank_max
            // percentage, truncated, but never below 1. Example: 200 rankers with rates 5, 20 and
            // 50 give 10, 40 and 100, and bronze takes all 200.
            int platinumCount = Mathf.Max(1, (int)(((double)totalRankerCount) * ((double)platinumRate) / 100.0));
            int goldCount = Mathf.Max(1, (int)(((double)totalRankerCount) * ((double)goldRate) / 100.0));
            int silverCount = Mathf.Max(1, (int)(((double)totalRankerCount) * ((double)silverRate) / 100.0));
            int bronzeCount = Mathf.Max(1, totalRankerCount);

            if (grade == Define.GUILD_RANK_GRADE.DIAMOND) // 다이아몬드는 1등이 짱
            {
                // Rank 1 alone; in percent mode this returns true even with no rankers.
                min = 1;
                max = 1;
                return true;
            }
            else if (grade == Define.GUILD_RANK_GRADE.PLATINUM) // 2등부터 설정된 백분율 안쪽에 랭크된 길드
            {
                // With the example cutoffs, platinum covers 2..10, gold 11..40, silver 41..100 and
                // bronze 101..200. A cutoff of 1 with a tiny total makes platinum 2..1, which
                // returns false.
                min = 2;
                max = platinumCount;
                return max >= min;
            }
            else if (grade == Define.GUILD_RANK_GRADE.GOLD) // 백분율 골드 밖에서 설정된 백분율 안쪽에 랭크된 길드
            {
                // Each lower grade starts one past the previous grade's cutoff. If two rates
                // truncate to the same cutoff, the range is empty and false is returned.
                min = platinumCount + 1;
                max = goldCount;
                return max >= min;
            }
            else if (grade == Define.GUILD_RANK_GRADE.SILVER)
            {
                min = goldCount + 1;
                max = silverCount;
                return max >= min;
            }
            else if (grade == Define.GUILD_RANK_GRADE.BRONZE)
            {
                min = silverCount + 1;
                max = bronzeCount;
                return max >= min;
            }
        }
        else // 고정값으로 랭킹 산정
        {
            // With no rankers, fixed mode reports every grade as empty, diamond included.
            if (totalRankerCount == 0)
            {
                min = 0;
                max = 0;
                return false;
            }

            int platinum = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.PLATINUM).rank_fix;
            int gold = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.GOLD).rank_fix;
            int silver = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.SILVER).rank_fix;
            int bronze = DataManager.instance.GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE.BRONZE).rank_fix;

            if (grade == Define.GUILD_RANK_GRADE.DIAMOND) // 1등은 다이아몬드
            {
                min = 1;
                max = 1;
                return true;
            }
            else if (grade == Define.GUILD_RANK_GRADE.PLATINUM)
            {
                // Platinum spans from one past its own rank_fix to gold's rank_fix capped by the
                // ranker count, and each lower grade follows the same shape. Example: fixes 1, 5,
                // 20 and 50 with 30 rankers give platinum 2..5, gold 6..20 and silver 21..30.
                // Bronze would be 51..30, which is empty and returns false.
                min = platinum + 1;
                max = Mathf.Min(gold, totalRankerCount);
                return max >= min;
            }
            else if (grade == Define.GUILD_RANK_GRADE.GOLD)
            {
                min = gold + 1;
                max = Mathf.Min(silver, totalRankerCount);
                return max >= min;
            }
            else if (grade == Define.GUILD_RANK_GRADE.SILVER)
            {
                min = silver + 1;
                max = Mathf.Min(bronze, totalRankerCount);
                return max >= min;
            }
            else if (grade == Define.GUILD_RANK_GRADE.BRONZE)
            {
                min = bronze + 1;
                max = totalRankerCount;
                return max >= min;
            }
        }

        // Reached only for a grade value outside the five handled above.
        min = 0;
        max = 0;
        return false;
    }

    public string GetGradeText(Define.GUILD_RANK_GRADE grade)
    {
        // Any grade not listed here, BRONZE included, maps to the bronze label.
        if (grade == Define.GUILD_RANK_GRADE.DIAMOND)
            return StringManager.Instance().GetString("GUILD_RANK_REWARD_DIAMOND", null);
        else if (grade == Define.GUILD_RANK_GRADE.PLATINUM)
            return StringManager.Instance().GetString("GUILD_RANK_REWARD_PLATINUM", null);
        else if (grade == Define.GUILD_RANK_GRADE.GOLD)
            return StringManager.Instance().GetString("GUILD_RANK_REWARD_GOLD", null);
        else if (grade == Define.GUILD_RANK_GRADE.SILVER)
            return StringManager.Instance().GetString("GUILD_RANK_REWARD_SILVER", null);

        return StringManager.Instance().GetString("GUILD_RANK_REWARD_BRONZE", null);
    }

    // 길드 정보 쿼리
    public void SendGuildInfo(Action<GuildInfo> finishCb, long seq, bool isLock = true)
    {
        // finishCb gets null for a failed or missing response and for an empty result; otherwise
        // it gets only the first guild in the list.
        WebNetworkMgr.instance.SendGuildInfo(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(null);
                return;
            }

            PacketReceiveGuildInfo packet = pw._ReceivePacket as PacketReceiveGuildInfo;
            if (packet.lstItem.Count == 0)
            {
                if (finishCb != null)
                    finishCb(null);
                return;
            }

            if (finishCb != null)
                finishCb(packet.lstItem[0]);
        }, seq, isLock);
    }


    // 개인 참여 길드 정보
    public void SendOwnerGuildInfo(Action finishCb, bool isLock = true)
    {
        // Requests the guild given by the player's OwnerInfo.guildSeq and overwrites
        // _ownerGuildInfo on every outcome, so a failed call leaves it null rather than stale.
        WebNetworkMgr.instance.SendGuildInfo(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                _ownerGuildInfo = null;
                if (finishCb != null)
                    finishCb();
                return;
            }

            PacketReceiveGuildInfo packet = pw._ReceivePacket as PacketReceiveGuildInfo;
            // Anything other than exactly one guild, whether none or several, is stored as null.
            if (packet.lstItem.Count == 1)
            {
                _ownerGuildInfo = packet.lstItem[0];
            }
            else
            {
                _ownerGuildInfo = null;
            }

            if (finishCb != null)
                finishCb();
        }, GameGlobal.Instance().OwnerInfo.guildSeq, isLock);
    }

    // 추천 길드 목록
    public void SendGuildRecommendList(Action finishCb, bool isLock = true)
    {
        // Cleared before sending, so the list is empty while the request is pending and stays
        // empty on failure.
        _lstGuildRecommend.Clear();
        WebNetworkMgr.instance.SendGuildRecommendList(pw =>
        {
            if (!pw._Success)
            {
                if (finishCb != null)
                    finishCb();
                return;
            }

            PacketReceiveGuildRecommendList packet = pw._ReceivePacket as PacketReceiveGuildRecommendList;
            for (int i = 0; i < packet.lstItem.Count; ++i)
            {
                GuildInfo g = packet.lstItem[i];

                // 가입 불가 길드는 스킵
                if (!g.join_flag)
                    continue;

                // 정원이 다 찼으면 스킵
                if (g.user_count_cur >= g.user_count_max)
                    continue;

                _lstGuildRecommend.Add(g);
            }

            if (finishCb != null)
                finishCb();
        }, isLock);
    }

    // 길드 검색
    public void SendGuildSearchByMasterName(Action finishCb, string nick, bool isLock = true)
    {
        // Results are stored as ShallowCopy copies, and an empty result shows the
        // GUILD_SEARCH_NONE toast. finishCb runs for every reply.
        _lstSearchResultGuildInfo.Clear();
        WebNetworkMgr.instance.SendGuildSearchByMasterName(pw =>
        {
            if (!pw._Success)
            {
                if (finishCb != null)
                    finishCb();
                return;
            }

            PacketReceiveGuildSearchByMasterName packet = pw._ReceivePacket as PacketReceiveGuildSearchByMasterName;
            if (packet.lstItem.Count > 0)
            {
                foreach (GuildInfo g in packet.lstItem)
                    _lstSearchResultGuildInfo.Add(g.ShallowCopy());
            }
            else
            {
                PopupManager.ShowToastID("GUILD_SEARCH_NONE", null);
            }

            if (finishCb != null)
                finishCb();
        }, nick, isLock);
    }
    public void SendGuildSearchByGuildName(Action finishCb, string name, bool isLock = true)
    {
        // Shares _lstSearchResultGuildInfo with the master-name search, so whichever search
        // finishes last owns the list.
        _lstSearchResultGuildInfo.Clear();
        WebNetworkMgr.instance.SendGuildSearchByGuildName(pw =>
        {
            if (!pw._Success)
            {
                if (finishCb != null)
                    finishCb();
                return;
            }

            PacketReceiveGuildSearchByGuildName packet = pw._ReceivePacket as PacketReceiveGuildSearchByGuildName;
            if (packet.lstItem.Count > 0)
            {
                foreach (GuildInfo g in packet.lstItem)
                    _lstSearchResultGuildInfo.Add(g.ShallowCopy());
            }
            else
            {
                PopupManager.ShowToastID("GUILD_SEARCH_NONE", null);
            }

            if (finishCb != null)
                finishCb();
        }, name, isLock);
    }

    // 가입 유저 개별 정보
    public void SendOwnerInfo(Action<bool> finishCb, bool isLock = true)
    {
        // Cleared up front. finishCb(true) fires only when a user record came back; otherwise the
        // field stays null.
        _ownerInfo = null;
        WebNetworkMgr.instance.SendGuildUserInfo(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            PacketReceiveGuildUserInfo packet = pw._ReceivePacket as PacketReceiveGuildUserInfo;
            if (packet.item == null)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            _ownerInfo = packet.item;

            if (finishCb != null)
                finishCb(true);
        }, isLock);
    }

    // 가입 유저 리스트
    public void SendGuildUserInfoList(Action<bool> finishCb, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildUserInfoList(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            // The old list is emptied and then replaced by a new list built from the packet, so
            // code still holding the previous list object sees it empty. A failed reply keeps the
            // previous list.
            _lstGuildUserInfo.Clear();
            PacketReceiveGuildUserInfoList packet = pw._ReceivePacket as PacketReceiveGuildUserInfoList;
            _lstGuildUserInfo = new List<GuildUserInfo>(packet.lstItem);
            // Ascending grade order; List.Sort is not stable, so members of equal grade may come
            // back in any order.
            _lstGuildUserInfo.Sort((GuildUserInfo lhs, GuildUserInfo rhs) =>
            {
                // ascending
                return (lhs.grade.CompareTo(rhs.grade));
            });

            if (finishCb != null)
                finishCb(true);
        }, isLock);
    }

    // 길드 게시판
    public void SendGuildBoardList(Action finishCb, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildBoardList(pw =>
        {
            // When util.Disconnected reports true for this component, the reply is dropped and
            // finishCb is not called at all.
            if (util.Disconnected(this))
                return;

            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb();
                return;
            }

            _lstGuildBoardInfo.Clear();
            PacketReceiveGuildBoardList packet = pw._ReceivePacket as PacketReceiveGuildBoardList;
            // A new list copied from the packet replaces the cached one; a failed reply keeps the
            // previous board.
            _lstGuildBoardInfo = new List<GuildBoardInfo>(packet.lstItem);

            if (finishCb != null)
                finishCb();
        }, isLock);
    }

    public void SendGuildBoardWrite(Action finishCb, string msg, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildBoardWrite(pw =>
        {
            if (util.Disconnected(this))
                return;

            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb();
                return;
            }

            // After a successful write the board is reloaded, and finishCb runs only when that
            // reload finishes, so callers see the new post in _lstGuildBoardInfo.
            SendGuildBoardList(finishCb, isLock);
        }, msg, isLock);
    }

    // 길드 소식
    public void SendGuildHistory(Action finishCb, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildHistory(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb();
                return;
            }

            // Uses the same replace-on-success pattern as the board list, but without the
            // disconnect check.
            _lstGuildHistoryInfo.Clear();
            PacketReceiveGuildHistory packet = pw._ReceivePacket as PacketReceiveGuildHistory;
            _lstGuildHistoryInfo = new List<GuildHistoryInfo>(packet.lstItem);

            if (finishCb != null)
                finishCb();
        }, isLock);
    }

    // 길드 공지사항
    public void SendGuildNoticeWrite(Action finishCb, string msg, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildNoticeWrite(pw =>
        {
            // 성공을 체크하지 않는다.
            // 실패하더라도 다른 로직에 영향을 주지 않는다.
            if (finishCb != null)
                finishCb();
        }, msg, isLock);
    }

    // 길드 소개글
    public void SendGuildAboutWrite(Action finishCb, string msg, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildAboutWrite(pw =>
        {
            // 성공을 체크하지 않는다.
            // 실패하더라도 다른 로직에 영향을 주지 않는다.
            if (finishCb != null)
                finishCb();
        }, msg, isLock);
    }

    // 길드 가입 설정
    public void SendGuildUpdateJoinFlag(Action finishCb, bool flag, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildUpdateJoinFlag(pw =>
        {
            // finishCb is called only on success; a failed update never calls back.
            if ((pw != null) && pw._Success)
            {
                if (finishCb != null)
                    finishCb();
            }
        }, flag, isLock);
    }

    // 초대
    public void SendGuildInvite(Action<bool> finishCb, long seq, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildInvite(pw =>
        {
            // The reply is examined only when a callback was given, and that callback receives
            // false for a missing or failed reply.
            if (finishCb != null)
            {
                if ((pw == null) || !pw._Success)
                {
                    finishCb(false);
                    return;
                }

                finishCb(true);
            }
        }, seq, isLock);
    }

    // 추방
    public void SendGuildBanish(Action finishCb, long seq, bool isLock = true)
    {
        WebNetworkMgr.instance.SendGuildBanish(pw =>
        {
            // finishCb runs whatever the outcome, so the caller cannot tell success from failure
            // here.
            if (finishCb != null)
                finishCb();
        }, seq, isLock);
    }

    // 초대 - 유저 검색
    public void SendGuildUserSearchInfo(Action<PacketWrapper> finishCb, string seq)
    {
        // The raw PacketWrapper goes back to the caller in both branches so it can inspect the
        // result itself. On success each UserInfo is converted into a GuildUserInfo for the invite
        // list.
        _lstSearchResultInviteGuildUserInfo.Clear();
        WebNetworkMgr.instance.SendGetUsersInfo(pw =>
        {
            if (!pw._Success)
            {
                if (finishCb != null)
                    finishCb(pw);
                return;
            }

            ReceiveGetUsersInfoPacket packet = pw._ReceivePacket as ReceiveGetUsersInfoPacket;
            foreach (UserInfo user in packet.lstUserInfo)
            {
                GuildUserInfo info = new GuildUserInfo();
                info.ParseUserInfo(user);
                _lstSearchResultInviteGuildUserInfo.Add(info);
            }

            if (finishCb != null)
                finishCb(pw);
        }, seq);
    }
    public void SendGuildUserSearchInfoByNick(Action<PacketWrapper> finishCb, string nick)
    {
        // Same flow as the sequence search, but by nickname; both fill
        // _lstSearchResultInviteGuildUserInfo.
        _lstSearchResultInviteGuildUserInfo.Clear();
        WebNetworkMgr.instance.SendGetUsersInfoByNickName(pw =>
        {
            if (!pw._Success)
            {
                if (finishCb != null)
                    finishCb(pw);
                return;
            }

            ReceiveGetUsersInfoByNickNamePacket packet = pw._ReceivePacket as ReceiveGetUsersInfoByNickNamePacket;
            foreach (UserInfo user in packet.lstUserInfo)
            {
                GuildUserInfo info = new GuildUserInfo();
                info.ParseUserInfo(user);
                _lstSearchResultInviteGuildUserInfo.Add(info);
            }

            if (finishCb != null)
                finishCb(pw);
        }, nick);
    }

    // 직급 변경
    public void SendGuildUpdateUserGrade(Action<bool> finishCb, GuildUserInfo targetInfo, Define.GUILD_USER_GRADE targetGrade)
    {
        // Reports only success or failure. No cached member data changes here, so the member list
        // has to be reloaded to show the new grade.
        WebNetworkMgr.instance.SendGuildUpdateUserGrade(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            if (finishCb != null)
                finishCb(true);
        }, targetInfo, targetGrade, true);
    }
    public void SendGuildChangeMaster(Action<bool> finishCb, GuildUserInfo targetInfo)
    {
        // Like the grade change, this leaves the cached member list untouched.
        WebNetworkMgr.instance.SendGuildChangeMaster(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            if (finishCb != null)
                finishCb(true);
        }, targetInfo, true);
    }

    // 길드 문장 변경
    public void SendGuildChangeFlag(Action<bool> finishCb, int flagID)
    {
        WebNetworkMgr.instance.SendGuildChangeFlag(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            if (finishCb != null)
                finishCb(true);
        }, flagID, true);
    }

    // 길드 출석 정보
    public void SendGuildStampInfo(Action<bool> finishCb)
    {
        // Cleared before sending. After a successful reply it holds the entry whose
        // standard_stamp_time equals NowDayTime minus 86400, taking the last one if several match.
        // If none matches it stays null while finishCb still gets true.
        _guildStampInfo = null;
        WebNetworkMgr.instance.SendGuildStampInfo(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            PacketReceiveGuildStampInfo p = pw._ReceivePacket as PacketReceiveGuildStampInfo;

            long nowDayTime = TimeManager.NowDayTime();
            long otherDayTime = nowDayTime - 86400L;
            for (int i = 0; i < p.lstItem.Count; ++i)
            {
                if (p.lstItem[i].standard_stamp_time != otherDayTime)
                    continue;
                _guildStampInfo = p.lstItem[i];
            }

            if (finishCb != null)
                finishCb(true);
        }, true);
    }

    // 길드 출석 하기
    public void SendGuildStamp(Action<bool> finishCb)
    {
        // Reports only success; neither _guildStampInfo nor the cached members' stamp_time is
        // refreshed here.
        WebNetworkMgr.instance.SendGuildStamp(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            if (finishCb != null)
                finishCb(true);
        }, true);
    }

    // 길드 출석 보상 수령
    public void SendGuildStampReward(Action<bool> finishCb)
    {
        // Like SendGuildStamp, this leaves the cached stamp data unchanged.
        WebNetworkMgr.instance.SendGuildStampReward(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            if (finishCb != null)
                finishCb(true);
        }, true);
    }

    // 길드 랭킹 정보
    public void SendGuildRankInfo(Action<bool> finishCb)
    {
        // Emptied in place before the request, then replaced by the packet's object on success; on
        // failure it stays empty.
        _guildRankInfo.Clear();
        WebNetworkMgr.instance.SendGuidRankInfo(pw =>
        {
            if ((pw == null) || !pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            PacketReceiveGuildRankInfo packet = pw._ReceivePacket as PacketReceiveGuildRankInfo;
            _guildRankInfo = packet.info;
            // Both the top list and the around-me list are ordered by ascending rank, so rank 1
            // comes first.
            _guildRankInfo._lstTopRank.Sort((GuildInfo lhs, GuildInfo rhs) =>
            {
                return lhs.rank.CompareTo(rhs.rank);
            });
            _guildRankInfo._lstMyRankAround.Sort((GuildInfo lhs, GuildInfo rhs) =>
            {
                return lhs.rank.CompareTo(rhs.rank);
            });

            if (finishCb != null)
                finishCb(true);
        }, true);
    }

    // 지난주 랭커
    public void SendGuildLastWeekRanker(Action<bool> finishCb)
    {
        // Cleared in place first. On success the field points at the packet's own list, which is
        // then sorted in place.
        _lstLastWeekRanker.Clear();
        WebNetworkMgr.instance.SendGuildLastWeekRanker(pw =>
        {
            if (!pw._Success)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            PacketReceiveGuildLastWeekRanker packet = pw._ReceivePacket as PacketReceiveGuildLastWeekRanker;
            _lstLastWeekRanker = packet.lstGuildInfo;

            // 주간 랭킹포인트 기준으로 정렬
            _lstLastWeekRanker.Sort((GuildInfo lhs, GuildInfo rhs) =>
            {
                // descending
                return -(lhs.week_rankpoint.CompareTo(rhs.week_rankpoint));
            });

            if (finishCb != null)
                finishCb(true);
        }, true);
    }

    // 이번주 길드 시즌 정보
    public void SendGuildSeasonInfo(Action<bool> finishCb, bool isLock = true)
    {
        // Nulled before sending, so every guild-match check returns false until a successful reply
        // with a season item arrives.
        _guildSeasonInfo = null;
        WebNetworkMgr.instance.SendGuildSeasonInfo(pw =>
        {
            if (!pw._Success)
            {
                _guildSeasonInfo = null;
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            PacketReceiveGuildSeasonInfo packet = pw._ReceivePacket as PacketReceiveGuildSeasonInfo;
            if (packet.item == null)
            {
                if (finishCb != null)
                    finishCb(false);
                return;
            }

            _guildSeasonInfo = packet.item;
            if (finishCb != null)
                finishCb(true);
        }, isLock);
    }
} // GuildManager
