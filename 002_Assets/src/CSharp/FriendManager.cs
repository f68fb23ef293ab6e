/*
 * Keeps client-side caches of friends, incoming friend requests, recommended friends, search
 * results and weekly accumulated-joy rankings, filled by asynchronous server calls through
 * WebNetworkMgr. Each Send method keeps its finish callback in a field or captures it in a lambda,
 * then issues the request. The matching receive handler rebuilds its cache from a shallow copy of
 * each returned UserInfo and then reports success or failure to that callback. LoadFriend skips
 * the full friend reload within 30 minutes of the last successful one unless forced, and chains
 * callbacks that arrive while a load is pending. Lookups by user key check the friend map before
 * the Facebook map.
 */
using System.Collections.Generic;
using System.Linq;
using ObveVik;
using ObveVik.Packet;
using GodLib;

public class FriendManager : Singleton<FriendManager>
{
    public enum SnsType
    {
        Facebook,
    }

    /// <summary>
    /// Set only after a successful full friend load and compared against 30 * 60 in LoadFriend;
    /// ClearAll sets it to 0 so that the next unforced LoadFriend fetches again.
    /// </summary>
    private long _lastLoadFriendTime;
    /// <summary>
    /// Accumulates every callback passed to LoadFriend until a reply arrives; OnLoadFriendFinish
    /// runs them all once, then clears the chain.
    /// </summary>
    private System.Action _loadFriendFinishCb;

    //====================================================
    //====================================================

    public List<UserInfo> _lstRequestedFriend = new List<UserInfo>();
    public List<UserInfo> _lstRecommendedFriend = new List<UserInfo>();
    /// <summary>
    /// Keyed by userkey; ReceiveGetAllFriendList empties and refills it on every successful fetch.
    /// </summary>
    public Dictionary<long, UserInfo> _mapFriendUserInfo = new Dictionary<long, UserInfo>();
    /// <summary>
    /// Read by GetFriend as a second lookup source and used to keep Facebook friends out of the
    /// recommendation list.
    /// </summary>
    public Dictionary <long, UserInfo> _mapFacebookUserInfo = new Dictionary<long, UserInfo>();

    public List<UserInfo> _lstSearchResult = new List<UserInfo>();

    public List<UserInfo> _lstLastWeekRanker = new List<UserInfo>();

    public List<UserInfo> _lstLastWeekRankerAsset = new List<UserInfo>();
    /// <summary>
    /// Overwritten field by field by SendGetMyAccrueJoyLastRankInfo.
    /// </summary>
    public WeekMyAccrueJoyRankInfo _lastSeasonRankInfo = new WeekMyAccrueJoyRankInfo();

    /// <summary>
    /// Both ranking holders are replaced with new instances in ClearAll, so references taken
    /// earlier keep the old data.
    /// </summary>
    public RankInfo _RankInfoMax { get; private set; }
    public RankAccrueJoyInfo _RankInfoAccrueJoy { get; private set; }
    //====================================================
    //====================================================



    public FriendManager()
    {
        _RankInfoMax = new RankInfo();
        _RankInfoAccrueJoy = new RankAccrueJoyInfo();
    }

    /// <summary>
    /// The friend map wins when a key is in both maps; returns null when the key is in neither.
    /// </summary>
    public UserInfo GetFriend(long userKey)
    {
        if (_mapFriendUserInfo.ContainsKey(userKey))
        {
            return _mapFriendUserInfo[userKey];
        }
        else if (_mapFacebookUserInfo.ContainsKey(userKey))
        {
            return _mapFacebookUserInfo[userKey];
        }

        return null;
    }

    /// <summary>
    /// A negative index is mirrored, so -2 reads slot 2; with 3 friends, index 2 returns the last
    /// value and index 3 returns null. Position follows the Dictionary's enumeration order.
    /// </summary>
    public UserInfo GetFriendForIndex(int index)
    {
        index = System.Math.Abs(index);
        if (_mapFriendUserInfo.Count < index + 1)
        {
            return null;
        }

        return _mapFriendUserInfo.Values.ElementAt(index);
    }

    public void DeleteFriend(long userKey)
    {
        _mapFriendUserInfo.Remove(userKey);
    }

    public int GetFriendCount()
    {
        return _mapFriendUserInfo.Count;
    }

    //=========================================

    void DeleteListItem(List<UserInfo> lstUserInfo, long userKey)
    {
        int index = -1;
        for (int i = 0; i < lstUserInfo.Count; i++)
        {
            if (lstUserInfo[i].userkey == userKey)
            {
                index = i;
                break;
            }
        }

        if (-1 != index)
        {
            lstUserInfo.RemoveAt(index);
        }
    }

    /// <summary>
    /// The Facebook map, the last-week ranker lists, _lastSeasonRankInfo and _accrueJoyRankerCount
    /// are not reset here.
    /// </summary>
    public void ClearAll()
    {
        _lastLoadFriendTime = 0;

        _lstRequestedFriend.Clear();
        _lstRecommendedFriend.Clear();
        _mapFriendUserInfo.Clear();

        if (null != _lstSearchResult) 
        {
            _lstSearchResult.Clear();
        }

        _RankInfoMax = null;
        _RankInfoMax = new RankInfo();

        _RankInfoAccrueJoy = null;
        _RankInfoAccrueJoy = new RankAccrueJoyInfo();
    }

    /// <summary>
    /// When unforced and the last successful load is under 30 * 60 time units old, finishCb runs at
    /// once and no request is sent. Otherwise the callback joins the pending chain, so two calls
    /// made before a reply both get called when the first reply arrives.
    /// </summary>
    public void LoadFriend(System.Action finishCb, bool forced, bool isLock = true)
    {
        if (!forced)
        {
            if (TimeManager.GetCurrntUTCTime() - _lastLoadFriendTime < 30 * 60)
            {
                if (finishCb != null) finishCb();
                return;
            }
        }

        if (null == _loadFriendFinishCb) _loadFriendFinishCb = finishCb;
        else _loadFriendFinishCb += finishCb;

        SendGetAllFriendList(OnLoadFriendFinish, isLock);
    }

    /// <summary>
    /// A key that is already present is logged and ignored, so Dictionary.Add never throws on
    /// duplicates here.
    /// </summary>
    public void AddFriend(UserInfo userInfo)
    {
        UserInfo checkedUserInfo;
        if (_mapFriendUserInfo.TryGetValue(userInfo.userkey, out checkedUserInfo))
        {
            MLog.LogError("already friend. userkey: " + userInfo.userkey);
            return;
        }

        _mapFriendUserInfo.Add(userInfo.userkey, userInfo);
    }

    /// <summary>
    /// The timestamp moves only on success, so a failed load does not start the 30-minute skip
    /// window. The chained callbacks get no success flag.
    /// </summary>
    void OnLoadFriendFinish(bool success)
    {
        MLog.Log("OnLoadFriendFinish: " + success);

        if (success) _lastLoadFriendTime = TimeManager.GetCurrntUTCTime();

        if (null != _loadFriendFinishCb)
        {
            _loadFriendFinishCb();
            _loadFriendFinishCb = null;
        }
    }

    public void DeleteRecommendedFriend(long userKey)
    {
        DeleteListItem(_lstRecommendedFriend, userKey);
    }

    public UserInfo GetRecommendedFriend(long userKey)
    {
        for (int i = 0; i < _lstRecommendedFriend.Count; i++)
        {
            if (_lstRecommendedFriend[i].userkey == userKey)
            {
                return _lstRecommendedFriend[i];
            }
        }

        return null;
    }

    public UserInfo GetRequestedFriend(long userKey)
    {
        for (int i = 0; i < _lstRequestedFriend.Count; i++)
        {
            if (_lstRequestedFriend[i].userkey == userKey)
            {
                return _lstRequestedFriend[i];
            }
        }

        return null;
    }

    public void DeleteRequestedFriend(long userKey)
    {
        DeleteListItem(_lstRequestedFriend, userKey);
    }

    public UserInfo GetSearchResult(long userKey)
    {
        for (int i = 0; i < _lstSearchResult.Count; i++)
        {
            if (_lstSearchResult[i].userkey == userKey)
            {
                return _lstSearchResult[i];
            }
        }

        return null;
    }

    //====================================================

    System.Action<bool> _sendGetAllFriendListFinishCb;
    /// <summary>
    /// A second call made before the reply replaces the stored callback; since both calls come from
    /// LoadFriend, it is the same OnLoadFriendFinish either way.
    /// </summary>
    void SendGetAllFriendList(System.Action<bool> finishCb, bool isLock)
    {
        _sendGetAllFriendListFinishCb = finishCb;
        WebNetworkMgr.instance.SendGetAllFriendList(ReceiveGetAllFriendList, isLock);
    }

    /// <summary>
    /// On failure the friend map keeps its previous contents; on success it is cleared before the
    /// new list is copied in.
    /// </summary>
    void ReceiveGetAllFriendList(PacketWrapper packetWrapper)
    {
        if (!packetWrapper._Success)
        {
            if (null != _sendGetAllFriendListFinishCb)
            {
                _sendGetAllFriendListFinishCb(false);
            }

            return;
        }

        ReceiveGetAllFriendListPacket receivePacket = packetWrapper._ReceivePacket as ReceiveGetAllFriendListPacket;

        _mapFriendUserInfo.Clear();

        foreach (var userInfo in receivePacket.lstUserInfo)
        {
            UserInfo ui = userInfo.ShallowCopy();
            _mapFriendUserInfo.Add(ui.userkey, ui);
        }
        
        if (null != _sendGetAllFriendListFinishCb)
        {
            _sendGetAllFriendListFinishCb(true);
        }
    }

    System.Action<bool> _sendGetFriendRecommendListFinishCb;
    /// <summary>
    /// The owner's exp value, held in a variable named _level, is sent as the request parameter.
    /// </summary>
    public void SendGetFriendRecommendList(System.Action<bool> finished, bool isLock = true)
    {
        _sendGetFriendRecommendListFinishCb = finished;

        long _level = GameGlobal.Instance().OwnerInfo.exp;
        WebNetworkMgr.instance.SendGetFriendRecommendList(ReceiveGetFriendRecommendList, _level, isLock);
    }

    /// <summary>
    /// A failure leaves the previous recommendation list untouched.
    /// </summary>
    void ReceiveGetFriendRecommendList(PacketWrapper packetWrapper)
    {
        if (!packetWrapper._Success)
        {
            if (null != _sendGetFriendRecommendListFinishCb)
            {
                _sendGetFriendRecommendListFinishCb(false);
            }

            return;
        }

        ReceiveGetFriendRecommendListPacket receivePacket = packetWrapper._ReceivePacket as ReceiveGetFriendRecommendListPacket;

        _lstRecommendedFriend.Clear();

        foreach (var userInfo in receivePacket.lstUserInfo)
        {
            // The filters run in order and use the friend and Facebook maps, so those maps should
            // be loaded first to keep known users out.
            if (null != GetFriend(userInfo.userkey)) continue; //already added as a friend.
            if (userInfo.userkey == GameGlobal.Instance()._account_Seq) continue; //for my userkey.
            if (_mapFacebookUserInfo.ContainsKey(userInfo.userkey)) continue; //already added as facebook friend.

            _lstRecommendedFriend.Add(userInfo.ShallowCopy());

            // The cap applies before sorting, so the list holds the first 10 entries in packet
            // order that pass the filters.
            if (_lstRecommendedFriend.Count >= 10) break;
        }
        //[최근 접속일] 순
        _lstRecommendedFriend.Sort(
            (UserInfo lhs, UserInfo rhs) =>
            {
                // Negating the comparison puts larger logout_time first; for 100 against 200,
                // CompareTo gives -1, negated to 1, so the user at 200 comes first.
                int value = lhs.logout_time.CompareTo(rhs.logout_time);
                if (0 != value) return -value;
                return 0;
            }
        );
        
        if (null != _sendGetFriendRecommendListFinishCb)
        {
            _sendGetFriendRecommendListFinishCb(true);
        }
    }

    System.Action<bool> _sendGetFriendRequestListFinishCb;
    public void SendGetFriendRequestList(System.Action<bool> finished, bool isLock = true)
    {
        _sendGetFriendRequestListFinishCb = finished;

        WebNetworkMgr.instance.SendGetFriendRequestList(ReceiveGetFriendRequestList, isLock);
    }

    /// <summary>
    /// A failure leaves the previous request list untouched.
    /// </summary>
    void ReceiveGetFriendRequestList(PacketWrapper packetWrapper)
    {
        if (!packetWrapper._Success)
        {
            if (null != _sendGetFriendRequestListFinishCb)
            {
                _sendGetFriendRequestListFinishCb(false);
            }

            return;
        }

        ReceiveGetFriendRequestListPacket receivePacket = packetWrapper._ReceivePacket as ReceiveGetFriendRequestListPacket;

        _lstRequestedFriend.Clear();

        foreach (var userInfo in receivePacket.lstUserInfo)
        {
            _lstRequestedFriend.Add(userInfo.ShallowCopy());
        }
        //[레벨 -> 유저 키] 순
        _lstRequestedFriend.Sort(
            (UserInfo lhs, UserInfo rhs) =>
            {
                // Levels are worked out from exp on every comparison, so the sort calls
                // ExpToUserLevel many times.
                int lhsLevel = DataManager.instance.ExpToUserLevel(lhs.exp);
                int rhsLevel = DataManager.instance.ExpToUserLevel(rhs.exp);

                int levelValue = lhsLevel.CompareTo(rhsLevel);
                // Higher level comes first; for equal levels the smaller userkey comes first, so
                // keys 30 and 12 at level 5 sort as 12, then 30.
                if (0 != levelValue) return -levelValue;

                int userKeyValue = lhs.userkey.CompareTo(rhs.userkey);
                if (0 != userKeyValue) return userKeyValue;

                return 0;
            }
        );

        if (null != _sendGetFriendRequestListFinishCb)
        {
            _sendGetFriendRequestListFinishCb(true);
        }
    }
    //============================================================================
    //============================================================================
    public void SendGetMyAccrueJoyRankInfo(bool bForced, System.Action<bool> finishCb)
    {
        // An unforced call makes no request while the current time lies in the half-open span from
        // thisWeekTime up to nextWeekTime, and reports success with the cached data.
        if (false == bForced)
        {
            long currTime = TimeManager.GetCurrntUTCTime();
            long thisWeekTime = _RankInfoAccrueJoy.thisWeekTime;
            long nextWeekTime = _RankInfoAccrueJoy.nextWeekTime;
            
            if (currTime >= thisWeekTime && currTime < nextWeekTime)
            {
                if (null != finishCb)
                {
                    finishCb(true);
                }

                return;
            }
        }

        WebNetworkMgr.instance.SendGetMyAccrueJoyRankInfo((PacketWrapper pw) =>
            {
                if (!pw._Success)
                {
                    if (null != finishCb)
                    {
                        finishCb(false);
                    }

                    return;
                }

                ReceiveGetMyAccrueJoyRankInfoPacket receivePacket = pw._ReceivePacket as ReceiveGetMyAccrueJoyRankInfoPacket;

                // Marks that server data has arrived; a fresh RankAccrueJoyInfo from ClearAll does
                // not have this set here.
                _RankInfoAccrueJoy._received = true;

                _RankInfoAccrueJoy.lastWeekTime = receivePacket.lastWeekTime;
                _RankInfoAccrueJoy.thisWeekTime = receivePacket.thisWeekTime;
                _RankInfoAccrueJoy.nextWeekTime = receivePacket.nextWeekTime;
                // The rank-reward timer is tied to nextWeekTime, so it updates each time new week
                // bounds arrive.
                GameGlobal.Instance()._remindEndTime[GameGlobal.TIMER_TYPE.RANK_REWARD] = receivePacket.nextWeekTime;

                _RankInfoAccrueJoy.curWeekMyInfo.rank = receivePacket.curWeekMyInfo.rank;
                _RankInfoAccrueJoy.curWeekMyInfo.accrue_joy = receivePacket.curWeekMyInfo.accrue_joy;
                _RankInfoAccrueJoy.curWeekMyInfo.total_ranker_count = receivePacket.curWeekMyInfo.total_ranker_count;
                

                if (null != finishCb)
                {
                    finishCb(true);
                }
            }, true
        );
    }

    /// <summary>
    /// Always sends a request, with no cache check; the server's ranking is cast to int before it
    /// is stored.
    /// </summary>
    public void SendGetMyAccrueJoyLastRankInfo(System.Action<bool> finishCb)
    {
        WebNetworkMgr.instance.SendGetMyAccrueJoyLastRankInfo((PacketWrapper pw) =>
        {
            if (!pw._Success)
            {
                if (null != finishCb)
                {
                    finishCb(false);
                }

                return;
            }

            ReceiveGetMyAccrueJoyLastRankInfoPacket receivePacket = pw._ReceivePacket as ReceiveGetMyAccrueJoyLastRankInfoPacket;        

            _lastSeasonRankInfo.rank = (int)receivePacket.ranking;
            _lastSeasonRankInfo.accrue_joy = receivePacket.accrueJoy;
            _lastSeasonRankInfo.total_ranker_count = receivePacket.totalRankerCount;

            if (null != finishCb)
            {
                finishCb(true);
            }
        }, true
        );
    }

    /// <summary>
    /// Highest rank number loaded so far across pages; reset when a page starts at rank 1 or below.
    /// </summary>
    long _accrueJoyRankerCount;
    public long AccrueJoyRankerCount
    {
        get { return _accrueJoyRankerCount; }
    }

    System.Action<bool, int, int> _sendGetAccrueJoyRankListCb;
    /// <summary>
    /// The lambda reads the callback field when the reply arrives, so a reply to an earlier request
    /// is reported to the most recently passed callback, together with that request's own minRank
    /// and maxRank.
    /// </summary>
    public void SendGetAccrueJoyRankList(System.Action<bool, int, int> finishCb, int minRank, int maxRank)
    {
        _sendGetAccrueJoyRankListCb = finishCb;

        // Starting at rank 1 or below clears the map, so a new first page drops pages loaded
        // before it.
        if (minRank <= 1)
        {
            _accrueJoyRankerCount = 0;
            _RankInfoAccrueJoy.mapUserInfo.Clear();
        }

        WebNetworkMgr.instance.GetAccrueJoyRankList(minRank, maxRank,
            (PacketWrapper pw) =>
            {
                if (!pw._Success)
                {
                    if (null != _sendGetAccrueJoyRankListCb)
                    {
                        _sendGetAccrueJoyRankListCb(false, minRank, maxRank);
                    }

                    return;
                }

                ReceiveGetAccrueJoyRankListPacket receivePacket = pw._ReceivePacket as ReceiveGetAccrueJoyRankListPacket;

                long curMaxRanking = 0;

                for (int i = 0; i < receivePacket.lstUserInfo.Count; i++)
                {
                    UserInfo ui = receivePacket.lstUserInfo[i].ShallowCopy();
                    
                    // Rank comes from position within the page: with minRank 11 and 5 users, the
                    // keys are 11 to 15. maxRank is only forwarded and passed back to the
                    // callback.
                    long ranking = minRank + i;


                    if (_RankInfoAccrueJoy.mapUserInfo.ContainsKey(ranking))
                    {
                        _RankInfoAccrueJoy.mapUserInfo[ranking] = ui;
                    }
                    else
                    {
                        _RankInfoAccrueJoy.mapUserInfo.Add(ranking, ui);
                    }

                    if (ranking > curMaxRanking) curMaxRanking = ranking;
                }
                
                // The count only grows: reloading ranks 1 to 10 after ranks 11 to 15 were loaded
                // still leaves it at 15.
                if (curMaxRanking > _accrueJoyRankerCount)
                {
                    _accrueJoyRankerCount = curMaxRanking;
                }
                
                if (null != _sendGetAccrueJoyRankListCb)
                {
                    _sendGetAccrueJoyRankListCb(true, minRank, maxRank);
                }
            }, true);
    }

    /// <summary>
    /// Returns null for any rank whose page has not been loaded since the last reset.
    /// </summary>
    public UserInfo GetAccrueJoyRanker(int ranking)
    {
        if (!_RankInfoAccrueJoy.mapUserInfo.ContainsKey(ranking))
        {
            return null;
        }

        return _RankInfoAccrueJoy.mapUserInfo[ranking];
    }
}
