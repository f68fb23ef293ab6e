/*
 * Shows the players who can be invited to the current room: friends, guild members, or users found
 * by nickname or user key. SetPopupArg picks one of two layouts from the room type and binds its
 * components, and OpenAnimationEnd then builds the recycling grids and opens the first list.
 * Friend and guild data arrive through manager callbacks. These wait for the root animation to
 * stop, rebuild a backing list, and reset the grid to its count; each grid callback then reads its
 * row from that list by index. Search results go into FriendManager's shared _lstSearchResult and
 * are drawn by RefreshNickname. Users already in the current room are left out of every list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Aether.Facebook;

using GodLib;

using ObveVik;
using ObveVik.Packet;


public class Room_Invite_Popup : POPUP_Base
{
    // 컴포넌트 선언
    GameObject _goRoot;
    UIPanel _panel;
    UILabel _lbTitle;

    UIScrollView _scrollview;
    UIGridReuse _gridReuse;
    
    GameObject _goEmpty;
    UILabel _lbEmpty;
    
    GameObject _goNickName;
    UIToggle _tgSearchByNickName;
    UILabel _lbInput;

    UIGridReuse _gridReuseNickName;

    GameObject _goSearchTip1;
    GameObject _goSearchTip2;
    GameObject _goSearchTip3;

    /// <summary>
    /// FRIEND aliases START, so the loops from START to MAX visit FRIEND, GUILD and NICKNAME (0 to
    /// 2) and MAX (3) sizes _btnTab. NONE means no tab is selected; Hide sets it.
    /// </summary>
    enum TabType
    {
        NONE = -1,
        START = 0,
        FRIEND = START,
        GUILD,
        NICKNAME,
        MAX,
    }

    private TabType _tabType = TabType.NONE;
    /// <summary>
    /// Holds one tab button per TabType index. SetPopupArg creates the entries, but only
    /// non-guild-team rooms bind them to scene objects.
    /// </summary>
    private UIDefine.BtnTab[] _btnTab = new UIDefine.BtnTab[(int)TabType.MAX];

    private GUIroom.RoomType _RoomType;

    List<FriendInfo> _lstUserInfoFriend = new List<FriendInfo>();
    /// <summary>
    /// The load flags turn true when the first callback arrives, so later visits to a tab redraw
    /// from cached manager data. SetEmpty clears them.
    /// </summary>
    bool _friendLoaded;
    List<GuildUserInfo> _lstUserInfoGuild = new List<GuildUserInfo>();
    bool _guildLoaded;

    List<UserInfo> _lstUserInfoNickname = new List<UserInfo>();

    public Dictionary<long, long> _dicLastInviteTime = new Dictionary<long, long>(); // key : userKey, value : 초대시간. 중복초대 제한에 쓰인다.

    // 세팅
    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);
        // Unboxing needs the argument to be a boxed GUIroom.RoomType; anything else throws here.
        _RoomType = (GUIroom.RoomType)arg;

        // The tab objects must exist before InitComponent, because it calls Init on them.
        for( TabType i=TabType.START; i < TabType.MAX; ++i)
        {
            _btnTab[(int)i] = new UIDefine.BtnTab();
        }

        // InitComponent has to run first, because SetEmpty writes to the labels it looks up.
        InitComponent();
        SetEmpty();
    }

    // default 사이즈 픽스; 팝업 열고났을때 애니메이션용
    void InitComponent()
    {
        UnityEngine.GameObject goFriend = util.Find(gameObject, "popup_invite");
        UnityEngine.GameObject goGuild = util.Find(gameObject, "popup_invite_guild");
        // Both layouts are hidden first, and only the chosen one is turned back on below, so the
        // other stays hidden.
        goFriend.SetActive(false);
        goGuild.SetActive(false);

        // The guild-team layout has no tabs or nickname search, so those fields stay null for that
        // room type. The branches guarded by GUILD_TEAM elsewhere do not touch them.
        if (_RoomType == GUIroom.RoomType.GUILD_TEAM)
        {
            _goRoot = goGuild;
            _scrollview = util.GetComponent<UIScrollView>(_goRoot, "list/ScrollView");
        }
        else
        {
            _goRoot = goFriend;
            _scrollview = util.GetComponent<UIScrollView>(_goRoot, "list/ScrollView");
            _btnTab[(int)TabType.FRIEND].Init(util.Find(_goRoot, "tab/tab1"));
            _btnTab[(int)TabType.GUILD].Init(util.Find(_goRoot, "tab/tab2"));
            _btnTab[(int)TabType.NICKNAME].Init(util.Find(_goRoot, "tab/tab3"));

            _goNickName = util.Find(_goRoot, "nickname");
            _tgSearchByNickName = util.GetComponent<UIToggle>(_goRoot, "nickname/ToggleNickName");
            _lbInput = util.GetComponent<UILabel>(_goRoot, "nickname/search/Input/label");
            _goSearchTip1 = util.Find(_goRoot, "nickname/label_desc");
            _goSearchTip2 = util.Find(_goRoot, "nickname/label_desc2");
            _goSearchTip3 = util.Find(_goRoot, "nickname/Label_search_info01");
        }

        _goRoot.SetActive(true);

        // This is the root's own UIPanel, which every list switch refreshes.
        _panel = util.GetComponent<UIPanel>(_goRoot);

        _lbTitle = util.GetComponent<UILabel>(_goRoot, "lb_title");

        _goEmpty = util.Find(_goRoot, "Empty");
        _lbEmpty = util.GetComponent<UILabel>(_goRoot, "Empty/lb_empty");

        UIEventListener.Get(util.Find(_goRoot, "btn_close")).onClick = OnButton_btn_close;
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0.0f, null);
    }

    void SetEmpty()
    {
        // Clearing both flags makes the first visit to each list request fresh data.
        _friendLoaded = false;
        _guildLoaded = false;

        if (_RoomType == GUIroom.RoomType.GUILD_TEAM)
        {
            _goEmpty.SetActive(false);
            // Guild-team rooms get the guild title and empty text here; the early return skips the
            // friend defaults below.
            _lbTitle.text = StringManager.Instance().GetString("b1247");
            _lbEmpty.text = StringManager.Instance().GetString("s2417");
            return;
        }
        else
        {
            _goEmpty.SetActive(false);
            _goNickName.SetActive(false);
        }

        _lbTitle.text = StringManager.Instance().GetString("s1212");
        _lbEmpty.text = StringManager.Instance().GetString("s2357");
    }

    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);

        // InitGrid must come before Show, because Show deactivates _gridReuse and the list setup
        // re-initializes it.
        InitGrid();
        Show();
    }

    // 빈 아이템 생성해서 스크롤; grid reuse 사용
    void InitGrid()
    {
        // Every grid uses the same row prefab. Guild-team rooms have one grid fed by guild data.
        // Otherwise the main grid is shared by the friend and guild tabs, and the nickname tab
        // gets a grid of its own.
        if (_RoomType == GUIroom.RoomType.GUILD_TEAM)
        {
            UIGrid grid = util.GetComponent<UIGrid>(_scrollview.gameObject, "Grid");
            _gridReuse = util.GetOrAddComponent<UIGridReuse>(grid.gameObject);
            _gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Room_Invite_Friends_List") as GameObject;
            _gridReuse.Initialize(Set_Item_Info_Guild, 1.0f);
        }
        else
        {
            UIGrid gridFriend = util.GetComponent<UIGrid>(_scrollview.gameObject, "Grid");
            _gridReuse = util.GetOrAddComponent<UIGridReuse>(gridFriend.gameObject);
            _gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Room_Invite_Friends_List") as GameObject;
            _gridReuse.Initialize(Set_Item_Info_Friend, 1.0f);

            UIGrid gridNickName = util.GetComponent<UIGrid>(_goRoot, "nickname/list/ScrollView/Grid");
            _gridReuseNickName = util.GetOrAddComponent<UIGridReuse>(gridNickName.gameObject);
            _gridReuseNickName._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Room_Invite_Friends_List") as GameObject;
            _gridReuseNickName.Initialize(Set_Item_Info_NickName, 1.0f);
        }
    }

    // grid reuse 콜백, 해당 인덱스에 셋팅
    void Set_Item_Info_Friend(int index, GameObject itm_object)
    {
        // An index past the end of the list returns and leaves the reused row as it was. This
        // covers rows the grid asks for before data loads or after the list shrinks.
        if (_lstUserInfoFriend.Count <= index)
            return;

        var item = util.GetOrAddComponent<ITEM_room_invite_friends_list>(itm_object);
        // facebookUserInfo is null for game-only friends added in the second pass of
        // RefreshFriend.
        item.Initialize(this, _lstUserInfoFriend[index].userInfo, _lstUserInfoFriend[index].facebookUserInfo);
    }

    void Set_Item_Info_Guild(int index, GameObject itm_object)
    {
        if (_lstUserInfoGuild.Count <= index)
            return;

        var item = util.GetOrAddComponent<ITEM_room_invite_friends_list>(itm_object);
        item.Initialize(this, _lstUserInfoGuild[index]);
    }

    void Set_Item_Info_NickName(int index, GameObject itm_object)
    {
        if (_lstUserInfoNickname.Count <= index)
            return;

        var item = util.GetOrAddComponent<ITEM_room_invite_friends_list>(itm_object);
        item.Initialize(this, _lstUserInfoNickname[index]);
    }

    // 닫혀있던 팝업을 연다
    void Show()
    {
        // The grid stays hidden until the load coroutine activates it after the animation, so no
        // stale rows show while data loads.
        _gridReuse.gameObject.SetActive(false);

        gameObject.SetActive(true);

        if (_RoomType == GUIroom.RoomType.GUILD_TEAM)
        {
            SetGuildData();
        }
        else
        {
            // START equals FRIEND, so non-guild rooms open on the friend list.
            SetTabData(TabType.START);
        }
    }

    // 리스트 불러오는것과 별개로 현재 리스트 인덱스에 에러가 없도록 일단 빈 값으로 채운다
    void SetTabData(TabType tabType)
    {
        _tabType = tabType;

        if (_tabType == TabType.FRIEND)
        {
            _panel.Refresh();
            _goEmpty.SetActive(false);
            _goNickName.SetActive(false);
            // Re-initializing the shared grid swaps its row callback to friend data; without this,
            // rows would still be drawn from the guild list after a tab switch.
            _gridReuse.Initialize(Set_Item_Info_Friend, 1.0f);
            _scrollview.gameObject.SetActive(true);


            _lbTitle.text = StringManager.Instance().GetString("s1212");
            _lbEmpty.text = StringManager.Instance().GetString("s2357");

            if (_friendLoaded == false)
            {
                // When logged in with the "user_friends" permission, Facebook friend user info is
                // loaded after the friend load. Otherwise the callback is called directly with
                // true. OnFinishGetFriendList does not read its argument.
                if (Manager.userAdapter.IsLogined && Manager.userAdapter.HasPermission("user_friends") == true)
                {
                    Singleton<FriendManager>.instance.LoadFriend(() =>
                    {
                        Manager.friendAdapter.LoadUserInfoForFacebookFriend(OnFinishGetFriendList, false);
                    }, false);
                }
                else
                {
                    Singleton<FriendManager>.instance.LoadFriend(() =>
                    {
                        OnFinishGetFriendList(true);
                    }, false);
                }
            }
            else
            {
                // With data already cached, the list is rebuilt from FriendManager's maps without
                // a new request.
                OnFinishGetFriendList(true);
            }
        }
        else if (_tabType == TabType.GUILD)
        {
            _panel.Refresh();
            _goEmpty.SetActive(false);
            _goNickName.SetActive(false);
            // The callback is swapped back to guild rows for the shared grid.
            _gridReuse.Initialize(Set_Item_Info_Guild, 1.0f);
            _scrollview.gameObject.SetActive(true);

            _lbTitle.text = StringManager.Instance().GetString("b1247");
            _lbEmpty.text = StringManager.Instance().GetString("s2417");

            // A guildSeq of 0 or less takes the failure path, which shows the empty label without
            // sending a request.
            if (1 <= GameGlobal.Instance().OwnerInfo.guildSeq)
            {
                if (_guildLoaded == false)
                    GuildManager.instance.SendGuildUserInfoList(OnFinishGetGuildList);
                else
                    OnFinishGetGuildList(true);
            }
            else              //길드에 가입을 하지 않았을 때
            {
                OnFinishGetGuildList(false);
            }
        }
        else if (_tabType == TabType.NICKNAME)
        {
            _panel.Refresh();
            _goEmpty.SetActive(false);
            _goNickName.SetActive(false);
            // The nickname tab hides the shared scroll view and shows its own panel, with its own
            // grid and tips; the empty label text is left unchanged.
            _scrollview.gameObject.SetActive(false);

            _lbTitle.text = StringManager.Instance().GetString("practice_ui_003");

            _goNickName.SetActive(true);
        }
        else
        {
            MLog.LogCritical("Invalid state : " + _tabType);
        }

        // Tab buttons exist only outside guild-team rooms. Exactly one of them turns on for a
        // valid tab, and none for NONE.
        if (_RoomType != GUIroom.RoomType.GUILD_TEAM)
        {
            for (TabType i = TabType.START; i < TabType.MAX; ++i)
            {
                _btnTab[(int)i].SetOn(tabType == i);
            }
        }
    }

    /// <summary>
    /// The guild-team version of the guild tab: it runs the same load steps but never touches the
    /// nickname or tab objects that layout lacks.
    /// </summary>
    void SetGuildData()
    {
        _panel.Refresh();
        _goEmpty.SetActive(false);
        _gridReuse.Initialize(Set_Item_Info_Guild, 1.0f);
        _scrollview.gameObject.SetActive(true);

        _lbTitle.text = StringManager.Instance().GetString("b1247");
        _lbEmpty.text = StringManager.Instance().GetString("s2417");

        if (1 <= GameGlobal.Instance().OwnerInfo.guildSeq)
        {
            if (_guildLoaded == false)
                GuildManager.instance.SendGuildUserInfoList(OnFinishGetGuildList);
            else
                OnFinishGetGuildList(true);
        }
        else              //길드에 가입을 하지 않았을 때
        {
            OnFinishGetGuildList(false);
        }
    }

    IEnumerator CoHide()
    {
        yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "common_popup_out"));

        gameObject.SetActive(false);
    }

    public void Hide()
    {
        // The tab is reset even when the popup is already hidden.
        _tabType = TabType.NONE;

        // Unity cannot start a coroutine on an inactive object, so an already hidden popup returns
        // here.
        if (!gameObject.activeSelf)
            return;

        StartCoroutine(CoHide());
    }

    void OnFinishGetFriendList(bool success)
    {
        if (util.Disconnected(this))
            return;

        // Results that arrive after leaving the room scene are dropped.
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_ROOM)
            return;

        // The flag is set whatever the outcome of the load, so a later visit redraws from cache
        // instead of reloading.
        _friendLoaded = true;
        StartCoroutine(CoWaitAndRefreshFriend());
    }

    IEnumerator CoWaitAndRefreshFriend()
    {
        // Polls once per frame until the root's animation stops, then shows the grid and fills it.
        Animation animation = _goRoot.GetComponent<Animation>();
        while (animation.isPlaying == true) 
            yield return null;

        _gridReuse.gameObject.SetActive(true);
        RefreshFriend();
    }

    void RefreshFriend()
    {
        _lstUserInfoFriend.Clear();

        // 스냅샷 (리스트 작업 진행시 변경의 여지가 있으므로)
        var mapFacebookUserInfo = new Dictionary<long, UserInfo>(Singleton<FriendManager>.instance._mapFacebookUserInfo);

        // First pass: Facebook-mapped users are kept only if they connected within the last 10
        // days and have Facebook info.
        foreach (var pair in mapFacebookUserInfo)
        {
            if (GameGlobal.Instance().IsRoomUser(pair.Key)) // 내가 해당 유저가 있는 룸에 있다면

                continue;// 초대 버튼으로 초대 할수없음으로

            UserInfo userInfo = pair.Value;

            if (userInfo.IsConnectedInDays(10) == false)
                continue;

            FacebookUserInfo facebookUserInfo;
            if (Manager.friendAdapter.TryGetFacebookUserInfo(userInfo.sns_uid, out facebookUserInfo) == true)
            {
                // 페이스북 친구이면서 최근 접속한 기록이 있다면
                FriendInfo friendInfo = new FriendInfo(userInfo, facebookUserInfo);

                _lstUserInfoFriend.Add(friendInfo);
            }
        }

        // 페이스북은 아니지만 게임 친구로써 최근 접속한 기록이 있는 보류중(승낙 대기중)인 서포터도 가능
        // 스냅샷 (리스트 작업 진행시 변경의 여지가 있으므로)
        var mapFriendUserInfo = new Dictionary<long, UserInfo>(Singleton<FriendManager>.instance._mapFriendUserInfo);

        // Second pass: game friends are added with null Facebook info. These entries are not
        // filtered by IsConnectedInDays.
        foreach (var pair in mapFriendUserInfo)
        {
            if (GameGlobal.Instance().IsRoomUser(pair.Key)) // 내가 해당 유저가 있는 룸에 있다면
                continue;// 초대 버튼으로 초대 할수없음으로

            // 이미 처리를 해준 유저는 다시 처리하지 않게
            FriendInfo foundInfo = _lstUserInfoFriend.Find((FriendInfo friendInfo) =>
            {
                if (friendInfo.userInfo == null)
                    return false;

                return friendInfo.userInfo.userkey == pair.Key;
            });

            if (foundInfo.userInfo != null) // 이미 처리를 했다면
                continue;


            _lstUserInfoFriend.Add(new FriendInfo(mapFriendUserInfo[pair.Key], null));
        }

        // Sorts through FriendInfo.CompareTo: online users first, then the most recent
        // lastConnectTime.
        _lstUserInfoFriend.Sort();

        _goEmpty.SetActive(_lstUserInfoFriend.Count <= 0);
        // The grid row count follows the filtered list; zero rows goes together with the empty
        // label.
        _gridReuse.ResetPosition(_lstUserInfoFriend.Count);
    }

    private void OnFinishGetGuildList(bool success)
    {
        if (util.Disconnected(this))
            return;

        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_ROOM)
            return;

        _guildLoaded = true;

        // On failure, including not being in a guild, the empty label shows and the grid is reset
        // to zero rows.
        if (success == false) // 실패했다면
        {
            _goEmpty.SetActive(true);
            _gridReuse.ResetPosition(0);
            return;
        }

        // 기존에 표출되고 있는 팝업 데이터 갱신
        StartCoroutine(CoWaitAndRefreshGuildMember());
    }

    

    IEnumerator CoWaitAndRefreshGuildMember()
    {
        Animation animation = _goRoot.GetComponent<Animation>();
        while (animation.isPlaying == true) yield return null;

        _gridReuse.gameObject.SetActive(true);
        RefreshGuild();
    }

    void RefreshGuild()
    {
        _lstUserInfoGuild.Clear();

        // Copies guild members from GuildManager, leaving out anyone already in this room.
        for (int i=0;i<GuildManager.instance._lstGuildUserInfo.Count;i++)
        {
            if (GameGlobal.Instance().IsRoomUser(GuildManager.instance._lstGuildUserInfo[i].account_seq)) // 내가 해당 유저가 있는 룸에 있다면
                continue;// 초대 버튼으로 초대 할수없음으로

            _lstUserInfoGuild.Add(GuildManager.instance._lstGuildUserInfo[i]);
        }

        //GuildUserInfo.ASC아닌 새로만들어서 정렬함.
        _lstUserInfoGuild.Sort((GuildUserInfo lhs, GuildUserInfo rhs) => {
            // 둘다 접속 중이거나 둘다 비접속자다
            if ((lhs.login_time > lhs.logout_time) == (rhs.login_time > rhs.logout_time))
            {
                // A user counts as online when login_time > logout_time. Two users with the same
                // status are ordered by logout_time, descending. For example, offline users with
                // logout 9 and 7: CompareTo gives 1, negated to -1, so 9 comes first.
                int retLogoutTimeDescComp = lhs.logout_time.CompareTo(rhs.logout_time);
                if (retLogoutTimeDescComp != 0)
                    return -retLogoutTimeDescComp;

                return 0;
            }

            // Mixed status: this returns 1 when rhs is online, which puts online users ahead. For
            // example, lhs (login 5, logout 9) against rhs (login 10, logout 9) gives 1, so lhs
            // goes after.
            return (rhs.login_time > rhs.logout_time) ? 1 : -1;
        });

        _goEmpty.SetActive(_lstUserInfoGuild.Count <= 0);
        _gridReuse.ResetPosition(_lstUserInfoGuild.Count);
    }

    private void SearchByNickName()
    {
        PopupInfo popup = new PopupInfo();
        popup.popupType = PopupManager.POPUPTYPE.OK;
        // The trimmed, lowercased text is used only for the length check; the request sends the
        // raw label text. For example, " a " trims to "a", which has length 1 and shows the error
        // popup.
        var findText = _lbInput.text.Trim().ToLower();

        // The shared result is cleared before each search, so the RefreshNickname call below
        // empties the local list. The grid is reset only when a result list exists.
        Singleton<FriendManager>.instance._lstSearchResult = null;

        if (2 > findText.Length)
        {
            popup.message = StringManager.Instance().GetString("r_account_error_1");
            PopupManager.ShowPopupEx(popup);
        }
        else
        {
            // 닉네임으로 검색
            WebNetworkMgr.instance.SendGetUsersInfoByNickName(OnFinishSendGetUsersInfoByNickName, _lbInput.text);
        }

        // This runs right away, before any response arrives.
        RefreshNickname();
    }

    void OnFinishSendGetUsersInfoByNickName(PacketWrapper packetWrapper)
    {
        if (util.Disconnected(this))
            return;

        // On a failed packet nothing is redrawn, and the shared result stays null from the start
        // of the search.
        if (packetWrapper._Success == false)
            return;

        Singleton<FriendManager>.instance._lstSearchResult = new List<UserInfo>();
        Singleton<FriendManager>.instance._lstSearchResult.Clear();
        PopupInfo popup = new PopupInfo();
        popup.popupType = PopupManager.POPUPTYPE.OK;

        ReceiveGetUsersInfoByNickNamePacket request = packetWrapper._ReceivePacket as ReceiveGetUsersInfoByNickNamePacket;

        // With no matches, an empty but non-null result is left in place, so RefreshNickname
        // resets the grid to zero rows.
        if(request.lstUserInfo.Count ==0)
        {
            popup.message = StringManager.Instance().GetString("r_account_error_1");
            PopupManager.ShowPopupEx(popup);
            RefreshNickname();
            return;
        }

        // Drops users already in either friend map, so existing friends are not offered here.
        foreach(var userInfo in request.lstUserInfo)
        {
            if (!(Singleton<FriendManager>.instance._mapFriendUserInfo.ContainsKey(userInfo.userkey))
                && !(Singleton<FriendManager>.instance._mapFacebookUserInfo.ContainsKey(userInfo.userkey)))
            {
                Singleton<FriendManager>.instance._lstSearchResult.Add(userInfo);
            }
        }

        // Zero means every match was already a friend. For more than one match the tip text
        // changes, and RefreshNickname then sets tip visibility from the same count.
        if (Singleton<FriendManager>.instance._lstSearchResult.Count == 0)
        {
            popup.message = StringManager.Instance().GetString("r_account_error_3");
            PopupManager.ShowPopupEx(popup);
        }
        else if (Singleton<FriendManager>.instance._lstSearchResult.Count > 1)
        {
            _goSearchTip1.GetComponent<UILabel>().text = StringManager.Instance().GetString("FB_ui_034");
            _goSearchTip2.SetActive(false);
        }

        RefreshNickname();

    }

    private void SearchByUserKey()
    {
        Singleton<FriendManager>.instance._lstSearchResult = null;

        PopupInfo popup = new PopupInfo();
        popup.popupType = PopupManager.POPUPTYPE.OK;
        // 숫자이어야 한다.
        long userKey;

        // The input must parse as a long, so text such as "12a" shows the error popup.
        if (!long.TryParse(_lbInput.text, out userKey))
        {
            popup.message = StringManager.Instance().GetString("r_account_error_1");
            PopupManager.ShowPopupEx(popup);
        }
        // 내 코드는 자기가 될 수 없다!
        else if (userKey == GameGlobal.Instance()._account_Seq)
        {
            popup.message = StringManager.Instance().GetString("r_account_error_2");
            PopupManager.ShowPopupEx(popup);
        }
        // 이미 친구이면 안된다.
        else if (Singleton<FriendManager>.instance.GetFriend(userKey) != null)
        {
            popup.message = StringManager.Instance().GetString("r_account_error_3");
            PopupManager.ShowPopupEx(popup);
        }
        else
        {
            // 유저코드로 검색
            WebNetworkMgr.instance.SendGetUsersInfo(OnFinishSendGetUsersInfo, userKey.ToString());
        }

        RefreshNickname();
    }

    void OnFinishSendGetUsersInfo(PacketWrapper packetWrapper)
    {
        if (util.Disconnected(this))
            return;

        if (packetWrapper._Success == false)
            return;

        // Reset so that a reply with no users leaves the list null.
        Singleton<FriendManager>.instance._lstSearchResult = null;
        PopupInfo popup = new PopupInfo();
        popup.popupType = PopupManager.POPUPTYPE.OK;

        ReceiveGetUsersInfoPacket request = packetWrapper._ReceivePacket as ReceiveGetUsersInfoPacket;

        if (request.lstUserInfo.Count == 0)
        {
            popup.message = StringManager.Instance().GetString("r_account_error_1");
            PopupManager.ShowPopupEx(popup);
        }
        else
        {
            // Stores the packet's list itself. Unlike the nickname path it is not checked against
            // the friend maps here; the GetFriend check happens before the request.
            Singleton<FriendManager>.instance._lstSearchResult = request.lstUserInfo;
        }

        RefreshNickname();
    }


    public void RefreshNickname()
    {
        // Rebuilds the nickname rows from the shared search result. Zero or one result shows the
        // first two tips, and two or more show the third.
        _lstUserInfoNickname.Clear();

        if (Singleton<FriendManager>.instance._lstSearchResult != null)
        {
            //닉네임 서치 2건 이상일시
            _goSearchTip1.SetActive(Singleton<FriendManager>.instance._lstSearchResult.Count <= 1);
            _goSearchTip2.SetActive(Singleton<FriendManager>.instance._lstSearchResult.Count <= 1);
            _goSearchTip3.SetActive(Singleton<FriendManager>.instance._lstSearchResult.Count > 1);

            for (int i = 0; i < Singleton<FriendManager>.instance._lstSearchResult.Count; i++)
            {
                if (GameGlobal.Instance().IsRoomUser(Singleton<FriendManager>.instance._lstSearchResult[i].userkey)) // 내가 해당 유저가 있는 룸에 있다면
                    continue;// 초대 버튼으로 초대 할수없음으로

                _lstUserInfoNickname.Add(Singleton<FriendManager>.instance._lstSearchResult[i]);
            }
        
            // Room users are skipped, so the row count can be lower than the result count.
            _gridReuseNickName.ResetPosition(_lstUserInfoNickname.Count);
        }
    }

    #region 버튼 핸들러

    private void OnButton_btn_close(GameObject go)
    {
        Close();
    }

    public void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    void OnButton_tab1(GameObject go)
    {
        // Guild-team rooms show a toast instead of switching tabs.
        if (_RoomType == GUIroom.RoomType.GUILD_TEAM)
        {
            PopupManager.ShowToastID("GUILD_TAB_ERROR1");
            return;
        }

        SetTabData(TabType.START);
    }

    void OnButton_tab2(GameObject go)
    {
        SetTabData(TabType.GUILD);
    }

    void OnButton_tab3(GameObject go)
    {
        SetTabData(TabType.NICKNAME);
    }

    void OnButton_btn_search(GameObject btnobj)
    {
        // Resets the first tip's text before each search, replacing the multi-result text left by
        // an earlier search.
        _goSearchTip1.GetComponent<UILabel>().text = StringManager.Instance().GetString("s1767");

        // The toggle chooses between nickname search and user-key search.
        if (_tgSearchByNickName.value)
            SearchByNickName();
        else
            SearchByUserKey();
    }

    void OnButton_ToggleNickName(GameObject btnobj)
    {
    }

    void OnButton_ToggleNumber(GameObject btnobj)
    {
    }
    #endregion

    #region 내부 클래스
    /// <summary>
    /// Pairs a user with optional Facebook info. A default instance has a null userInfo, which
    /// RefreshFriend relies on to detect "not found".
    /// </summary>
    public struct FriendInfo : System.IComparable<FriendInfo>
    {
        public UserInfo userInfo;
        public FacebookUserInfo facebookUserInfo;

        public FriendInfo(UserInfo userInfo, FacebookUserInfo facebookUserInfo)
        {
            this.userInfo = userInfo;
            this.facebookUserInfo = facebookUserInfo;
        }

        public bool IsFacebookFriend()
        {
            return facebookUserInfo != null;
        }

        public int CompareTo(FriendInfo other)
        {
            // Bool comparison puts false before true, and swapping the operands places online
            // users first. Ties then sort by lastConnectTime, descending: for this = 100 and other
            // = 200, the result is 1, so this sorts after.
            int retCompare = other.userInfo.IsOnline().CompareTo(userInfo.IsOnline());
            if (retCompare != 0)
                return retCompare;

            retCompare = other.userInfo.lastConnectTime.CompareTo(userInfo.lastConnectTime);
            return retCompare;
        }
    }

    #endregion
}
