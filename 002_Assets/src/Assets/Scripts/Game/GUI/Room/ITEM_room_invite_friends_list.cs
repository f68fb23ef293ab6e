/*
 * One row in the room invite popup, showing either a friend (with optional Facebook data) or a
 * guild member, with an invite button that has a cooldown. Each Initialize overload fills exactly
 * one of _info or _guildUserInfo, and the other code picks its data from whichever is non-null.
 * The last invite time per account is kept in the popup's shared _dicLastInviteTime, so rows for
 * the same account share one cooldown. Update compares that time with INVITE_DELAY every frame to
 * swap between the invite and wait buttons.
 */
using System.Text;
using Aether.Facebook;
using GodLib;
using UnityEngine;

public class ITEM_room_invite_friends_list : MonoBehaviour
{
    //--- variable

    //--- parents
    private Room_Invite_Popup _guiRoomInvite;

    //--- component
    private UserInfo _info;

    private FacebookUserInfo _facebookInfo;

    private GuildUserInfo _guildUserInfo;

    //--- object
    private UITexture _texImg; // user image

    private UILabel _lblName; // user name
    private UILabel _lblLevel; // user level
    private UILabel _lblGuildName;
    private GameObject _goOn;
    private GameObject _goOff;

    private GameObject _goBtnInvite;
    private GameObject _goBtnWait;
    private UILabel _lblWaitTime;

    private GameObject _goFacebookFlag;

    /// <summary>
    /// Keeps Update idle until an Initialize overload has set the popup and user data it reads.
    /// </summary>
    private bool _initiazlied = false;

    private void InitComponent()
    {
        //--- texture
        _texImg = util.GetComponent<UITexture>(gameObject, "img/list_box/img_item");
        _lblName = util.GetComponent<UILabel>(gameObject, "name");
        _lblLevel = util.GetComponent<UILabel>(gameObject, "Lv/Label");
        _lblGuildName = util.GetComponent<UILabel>(gameObject, "guild_name");

        _lblGuildName.gameObject.SetActive(false);

        _goOn = util.Find(gameObject, "img/frame_on");
        _goOff = util.Find(gameObject, "img/frame_off");
        _goBtnInvite = util.Find(gameObject, "img/frame_on/btn_invite");
        _goBtnWait = util.Find(gameObject, "img/frame_on/btn_wait");
        _lblWaitTime = util.GetComponent<UILabel>(_goBtnWait, "label");
        _goFacebookFlag = util.Find(gameObject, "sprite_facebook");

        UIEventListener.Get(util.Find(gameObject, "img/frame_on/btn_invite")).onClick = OnButton_Btn_invite;
        UIEventListener.Get(util.Find(gameObject, "img/frame_off/btn_off")).onClick = OnButton_Btn_off;
    }

    /// <summary>
    /// Friend row. Seeding the shared dictionary with 0 lets Update index it without a missing key,
    /// and an existing entry is kept so a running cooldown survives rebuilding the row.
    /// </summary>
    public void Initialize(Room_Invite_Popup guiRoomInvite, UserInfo userInfo, FacebookUserInfo facebookInfo = null)
    {
        InitComponent();

        _guiRoomInvite = guiRoomInvite;
        _info = userInfo;
        _facebookInfo = facebookInfo;
        _guildUserInfo = null;
        if (!_guiRoomInvite._dicLastInviteTime.ContainsKey(_info.userkey))
        {
            _guiRoomInvite._dicLastInviteTime.Add(_info.userkey, 0);
        }

        SetFriendInfo();

        _initiazlied = true;
    }

    /// <summary>
    /// Guild-member row, keyed by account_seq in the same dictionary as friends' userkey values.
    /// </summary>
    public void Initialize(Room_Invite_Popup guiRoomInvite, GuildUserInfo userInfo)
    {
        InitComponent();

        _guiRoomInvite = guiRoomInvite;
        _guildUserInfo = userInfo;
        _info = null;
        _facebookInfo = null;
        if (!_guiRoomInvite._dicLastInviteTime.ContainsKey(_guildUserInfo.account_seq))
        {
            _guiRoomInvite._dicLastInviteTime.Add(_guildUserInfo.account_seq, 0);
        }

        SetGuildInfo();

        _initiazlied = true;
    }

    private void Update()
    {
        if (!_initiazlied) return;

        // The key comes from the friend data when it is present, otherwise from the guild data.
        long userkey = _info != null ? _info.userkey : _guildUserInfo.account_seq;
        long curTime = TimeManager.GetCurrntUTCTime();
        long gap = curTime - _guiRoomInvite._dicLastInviteTime[userkey];
        int inviteInterval = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.INVITE_DELAY);

        // Remaining cooldown is the interval minus the time since the last invite, floored at 0.
        // For example, with an interval of 30 and a gap of 12, the wait label shows 18; with the
        // seeded 0, the gap is the whole current time and the invite button shows.
        int remainTime = inviteInterval - (int) gap;
        remainTime = Mathf.Max(0, remainTime);

        if (remainTime == 0)
        {
            _goBtnInvite.SetActive(true);
            _goBtnWait.SetActive(false);
        }
        else
        {
            _goBtnInvite.SetActive(false);
            _goBtnWait.SetActive(true);
            _lblWaitTime.text = StringManager.Instance().GetSpecialString("s_time_S", remainTime);
        }
    }

    private void SetGuildInfo()
    {
        if (_guildUserInfo == null)
        {
            MLog.LogError("_guildUserInfo == null");
            return;
        }

        _lblGuildName.gameObject.SetActive(true);
        // The guild label shows the local owner's guild name, not a field of the member record.
        _lblGuildName.text = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.guildName);
        _lblName.text = _guildUserInfo.nickname;
        if (_guildUserInfo.account_seq != GameGlobal.Instance().OwnerInfo.accountSeq)
        {
            // Every name except the local owner's uses the Arial font setting.
            _lblName.UseArial = true;
        }
        _lblLevel.text = DataManager.instance.ExpToUserLevel(_guildUserInfo.exp).ToString();

        // A member counts as online when their last login is later than their last logout.
        bool bLogin = _guildUserInfo.login_time > _guildUserInfo.logout_time;
        _goOn.SetActive(bLogin);
        _goOff.SetActive(!bLogin);

        // The guild overload clears _facebookInfo, so the Facebook flag is hidden on guild rows.
        _goFacebookFlag.SetActive(_facebookInfo != null);
        util.SetGuildUserPic(_texImg, _guildUserInfo.account_seq);
    }

    private void SetFriendInfo()
    {
        if (_info == null)
        {
            MLog.LogError("_friendInfo == null");
            return;
        }

        // The guild label is visible only when the friend belongs to a guild, meaning guildseq is
        // greater than 0.
        _lblGuildName.gameObject.SetActive(_info.guildseq > 0);
        _lblGuildName.text = _info.guildname;
        _lblName.text = _info.nickname;
        if (_info.userkey != GameGlobal.Instance().OwnerInfo.accountSeq)
        {
            _lblName.UseArial = true;
        }
        _lblLevel.text = DataManager.instance.ExpToUserLevel(_info.exp).ToString();

        bool bLogin = _info.IsOnline();
        _goOn.SetActive(bLogin);
        _goOff.SetActive(!bLogin);

        util.SetUserPic(_texImg, _info.userkey);

        // A non-empty Facebook name replaces the game nickname, which was written above.
        if (_facebookInfo != null && !string.IsNullOrEmpty(_facebookInfo.name))
        {
            _lblName.text = _facebookInfo.name;
        }

        _goFacebookFlag.SetActive(_facebookInfo != null);
    }

    //--- event
    public void OnButton_Btn_invite(GameObject btnobj)
    {
        // Checks run in order: the user is already in the room, then the map level limit; each
        // failure shows a toast and sends nothing.
        string nickName = _info == null ? _guildUserInfo.nickname : _info.nickname;
        long account_seq = _info == null ? _guildUserInfo.account_seq : _info.userkey;
        if (GameGlobal.Instance().IsRoomUser(account_seq))
        {
            string message = StringManager.Instance().GetString("ROOM_ALREADY_USER", nickName);
            PopupManager.ShowToast(message);
            return;
        }

        int level = _info == null
            ? DataManager.instance.ExpToUserLevel(_guildUserInfo.exp)
            : DataManager.instance.ExpToUserLevel(_info.exp);
        MAP_LOGIC_INFO mapLogicInfo = DataManager.instance.GetMapLogicInfo(GameGlobal.Instance().RoomInfo.mapID);
        if (level < mapLogicInfo.limitLevel)
        {
            string message = StringManager.Instance().GetString("notice_small_map_limit_lv", mapLogicInfo.limitLevel);
            PopupManager.ShowToast(message);
            return;
        }

        PopupManager.ShowToast(StringManager.Instance().GetString("ROOM_INVITE", nickName));
        NetworkProcess.Instance().Send_CG_INVITE_GUEST(account_seq);
        // Recording the time starts the shared cooldown for this account before the popup closes.
        _guiRoomInvite._dicLastInviteTime[account_seq] = TimeManager.GetCurrntUTCTime();
        _guiRoomInvite.Close();
    }

    /// <summary>
    /// Handler for the offline frame's button. It only shows toasts and closes the popup; it sends
    /// no invite and records no cooldown.
    /// </summary>
    public void OnButton_Btn_off(GameObject btnobj)
    {
        string message = string.Empty;
        long account_seq = _info == null ? _guildUserInfo.account_seq : _info.userkey;
        string nickName = _info == null ? _guildUserInfo.nickname : _info.nickname;
        if (GameGlobal.Instance().IsRoomUser(account_seq))
        {
            message = StringManager.Instance().GetString("ROOM_ALREADY_USER", nickName);
        }
        else
        {
            message = StringManager.Instance().GetString("ROOM_INVITE", nickName);
        }

        PopupManager.ShowToast(message);
        // A guest who is not in the room gets a second toast after the first.
        if (!GameGlobal.Instance().IsRoomUser(account_seq))
        {
            PopupManager.ShowToastID("r_MNC_GUEST_GONE");
        }

        _guiRoomInvite.Close();
    }
}
