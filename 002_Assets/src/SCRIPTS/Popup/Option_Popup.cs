/*
 * Runs an options popup with two tabs, settings and information, each a nested TabBase subclass.
 * Each tab finds its own widgets under the popup's GameObject and binds their click handlers in
 * its constructor. Initialize builds both tabs, initializes each, then forces the settings tab on.
 * A tab switch toggles every tab's on/off markers and content and refreshes only the tab now
 * shown. Sub-panels retarget the back button by method name to forwarders on the popup, and
 * pending flags set by the information tab are consumed on focus regain or on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GodLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using Aether.Facebook;
using Welmeza;
using UnityEngine.UI;

/// <summary>
/// Keeps the tabs in _tabs keyed by TabState; the nested tab classes reach back to the popup
/// through their _owner field.
/// </summary>
public class Option_Popup : POPUP_Base
{
    /// <summary>
    /// TabState values are the keys of _tabs; Setting is 0, so it is also the default value of
    /// _currTabState before any switch happens.
    /// </summary>
    public enum TabState
    {
        Setting = 0,
        Information,
    }

    // TabState -----
    private TabState _currTabState;
    /// <summary>
    /// Filled once by InitComponent; Dictionary.Add throws on a duplicate key, so InitComponent
    /// must not run twice on one instance. Every lookup below indexes Setting or Information
    /// directly and casts to the concrete tab type.
    /// </summary>
    private Dictionary<TabState, TabBase> _tabs = new Dictionary<TabState, TabBase>();

    /// <summary>
    /// A request for the tab already shown is ignored unless forced. The first call needs forced
    /// because _currTabState starts as Setting, so an unforced SetTabState(Setting) from Initialize
    /// would return before any tab object is toggled.
    /// </summary>
    void SetTabState(TabState newState, bool forced = false)
    {
        if (forced == false && newState == _currTabState)
        {
            return;
        }

        MLog.Log($"SetTabState called: {newState.ToString()}, {forced.ToString()}");

        // StartCoroutine runs the body up to its first yield at once, and this body only ends with
        // yield break, so the switch completes inside this call rather than a frame later.
        StartCoroutine(Co_WaitStateChange(newState));
    }

    IEnumerator Co_WaitStateChange(TabState newState)
    {
        // Each tab gets its on marker and content activated only if its _tabState equals newState,
        // and its off marker activated otherwise. For example, switching to Information turns
        // tab1's off marker on and hides its on marker and "option" content, and does the reverse
        // for tab2.
        foreach (var tab in _tabs.Values)
        {
            tab._goTabOff.SetActive(tab._tabState != newState);
            tab._goTabOn.SetActive(tab._tabState == newState);
            tab._goContent.SetActive(tab._tabState == newState);
        }

        _currTabState = newState;
        // Only the newly shown tab is refreshed, so a tab's RefreshUI runs again on every switch
        // back to it.
        _tabs[newState].RefreshUI();

        yield break;
    }

    /// <summary>
    /// On regaining focus, for instance after an external page opened from the information tab,
    /// each pending flag triggers its update once and is then cleared, so a later focus change does
    /// not repeat it. OnButton_btn_close runs the same two checks, so whichever happens first
    /// consumes the flag.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus && ((_tabs[TabState.Information]) as InformationTab)._needUpdateZendeskTickets == true)
        {
            ZendeskManager.instance.RequestsListUpdated();
            ((_tabs[TabState.Information]) as InformationTab)._needUpdateZendeskTickets = false;
        }

        if (focusStatus && ((_tabs[TabState.Information]) as InformationTab)._needPromotionUpdate == true)
        {
            // The level sent is worked out from the owner's experience through util.GetUserLevel
            // at send time, not cached.
            GameGlobal.Instance().SendPromoUpdate(1, util.GetUserLevel(GameGlobal.Instance().OwnerInfo.exp), 0, 0, 0);
            ((_tabs[TabState.Information]) as InformationTab)._needPromotionUpdate = false;
        }
    }

    protected override void Awake()
    {
        // Set before base.Awake so the base class sees this value during its own Awake.
        _BindComponent = false;

        base.Awake();
    }

    /// <summary>
    /// Both tab constructors resolve child objects by path from the popup's GameObject, so the
    /// popup hierarchy must already exist when this runs.
    /// </summary>
    void InitComponent()
    {
        _tabs.Add(TabState.Setting, new SettingTab(this));
        _tabs.Add(TabState.Information, new InformationTab(this));

        // Tab constructors only look up objects and bind clicks. Each tab's Initialize then loads
        // saved settings and hides sub-panels, so all tabs are constructed before any is
        // initialized.
        foreach(var tabKey in _tabs.Keys)
        {
            _tabs[tabKey].Initialize();
        }

        // tab/tab1 and tab/tab2 are the buttons whose on/off children the SettingTab and
        // InformationTab constructors store as their tab markers.
        UIEventListener.Get(util.Find(gameObject, "tab/tab1")).onClick = delegate(GameObject btnobj)
        {
            SetTabState(TabState.Setting);
        };

        UIEventListener.Get(util.Find(gameObject, "tab/tab2")).onClick = delegate(GameObject btnobj)
        {
            SetTabState(TabState.Information);
        };

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
    }

    /// <summary>
    /// The order matters: base.Initialize runs first, then the tabs are built and initialized, and
    /// only then is the settings tab shown, because SetTabState reads _tabs and calls RefreshUI on
    /// the entry.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        InitComponent();

        SetTabState(TabState.Setting, true);

        // The back button is bound by method name. Sub-panels later swap in another name and
        // restore "OnButton_btn_close" when they close.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    /// <summary>
    /// Sends any pending updates flagged by the information tab before closing, mirroring
    /// OnApplicationFocus, then closes through PopupManager with this popup's own _PopupInfo.
    /// </summary>
    void OnButton_btn_close(GameObject go)
    {
        MLog.Log("btn_close clicked.");

        if (((_tabs[TabState.Information]) as InformationTab)._needUpdateZendeskTickets == true)
        {
            ZendeskManager.instance.RequestsListUpdated();
            ((_tabs[TabState.Information]) as InformationTab)._needUpdateZendeskTickets = false;
        }

        if (((_tabs[TabState.Information]) as InformationTab)._needPromotionUpdate == true)
        {
            GameGlobal.Instance().SendPromoUpdate(1, util.GetUserLevel(GameGlobal.Instance().OwnerInfo.exp), 0, 0, 0);
            ((_tabs[TabState.Information]) as InformationTab)._needPromotionUpdate = false;
        }

        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    /// <summary>
    /// These forwarders exist on the popup so that method names handed to BackButtonController
    /// together with the popup reach the tab that owns the sub-panel. Keep their names in step with
    /// those strings.
    /// </summary>
    void Close_account_break(GameObject btnObj)
    {
        ((_tabs[TabState.Setting]) as SettingTab).Close_account_break(btnObj);
    }

    public void Close_OnLanguage(GameObject btnObj)
    {
        ((_tabs[TabState.Setting]) as SettingTab).Close_OnLanguage(btnObj);
    }

    void OnButton_btn_credits(GameObject btnobj)
    {
        ((_tabs[TabState.Information]) as InformationTab).OnButton_btn_credits(btnobj);
    }

    void Close_credits(GameObject btnObj)
    {
        ((_tabs[TabState.Information]) as InformationTab).Close_credits(btnObj);
    }

    // TabBase -----

    abstract class TabBase
    {
        /// <summary>
        /// _owner lets a tab reach the popup's _PopupInfo and pass the popup to
        /// BackButtonController. _gameObject is the popup's root and the base for every path
        /// lookup.
        /// </summary>
        protected Option_Popup _owner;
        protected GameObject _gameObject;

        /// <summary>
        /// Each subclass constructor sets this, and Co_WaitStateChange compares it against the
        /// requested state; the three GameObjects below are the ones toggled there.
        /// </summary>
        public TabState _tabState;
        public GameObject _goTabOn;
        public GameObject _goTabOff;
        public GameObject _goContent;

        public TabBase(Option_Popup owner)
        {
            _owner = owner;
            _gameObject = owner.gameObject;
        }

        /// <summary>
        /// Initialize runs once, after all tabs are constructed; RefreshUI runs each time the tab
        /// becomes the one shown.
        /// </summary>
        public abstract void Initialize();
        public abstract void RefreshUI();
    }

    // SettingTab -----

    class SettingTab : TabBase
    {
        /// <summary>
        /// Holds the pending language choice, captured from ResourceManager.LangType when the tab
        /// is constructed. Picking a language only changes this field; it reaches ResourceManager
        /// only when the picker's OK button runs Do_LanguageType.
        /// </summary>
        ResourceManager.LANGUAGE_TYPE KeepLang = ResourceManager.LangType;

        UIToggle _tgBGM;
        UIToggle _tgPush;
        UIToggle _tgSound;
        UILabel _lblGraphicNormal;
        UILabel _lblGraphicHigh;
        UIToggle _tgProfilePhoto;

        UILabel _lblNick;
        UILabel _lblAccountSeq;
        UILabel _lblVersion;
        UILabel _lblLanguage;

        GameObject _goSnsAnchor;
        GameObject _goSnsOn;
        GameObject _goSnsOff;

        GameObject _goEmailConnectAnchor;
        GameObject _goEmailConnectOn;
        GameObject _goEmailConnectOff;

        GameObject _goPOPUP_LANGUAGE;
        GameObject _goSelectENG;
        GameObject _goSelectJPN;
        GameObject _goSelectKOR;
        GameObject _goSelectCH1;
        GameObject _goSelectCH2;
        GameObject _goPOPUP_WITHDRAW;
        GameObject _goPOPUP_ACCOUNT_CONNECT;

        GameObject _goPush;
        GameObject _goLanguage;

        public SettingTab(Option_Popup owner) : base(owner)
        {
            _tabState = TabState.Setting;
            _goTabOn = util.Find(_gameObject, "tab/tab1/on");
            _goTabOff = util.Find(_gameObject, "tab/tab1/off");
            _goContent = util.Find(_gameObject, "option");

            _lblAccountSeq = util.GetComponent<UILabel>(_gameObject, "option/lb_member_number");
            _lblNick = util.GetComponent<UILabel>(_gameObject, "option/lb_nickname");
            _lblVersion = util.GetComponent<UILabel>(_gameObject, "option/LabelVersion");
            _tgBGM = util.GetComponent<UIToggle>(_gameObject, "option/option_01/checkbox");
            _tgSound = util.GetComponent<UIToggle>(_gameObject, "option/option_02/checkbox");
            _tgProfilePhoto = util.GetComponent<UIToggle>(_gameObject, "option/option_04/checkbox");
            _tgPush = util.GetComponent<UIToggle>(_gameObject, "option/option_03/checkbox");

            _lblGraphicNormal = util.GetComponent<UILabel>(_gameObject, "option/option_07/Button/lb_normal");
            _lblGraphicHigh = util.GetComponent<UILabel>(_gameObject, "option/option_07/Button/lb_high");

            // Both paths start as "option/" and become "option/login" and "option/login_china".
            // The login group is shown and the other hidden, and the SNS, account-link and logout
            // buttons are all looked up under the shown one.
            var contentPath = $"option/";
            var contentPath_Login = $"option/";

            contentPath += "login";
            contentPath_Login += "login_china";

            util.Find(_gameObject, contentPath).SetActive(true);
            util.Find(_gameObject, contentPath_Login).SetActive(false);

            _goSnsAnchor = util.Find(_gameObject, contentPath + "/btn_facebook");
            _goSnsOn = util.Find(_gameObject, contentPath + "/btn_facebook/on");
            _goSnsOff = util.Find(_gameObject, contentPath + "/btn_facebook/off");

            _goEmailConnectAnchor =
                util.Find(_gameObject, $"{contentPath}/btn_connect_accounts");
            _goEmailConnectOn =
                util.Find(_gameObject, $"{contentPath}/btn_connect_accounts/on");
            _goEmailConnectOff =
                util.Find(_gameObject, $"{contentPath}/btn_connect_accounts/off");

            _lblLanguage = util.GetComponent<UILabel>(_gameObject, "option/option_05/Button/Label");

            _goPOPUP_LANGUAGE = util.Find(_gameObject, "POPUP_LANGUAGE");
            _goPOPUP_ACCOUNT_CONNECT = util.Find(_gameObject, "POPUP_ACCOUNT_CONNECT");
            _goPOPUP_WITHDRAW = util.Find(_gameObject, "POPUP_WITHDRAW");

            _goPush = util.Find(_gameObject, "option/option_03");
            _goLanguage = util.Find(_gameObject, "option/option_05");

            // The on and off children of each link button share one handler, so a click works
            // whichever child is visible.
            UIEventListener.Get(util.Find(_gameObject, contentPath + "/btn_facebook/on")).onClick = OnButton_btn_facebook;
            UIEventListener.Get(util.Find(_gameObject, contentPath + "/btn_facebook/off")).onClick = OnButton_btn_facebook;
            UIEventListener.Get(util.Find(_gameObject, contentPath + "/btn_connect_accounts/on")).onClick = OnButton_btn_emailConnected;
            UIEventListener.Get(util.Find(_gameObject, contentPath + "/btn_connect_accounts/off")).onClick = OnButton_btn_emailConnected;
            UIEventListener.Get(util.Find(_gameObject, "POPUP_ACCOUNT_CONNECT/btn_close")).onClick = Close_account_connect;
            UIEventListener.Get(_tgBGM.gameObject).onClick = OnButton_btn_bgm;
            UIEventListener.Get(_tgPush.gameObject).onClick = OnButton_btn_push;
            UIEventListener.Get(_tgSound.gameObject).onClick = OnButton_btn_sound_effect;
            UIEventListener.Get(_tgProfilePhoto.gameObject).onClick = OnButton_btn_profile_photo;

            UIEventListener.Get(util.Find(_gameObject, "option/option_07/Button")).onClick = OnButton_btn_graphic;
            UIEventListener.Get(util.Find(_gameObject, "option/btn_delete_acount")).onClick = OnButton_btn_account_break;
            UIEventListener.Get(util.Find(_gameObject, "POPUP_WITHDRAW/btn_ok")).onClick = Do_account_break;
            UIEventListener.Get(util.Find(_gameObject, "POPUP_WITHDRAW/btn_cancel")).onClick = Close_account_break;
            UIEventListener.Get(util.Find(_gameObject, "POPUP_WITHDRAW/btn_close")).onClick = Close_account_break;

            UIEventListener.Get(util.Find(_gameObject, "option/option_05/Button")).onClick = OnButton_btn_language;
            UIEventListener.Get(util.Find(_gameObject, contentPath + "/btn_logout")).onClick = OnButton_btn_logout;

            // Each language marker is stored only if found; a missing one leaves its field null
            // and its button unbound.
            GameObject obj = null;

            obj = util.Find(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_eng/select");
            if (obj != null)
            {
                _goSelectENG = obj;
            }

            obj = util.Find(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_jp/select");
            if (obj != null)
            {
                _goSelectJPN = obj;
            }

            obj = util.Find(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_kor/select");
            if (obj != null)
            {
                _goSelectKOR = obj;
            }

            obj = util.Find(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_ch1/select");
            if (obj != null)
            {
                _goSelectCH1 = obj;
            }

            obj = util.Find(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_ch2/select");
            if (obj != null)
            {
                _goSelectCH2 = obj;
            }



            // The handler goes on the marker's parent, the language button itself, because
            // OnLanguageSelect switches on the clicked object's name; for example, "btn_eng"
            // selects LT_ENGLISH.
            if (_goSelectENG != null)
            {
                UIEventListener.Get(_goSelectENG.transform.parent.gameObject).onClick = OnLanguageSelect;
            }
            if (_goSelectJPN != null)
            {
                UIEventListener.Get(_goSelectJPN.transform.parent.gameObject).onClick = OnLanguageSelect;
            }
            if (_goSelectKOR != null)
            {
                UIEventListener.Get(_goSelectKOR.transform.parent.gameObject).onClick = OnLanguageSelect;
            }
            if (_goSelectCH1 != null)
            {
                UIEventListener.Get(_goSelectCH1.transform.parent.gameObject).onClick = OnLanguageSelect;
            }
            if (_goSelectCH2 != null)
            {
                UIEventListener.Get(_goSelectCH2.transform.parent.gameObject).onClick = OnLanguageSelect;
            }

            UIEventListener.Get(util.Find(_gameObject, "POPUP_LANGUAGE/btn_ok")).onClick = Do_LanguageType;
            UIEventListener.Get(util.Find(_gameObject, "POPUP_LANGUAGE/btn_close")).onClick = Close_OnLanguage;

            // These anchors are forced visible here; RefreshUI later picks which on/off child
            // inside each anchor shows.
            _goEmailConnectAnchor.SetActive(true);
            _goLanguage.SetActive(true);
            _goSnsAnchor.SetActive(true);
        }

        public override void Initialize()
        {
            // Both the plain and the selected label of every language button switch to Arial, so
            // each name is drawn the same way selected or not.
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_eng/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_jp/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_kor/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_ch1/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_ch2/Label").UseArial = true;

            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_eng/select/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_jp/select/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_kor/select/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_ch1/select/Label").UseArial = true;
            util.GetComponent<UILabel>(_gameObject, "POPUP_LANGUAGE/panel/Grid/btn_ch2/select/Label").UseArial = true;

            // The toggles start from live state. BGM and sound come from SoundManager's mute
            // flags, inverted. Push and profile photo come from PlayerPrefs, where a missing key
            // counts as 1, meaning on.
            _tgBGM.value = !SoundManager.instance._MuteBGM;
            _tgSound.value = !SoundManager.instance.IsMuteEffectSound;
            _tgPush.value = PlayerPrefs.GetInt("PushSet", 1) == 1;
            _tgProfilePhoto.value = PlayerPrefs.GetInt("ShowProfilePhoto", 1) == 1;

            // GRAPHIC_HIGH defaults to 0 when missing, so a fresh install shows the normal label;
            // a stored value other than 0 or 1 hides both labels.
            _lblGraphicNormal.gameObject.SetActive(PlayerPrefs.GetInt("GRAPHIC_HIGH") == 0);
            _lblGraphicHigh.gameObject.SetActive(PlayerPrefs.GetInt("GRAPHIC_HIGH") == 1);

            _lblAccountSeq.text = StringManager.Instance().GetString("s_membernumber_1", GameGlobal.Instance().OwnerInfo.accountSeq.ToString());
            _lblNick.text = StringManager.Instance().GetString("s_nickname_1", Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName, -1));

            // Marks the pending language in the picker while it is still hidden, so the mark is
            // already correct when the picker opens.
            SetUI_LanguageSelect();

            // All three sub-panels start hidden, which matches the back button that Initialize
            // binds to OnButton_btn_close.
            _goPOPUP_ACCOUNT_CONNECT.SetActive(false);
            _goPOPUP_WITHDRAW.SetActive(false);
            _goPOPUP_LANGUAGE.SetActive(false);
            // The push row is shown only when IsAllowedContentByMCC returns false for
            // "opt_hide_push".
            _goPush.SetActive(!GameGlobal.IsAllowedContentByMCC("opt_hide_push"));
        }

        public override void RefreshUI()
        {
            _lblVersion.text = $"Ver {BuildSetting.MajorVersion}.{BuildSetting.MinorVersion}.{BuildSetting.RevisionNum}.{GameGlobal.Instance()._patch_Version}";

            // Each account button shows exactly one of its on/off children, chosen from the
            // current link state on every refresh, so returning to this tab after linking updates
            // it.
            if (DradevoController.instance.IsEmailConnected() == true)
            {
                _goEmailConnectOn.SetActive(true);
                _goEmailConnectOff.SetActive(false);
            }
            else
            {
                _goEmailConnectOn.SetActive(false);
                _goEmailConnectOff.SetActive(true);
            }

            if (Manager.userAdapter.IsLogined == true)
            {
                _goSnsOn.SetActive(true);
                _goSnsOff.SetActive(false);
            }
            else
            {
                _goSnsOn.SetActive(false);
                _goSnsOff.SetActive(true);
            }

            // The label follows KeepLang, the pending choice, not the applied language. A value
            // outside these five cases leaves the previous text in place.
            switch (KeepLang)
            {
                case ResourceManager.LANGUAGE_TYPE.LT_BEGIN:
                    _lblLanguage.text = StringManager.Instance().GetString("s1795");
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_ENGLISH:
                    _lblLanguage.text = StringManager.Instance().GetString("s1796");
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE:
                    _lblLanguage.text = StringManager.Instance().GetString("s1797");
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_CHINESE:
                    _lblLanguage.text = StringManager.Instance().GetString("s1798");
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_TAIWAN:
                    _lblLanguage.text = StringManager.Instance().GetString("s1799");
                    break;
            }
        }

        /// <summary>
        /// Only hides the account-connect panel; the back button binding is left as it is.
        /// </summary>
        void Close_account_connect(GameObject btnObj)
        {
            _goPOPUP_ACCOUNT_CONNECT.SetActive(false);
        }

        void OnButton_btn_logout(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_logout");

            // CloseAndShowPopupEx gets a fresh PopupInfo typed OPTION to identify this popup, and
            // opens the LOGOUT popup in its place.
            var closeType = new PopupInfo() { popupType = PopupManager.POPUPTYPE.OPTION };
            var logout = new PopupInfo() { popupType = PopupManager.POPUPTYPE.LOGOUT };
            PopupManager.CloseAndShowPopupEx(closeType, _gameObject, logout);
        }

        /// <summary>
        /// Facebook 연동 버튼 클릭
        /// </summary>
        /// <param name="btnObj"></param>
        void OnButton_btn_facebook(GameObject btnObj)
        {
            // Linking is only tried while not logged in; when already logged in, a click does
            // nothing.
            if (Manager.userAdapter.IsLogined == true)
            {
                // do nothing
            }
            else
            {
                // The callback checks success and the error code separately, so
                // DuplicatedTypeFromDradevoServer shows its OK popup whether or not success is
                // also true. On success, only this tab is refreshed.
                Manager.instance.TryAccountConnectOrDo("user_friends,user_birthday,email",
                    delegate (bool success, AccountConnectErorCode errorCode)
                    {
                        if (success == true)
                        {

                            RefreshUI();
                        }

                        if(errorCode == AccountConnectErorCode.DuplicatedTypeFromDradevoServer)
                        {
                            PopupManager.Instance.ShowPopup(new PopupInfo()
                            {
                                popupType= PopupManager.POPUPTYPE.OK,
                                message = StringManager.Instance().GetString("FB_ui_053")
                            });
                        }
                    });
            }
        }

        /// <summary>
        /// E-mail 연동 버튼 클릭
        /// </summary>
        /// <param name="btnObj"></param>
        void OnButton_btn_emailConnected(GameObject btnObj)
        {
            // If no email is linked, this opens the join popup in link mode. If one is linked, it
            // fetches the profile first and, only if that succeeds, replaces this popup with the
            // account-management popup; otherwise it shows a network toast.
            if (DradevoController.instance.IsEmailConnected() == false)
            {
                GameObject goPopup = null;

                // The lambda captures the goPopup variable, not its current null value, so when OK
                // runs it sees the object ShowPopupEx returned. manualClose leaves closing the
                // join popup to LinkEmail.
                var okAction = new System.Action(() => { LinkEmail(goPopup); });
                var popupInfo = new PopupInfo()
                {
                    popupType = PopupManager.POPUPTYPE.EMAIL_JOIN,
                    okAction = okAction,
                    arg = new Join_Popup.Arg() { popupType = Join_Popup.JoinType.Link, manualClose = true }
                };
                goPopup = PopupManager.ShowPopupEx(popupInfo);
            }
            else
            {
                Action<bool, DradevoException> onfinish = (success, exception) => {
                    if (success)
                    {

                        PopupManager.CloseAndShowPopupEx(_owner._PopupInfo, _owner.gameObject, new PopupInfo() { popupType = PopupManager.POPUPTYPE.MANAGEMENT_JOYPLE_ACCOUNT });
                    }
                    else
                    {
                        PopupManager.ShowToastID("network_error");
                    }
                };

                DradevoSessionManager.GetProfile(onfinish);
            }
        }

        void LinkEmail(GameObject goJoinPopup)
        {
            // Uses the email and password held in EmailLoginInfo. A state of OPEN or
            // TOKEN_REISSUED counts as success, and any other state is a failure.
            DradevoSessionManager.LinkServiceWithAuthType(AuthType.EMAIL, EmailLoginInfo._Email, EmailLoginInfo._Password, new Action<SessionState, DradevoException>((SessionState state, DradevoException exception) =>
            {
                if (state.Equals(SessionState.OPEN) ||
                    state.Equals(SessionState.TOKEN_REISSUED))
                {
                    MLog.LogInfo("LinkEmail Success!");

                    // On success, the join popup is closed, the held email and password are
                    // cleared, EMAIL is cached as the auto-login mode, and a profile fetch
                    // follows. The toast and the closing of this popup wait for that fetch to
                    // succeed.
                    if (goJoinPopup != null)
                    {
                        var joinPop = goJoinPopup.GetComponent<Join_Popup>();
                        PopupManager.ClosePopupEx(joinPop._PopupInfo, goJoinPopup, true);
                    }

                    EmailLoginInfo._Email = null;
                    EmailLoginInfo._Password = null;
                    PlayerPrefsKey.CacheAutoLogin(Define.LOGIN_MODE.EMAIL);

                    Action<bool, DradevoException> onfinish = (success, exception2) =>
                    {
                        if (success)
                        {
                            PopupManager.ShowToastID("China_ui_030");

                            PopupManager.ClosePopupEx(_owner._PopupInfo, _owner.gameObject);
                        }
                        else
                        {
                            PopupManager.ShowToastID("network_error");
                        }
                    };

                    DradevoSessionManager.GetProfile(onfinish);
                }
                else
                {
                    MLog.LogInfo("LinkEmail Failed!");

                    // A failure with no exception shows nothing. Known join errors map to their
                    // own toast IDs, and any other code shows the exception's message followed by
                    // the code.
                    if (exception != null)
                    {
                        switch ((DradevoJoinError)exception.getErrorCode())
                        {
                            case DradevoJoinError.DuplicatedEmail:
                                PopupManager.ShowToastID("China_ui_012");
                                break;
                            case DradevoJoinError.WrongPwd:
                                PopupManager.ShowToastID("China_ui_013");
                                break;
                            case DradevoJoinError.BadEmail:
                                PopupManager.ShowToastID("China_ui_007");
                                break;
                            case DradevoJoinError.InvaildPwdLength:
                                PopupManager.ShowToastID("China_ui_008");
                                break;
                            default:
                                PopupManager.ShowToast(exception.getErrorMessage() + " " + exception.getErrorCode());
                                break;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// 계정 탈퇴 버튼 클릭
        /// </summary>
        /// <param name="btnobj"></param>
        void OnButton_btn_account_break(GameObject btnobj)
        {
            // Withdrawal is blocked while the owner belongs to a guild (guildSeq above 0): an OK
            // popup explains, and the confirmation panel stays closed.
            MLog.Log("OnButton_btn_account_break");

            if (GameGlobal.Instance().OwnerInfo.guildSeq > 0)
            {
                PopupManager.ShowPopupEx(new PopupInfo()
                {
                    popupType = PopupManager.POPUPTYPE.OK,
                    message = StringManager.Instance().GetString("ACCOUNT_BREAK_FAIL_BY_GUILD")
                });
                return;
            }
            _goPOPUP_WITHDRAW.SetActive(true);
            // From here the back button runs the popup's Close_account_break forwarder, which
            // hides this panel and restores OnButton_btn_close.
            BackButtonController.instance.SetComponentEvent(_owner, "Close_account_break");
        }

        public void Close_account_break(GameObject btnObj)
        {
            _goPOPUP_WITHDRAW.SetActive(false);
            BackButtonController.instance.SetComponentEvent(_owner, "OnButton_btn_close");
        }

        void SetUI_LanguageSelect()
        {
            // All five markers are cleared first, so afterwards exactly one is visible, or none if
            // KeepLang matches no case. LT_BEGIN marks the btn_kor button, matching
            // OnLanguageSelect.
            _goSelectENG.SetActive(false);
            _goSelectJPN.SetActive(false);
            _goSelectKOR.SetActive(false);
            _goSelectCH1.SetActive(false);
            _goSelectCH2.SetActive(false);

            switch (KeepLang)
            {
                case ResourceManager.LANGUAGE_TYPE.LT_BEGIN:
                    _goSelectKOR.SetActive(true);
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_ENGLISH:
                    _goSelectENG.SetActive(true);
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE:
                    _goSelectJPN.SetActive(true);
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_CHINESE:
                    _goSelectCH1.SetActive(true);
                    break;
                case ResourceManager.LANGUAGE_TYPE.LT_TAIWAN:
                    _goSelectCH2.SetActive(true);
                    break;
            }
        }

        void OnLanguageSelect(GameObject btnObj)
        {
            MLog.Log("OnLanguageSelect:" + btnObj.name);

            // A name matching no case leaves KeepLang unchanged, and the markers are redrawn
            // either way.
            switch (btnObj.name)
            {
                case "btn_kor":
                    KeepLang = ResourceManager.LANGUAGE_TYPE.LT_BEGIN;
                    break;
                case "btn_eng":
                    KeepLang = ResourceManager.LANGUAGE_TYPE.LT_ENGLISH;
                    break;
                case "btn_jp":
                    KeepLang = ResourceManager.LANGUAGE_TYPE.LT_JAPANESE;
                    break;
                case "btn_ch1":
                    KeepLang = ResourceManager.LANGUAGE_TYPE.LT_CHINESE;
                    break;
                case "btn_ch2":
                    KeepLang = ResourceManager.LANGUAGE_TYPE.LT_TAIWAN;
                    break;
            }

            SetUI_LanguageSelect();
        }


        void Do_LanguageType(GameObject btnObj)
        {
            // Confirming the language already in use only hides the picker and reloads nothing.
            if (KeepLang == ResourceManager.LangType)
            {
                _goPOPUP_LANGUAGE.SetActive(false);
                return;
            }

            // Otherwise the choice is applied, the friend-load flag is reset, CHANGE_LOCAL is
            // stored as 1 and "scene_clear" is loaded. This replaces the current scene rather than
            // relabelling in place.
            ResourceManager.LangType = KeepLang;

            GameGlobal.Instance().DradevoFriendLoad = false;
            PlayerPrefs.SetInt("CHANGE_LOCAL", 1);
            BackButtonController.instance.SetComponentEvent(_owner, "OnButton_btn_close");
            SceneManager.LoadScene("scene_clear");
        }

        public void Close_OnLanguage(GameObject btnObj)
        {
            _goPOPUP_LANGUAGE.SetActive(false);
            BackButtonController.instance.SetComponentEvent(_owner, "OnButton_btn_close");
        }

        public void OnButton_btn_language(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_language");

            // Opening the picker points the back button at Close_OnLanguage, which the popup
            // forwards here to hide the picker and restore OnButton_btn_close.
            _goPOPUP_LANGUAGE.SetActive(true);
            BackButtonController.instance.SetComponentEvent(_owner, "Close_OnLanguage");
        }

        void Do_account_break(GameObject btnObj)
        {
            // The withdrawal request is sent and the popup closes straight away, without waiting
            // for a reply.
            NetworkProcess.Instance().Send_CG_ACCOUNT_WITHDRAWAL();

            PopupManager.ClosePopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.OPTION }, _gameObject);

        }

        /// <summary>
        /// 배경음악 켜기/끄기
        /// </summary>
        void OnButton_btn_bgm(GameObject btnobj)
        {
            // "BGMSet" is read with a default of 0. A stored 0 or a missing key gives isMute true,
            // so the toggle is cleared, 1 is stored and BGM is muted; a stored 1 stores 0 and
            // unmutes. The toggle's value is set from this result, not from its own click state.
            var isMute = PlayerPrefs.GetInt("BGMSet") == 0;
            _tgBGM.value = !isMute;
            PlayerPrefs.SetInt("BGMSet", isMute ? 1 : 0);
            SoundManager.instance._MuteBGM = isMute;

            if (isMute) MLog.Log("OnButton_btn_bgm: mute");
            else MLog.Log("OnButton_btn_bgm: play");
        }

        /// <summary>
        /// 프로필 사진 보여주기/숨기기
        /// </summary>
        void OnButton_btn_profile_photo(GameObject btnobj)
        {
            // Flips the stored value, with a missing key counting as 1. Stored 1 gives show false
            // and stores 0; anything else gives show true and stores 1. The change is then sent
            // with Send_CG_UPDATE_USER_INFO.
            bool show = PlayerPrefs.GetInt("ShowProfilePhoto", 1) != 1;
            _tgProfilePhoto.value = show;
            PlayerPrefs.SetInt("ShowProfilePhoto", show ? 1 : 0);

            NetworkProcess.Instance().Send_CG_UPDATE_USER_INFO();

            if (show) MLog.Log("OnButton_btn_profile_photo: show");
            else MLog.Log("OnButton_btn_profile_photo: hide");
        }

        /// <summary>
        /// 그래픽 설정
        /// </summary>
        void OnButton_btn_graphic(GameObject btnobj)
        {
            // A stored 0 or missing key becomes 1, and any other value becomes 0. The new value is
            // stored before SetFrameRate runs, and the labels are redrawn from PlayerPrefs.
            int nGraphic = PlayerPrefs.GetInt("GRAPHIC_HIGH");

            if (nGraphic == 0)
            {
                nGraphic = 1;
                MLog.Log("OnButton_btn_graphic: high");
                PopupManager.ShowToastID("graphic_high_notice");
            }
            else
            {
                nGraphic = 0;
                MLog.Log("OnButton_btn_graphic: low");
                PopupManager.ShowToastID("graphic_low_notice");
            }

            PlayerPrefs.SetInt("GRAPHIC_HIGH", nGraphic);

            GameGlobal.Instance().SetFrameRate();

            _lblGraphicNormal.gameObject.SetActive(PlayerPrefs.GetInt("GRAPHIC_HIGH") == 0);
            _lblGraphicHigh.gameObject.SetActive(PlayerPrefs.GetInt("GRAPHIC_HIGH") == 1);
        }

        /// <summary>
        /// 효과음 켜기/끄기
        /// </summary>
        void OnButton_btn_sound_effect(GameObject btnobj)
        {
            // Follows the same pattern as BGM with "SoundSet": a stored 0 or missing key mutes
            // effects and stores 1, while a stored 1 unmutes and stores 0.
            var isMute = PlayerPrefs.GetInt("SoundSet") == 0;
            _tgSound.value = !isMute;
            PlayerPrefs.SetInt("SoundSet", isMute ? 1 : 0);
            SoundManager.instance._MuteEffectSoundForced = isMute;

            if (isMute) MLog.Log("OnButton_btn_sound_effect: mute");
            else MLog.Log("OnButton_btn_sound_effect: play");
        }

        /// <summary>
        /// 푸시 보내기 켜기/끄기
        /// </summary>
        void OnButton_btn_push(GameObject btnobj)
        {
            // After the negation, isMute holds the new enabled state. A stored 1 or missing key
            // becomes false, so 0 is stored, the toggle is cleared, server and local push are
            // turned off, and the off toast shows.
            var isMute = PlayerPrefs.GetInt("PushSet", 1) == 1;

            isMute = !isMute;

            _tgPush.value = isMute;
            PlayerPrefs.SetInt("PushSet", isMute ? 1 : 0);

            if (isMute)
            {
                DradevoController.instance.PushAlarmOn();

                LocalPushController.instance.SetActive(true);
                PopupManager.ShowToastID("s2340");
                MLog.Log("OnButton_btn_push: on");
            }
            else
            {
                DradevoController.instance.PushAlarmOff();

                LocalPushController.instance.SetActive(false);
                PopupManager.ShowToastID("s2341");
                MLog.Log("OnButton_btn_push: off");
            }
        }
    }

    // InformationTab -----

    class InformationTab : TabBase
    {
        /// <summary>
        /// The pending-update flags are public so Option_Popup can read and clear them on focus and
        /// on close; OnButton_btn_coupon sets _needPromotionUpdate.
        /// </summary>
        GameObject _goPOPUP_CREDITS;

        GameObject _goMyInquiryNewsBadge;
        public bool _needUpdateZendeskTickets = false;
        public bool _needPromotionUpdate = false;

        public InformationTab(Option_Popup owner) : base(owner)
        {
            _tabState = TabState.Information;
            _goTabOn = util.Find(_gameObject, "tab/tab2/on");
            _goTabOff = util.Find(_gameObject, "tab/tab2/off");

            // The content root is "account_east". Every button below is looked up relative to it,
            // except the credits close button under the popup-level POPUP_CREDITS.
            string pathTemp = string.Empty;

            pathTemp = "account_east";

            _goContent = util.Find(_gameObject, pathTemp);

            _goPOPUP_CREDITS = util.Find(_gameObject, "POPUP_CREDITS");



            {
                GameObject obj = util.Find(_goContent, "btn_my_request/ico_new");
                // UnityEngine.Object converts to false for null, so each optional button is bound
                // only when it is present.
                if (obj)
                {
                    _goMyInquiryNewsBadge = obj;
                }
            }

            {
                GameObject obj = util.Find(_goContent, "btn_request");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_inquiry;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_my_request");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_myInquiryList;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_my_faq");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_faq;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_privacy");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_privacy;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_provision");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_provision;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_tutorial");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_tutorial;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_opening");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_opening;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_community");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_community;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_coupon");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_coupon;
                }
            }
            {
                GameObject obj = util.Find(_goContent, "btn_credits");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = OnButton_btn_credits;
                }
            }
            {
                GameObject obj = util.Find(_goPOPUP_CREDITS, "btn_close");
                if (obj)
                {
                    UIEventListener.Get(obj).onClick = Close_credits;
                }
            }

            GameObject go = null;


            go = util.Find(_goContent, "lb_qq", true);
            if (go != null)
            {
                // The lb_qq label is visible only while the applied language is LT_CHINESE,
                // checked once at construction.
                bool bShow = (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_CHINESE);
                go.SetActive(bShow);
            }

            go = util.Find(_goContent, "btn_coupon", true);
            if (go != null)
            {
                // bShow ends up true, so the coupon button is always activated when found.
                bool bShow = false;


                bShow = true;
                go.SetActive(bShow);
            }
        }

        /// <summary>
        /// There is nothing to load here; all setup is in the constructor.
        /// </summary>
        public override void Initialize()
        {
        }

        public override void RefreshUI()
        {
            // The badge follows ZendeskManager.IsTicketUpdated each time the tab is shown.
            if (_goMyInquiryNewsBadge != null)
            {
                _goMyInquiryNewsBadge.SetActive(ZendeskManager.instance.IsTicketUpdated());
            }
        }

        /// <summary>
        /// KR 문의 버튼 클릭
        /// </summary>
        void OnButton_btn_inquiry(GameObject btnobj)
        {
            // Opens the customer-center URL from DataManager through Application.OpenURL.
            Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.CUSTOMER_CENTER));
        }

        /// <summary>
        /// My 문의 버튼 클릭
        /// </summary>
        void OnButton_btn_myInquiryList(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_myInquiryList called.");
            // Marks tickets as seen, then refreshes the global settings badge and this tab, so
            // both badges clear together.
            ZendeskManager.instance.ShowRequestsList();
            ZendeskManager.instance.SetTicketOld();
            GUIManager.Instance.RefreshSettingBtnBadge();
            RefreshUI();
        }

        /// <summary>
        /// My FAQ 버튼 클릭
        /// </summary>
        void OnButton_btn_faq(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_faq called.");
            ZendeskManager.instance.ShowHelpCenter();
        }

        /// <summary>
        /// 이용약관 버튼 클릭
        /// </summary>
        void OnButton_btn_provision(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_provision");
            Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.POLICY));
        }

        /// <summary>
        /// 개인정보 보호정책 버튼 클릭
        /// </summary>
        void OnButton_btn_privacy(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_privacy");
            Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.PRIVACY));
        }

        /// <summary>
        /// 샌드박스 오프닝 다시 보기 버튼 클릭
        /// </summary>
        void OnButton_btn_opening(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_opening");

            // Opens the video popup with the lobby scene type passed in its argument.
            PopupManager.ShowPopupEx(new PopupInfo()
            {
                popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO,
                arg = new Video_Popup.ARG()
                {
                    _SceneType = GameGlobal.SCENE.SCENE_LOBBY
                }
            });
        }

        /// <summary>
        /// 튜토리얼 다시 보기 버튼 클릭
        /// </summary>
        void OnButton_btn_tutorial(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_tutorial");

            int _currTutorialLine;

            if (GameGuideManager.Instance().IsFinishedTutorial(3) == true)
            {
                _currTutorialLine = 4;
            }
            else if (GameGuideManager.Instance().IsFinishedTutorial(2) == true)
            {
                _currTutorialLine = 2;
            }
            else if (GameGuideManager.Instance().IsFinishedTutorial(1) == true)
            {
                _currTutorialLine = 1;
            }
            else
            {
                _currTutorialLine = 0;
            }

            // The menu is added under the always-on-top pivot, with its layer set to ALWAYSONTOP,
            // so it draws above this popup.
            var go = NGUITools.AddChild(GUIManager.Instance._PivotAlwaysOnTop.gameObject, ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_MENU"));
            var script = go.GetComponent<Tutorial_Menu>();
            script.Initialize(_currTutorialLine, null, false);
            NGUITools.SetLayer(go, LayerMask.NameToLayer("ALWAYSONTOP"));
        }

        /// <summary>
        /// Community 버튼 클릭
        /// </summary>
        public void OnButton_btn_community(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_community");

            Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.COMMUNITY));
        }

        /// <summary>
        /// Coupon 버튼 클릭
        /// </summary>
        public void OnButton_btn_coupon(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_Coupon");

            string URL = "http://203.0.113.10/gsys";
            string MCC = "450";
            string LAN = "KO";

            // The server address, MCC and language are read from DradevoInfoSettings and
            // DradevoHelper at click time.
            URL = DradevoInfoSettings.Instance.Server.sys;
            MCC = DradevoInfoSettings.Instance.Account.mcc;
            LAN = DradevoHelper.DradevoLanguage;

            // Set before the page opens, so the promotion update is sent when the app regains
            // focus or when the popup closes.
            _needPromotionUpdate = true;

            // The account sequence is AES-encrypted through DradevoCrypto and passed as uid. The
            // URL takes the form {server}/coupon/event?gcode=..&uid=..&mcc=..&lan=...
            string enc = DradevoCrypto.AESEncrypt(GameGlobal.Instance()._account_Seq.ToString());

            string openURL = string.Format("{0}/coupon/event?gcode={1}&uid={2}&mcc={3}&lan={4}", URL, DradevoInfoSettings.GameCode, enc, MCC, LAN);
            Application.OpenURL(openURL);
        }

        /// <summary>
        /// Credit 버튼 클릭
        /// </summary>
        public void OnButton_btn_credits(GameObject btnobj)
        {
            MLog.Log("OnButton_btn_credits");

            // While the credits panel is open, the back button runs Close_credits, which the popup
            // forwards to this tab; Close_credits hides the panel and restores OnButton_btn_close.
            _goPOPUP_CREDITS.SetActive(true);
            BackButtonController.instance.SetComponentEvent(_owner, "Close_credits");
        }

        public void Close_credits(GameObject btnObj)
        {
            _goPOPUP_CREDITS.SetActive(false);
            BackButtonController.instance.SetComponentEvent(_owner, "OnButton_btn_close");

        }
    }
}
