/*
 * Drives the title and login screen: it lays out the panels, plays the logo intro, and sends the
 * chosen login method to the scene's LoginSceneMessage. Every login handler proceeds only while
 * that message is in the TOUCH_SCREEN state. A developer panel keeps a user key, server address
 * and debug flags in PlayerPrefs and in GameGlobal, and it can switch the language by reloading
 * through a clearing scene. The policy and regional licence dialogs report their outcome through a
 * cbFinish callback stored by the matching Show method. While login runs, a restartable coroutine
 * fills a progress bar and cycles shuffled tips.
 */
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIlogin : UIRootEx
{
    /// <summary>
    /// Receives the outcome of a dialog. true means the caller may continue: the terms were
    /// accepted, or the dialog was skipped.
    /// </summary>
    public delegate void cbFinish(bool result);

    /// <summary>
    /// The three preset addresses below are compared by value in SetServerInfoLabel to name the
    /// current server, so editing one changes which label a stored address maps to.
    /// </summary>
    private const string IP_CUSTOM = "";
    private const string IP_DEV_1 = "203.0.113.10:5000";
    private const string IP_DEV_2 = "203.0.113.11:5000";
    private const string IP_QA = "https://test-server.example:5000";

    private GameObject _goLogin;
    private GameObject _goCreate;
    private GameObject _goFake;
    private GameObject _goBottom;
    private GameObject _goTouchScreenButton;
    private GameObject _goLoginButtonParent;
    private UISlider _uiSlider;
    private UILabel _uiLabel;
    private UITexture _uiTextureBG;
    private BIControl _biControl;

    private bool _ignoreTutorial;
    private bool _autoCreateNickname;

    private GameObject _goAnchorContract;
    private GameObject _goPolicyTerms;

    private UIToggle _togglePrivacy;
    private UIToggle _toggleProvision;

    private GameObject _goChinaLicense;

    public GameObject _SocFX_text_angryBirds;
    public GameObject _SocFX_text_neonDice;

    /// <summary>
    /// Developer-panel user key and server address. Initialize overwrites both from PlayerPrefs,
    /// and the key falls back to the same default when nothing is stored.
    /// </summary>
    private string _fake_userKey = "1234";
    private string _fake_ip = string.Empty;

    /// <summary>
    /// Tip string keys, shuffled in ShowLoadingTips, and the enumerator ShowPrograss advances over
    /// them. The enumerator is recreated whenever it runs past the end.
    /// </summary>
    private List<string> _randomList = new List<string>();
    private List<string>.Enumerator _randomIter;

    /// <summary>
    /// Set by ShowPrivacy and ShowChinaLicense and invoked once from the matching OnFinish method.
    /// </summary>
    private cbFinish _cbFinishPolicy;
    private cbFinish _cbFinishChinaLicense;

    /// <summary>
    /// The language chosen in the language popup but not yet applied. It starts as the current
    /// language, so confirming without a choice only closes the popup.
    /// </summary>
    private ResourceManager.LANGUAGE_TYPE _keepLanguage = ResourceManager.LangType;

    /// <summary>
    /// Caches the panel objects, fills the developer panel from PlayerPrefs, sets up the login
    /// buttons, version label and first tip, then shows the login view and starts the logo intro.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        _goLogin = util.Find(gameObject, "Anchor/Login");
        _goCreate = util.Find(gameObject, "Anchor/Create");
        _goFake = util.Find(gameObject, "Anchor_Fake");
        _goBottom = util.Find(gameObject, "Anchor_bottom");
        _goAnchorContract = util.Find(gameObject, "Anchor_Contract");
        _goPolicyTerms = util.Find(gameObject, "Anchor_Contract/panel/Terms");
        _togglePrivacy = util.GetComponent<UIToggle>(gameObject, "Anchor_Contract/panel/Terms/check_privacy");
        _toggleProvision = util.GetComponent<UIToggle>(gameObject, "Anchor_Contract/panel/Terms/check_provision");

        _goChinaLicense = util.Find(gameObject, "Anchor_China_License");

        _biControl = util.GetComponent<BIControl>(gameObject);
        _uiTextureBG = util.GetComponent<UITexture>(gameObject, "Anchor/Login/Background");

        // The stored key and address must be read before CheckPlayerPrefs, which copies them into
        // the developer-panel labels.
        ResourceManager.SetTitleBgTexture(_uiTextureBG);
        _fake_userKey = PlayerPrefs.GetString("aether_userkey", "1234");
        _fake_ip = PlayerPrefs.GetString("aether_ip");

        // Both debug flags start off on every launch and are pushed into GameGlobal. The panel
        // toggles then reflect them in CheckPlayerPrefs.
        _ignoreTutorial = false;
        _autoCreateNickname = false;
        GameGlobal.Instance()._dbgAutoCreateUser = _autoCreateNickname;
        GameGlobal.Instance()._dbgIgnoreTutorial = _ignoreTutorial;

        CheckPlayerPrefs();

        // TouchScreen
        _goTouchScreenButton = GetObject("Login_UI_Root/Anchor_bottom/panel/TouchScreen");
        // The touch prompt starts hidden here; ShowLogin below turns it back on through
        // ResetButtonsAndGauge.
        _goTouchScreenButton.SetActive(false);

        // JoypleLogin
        var normalParentPath = "Login_UI_Root/Anchor_bottom/panel/";
        var chinaParentPath = "Login_UI_Root/Anchor_bottom/panel/";

        normalParentPath += "JoypleLogin";
        chinaParentPath += "JoypleLogin_china";

        _goLoginButtonParent = GetObject(normalParentPath);
        _goLoginButtonParent.SetActive(true);

        var goChinaLoginButtonParent = GetObject(chinaParentPath);
        goChinaLoginButtonParent.SetActive(false);

        var guestButton = GetObject(normalParentPath + "/btn_EmailLogin");
        guestButton.SetActive(true);

        var facebookButton = GetObject(normalParentPath + "/btn_FacebookLogin");
        if (facebookButton != null)
            facebookButton.SetActive(true);

        // Turning off encoding makes the label show the version text literally instead of parsing
        // it for markup codes.
        GetObject("Login_UI_Root/Anchor/Login/Anchor - TopRight/Panel/Label").GetComponent<UILabel>().supportEncoding = false;
        SetLabel("Login_UI_Root/Anchor/Login/Anchor - TopRight/Panel/Label",
            string.Format("Ver {0}.{1}.{2}.{3}", BuildSetting.MajorVersion, BuildSetting.MinorVersion, BuildSetting.RevisionNum, GameGlobal.Instance()._patch_Version));

        _SocFX_text_angryBirds = util.Find(gameObject, "SocFX_text_logo/SocFX_text_angryBirds");
        _SocFX_text_neonDice = util.Find(gameObject, "SocFX_text_logo/SocFX_text_neonDice");

        // A warning label with the count of temporary string keys is shown only when at least one
        // exists.
        UILabel lblChecker = GetObject("Login_UI_Root/Anchor/Login/Anchor - TopRight/Panel/lbl_TempStringKey_checker").GetComponent<UILabel>();

        int iTempStrCount = TempStringKey.GetTempStringCount();
        if (iTempStrCount > 0)
        {
            lblChecker.text = string.Format("경고 : TempStringKey가 {0}개 존재합니다.\n배포 전에 해결이 필요합니다.", iTempStrCount);
            lblChecker.gameObject.SetActive(true);
        }
        else
        {
            lblChecker.gameObject.SetActive(false);
        }

        _uiSlider = GetObject("Login_UI_Root/Anchor_bottom/panel/Progress Bar").GetComponent<UISlider>();
        _uiLabel = _uiSlider.transform.FindChild("Label").GetComponent<UILabel>();

        // The first tip in list order is shown before ShowLoadingTips shuffles the list.
        if (DataManager.instance._titleTipInfoList.Count > 0)
        {
            _uiLabel.text = StringManager.Instance().GetString(DataManager.instance._titleTipInfoList[0].tip_stringIndex, null);
        }

        // The stored server name is cleared on each visit; StartFakeLogin writes it again for the
        // next fake login.
        PlayerPrefs.DeleteKey("test_server_name");
        ShowLogin();

        // Started by name, like the progress coroutine.
        StartCoroutine("ShowBI");

        // When the sync flag is set, the address label is forced to one of the two dev presets,
        // chosen by the version server type, and the server, language and address controls are
        // hidden.
        if ( BuildSetting._isSyncWebTranslation == true )
        {
            if ( BuildSetting.VersionServerTypeStr.Equals("DEV_1"))
            {
                SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip", IP_DEV_1);
            }
            else
            {
                SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip", IP_DEV_2);
            }

            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_cur_server_info").SetActive(false);
            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/Label").SetActive(false);
            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/Tab").SetActive(false);
            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_ip").SetActive(false);
            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip").SetActive(false);
            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/input_uselocalwebserver").SetActive(false);
            GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/input_developer_log").SetActive(false);
        }

    }

    /// <summary>
    /// Preloads and plays the logo sound, shows the intro, then creates both logo text effects
    /// under the fields cached in Initialize. In each effect it shows only the child for the
    /// current language.
    /// </summary>
    IEnumerator ShowBI()
    {
        string strTitleLogo = "FX_Title_Logo";

        // The preload is awaited before Play so the first effect sound is ready. The extra frame
        // lets loading settle before playback.
        yield return SoundManager.instance.PreloadEffectSoundData(strTitleLogo);
        yield return null;

        SoundManager.instance.Play(new SoundInfo { soundName = string.Format("Sound/{0}", strTitleLogo) });

        _biControl.ShowBI();

        GameObject SocFX_text_angryBirds = util.Find(gameObject, "SocFX_text_logo/SocFX_text_angryBirds");
        GameObject SocFX_text_neonDice = util.Find(gameObject, "SocFX_text_logo/SocFX_text_neonDice");

        {
            string defLangType = "en";

            // Language values from LT_BEGIN up to, but not including, 5 are checked; any values at
            // 5 or above keep the default child's state.
            int begin = (int)ResourceManager.LANGUAGE_TYPE.LT_BEGIN;
            int max = 5;

            var prefab = ResourceManager.Load<GameObject>("Effect/Prefab/fx_login_text_angryBirds_all");

            GameObject effect = ResourceManager.Instantiate(prefab, _SocFX_text_angryBirds.transform, _SocFX_text_angryBirds.layer);
            {
                bool bFound = false;
                // Each child named for a language is activated only if that language is current,
                // and the rest are hidden. Children that are missing are skipped.
                for (int i = begin; i < max; ++i)
                {
                    string langType = ResourceManager.GetLanguage((ResourceManager.LANGUAGE_TYPE)i);

                    GameObject go = util.Find(effect, langType, true);
                    if (go == null)
                        continue;

                    if (i == (int)ResourceManager.LangType)
                    {
                        go.SetActive(true);
                        bFound = true;
                    }
                    else
                    {
                        go.SetActive(false);
                    }
                }

                // If the current language has no child in the effect, the English child is shown
                // instead.
                if (!bFound)
                    util.Find(effect, defLangType).SetActive(true);
            }
        }

        {
            // Same procedure for the second logo effect: a matching language child, or English as
            // the fallback.
            string defLangType = "en";

            int begin = (int)ResourceManager.LANGUAGE_TYPE.LT_BEGIN;
            int max = 5;

            var prefab = ResourceManager.Load<GameObject>("Effect/Prefab/fx_login_text_neonDice_all");

            GameObject effect = ResourceManager.Instantiate(prefab, _SocFX_text_neonDice.transform, _SocFX_text_neonDice.layer);
            {

                bool bFound = false;
                for (int i = begin; i < max; ++i)
                {
                    string langType = ResourceManager.GetLanguage((ResourceManager.LANGUAGE_TYPE)i);

                    GameObject go = util.Find(effect, langType, true);
                    if (go == null)
                        continue;

                    if (i == (int)ResourceManager.LangType)
                    {
                        go.SetActive(true);
                        bFound = true;
                    }
                    else
                    {
                        go.SetActive(false);
                    }
                }

                if (!bFound)
                    util.Find(effect, defLangType).SetActive(true);
            }
        }

        // This loop runs until a login handler stops it before handing off to the scene message.
        SoundManager.instance.PlayEffectLoopSound("FX_Title_NeonSpark_Loop");
    }

    /// <summary>
    /// Copies stored values and GameGlobal flags into the developer-panel controls. It runs after
    /// the fields are loaded in Initialize.
    /// </summary>
    void CheckPlayerPrefs()
    {
        // An empty stored value leaves the label as authored in the scene.
        if (!string.IsNullOrEmpty(_fake_userKey))
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_id/lbl_id", _fake_userKey);

        if (!string.IsNullOrEmpty(_fake_ip))
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip", _fake_ip);

        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_developer_log/btn_developer_log", GameGlobal.Instance()._dbgDeveloperLog);
        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_create/btn_create", _autoCreateNickname);
        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_tutorial/btn_tutorial", _ignoreTutorial);
        
        // The local web server flag is kept as an int in PlayerPrefs, where 1 means on;
        // OnButton_btn_uselocalwebserver writes it.
        GameGlobal.Instance()._useLocalWebServer = PlayerPrefs.GetInt("uselocalwebserver", 0) == 1;
        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_uselocalwebserver/btn_uselocalwebserver", GameGlobal.Instance()._useLocalWebServer);

        // Must run after the address label is set, because it reads that label to pick the server
        // name.
        SetServerInfoLabel();

        SetLanguageInfoLabel();
    }

    #region UI
    /// <summary>
    /// Shows only the login view and bottom bar, and resets the prompt, buttons and progress bar to
    /// their start state.
    /// </summary>
    public void ShowLogin()
    {
        _goLogin.SetActive(true);
        _goCreate.SetActive(false);
        _goFake.SetActive(false);
        _goAnchorContract.SetActive(false);
        _goChinaLicense.SetActive(false);
        _goBottom.SetActive(true);

        ResetButtonsAndGauge();
    }

    /// <summary>
    /// Switches to the creation view and hides the bottom bar and both logo effects.
    /// </summary>
    public void HideLogin()
    {
        _goLogin.SetActive(false);
        _goCreate.SetActive(true);
        _goFake.SetActive(false);
        _goBottom.SetActive(false);

        _SocFX_text_neonDice.SetActive(false);
        _SocFX_text_angryBirds.SetActive(false);
    }
    #endregion


    #region Button
    /// <summary>
    /// Only works while the scene message is waiting at TOUCH_SCREEN; clicks in any other state are
    /// logged and ignored.
    /// </summary>
    public void OnButton_btn_FacebookLogin(GameObject go)
    {
        LoginSceneMessage sceneMessage = _sceneMsg as LoginSceneMessage;
        if (sceneMessage == null)
            return;

        if (sceneMessage._state != LoginSceneMessage.Login_State.TOUCH_SCREEN)
        {
            MLog.LogError("click facebook login with invalid state, state : " + sceneMessage._state);
            return;
        }

        SoundManager.instance.StopEffectLoopSound("FX_Title_NeonSpark_Loop");

        sceneMessage.DoFacebookLogin();
    }

    public void OnButton_btn_GuestLogin(GameObject go)
    {
        LoginSceneMessage sceneMessage = _sceneMsg as LoginSceneMessage;
        if (sceneMessage == null)
            return;

        if (sceneMessage._state != LoginSceneMessage.Login_State.TOUCH_SCREEN)
        {
            MLog.LogError("click guest login with invalid state, state : " + sceneMessage._state);
            return;
        }

        // Any existing Facebook session is logged out first, so the guest login does not start
        // with it still open.
        if (Aether.Facebook.Manager.userAdapter.IsLogined)
        {
            Aether.Facebook.Manager.userAdapter.Logout();
        }

        SoundManager.instance.StopEffectLoopSound("FX_Title_NeonSpark_Loop");

        sceneMessage.DoGuestLogin();
    }

    /// <summary>
    /// Follows the same steps as the guest login but starts email login.
    /// </summary>
    public void OnButton_btn_EmailLogin(GameObject go)
    {
        LoginSceneMessage sceneMessage = _sceneMsg as LoginSceneMessage;
        if (sceneMessage == null)
            return;

        if (sceneMessage._state != LoginSceneMessage.Login_State.TOUCH_SCREEN)
        {
            MLog.LogError("click guest login with invalid state, state : " + sceneMessage._state);
            return;
        }

        if (Aether.Facebook.Manager.userAdapter.IsLogined)
        {
            Aether.Facebook.Manager.userAdapter.Logout();
        }

        SoundManager.instance.StopEffectLoopSound("FX_Title_NeonSpark_Loop");

        sceneMessage.DoEmailLogin();
    }

    /// <summary>
    /// Touches are ignored while the developer panel is open, so its own button must be used.
    /// </summary>
    public void OnButton_TouchScreen(GameObject btnobj)
    {
        if (_goFake.activeSelf)
        {
            MLog.LogWarning("Use fake login button");
            return;
        }

        ShowLoginButtonsOrAutoLogin();
    }

    /// <summary>
    /// Hides the touch prompt, then either starts auto-login when the LOGIN_AUTO preference is 1 or
    /// shows the login buttons.
    /// </summary>
    private void ShowLoginButtonsOrAutoLogin()
    {
        LoginSceneMessage sceneMessage = _sceneMsg as LoginSceneMessage;
        if (sceneMessage == null)
            return;

        if (sceneMessage._state != LoginSceneMessage.Login_State.TOUCH_SCREEN)
        {
            MLog.LogError("touch screen with invalid state, state : " + sceneMessage._state);
            return;
        }

        _goTouchScreenButton.SetActive(false);

        if (PlayerPrefs.GetInt("LOGIN_AUTO", 0) == 1)
        {
            SoundManager.instance.StopEffectLoopSound("FX_Title_NeonSpark_Loop");
            sceneMessage.DoAutoLogin();
        }
        else
        {
            _goLoginButtonParent.SetActive(true);
        }
    }

    public void OnButton_btn_FakeLogin(GameObject btnobj)
    {
        StartFakeLogin();
    }

    /// <summary>
    /// Reads the user key and address from the developer-panel labels, records where the request
    /// goes, saves the inputs to PlayerPrefs, then starts the fake login.
    /// </summary>
    private void StartFakeLogin()
    {
        LoginSceneMessage sceneMessage = _sceneMsg as LoginSceneMessage;
        if (sceneMessage == null)
            return;

        if (sceneMessage._state != LoginSceneMessage.Login_State.TOUCH_SCREEN)
        {
            MLog.LogWarning("fake login with invalid state, state : " + sceneMessage._state);
            return;
        }

        string userKeyStr = GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/input_id/lbl_id").GetComponent<UILabel>().text;
        string ipStr = GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip").GetComponent<UILabel>().text;

        // The key is parsed straight into the global account number. For example, "1234" becomes
        // 1234. On a parse failure TryParse leaves 0 there, and the login stops.
        if (!long.TryParse(userKeyStr, out GameGlobal.Instance()._account_Seq))
        {
            MLog.LogError("false == long.TryParse(userKeyStr, out GameGlobal.Instance()._account_Seq)");
            return;
        }

        // Addresses longer than six characters that start with either prefix switch on the
        // custom-server flag. The flag stays set for the following check.
        if(ipStr.Length > 6)
        {
            if (ipStr.Substring(0, 6) == "10.255" || ipStr.Substring(0, 4) == "127.")
            {
                GameGlobal.Instance()._useCustomlServer = true;
                WebDefineURL.FakeVersionServerURL = ipStr;
            }
        }

        // With the custom flag set and the local web server off, a fixed address replaces the
        // typed one; otherwise the typed address is used as is.
        if(GameGlobal.Instance()._useCustomlServer == true && GameGlobal.Instance()._useLocalWebServer == false)
        {
            WebDefineURL.FakeVersionServerURL = "http://203.0.113.10:5000";
        }
        else
        {
            WebDefineURL.FakeVersionServerURL = ipStr;
        }
        // The stored values let the next Initialize refill the panel and let later code read the
        // chosen server name and tutorial flag.
        string selectedServer = GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_cur_server_info").GetComponent<UILabel>().text;
        PlayerPrefs.SetString("test_server_name", selectedServer);
        PlayerPrefs.SetString("aether_userkey", userKeyStr);
        PlayerPrefs.SetString("aether_ip", ipStr);
        PlayerPrefs.SetInt("FAKE_LOGIN_IGNORE_TUTORIAL", GameGlobal.Instance()._dbgIgnoreTutorial ? 1 : 0);

        _goTouchScreenButton.SetActive(false);

        SoundManager.instance.StopEffectLoopSound("FX_Title_NeonSpark_Loop");

        sceneMessage.DoFakeLogin();
    }

    /// <summary>
    /// Each debug toggle flips its GameGlobal flag and redraws its checkbox. This one also turns
    /// MLog output on or off.
    /// </summary>
    public void OnButton_btn_developer_log(GameObject btnobj)
    {
        GameGlobal.Instance()._dbgDeveloperLog = !GameGlobal.Instance()._dbgDeveloperLog;
        MLog.LogEnable = GameGlobal.Instance()._dbgDeveloperLog;

        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_developer_log/btn_developer_log", GameGlobal.Instance()._dbgDeveloperLog);
    }

    public void OnButton_btn_create(GameObject btnobj)
    {
        GameGlobal.Instance()._dbgAutoCreateUser = !GameGlobal.Instance()._dbgAutoCreateUser;


        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_create/btn_create", GameGlobal.Instance()._dbgAutoCreateUser);
    }

    public void OnButton_btn_tutorial(GameObject btnobj)
    {
        GameGlobal.Instance()._dbgIgnoreTutorial = !GameGlobal.Instance()._dbgIgnoreTutorial;
        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_tutorial/btn_tutorial", GameGlobal.Instance()._dbgIgnoreTutorial);
    }

    /// <summary>
    /// Clears the address label, so it matches none of the presets and SetServerInfoLabel shows the
    /// custom name.
    /// </summary>
    public void OnButton_btn_custom(GameObject btnobj)
    {
        SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip", string.Empty);
        SetServerInfoLabel();

        GameGlobal.Instance()._useCustomlServer = true;
    }

    /// <summary>
    /// Flips the flag and saves it as 1 or 0, the form CheckPlayerPrefs reads back.
    /// </summary>
    public void OnButton_btn_uselocalwebserver(GameObject btnobj)
    {
        GameGlobal.Instance()._useLocalWebServer = !GameGlobal.Instance()._useLocalWebServer;
        SetToggle("Login_UI_Root/Anchor_Fake/FakeLogin/input_uselocalwebserver/btn_uselocalwebserver", GameGlobal.Instance()._useLocalWebServer);
        PlayerPrefs.SetInt("uselocalwebserver", Convert.ToInt32(GameGlobal.Instance()._useLocalWebServer));
    }

    /// <summary>
    /// The preset address is written inside the permission callback, so the label changes only
    /// after that request returns. It is set whether or not success is true.
    /// </summary>
    public void OnButton_btn_dev_1(GameObject btnobj)
    {
        GameGlobal.Instance()._useCustomlServer = false;
        Aether.Facebook.Manager.userAdapter.RequestPermissionAndDo("user_friends,user_birthday,email", (bool success) =>
        {
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip", IP_DEV_1);
            SetServerInfoLabel();
        }, false);
    }

    public void OnButton_btn_qa(GameObject btnobj)
    {
        GameGlobal.Instance()._useCustomlServer = false;
        Aether.Facebook.Manager.userAdapter.RequestPermissionAndDo("user_friends,user_birthday,email", (bool success) =>
        {
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip", IP_QA);
            SetServerInfoLabel();
        }, false);
    }

    public void OnButton_btn_china_license_ok(GameObject btnobj)
    {
    }

    /// <summary>
    /// Maps the address label to a server name by exact string match against the three presets;
    /// anything else, an empty label included, is named custom.
    /// </summary>
    private void SetServerInfoLabel()
    {
        string IpStr = GetObject("Login_UI_Root/Anchor_Fake/FakeLogin/input_ip/lbl_ip").GetComponent<UILabel>().text;
        if (IpStr == IP_DEV_1)
        {
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_cur_server_info", "DEV_1");
        }
        else if (IpStr == IP_DEV_2)
        {
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_cur_server_info", "DEV_2");
        }
        else if (IpStr == IP_QA)
        {
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_cur_server_info", "QA");
        }
        else
        {
            SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/lbl_cur_server_info", "커스텀");
        }
    }
    #endregion

    #region Login, Create
    /// <summary>
    /// Enables or disables two of the buttons under the normal login parent.
    /// </summary>
    public void SetEnableLoginButtons(bool enable)
    {
        GetObject("Login_UI_Root/Anchor_bottom/panel/JoypleLogin/btn_FacebookLogin").GetComponent<UIButton>().isEnabled = enable;
        GetObject("Login_UI_Root/Anchor_bottom/panel/JoypleLogin/btn_GuestLogin").GetComponent<UIButton>().isEnabled = enable;
    }

    /// <summary>
    /// Restores the pre-login state: touch prompt on, login buttons hidden and enabled, progress
    /// bar hidden. StopCoroutine by name is paired with the named StartCoroutine in
    /// ShowLoadingTips.
    /// </summary>
    public void ResetButtonsAndGauge()
    {
        _goTouchScreenButton.SetActive(true);
        _goLoginButtonParent.SetActive(false);

        SetEnableLoginButtons(true);

        NGUITools.SetActive(_uiSlider.gameObject, false);
        StopCoroutine("ShowPrograss");
    }

    public void HideLoginButtons()
    {
        _goLoginButtonParent.SetActive(false);
    }

    /// <summary>
    /// Adds every tip key to the list and shuffles it with a Fisher–Yates pass: each index i, from
    /// the last down to 1, swaps with a random j in 0..i.
    /// </summary>
    public void ShowLoadingTips()
    {
        NGUITools.SetActive(_uiSlider.gameObject, true);

        IEnumerator iter = DataManager.instance._titleTipInfoList.GetEnumerator();
        while (iter.MoveNext())
        {
            _randomList.Add(((TitleTipInfo)iter.Current).tip_stringIndex);
        }

        for (int i = _randomList.Count - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            string tmp = _randomList[i];
            _randomList[i] = _randomList[j];
            _randomList[j] = tmp;
        }
        // A fresh enumerator is taken after the shuffle, because changing a List invalidates
        // earlier enumerators.
        _randomIter = _randomList.GetEnumerator();

        StartCoroutine("ShowPrograss");
    }

    /// <summary>
    /// Fills the bar from elapsed fixed time and then shows the next tip and restarts itself. It
    /// ends early at full once the login state reaches LOGIN_SUCCESS.
    /// </summary>
    private IEnumerator ShowPrograss()
    {
        LoginSceneMessage loginSceneMsg = _sceneMsg as LoginSceneMessage;

        if (loginSceneMsg._state == LoginSceneMessage.Login_State.LOGIN_SUCCESS)
        {
            _uiSlider.value = 1f;
            yield break;
        }

        float checkTime = Time.fixedTime;
        float gage = 0f;

        _uiSlider.value = gage;

        // gage is seconds since the cycle started and the bar shows 0.3 per second. For example,
        // after 2 s the value is 0.6; the cycle ends once more than 4.5 s have passed.
        while (gage <= 4.5f)
        {
            if (loginSceneMsg._state == LoginSceneMessage.Login_State.LOGIN_SUCCESS)
            {
                _uiSlider.value = 1f;
                yield break;
            }

            gage = Time.fixedTime - checkTime;

            yield return null;

            _uiSlider.value = gage * 0.3f;
        }

        // When the shuffled tips run out, the enumerator restarts from the first entry of the same
        // order. An empty list leaves the label unchanged.
        if (_randomIter.MoveNext())
        {
            _uiLabel.text = StringManager.Instance().GetString(_randomIter.Current, null);
        }
        else
        {
            _randomIter = _randomList.GetEnumerator();
            if (_randomIter.MoveNext())
            {
                _uiLabel.text = StringManager.Instance().GetString(_randomIter.Current, null);
            }
        }
        // Restarting by name keeps each new cycle stoppable by the named StopCoroutine in
        // ResetButtonsAndGauge.
        StartCoroutine("ShowPrograss");
    }
    #endregion

    #region Policy
    /// <summary>
    /// Decides whether the terms dialog is needed. If it is, the dialog opens with both boxes
    /// cleared; otherwise the callback gets true at once.
    /// </summary>
    public void ShowPrivacy(cbFinish cb)
    {
        _cbFinishPolicy = cb;

        bool bFlag = false;
        int iNotAgain = PlayerPrefs.GetInt("SHOW_POLICY", 0);

        // Outside the review server, the dialog is needed when the MCC rule allows it or the login
        // library or system language is Korean.
        if (GameGlobal.Instance()._isReviewServer == false)
        {
            if (GameGlobal.IsAllowedContentByMCC("init_show_policy"))
            {
                Debug.Log("EULA - MCC 450");
                bFlag = true;
            }
            else if ("ko" == JoypleController.instance.GetCurrentLanguage())
            {
                Debug.Log($"EULA - Joyple Language is Korean");
                bFlag = true;
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                Debug.Log($"EULA - System Language is Korean");
                bFlag = true;
            }
        }

        // A stored SHOW_POLICY above 0 suppresses the dialog in every case.
        if (iNotAgain > 0)
            bFlag = false;

        if (!bFlag)
        {
            OnFinishPolicy(true);
            return;
        }

        _togglePrivacy.Set(false, true);
        _toggleProvision.Set(false, true);
        _goPolicyTerms.SetActive(true);
        _goAnchorContract.SetActive(true);
    }

    void OnButton_btn_show_privacy(GameObject go)
    {
        Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.PRIVACY));
    }

    void OnButton_btn_show_provision(GameObject go)
    {
        Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.POLICY));
    }

    public void OnButton_btn_close_terms(GameObject go)
    {
        OnFinishPolicy(false);
    }

    /// <summary>
    /// Accepting needs both boxes ticked. Otherwise the click does nothing and the dialog stays
    /// open.
    /// </summary>
    public void OnButton_btn_admit_terms(GameObject go)
    {
        if (!_togglePrivacy.value || !_toggleProvision.value)
            return;

        OnFinishPolicy(true);
    }

    public void OnButton_check_privacy(GameObject go)
    {
    }

    void OnButton_check_provision(GameObject go)
    {
    }

    /// <summary>
    /// Only an accepted result is stored, so closing the dialog makes it appear again on the next
    /// check.
    /// </summary>
    void OnFinishPolicy(bool result)
    {
        if (result)
            PlayerPrefs.SetInt("SHOW_POLICY", 1);

        _goAnchorContract.SetActive(false);

        if (_cbFinishPolicy != null)
        {
            _cbFinishPolicy(result);
        }
    }
    #endregion

    #region ChinaLicense
    /// <summary>
    /// Stores the callback, then bFlag, which starts false, sends true straight to
    /// OnFinishChinaLicense.
    /// </summary>
    public void ShowChinaLicense(cbFinish cb)
    {
        _cbFinishChinaLicense = cb;

        bool bFlag = false;

        if (!bFlag)
        {
            OnFinishChinaLicense(true);
            return;
        }

        _goChinaLicense.SetActive(true);

        UILabel lblChinaLicense = util.GetComponent<UILabel>(_goChinaLicense, "panel/china/lb_china_license");
        if (GameGlobal.Instance()._chinaReviewString == null)
        {
            lblChinaLicense.SetText(string.Empty);
        }
        else
        {
            lblChinaLicense.SetText(GameGlobal.Instance()._chinaReviewString);
        }
    }

    /// <summary>
    /// Hides the licence panel before calling back, so the callback can open other views.
    /// </summary>
    private void OnFinishChinaLicense(bool result)
    {
        _goChinaLicense.SetActive(false);

        if (_cbFinishChinaLicense != null)
        {
            _cbFinishChinaLicense(result);
        }
    }
    #endregion

    #region Language

    /// <summary>
    /// Opening and closing the popup resets the pending choice to the applied language.
    /// </summary>
    private void OnButton_btn_language(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LangType);
        
        GameObject go = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE");
        go.SetActive(true);
    }

    private void OnButton_btn_close_lang(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LangType);

        GameObject go = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE");
        go.SetActive(false);
    }

    /// <summary>
    /// Applies the pending language and reloads through the clearing scene so everything loads
    /// again in it. An unchanged choice only closes the popup.
    /// </summary>
    private void OnButton_btn_select_lang(GameObject btnobj)
    {
        if (ResourceManager.LangType == _keepLanguage)
        {
            OnButton_btn_close_lang(null);
            return;
        }

        ResourceManager.LangType = _keepLanguage;
        
        SceneManager.LoadScene("scene_clear");
    }

    private void OnButton_btn_lang_en(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LANGUAGE_TYPE.LT_ENGLISH);
    }

    /// <summary>
    /// The Korean button maps to LT_BEGIN, and the highlight and info label use the same value.
    /// </summary>
    private void OnButton_btn_lang_ko(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LANGUAGE_TYPE.LT_BEGIN);
    }

    private void OnButton_btn_lang_jp(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LANGUAGE_TYPE.LT_JAPANESE);
    }

    private void OnButton_btn_lang_cs(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LANGUAGE_TYPE.LT_CHINESE);
    }

    private void OnButton_btn_lang_ct(GameObject btnobj)
    {
        OnLanguageSelect(ResourceManager.LANGUAGE_TYPE.LT_TAIWAN);
    }

    /// <summary>
    /// Records the pending language and highlights only its button, among five, in the popup.
    /// </summary>
    private void OnLanguageSelect(ResourceManager.LANGUAGE_TYPE languageType)
    {
        _keepLanguage = languageType;

        GameObject goEN = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE/panel/Grid/btn_lang_en/select");
        GameObject goJP = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE/panel/Grid/btn_lang_jp/select");
        GameObject goKO = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE/panel/Grid/btn_lang_ko/select");
        GameObject goCS = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE/panel/Grid/btn_lang_cs/select");
        GameObject goCT = util.Find(gameObject, "Anchor_Fake/FakeLogin/POPUP_LANGUAGE/panel/Grid/btn_lang_ct/select");

        goEN.SetActive(_keepLanguage == ResourceManager.LANGUAGE_TYPE.LT_ENGLISH);
        goJP.SetActive(_keepLanguage == ResourceManager.LANGUAGE_TYPE.LT_JAPANESE);
        goKO.SetActive(_keepLanguage == ResourceManager.LANGUAGE_TYPE.LT_BEGIN);
        goCS.SetActive(_keepLanguage == ResourceManager.LANGUAGE_TYPE.LT_CHINESE);
        goCT.SetActive(_keepLanguage == ResourceManager.LANGUAGE_TYPE.LT_TAIWAN);
    }

    /// <summary>
    /// Shows the current language on the developer panel's language button. Any value without a
    /// case keeps the unknown text.
    /// </summary>
    private void SetLanguageInfoLabel()
    {
        string strLanguage = "알수없음";
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_BEGIN)
            strLanguage = "한국어";

        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_JAPANESE)
            strLanguage = "일본어";

        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_CHINESE)
            strLanguage = "간체 (China)";

        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_TAIWAN)
            strLanguage = "번체 (Taiwan)";

        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_ENGLISH)
            strLanguage = "영어";

        SetLabel("Login_UI_Root/Anchor_Fake/FakeLogin/Tab/btn_language/lblName", strLanguage);
    }
    #endregion

}
