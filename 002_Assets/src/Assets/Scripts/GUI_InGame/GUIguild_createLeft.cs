using System.Collections.Generic;
using UnityEngine;

public class GUIguild_createLeft : MonoBehaviour
{
    private GUIguild_create _owner;
    
    private GuildInfo        _guildInfo;
    private UITexture        _txGuildFlag;
    private UILabel          _lblGuildName;
    private UILabel          _lblGuildMasterNick;
    private UILabel          _lblGuildMemberCount;
    private UILabel          _lblGuildAbout;
    private GameObject       _goSelect;
    private GameObject       _goNoneSelect;
    private GameObject       _goInvite;
    private GameObject       _goBtnJoin;

    private USER_GUILD_EVENT_INFO _eventInfo;
    private System.Action         _cbRefresh;

    private bool _initialized = false;

    private void InitComponent()
    {
        _goSelect               = util.Find(gameObject, "select");
        _goNoneSelect           = util.Find(gameObject, "none_select");
        _goInvite               = util.Find(_goSelect, "invite");
        _goBtnJoin              = util.Find(_goSelect, "btn_join");
        _txGuildFlag            = util.GetComponent<UITexture>(_goSelect, "guild_master/national_flag/flag");
        _lblGuildName           = util.GetComponent<UILabel>(_goSelect, "lb_guildName");
        _lblGuildName.UseArial  = true;
        _lblGuildMasterNick     = util.GetComponent<UILabel>(_goSelect, "guild_master/master/lb_name");
        _lblGuildMasterNick.UseArial = true;
        _lblGuildMemberCount    = util.GetComponent<UILabel>(_goSelect, "guild_master/member/lb_name");
        _lblGuildAbout          = util.GetComponent<UILabel>(_goSelect, "guild_info/Label");
        _lblGuildAbout.UseArial = true;

        UIEventListener.Get(_goBtnJoin).onClick = OnButton_btn_join;
        UIEventListener.Get(util.Find(_goInvite, "btn_join")).onClick = OnButton_btn_join;
        UIEventListener.Get(util.Find(_goInvite, "btn_invite")).onClick = OnButton_btn_refusal;
        UIEventListener.Get(util.Find(gameObject, "btn_create")).onClick = OnButton_btn_create;
    }

    public void Initialize(GUIguild_create owner)
    {
        _owner = owner;

        if (_initialized == false)
        {
            InitComponent();
            _initialized = true;
        }

        SetEmpty();
    }

    private void SetEmpty()
    {
        _goNoneSelect.SetActive(true);
        _goSelect.SetActive(false);

        _txGuildFlag.mainTexture = null;
        _lblGuildName.text          = string.Empty;
        _lblGuildMasterNick.text    = string.Empty;
        _lblGuildMemberCount.text   = string.Empty;
        _lblGuildAbout.text         = string.Empty;
        _eventInfo                  = null;
    }

    public void Refresh(GuildInfo guildInfo)
    {
        _guildInfo = guildInfo;
        if (_guildInfo == null)
        {
            SetEmpty();
            return;
        }

        if (_owner._state == GUIguild_create.State.INVITE)
        {
            _goNoneSelect.SetActive(false);
            _goSelect.SetActive(true);

            _goInvite.SetActive(true);
            _goBtnJoin.SetActive(false);
        }
        else
        {
            _goNoneSelect.SetActive(false);
            _goSelect.SetActive(true);

            _goInvite.SetActive(false);
            _goBtnJoin.SetActive(true);
        }
        
        util.SetNationalFlag(_txGuildFlag, _guildInfo.national_Flag);
        _lblGuildName.text          = _guildInfo.guildname;
        _lblGuildMasterNick.text    = _guildInfo.nickname;
        _lblGuildMemberCount.text   = string.Format("[ffde47]{0}[-] [f3edcb]/ {1}[-]", _guildInfo.user_count_cur, _guildInfo.user_count_max);
        _lblGuildAbout.text         = _guildInfo.about;
    }

    private bool ProcesssCanJoin()
    {
        if (_guildInfo == null)
        {
            return false;
        }

        if (_owner._state != GUIguild_create.State.INVITE && !_guildInfo.join_flag)
        {
            return false;
        }

        if (_owner._state == GUIguild_create.State.INVITE && _guildInfo.inviteeventSeq <= 0)
        {
            return false;
        }

        return true;
    }

    public void SetEventInfo(USER_GUILD_EVENT_INFO eventInfo)
    {
        _eventInfo = eventInfo;
    }

    public USER_GUILD_EVENT_INFO GetEventInfo()
    {
        return _eventInfo;
    }

    public void SetRefreshCb(System.Action cb)
    {
        _cbRefresh = cb;
    }

    // presentation
    private void OnButton_btn_join(GameObject go)
    {
        if (_guildInfo == null)
        {
            PopupManager.ShowToastID("GUILD_JOIN_NONE_SELECT");
            return;
        }

        if (!ProcesssCanJoin())
        {
            PopupManager.ShowToastID("GUILD_JOIN_FAIL");
            return;
        }

        if (_owner._state == GUIguild_create.State.INVITE)
        {
            NetworkProcess.Instance().Send_CG_JOIN_GUILD(_guildInfo.guild_seq, true, _guildInfo.inviteeventSeq);
        }
        else
        {
            NetworkProcess.Instance().Send_CG_JOIN_GUILD(_guildInfo.guild_seq, false, 0);
        }
    }

    private void OnButton_btn_refusal(GameObject go)
    {
        if (_eventInfo == null || _eventInfo.seq <= 0)
        {
            return;
        }
        
        List<long> deleteEventSeqs = new List<long>();
        for (int i = 0; i < GuildManager.instance._lstGuildEventInfo.Count; i++)
        {
            USER_GUILD_EVENT_INFO info = GuildManager.instance._lstGuildEventInfo[i];
            if(info.type != _eventInfo.type) continue;
            if(info.guildSeq != _eventInfo.guildSeq) continue;
            deleteEventSeqs.Add(info.seq);
        }

        for(int i = 0; i < deleteEventSeqs.Count; ++i)
        {
            NetworkProcess.Instance().Send_CG_DELETE_USER_GUILD_EVENT(deleteEventSeqs[i]);
            GuildManager.instance.RemoveEvent(deleteEventSeqs[i]);
        }
        
        if (_cbRefresh != null)
        {
            _cbRefresh();
        }
    }

    private void OnButton_btn_create(GameObject go)
    {
        int userLevel = util.GetUserLevel(GameGlobal.Instance().OwnerInfo.exp);
        if (userLevel < 5)
        {
            PopupManager.ShowPopupEx(new PopupInfo 
            {
                popupType = PopupManager.POPUPTYPE.OK,
                message = StringManager.Instance().GetSpecialString("GUILD_CREATE_LIMIT_BY_LEVEL", 5)
            });            
            return;
        }

        GUIguild_create GUI = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild_create>();
        if (GUI == null) return;
        GUI._popupCreate.Initialize();
    }
}
