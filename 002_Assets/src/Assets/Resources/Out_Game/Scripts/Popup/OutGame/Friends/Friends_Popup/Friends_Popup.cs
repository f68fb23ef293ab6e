/*
 * Builds and shows a friend list popup that merges game friends and Facebook friends, and lets the
 * player receive friend gifts and connect or invite through Facebook. Initialize wires the UI and
 * grid, then OpenAnimationEnd fetches the sent-gift count and reloads friends;
 * UserInfoForFacebookFriendLoaded merges both friend maps into _lstFriendInfo, which ItemLoad
 * sorts and filters before the reusable grid draws it. _lstFriendInfo and _SendGiftCnt are shared
 * by the sort, the grid callback and RefreshUi, so the count must be fetched before the list is
 * sorted. Gift and delete results arrive later through the public OnFinish methods, which update
 * the list in place and refresh the UI.
 */
using System;
using System.Collections.Generic;
using Aether.Facebook;
using ObveVik;
using ObveVik.Packet;
using UnityEngine;
using Mojito;


public class Friends_Popup : POPUP_Base
{
    /// <summary>
    /// One row of the list: the game-side user record, the optional Facebook profile, and where the
    /// friend was found.
    /// </summary>
    public struct FriendInfo
    {
        public UserInfo userInfo;
        public FacebookUserInfo facebookUserInfo;
        public FriendType friendType;

        /// <summary>
        /// Set during the merge: Facebook for entries from the Facebook map only, Game for entries
        /// from the game map only, Both when a user is in both maps.
        /// </summary>
        public enum FriendType
        {
            None		    = 0,
            Game		    = 1,
            Facebook	    = 2,
            Both		    = 3,
        }

        public FriendInfo(UserInfo userInfo, FacebookUserInfo facebookUserInfo, FriendType friendType)
        {
            this.userInfo = userInfo;
            this.facebookUserInfo = facebookUserInfo;
            this.friendType = friendType;
        }

        /// <summary>
        /// True whenever a Facebook profile was attached, so Both entries count as Facebook friends
        /// too.
        /// </summary>
        public bool IsFacebookFriend()
        {
            return facebookUserInfo != null;
        }
    }

    /// <summary>
    /// Row order in the grid matches this list, because the grid callback reads it by index.
    /// </summary>
    List<FriendInfo>        _lstFriendInfo                  = new List<FriendInfo>();
    /// <summary>
    /// When set, Close reloads achievements before closing.
    /// </summary>
    public bool             isSendGiftToFriend;

    Connector               _conn;
    bool                    _facebookLoaded;

    /// <summary>
    /// Number of gifts already sent, from the server; starts at zero until OpenAnimationEnd
    /// receives it.
    /// </summary>
    public long _SendGiftCnt = new long();

    protected override void Awake()
    {
        // Set before base.Awake runs so the base class sees the value during its own Awake.
        _BindComponent = false;
        base.Awake();
    }

    /// <summary>
    /// Returns a default FriendInfo, with null userInfo, when no entry matches, so callers must
    /// check userInfo for null.
    /// </summary>
    public FriendInfo GetFriendInfo(long userKey)
    {
        foreach (var friendInfo in _lstFriendInfo)
        {
            if (userKey == friendInfo.userInfo.userkey)
                return friendInfo;
        }

        return new FriendInfo();
    }

    /// <summary>
    /// Must run before GridInit and RefreshUi, which both dereference the references it stores in
    /// _conn.
    /// </summary>
    void InitComponent()
    {
        _conn.lblCurrentGifableCount = util.GetComponent<UILabel>(gameObject, "Label_present_num");
        _conn.lblInviteReward = util.GetComponent<UILabel>(gameObject, "Label_invite_info");
        _conn.goGameFriendBtnNoti = util.Find(gameObject, "btn_game_friends/new/ico_new");
        _conn.goEmpty = util.Find(gameObject, "empty");
        _conn.btnConnectFb = util.GetComponent<UIButton>(gameObject, "btn_connect");
        _conn.btnInviteFbFriend = util.GetComponent<UIButton>(gameObject, "btn_invite");

        GameObject obj = util.Find(gameObject, "list_box/ScrollView/Grid");
        _conn.gridReuse = util.GetOrAddComponent<UIGridReuse>(obj);
        _conn.gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Friends_List_Item") as GameObject;

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
        UIEventListener.Get(_conn.btnConnectFb.gameObject).onClick = OnButton_btn_connectFacebook;
        UIEventListener.Get(_conn.btnInviteFbFriend.gameObject).onClick = OnButton_btn_InviteFacebookFriend;
        UIEventListener.Get(util.Find(gameObject, "btn_game_friends")).onClick = OnButton_btn_openGameFriendPopup;
        UIEventListener.Get(util.Find(gameObject, "btn_recieve_all")).onClick = OnButton_btn_receiveAllGift;
    }

    /// <summary>
    /// The order matters: components first, then the grid callback, then a first RefreshUi while
    /// the list is still empty and _facebookLoaded is false.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        InitComponent();
        GridInit();
        RefreshUi();

        // The close handler is passed by name, so renaming OnButton_btn_close requires changing
        // this string.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);

        // The sent count is requested first so _SendGiftCnt is current before the friend reload
        // ends in ItemLoad, whose sort reads it.
        WebNetworkMgr.instance.GetSendGiftJoyCount((PacketWrapper packetWrapper) =>
        {
            Receive_GetSendGiftJoyCountPacket packet = packetWrapper._ReceivePacket as Receive_GetSendGiftJoyCountPacket;
            _SendGiftCnt = packet.sendCnt;

            // With the Facebook friends permission, the forced friend reload is followed by
            // loading Facebook user info. Without it, the merge runs at once with success false,
            // using only the game friend data.
            if (Manager.userAdapter.IsLogined && Manager.userAdapter.HasPermission("user_friends") == true)
            {
                FriendManager.instance.LoadFriend(() =>
                {
                    Manager.friendAdapter.LoadUserInfoForFacebookFriend(UserInfoForFacebookFriendLoaded, false);
                }, forced: true);
            }
            else
            {
                FriendManager.instance.LoadFriend(() =>
                {
                    UserInfoForFacebookFriendLoaded(false);
                }, forced: true);
            }
        });
    }

    void GridInit()
    {
        // Each time a row is shown, its cell is filled from the list entry at the same index.
        _conn.gridReuse.Initialize((index, go) =>
        {
            var component = util.GetOrAddComponent<ITEM_Freinds_Popup_List>(go);
            component.InitItem(_lstFriendInfo[index].userInfo, _lstFriendInfo[index].facebookUserInfo);
        });
    }

    /// <summary>
    /// Sorts _lstFriendInfo for display, drops stale Facebook-only entries, and resizes the grid to
    /// the new count.
    /// </summary>
    void ItemLoad()
    {
        // Each key compares right to left, so true comes first: if left is false and right is
        // true, true.CompareTo(false) is 1 and left is placed after right. Ties fall through to
        // the next key, and the last key puts the latest lastConnectTime first.
        _lstFriendInfo.Sort((left, right) => {
            int cmpResult;

            cmpResult = right.userInfo.IsReceivedEnabled().CompareTo(left.userInfo.IsReceivedEnabled());
            if (cmpResult != 0) return cmpResult;

            // 보낼 수 있는 선물이 남아있다면 보낼 수 있는 유저우선
            bool isRemainSendGift = ((DataManager.instance._globalDataList[9].value - _SendGiftCnt) > 0);
            if (isRemainSendGift)
            {
                cmpResult = right.userInfo.IsSendEnabled().CompareTo(left.userInfo.IsSendEnabled());
                if (cmpResult != 0) return cmpResult;
            }

            cmpResult = right.userInfo.IsConnectedInDays(3).CompareTo(left.userInfo.IsConnectedInDays(3));
            if (cmpResult != 0) return cmpResult;

            cmpResult = right.IsFacebookFriend().CompareTo(left.IsFacebookFriend());
            if (cmpResult != 0) return cmpResult;

            cmpResult = right.userInfo.lastConnectTime.CompareTo(left.userInfo.lastConnectTime);

            return cmpResult;
        });

        // The loop runs backwards so RemoveAt does not shift the entries still to be checked. Only
        // Facebook-only entries are removed, when not connected within 10 days; Game and Both
        // entries always stay.
        for (var i = _lstFriendInfo.Count - 1; i >= 0; i--)
        {
            var friendInfo = _lstFriendInfo[i];
            if (friendInfo.friendType == FriendInfo.FriendType.Facebook)
            {
                if (!friendInfo.userInfo.IsConnectedInDays(10))
                    _lstFriendInfo.RemoveAt(i);
            }
        }

        // The grid needs the final count, so this runs after the removal loop.
        _conn.gridReuse._Panel.Refresh();
        _conn.gridReuse.Refresh(_lstFriendInfo.Count);
        _conn.gridReuse.ResetPosition(_lstFriendInfo.Count);
    }

    /// <summary>
    /// Rebuilds _lstFriendInfo from FriendManager's game-friend and Facebook maps. The success flag
    /// is not read, so both load paths end in the same rebuild.
    /// </summary>
    void UserInfoForFacebookFriendLoaded(bool success)
    {
        // Marks loading as done, so RefreshUi may show the empty marker from now on.
        _facebookLoaded = true;
        Singleton<NewIconManager>.instance.SetServerSync(NewIconManager.Type.CommunityFriends, false);

        // The maps are copied before iterating.
        Dictionary<long, UserInfo> mapFriendUserInfo = new Dictionary<long, UserInfo>(FriendManager.instance._mapFriendUserInfo);
        Dictionary<long, UserInfo> mapFacebookUserInfo = new Dictionary<long, UserInfo>(FriendManager.instance._mapFacebookUserInfo);

        _lstFriendInfo.Clear();
        foreach( var pair in mapFacebookUserInfo)
        {
            FacebookUserInfo facebookUserInfo;
            // A Facebook-side user is listed only when its Facebook profile can be found by
            // sns_uid; otherwise it is skipped.
            if (Manager.friendAdapter.TryGetFacebookUserInfo(pair.Value.sns_uid, out facebookUserInfo))
            {
                _lstFriendInfo.Add(new FriendInfo(pair.Value, facebookUserInfo, FriendInfo.FriendType.Facebook));
            }
        }

        foreach (var pair in mapFriendUserInfo)
        {
            int index = _lstFriendInfo.FindIndex(info => info.userInfo != null && info.userInfo.userkey == pair.Key);
            if (index >= 0)
            {
                // FriendInfo is a struct and the list indexer returns a copy, so the changed copy
                // has to be written back into the list.
                FriendInfo friendInfo = _lstFriendInfo[index];
                friendInfo.friendType = FriendInfo.FriendType.Both;
                _lstFriendInfo[index] = friendInfo;
            }
            else
            {
                // Game-only friends get a null Facebook profile, so IsFacebookFriend is false for
                // them.
                _lstFriendInfo.Add(new FriendInfo(mapFriendUserInfo[pair.Key], null, FriendInfo.FriendType.Game));
            }
        }

        ItemLoad();
        RefreshUi();
    }

    public void RefreshUi()
    {
        // Requiring _facebookLoaded keeps the empty marker hidden during the first refresh, before
        // any data has arrived.
        _conn.goEmpty.SetActive(_facebookLoaded == true && _lstFriendInfo.Count == 0);
        _conn.goGameFriendBtnNoti.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.CommunityFriendsGamefriends));

        // Update Js gift count.
        long giftJoyMax = DataManager.instance._globalDataList[9].value;
        // Clamped at zero: with a maximum of 10 and 12 sent, the label shows 0 of 10 instead of
        // -2.
        long currentGifableCount = Math.Max(giftJoyMax - _SendGiftCnt, 0);

        if (_lstFriendInfo.Count > 0)
        {
            _conn.lblCurrentGifableCount.GetComponent<MojitoLocalize>().OnLocalize(currentGifableCount, giftJoyMax);
            _conn.lblCurrentGifableCount.gameObject.SetActive(true);
        }
        else
        {
            _conn.lblCurrentGifableCount.gameObject.SetActive(false);
        }

        // Three cases: a logged-in user with the friends permission gets the invite button; a
        // logged-in user without it, or a user who is not logged in, gets the connect button, each
        // with its own reward text.
        if (Manager.userAdapter.IsLogined)
        {
            if (Manager.userAdapter.HasPermission("user_friends") == true)
            {
                _conn.btnConnectFb.gameObject.SetActive(false);
                _conn.btnInviteFbFriend.gameObject.SetActive(true);
                _conn.lblInviteReward.text = StringManager.Instance().GetString("FB_ui_010");
            }
            else
            {
                _conn.btnConnectFb.gameObject.SetActive(true);
                _conn.btnInviteFbFriend.gameObject.SetActive(false);
                _conn.lblInviteReward.text = StringManager.Instance().GetString("FB_ui_032");
            }
        }
        else
        {
            _conn.btnConnectFb.gameObject.SetActive(true);
            _conn.btnInviteFbFriend.gameObject.SetActive(false);
            _conn.lblInviteReward.text = StringManager.Instance().GetString("FB_ui_031");
        }

        // Receive-all is enabled as soon as one friend has a gift ready to receive; otherwise the
        // disabled twin of the button is shown.
        bool canReceiveAll = false;
        foreach (var friendInfo in _lstFriendInfo)
        {
            if (friendInfo.userInfo.IsReceivedEnabled())
            {
                canReceiveAll = true;
                break;
            }
        }

        util.Find(gameObject, "btn_recieve_all_disable").SetActive(!canReceiveAll);
        util.Find(gameObject, "btn_recieve_all").SetActive(canReceiveAll);
    }

    public void OnFinishDeleteFriend(long seq)
    {
        if (util.Disconnected(this) == true) return;

        // Find returns a default struct when nothing matches, so the null userInfo check below
        // stops unknown keys.
        FriendInfo friendInfo = _lstFriendInfo.Find(info => info.userInfo.userkey == seq);
        if (friendInfo.userInfo == null) return;

        _lstFriendInfo.Remove(friendInfo);
        ItemLoad();
        RefreshUi();
    }

    public void OnFinishReceiveGiftJoyAll(P_GC_RECEIVE_FRIEND_GIFT_JOY_ALL packet)
    {
        if (util.Disconnected(this) == true) return;

        // The toast amount is the global value at index 8 times the server's successCount; with
        // zero successes no toast is shown.
        long gift = DataManager.instance._globalDataList[8].value;
        gift *= packet.successCount;
        if (gift > 0)
        {
            PopupManager.ShowToastID("FB_ui_037", StringManager.Instance().GetStringFromMoney(gift));
        }

        // Changes go through the shared UserInfo reference, so the list entries see them without
        // being written back. This keeps the receive-all button in step without another server
        // request.
        foreach (var friendInfo in _lstFriendInfo)
        {
            if (friendInfo.userInfo.IsReceivedEnabled() == true)
            {
                friendInfo.userInfo.giftJoyRecord.isReceived = true;
            }
        }

        RefreshUi();
    }

    public void Close()
    {
        var communityPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.COMMUNITY) as Community_Popup;
        if (communityPopup != null)
        {
            communityPopup.RefreshAllButtonsNewIcon();
        }

        // The flag is cleared before the asynchronous achievement load, so a second close does not
        // start another reload.
        if (isSendGiftToFriend)
        {
            isSendGiftToFriend = false;

            Singleton<AchievementManager>.instance.Load(reloaded =>
            {
                // If a Facebook achievement reward is waiting, this popup is replaced by the
                // reward popup; otherwise it just closes.
                if (Aether.Facebook.Manager.instance.IsAnyFacebookAcheivementReward())
                {
                    PopupManager.CloseAndShowPopupEx(_PopupInfo, this.gameObject, new PopupInfo
                    {
                        popupType = PopupManager.POPUPTYPE.FACEBOOK_ACHIEVEMENT_REWARD,

                        isLock = true,
                        arg = new Achievement_Reward_Popup.Arg
                        {
                            inputType = Achievement_Reward_Popup.INPUT_TYPE.AUTO_POPUP
                        }
                    });
                }
                else
                {
                    PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
                }
            });
        }
        else
        {
            PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
        }
    }

    void OnButton_btn_close(GameObject go)
    {
        Close();
    }

    void OnButton_btn_connectFacebook(GameObject go)
    {
        // Logged in but missing the permission: ask for it, then reload the same way as
        // OpenAnimationEnd. In any other state, go through the account connect flow, which only
        // refreshes the UI.
        if (Manager.userAdapter.IsLogined && Manager.userAdapter.HasPermission("user_friends") == false)
        {
            Manager.userAdapter.RequestPermissionAndDo("user_friends", (bool requestResult) =>
            {
                if (Manager.userAdapter.IsLogined && Manager.userAdapter.HasPermission("user_friends") == true)
                {
                    FriendManager.instance.LoadFriend(() =>
                    {
                        Manager.friendAdapter.LoadUserInfoForFacebookFriend(UserInfoForFacebookFriendLoaded, false);
                    }, forced: true);
                }
                else
                {
                    FriendManager.instance.LoadFriend(() =>
                    {
                        UserInfoForFacebookFriendLoaded(false);
                    }, forced: true);
                }
            });
        }
        else
        {
            Manager.instance.TryAccountConnectOrDo("user_friends", (bool success, AccountConnectErorCode errorCode) =>
            {
                RefreshUi();
                // A duplicated-account error is reported in an OK popup after the UI refresh.
                if (errorCode == AccountConnectErorCode.DuplicatedTypeFromDradevoServer)
                {
                    PopupManager.Instance.ShowPopup(new PopupInfo { popupType = PopupManager.POPUPTYPE.OK, message = StringManager.Instance().GetString("FB_ui_053") });
                }
            });
        }
    }

    void OnButton_btn_InviteFacebookFriend(GameObject gp)
    {
        // The localized invite template gets the player's nickname as its first format argument.
        string message = string.Format(StringManager.Instance().GetString("FB_ui_051"), GameGlobal.Instance().OwnerInfo.nickName);
        Manager.friendAdapter.ShowInviteDialog(StringManager.Instance().GetString("FB_ui_050"), message, null);
    }

    void OnButton_btn_openGameFriendPopup(GameObject go)
    {
        // Replaces this popup with the game friends popup, opened on its recommended tab and
        // marked as coming from here.
        PopupManager.CloseAndShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.FRIENDS }, this.gameObject, new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.GAME_FRIENDS,
            hasCamera = false,
            arg = new Game_Friends_Popup.ARG
            {
                _State = Game_Friends_Popup.STATE.RECOMMENDED,
                _OpendByFacebbokFriendPopup = true
            }
        });
    }

    void OnButton_btn_receiveAllGift(GameObject go)
    {
        // Counts friends whose gift is not yet received and whose receiveEffectiveTime is still
        // after the current UTC time. That count goes to the server, and no request is sent when
        // it is zero.
        int giftCount = 0;
        foreach (var friendInfo in _lstFriendInfo)
        {
            UserInfo userInfo = friendInfo.userInfo;
            if (!userInfo.giftJoyRecord.isReceived && userInfo.giftJoyRecord.receiveEffectiveTime > TimeManager.GetCurrntUTCTime())
            {
                ++giftCount;
            }
        }

        if (giftCount > 0)
        {
            NetworkProcess.Instance().Send_CG_RECEIVE_FRIEND_GIFT_JOY_ALL(giftCount);
        }
    }

    public void UpdateGiftJoyRecord()
    {
        if (_lstFriendInfo.Count < 0)
            return;

        // Keys are sent as strings. Records are requested for every listed friend.
        List<string> userKeys = new List<string>();
        foreach (var friendInfo in _lstFriendInfo)
        {
            userKeys.Add(friendInfo.userInfo.userkey.ToString());
        }

        WebNetworkMgr.instance.Send_GetFriendGiftJoyRecords((packetWrapper) =>
        {
            if (packetWrapper._Success == true)
            {
                Receive_GetFriendGiftJoyRecordsPacket packet = packetWrapper._ReceivePacket as ObveVik.Packet.Receive_GetFriendGiftJoyRecordsPacket;

                // Records for keys not in the list get a default FriendInfo with null userInfo and
                // are ignored. A failed request leaves every record unchanged.
                foreach (var pair in packet.records)
                {
                    FriendInfo frienInfo = _lstFriendInfo.Find(friendInfo => friendInfo.userInfo.userkey == pair.Key);
                    if (frienInfo.userInfo != null)
                    {
                        frienInfo.userInfo.giftJoyRecord = new GiftJoyRecord(packet.records[pair.Key]);
                    }
                }
            }
        }, userKeys);
    }

    /// <summary>
    /// Cached UI references filled once by InitComponent. Because _conn is a field, assigning
    /// _conn.x stores the value in place.
    /// </summary>
    struct Connector
    {
        public UILabel lblCurrentGifableCount;
        public UIGridReuse gridReuse;
        public UILabel lblInviteReward;
        public GameObject goGameFriendBtnNoti;
        public GameObject goEmpty;
        public UIButton btnConnectFb;
        public UIButton btnInviteFbFriend;
    }
}
