/*
 * Runs the login scene as a state machine kept in _state, from a login button to a game-server
 * session. Each Do...Login entry point first moves NONE to PREPARE_LOGIN and runs its own consent
 * or permission steps. It then calls StartLoginProcess, which starts the JoypleLogin and GameLogin
 * coroutines side by side. GameLogin waits for the _bjoypleLogin flag that JoypleLogin raises once
 * the SDK profile has loaded, then posts a web login whose reply gives the server IP, port and
 * checksum for ConnectServer. ReceiverObj is registered in Awake and completes the login on
 * GC_LOGIN_USER_INFO. Declined or failed attempts are undone through RollbackStateToNone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Aether;
using GodLib;
using Welmeza;
using Welmeza.Network;
using Welmeza.Callback;
using SimpleJSON;
using ObveVik;
using ObveVik.Packet;
using Aether.Facebook;
using Aether.Network_v2;

public class LoginSceneMessage : SceneMessageEx
{
    /// <summary>
    /// TOUCH_SCREEN aliases NONE, and both are 0. PREPARE_LOGIN is therefore 1, and the later
    /// states count up from it.
    /// </summary>
    public enum Login_State
    {
        NONE,
        TOUCH_SCREEN = NONE,
        PREPARE_LOGIN,
        CONNECT_LOGIN,
        CONNECT_SERVER,
        LOGIN_FAILED,
        LOGIN_SUCCESS,
    }
    /// <summary>
    /// Moves to CONNECT_LOGIN after a good web login reply, to CONNECT_SERVER once the socket
    /// reports connected, and to LOGIN_SUCCESS on GC_LOGIN_USER_INFO.
    /// </summary>
    public Login_State _state;

    public override GameGlobal.SCENE _SceneType
    {
        get { return GameGlobal.SCENE.SCENE_LOGIN; }
    }

    public override string _ComponentName
    {
        get { return "GUIlogin"; }
    }

    public override string _PrefabName
    {
        get { return "UI/Prefab/OutGame/Login_UI_Root"; }
    }

    /// <summary>
    /// Registers ReceiverObj as the scene's packet handler before any login can start, so replies
    /// to ConnectServer reach this object.
    /// </summary>
    void Awake()
    {
        GameGlobal.Instance().SetFrameRate();

        Initialize();

        BackButtonController.instance.Init();

        // Set receive handler
        NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);

        _state = Login_State.NONE;
    }

    /// <summary>
    /// Handshake between the two login coroutines. JoypleLogin clears it on entry and sets it only
    /// as its last step, and GameLogin waits on it.
    /// </summary>
    private bool _bjoypleLogin;

    IEnumerator Start()
    {
        yield return null;

        // 캐쉬 클리어 기능 초기화
        PlayerPrefs.SetInt("REBOOT_COUNT_FOR_CACHE_CLEAR", 0);

        // A continue-game request skips the buttons and reconnects at once with the IP and port
        // already stored in GameGlobal. The flag is cleared first, so this happens only once.
        if (GameGlobal.Instance().isContinueGame)
        {
            GameGlobal.Instance().isContinueGame = false;
            if (ConnectServer() == false)
                LoginFailed();
            else
                _state = Login_State.CONNECT_SERVER;
        }

        SoundManager.instance.Play(new SoundInfo()
        {
            isBGM = true,
            soundName = "ExcludeAssetBundle/Sound/BGM_Title",
            isFadeOut = true
        });

        GameGlobal.Instance().SetActiveUICameraInput(true);

        JoyplePermissionManager.SetAutoOpenPermissionView(true);
        ShowJoyplePermissionSnackbar();
    }

    private void ShowJoyplePermissionSnackbar()
    {
        // The snackbar is shown only while READ_PHONE_STATE is not yet granted, and its callback
        // only logs the result.
        if (JoyplePermissionManager.IsPermissionGranted("READ_PHONE_STATE"))
            return;

        JoyplePermissionManager.ShowPermissionSnack("READ_PHONE_STATE", callBackJoyplePermission);
    }

    public void callBackJoyplePermission(JoyplePermissionResult result)
    {
        MLog.Log("callBackJoyplePermission" + result.ToString());
    }

    /* 로그인 관련 공통 처리 함수 --------------------------------------------------------------------------------------------------*/
    private bool ChangeStateToPrepareLogin()
    {
        // Any state other than NONE rejects the request, including an attempt already sitting in
        // PREPARE_LOGIN. The caller then returns, so double taps or overlapping flows cannot start
        // a second login.
        if (_state != Login_State.NONE)
        {
            MLog.LogError("Change login state to " + Login_State.PREPARE_LOGIN + " failed, state : " + _state);
            return false;
        }

        _state = Login_State.PREPARE_LOGIN;

        GUIlogin loginRoot = (GUIlogin)_CurrentRoot;
        // The buttons disabled here are enabled again by RollbackStateToNone(false).
        loginRoot.SetEnableLoginButtons(false);

        return true;
    }

    /// <summary>
    /// With reset true, both the buttons and the gauge are reset. With false, only the buttons
    /// disabled in ChangeStateToPrepareLogin are enabled again. In both cases the state returns to
    /// NONE, so the next Do...Login call is accepted.
    /// </summary>
    internal void RollbackStateToNone(bool reset)
    {
        GUIlogin loginRoot = (GUIlogin)_CurrentRoot;
        if (reset)
            loginRoot.ResetButtonsAndGauge();
        else
            loginRoot.SetEnableLoginButtons(true);

        _state = Login_State.NONE;
    }

    public void DoFacebookLogin()
    {
        if (ChangeStateToPrepareLogin() == false)
            return;

        // Asks for three permissions, then has the SDK check the user status. An accepted status,
        // or an accepted privacy prompt, caches FACEBOOK as the auto-login mode and starts the
        // login. A denied permission or a declined prompt logs out of Facebook and enables the
        // buttons again.
        Aether.Facebook.Manager.userAdapter.RequestPermissionAndDo("user_friends,user_birthday,email", (success) =>
        {
            if (success)
            {
                JoypleFacebook.Instance.JoypleGetUserStatus(Manager.userAdapter.accessToken, Manager.userAdapter.GetUserId(), (statusSuccess, statusException) =>
                {
                    if (statusSuccess)
                    {
                        PlayerPrefsKey.CacheAutoLogin(Define.LOGIN_MODE.FACEBOOK);
                        StartLoginProcess();
                    }
                    else
                    {
                        GUIlogin loginRoot = (GUIlogin)_CurrentRoot;
                        loginRoot.ShowPrivacy((result) =>
                        {
                            if (result)
                            {
                                PlayerPrefsKey.CacheAutoLogin(Define.LOGIN_MODE.FACEBOOK);
                                StartLoginProcess();
                            }
                            else
                            {
                                Manager.userAdapter.Logout();
                                RollbackStateToNone(false);
                            }
                        });
                    }
                });
            }
            else
            {
                Manager.userAdapter.Logout();
                RollbackStateToNone(false);
            }
        }, false);
    }

    public void DoGuestLogin()
    {
        if (ChangeStateToPrepareLogin() == false)
            return;

        GUIlogin loginRoot = (GUIlogin)_CurrentRoot;
        // Login goes ahead only after the privacy prompt is accepted; a refusal only enables the
        // buttons again.
        loginRoot.ShowPrivacy((result) =>
        {
            if (result)
            {
                PlayerPrefsKey.CacheAutoLogin(Define.LOGIN_MODE.GUEST);
                StartLoginProcess();
            }
            else
                RollbackStateToNone(false);
        });
    }

    public void DoEmailLogin()
    {
        if (ChangeStateToPrepareLogin() == false)
            return;

        // The lambda is called at once, so this runs in order: store mode 3 under LOGIN_MODE,
        // which JoypleLogin and DoAutoLogin read back, then start the login.
        Action action = () =>
        {
            PlayerPrefs.SetInt("LOGIN_MODE", 3);
            StartLoginProcess();
        };
        action();
    }

    public void DoAutoLogin()
    {
        if (ChangeStateToPrepareLogin() == false)
            return;

        // GetInt returns 0 when no mode was saved. Any value other than FACEBOOK takes the last
        // branch.
        var loginMode = PlayerPrefs.GetInt("LOGIN_MODE");

        if (loginMode == (int)Define.LOGIN_MODE.FACEBOOK)
        {
            // An open Facebook session is reused as it is. Otherwise the adapter is initialised
            // and its permissions are synced.
            if (Manager.userAdapter.IsLogined)
            {
                StartLoginProcess();
            }
            else
            {
                Manager.userAdapter.Init(() =>
                {
                    Manager.userAdapter.SyncPermissions((syncSuccess) =>
                    {
                        // After a successful sync, an empty permission list is checked and
                        // requested if needed. After a failed sync, the full three-permission list
                        // is requested with the last flag true. A refusal on either path logs out,
                        // deletes the auto-login cache and fully resets the buttons and gauge.
                        if (syncSuccess)
                        {
                            if (Manager.userAdapter.HasPermission(string.Empty, false))
                            {
                                StartLoginProcess();
                            }
                            else
                            {
                                Manager.userAdapter.RequestPermissionAndDo(string.Empty, (success) =>
                                {
                                    if (success)
                                        StartLoginProcess();
                                    else
                                    {
                                        Manager.userAdapter.Logout();
                                        PlayerPrefsKey.DeleteAutoLoginCache();
                                        RollbackStateToNone(true);
                                    }
                                }, false);
                            }
                        }
                        else
                        {
                            Manager.userAdapter.RequestPermissionAndDo("user_friends,user_birthday,email", (success) =>
                            {
                                if (success)
                                    StartLoginProcess();
                                else
                                {
                                    Manager.userAdapter.Logout();
                                    PlayerPrefsKey.DeleteAutoLoginCache();
                                    RollbackStateToNone(true);
                                }
                            }, true);
                        }
                    });
                });
            }
        }
        else
        {
            // A leftover Facebook session is closed before a non-Facebook login starts.
            if (Manager.userAdapter.IsLogined == true)
                Manager.userAdapter.Logout();

            StartLoginProcess();
        }
    }

    public void DoFakeLogin()
    {
        if (ChangeStateToPrepareLogin() == false)
            return;

        GUIlogin loginRoot = (GUIlogin)_CurrentRoot;
        // Accepting the privacy prompt first fetches version info; StartLoginProcess is reached
        // only when that fetch succeeds.
        loginRoot.ShowPrivacy((result) => {
            if (result)
                StartCoroutine("ConnectToVersionServerForFakeLogin");
            else
                RollbackStateToNone(false);
        });
    }

    IEnumerator ConnectToVersionServerForFakeLogin()
    {
        string url = WebDefineURL.VersionServerURL;
        WWW www = new WWW(url);

        bool waitCheckTime = false;
        long startTime = System.DateTime.Now.Ticks;

        // Same 0.2 s polling as the lobby. Ticks divided by 10,000,000 gives whole seconds, so the
        // loop ends on the first check at or past 5 s.
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            yield return new WaitForSeconds(0.2f);

            long timeGap = (System.DateTime.Now.Ticks - startTime) / 10000000;
            if (timeGap >= 5)
            {
                waitCheckTime = true;
                break;
            }
        }

        // A timeout with no error string still counts as failure. The popup's OK resets the UI to
        // NONE.
        if (www.error == null && waitCheckTime == false)
        {
            GameGlobal.Instance().SetVersionInfo(www.text);
            StartLoginProcess();
        }
        else
        {
            MLog.LogWarning("GetVersionInfo failed");
            PopupManager.ShowPopupEx(new PopupInfo()
            {
                popupType = PopupManager.POPUPTYPE.OK,
                message = StringManager.Instance().GetString("network_error"),
                okAction = () =>
                {
                    RollbackStateToNone(true);
                }
            });
        }
    }

    private void StartLoginProcess()
    {
        MLog.Log("StartLoginProcess");
        GUIlogin loginRoot = (GUIlogin)_CurrentRoot;

        loginRoot.HideLoginButtons();
        loginRoot.ShowLoadingTips();

        // Each coroutine is stopped by name before it starts again, so a second call never leaves
        // two copies running. Unity's StopCoroutine(string) only stops coroutines started by name,
        // which is why both use strings. JoypleLogin clears _bjoypleLogin before its first yield,
        // so GameLogin cannot see a true value left from an earlier run.
        StopCoroutine("JoypleLogin");
        StartCoroutine("JoypleLogin");

        StopCoroutine("GameLogin");
        StartCoroutine("GameLogin");
    }

    private void StopLoginProcess()
    {
    }

    IEnumerator JoypleLogin()
    {
        _bjoypleLogin = false;
        GUIlogin guiLogin = (GUIlogin)_CurrentRoot;

        // With no network the flow ends here, and the popup's OK resets the UI. The GameLogin
        // coroutine started alongside keeps waiting on _bjoypleLogin.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.ShowPopupEx(new PopupInfo()
            {
                popupType = PopupManager.POPUPTYPE.OK,
                message = StringManager.Instance().GetString("network_error"),
                okAction = () =>
                {
                    GameGlobal.Instance().ShowReconnectInGame(false);
                    RollbackStateToNone(true);
                }
            });
            yield break;
        }

        yield return null;

        MLog.LogInfo("[Joyple] Login Connect Start...");

        JoypleController.instance.Login();

        MLog.LogInfo("[Joyple] joypleLoginConnecting ...");

        // In modes other than EMAIL, a 15 s timeout guards the connect step. In EMAIL mode the
        // wait on joypleLoginConnecting has no limit.
        Define.LOGIN_MODE loginMode = (Define.LOGIN_MODE)PlayerPrefs.GetInt("LOGIN_MODE");
        if (loginMode != Define.LOGIN_MODE.EMAIL)
            StartCoroutine("WaitforJoypleTimeOut");

        while (JoypleController.instance.joypleLoginConnecting)
            yield return null;

        // Stopping the guard by name cancels its timer when the wait ends in time.
        StopCoroutine("WaitforJoypleTimeOut");

        // If the session did not open, the UI is reset without any popup.
        if (JoypleController.instance.isOpened() == false)
        {
            RollbackStateToNone(true);
            yield break;
        }

        MLog.LogInfo("[Joyple] profileWaiting ...");
        // The profile wait always gets its own new 15 s guard, whatever the mode.
        StartCoroutine("WaitforJoypleTimeOut");

        while (JoypleController.instance.profileWaiting)
            yield return null;

        StopCoroutine("WaitforJoypleTimeOut");

        MLog.LogInfo("[Joyple] profile load complete");
        yield return null;

        // A missing LocalUser after the profile wait is treated as a network error, shown after a
        // 0.5 s pause.
        if (JoypleUser.Instance.LocalUser == null)
        {
            MLog.LogInfo("[Joyple] Login Connect Failed...");
            yield return new WaitForSeconds(0.5f);

            PopupManager.ShowPopupEx(new PopupInfo()
            {
                popupType = PopupManager.POPUPTYPE.OK,
                message = StringManager.Instance().GetString("network_error"),
                okAction = () =>
                {
                    GameGlobal.Instance().ShowReconnectInGame(false);
                    RollbackStateToNone(true);
                }
            });
            yield break;
        }
        else
        {
            MLog.LogInfo("[Joyple] Login Connect Suceess...");
        }

        // OnSuccessJoypleConnect stores the user key in GameGlobal._account_Seq before the flag is
        // raised, so GameLogin reads the new key.
        OnSuccessJoypleConnect();
        _bjoypleLogin = true;

        yield return null;
    }

    /// <summary>
    /// Runs to the end only if it is not stopped within 15 s. It then stops JoypleLogin by name,
    /// which leaves _bjoypleLogin false, and shows the network-error popup whose OK resets the UI.
    /// </summary>
    IEnumerator WaitforJoypleTimeOut()
    {
        yield return new WaitForSeconds(15.0f);
        StopCoroutine("JoypleLogin");

        GUIlogin guiLogin = (GUIlogin)_CurrentRoot;

        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.OK,
            message = StringManager.Instance().GetString("network_error"),
            okAction = () =>
            {
                GameGlobal.Instance().ShowReconnectInGame(false);
                RollbackStateToNone(true);
            }
        });
    }

    public void OnSuccessJoypleConnect()
    {
        MLog.Log("OnSuccessJoypleConnect");

        // With no LocalUser this only logs, and the account and profile image in GameGlobal stay
        // as they were.
        if (JoypleUser.Instance.LocalUser == null)
        {
            MLog.Log("LocalUser is Null....");
        }
        else
        {
            MLog.Log("[JoypleUser] UserKey : " + JoypleUser.Instance.LocalUser.userKey);
            MLog.Log("[JoypleUser] profileImage : " + JoypleUser.Instance.LocalUser.profileImage);

            GameGlobal.Instance()._account_Seq = JoypleUser.Instance.LocalUser.userKey;
            GameGlobal.Instance()._profileImage = JoypleUser.Instance.LocalUser.profileImage;

        }
    }


    public void ReceiverObj(int packetType, object packetObj)
    {
        switch ((Packet_GC.PACKET_GC)packetType)
        {
            case Packet_GC.PACKET_GC.GC_LOGIN:
                P_GC_LOGIN gc_login = packetObj as P_GC_LOGIN;
                switch ((P_GC_LOGIN.Result)gc_login.result)
                {
                    case P_GC_LOGIN.Result.RC_CREATE_USER:
                        break;
                    case P_GC_LOGIN.Result.RC_CONTINUE_INGAME:
                        break;
                    default:
                        break;
                }
                break;
            // Login is complete. The exception reporter receives the account number and nickname
            // before its log is sent and cleared.
            case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
                _state = Login_State.LOGIN_SUCCESS;

                ExceptionManager.Instance()._Seq = GameGlobal.Instance()._account_Seq.ToString();
                ExceptionManager.Instance()._Nick = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
                ExceptionManager.Instance()._ClearLogAfterSend = true;          // Clear logcat 
                ExceptionManager.Instance().SendLog();

                // GPGS_AUTO_LOGIN reads 0 when absent. The first successful login therefore tries
                // the Google Play login and stores 1, and later logins skip it.
                if (PlayerPrefs.GetInt("GPGS_AUTO_LOGIN") != 1)
                {
                    MLog.Log("GooglePlay_Auto_Login");

                    GPGSController.instance.Login();
                    PlayerPrefs.SetInt("GPGS_AUTO_LOGIN", 1);
                }
                else
                {                    
                    MLog.Log("No Try GooglePlay_Auto_Login");
                }
                break;
            case Packet_GC.PACKET_GC.GC_UPDATE_USER_NATIONAL_FLAG:
                {
                    // -1 is the default for a missing key, so both event counters are seeded with
                    // 0 only the first time and existing counts are kept.
                    if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT((int)E_EVENT_TYPE.GOLDEN_EGG), -1) == -1)
                    {
                        PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT((int)E_EVENT_TYPE.GOLDEN_EGG), 0);
                        PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT((int)E_EVENT_TYPE.BLASTCUBE_GOLDENEGG), 0);
                    }

                    GameGlobal.Instance().PlayTutorialInGame();
                }
                break;
        }
    }

    public void LoginFailed()
    {
        // Both the game and chat connections are closed before the popup, whose OK resets the UI
        // to NONE.
        NetworkManager.Instance.Disconnect();
        NetworkManager.Instance.Disconnect_Chat();
        GameGlobal.Instance().ShowReconnectInGame(false);

        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.OK,
            message = StringManager.Instance().GetString("s1525"),
            okAction = () =>
            {
                RollbackStateToNone(true);
            }
        });
    }

    private void ShowRollbackWidthDrawPopup(string msgStringKey)
    {
        // OK sends the withdraw-rollback request. Cancel quits the application instead of
        // returning to the login screen.
        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.OKCANCEL,
            message = StringManager.Instance().GetString(msgStringKey),
            okBtnName = "s2175",
            okAction = ProcessRollBackWithdraw,
            cancelBtnName = "s2174",
            cancelAction = () =>
            {
                Application.Quit();
            }
        });
    }

    private void ShowBlockUserPopup(string nickName, string accountSeq)
    {
        // The support manager receives the nickname and account from the login reply before the
        // block popup appears.
        ZendeskManager.instance.Init(nickName, accountSeq);

        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.BLOCK_USER,
            cancelAction = () =>
            {
                RollbackStateToNone(true);
            }
        });
    }

    private void ProcessCustomerCenter()
    {
    }

    private void ProcessRollBackWithdraw()
    {
        MLog.Log("ProcessRollBackWithdraw");
        WebNetworkMgr.instance.SendRollbackWithdraw(OnFinishRollbackWithdraw);
    }

    private void OnFinishRollbackWithdraw(PacketWrapper packetWrapper)
    {
        MLog.Log("OnFinishRollbackWithdraw");

        // The UI is reset before the result popup, whichever way the request ended.
        RollbackStateToNone(true);

        if (packetWrapper._Success == false)
        {
            MLog.LogError("RollbackWithdraw failed");
            PopupManager.ShowPopupEx(new PopupInfo()
            {
                isLock = true,
                popupType = PopupManager.POPUPTYPE.OK,
                message = StringManager.Instance().GetString("s2177"),
            });
        }
        else
        {
            PopupManager.ShowPopupEx(new PopupInfo()
            {
                isLock = true,
                popupType = PopupManager.POPUPTYPE.OK,
                message = StringManager.Instance().GetString("s2178"),
            });
        }
    }

    /// <summary>
    /// Uses the IP and port last stored in GameGlobal. These come from GameLogin's reply, or from
    /// an earlier session when continuing a game. It returns true right after calling Connect,
    /// without waiting for the connection.
    /// </summary>
    public bool ConnectServer()
    {
        NetworkManager.Instance._host = GameGlobal.Instance()._ip;
        NetworkManager.Instance._port = GameGlobal.Instance()._port;
        NetworkManager.Instance.Connect();
        return true;
    }

    public void Result_ConnectGameServer(bool connect)
    {
        // True moves the state to CONNECT_SERVER. False closes the connections and shows the
        // failure popup through LoginFailed.
        if (connect)
        {
            MLog.Log("Connect Server" + " Ip:" + NetworkManager.Instance._host + "  Port:" + NetworkManager.Instance._port.ToString());
            _state = Login_State.CONNECT_SERVER;
        }
        else
        {
            MLog.Log("Connect Server Failed" + " Ip:" + NetworkManager.Instance._host + "  Port:" + NetworkManager.Instance._port.ToString());
            LoginFailed();
        }
    }
    /// <summary>
    /// Set by the promo-code callback; GameLogin waits for it before sending the login request.
    /// </summary>
    private bool _isReceivePromoCode;

    private void OnReceivePromoCode()
    {
        _isReceivePromoCode = true;
        JoypleBillingController.instance.SetPromotionItems();
    }

    public IEnumerator GameLogin()
    {
        MLog.Log("GameLogin start");

        // Waits until JoypleLogin succeeds. If that coroutine fails or times out, this one stays
        // here until StartLoginProcess stops and restarts it.
        while (!_bjoypleLogin)
        {
            yield return null;
        }

        long startTime = DateTime.Now.Ticks;
        // Waits about five seconds at most for the MCC, polling every 0.1 s, then goes on whether
        // or not it was set.
        while (!GameGlobal.Instance()._Finish_MccSet)
        {
            yield return new WaitForSeconds(0.1f);

            long timeGap = (DateTime.Now.Ticks - startTime) / 10000000;
            if (timeGap >= 5)
            {
                break;
            }
        }

        // 프로모션 코드를 읽어온 후, 로그인 패킷을 전송한다.        
        _isReceivePromoCode = false;
        // The flag was cleared just above, so a true value from an earlier run cannot skip the
        // wait. The wait below has no time limit.
        JoypleBillingController.instance.GetPromoCode(OnReceivePromoCode);
            
        while (!_isReceivePromoCode)
        {
            yield return null;
        }

        // At this point _account_Seq holds the key that OnSuccessJoypleConnect copied from the SDK
        // user.
        long dummyTestUserKey = GameGlobal.Instance()._account_Seq;
        string url = JoypleInfoSettings.Instance.Server.content;
        string access_token = JoypleController.instance.getAccessToken();
        string refresh_token = JoypleController.instance.getRefreshToken();
        string gamecode = JoypleInfoSettings.GameCode.ToString();

        Action<PacketWrapper> OnReceiveHandler = (packetWrapper) =>
        {
            MLog.Log("GameLogin Received");
            // A transport error fails the login outright.
            if (packetWrapper._wwwErrorCode != WWW_ERROR_CODE.OK)
            {
                MLog.LogWarning("GameLogin Error:" + packetWrapper._wwwErrorCode);
                LoginFailed();
                return;
            }

            ReceiveLoginProcess loginPacket = (ReceiveLoginProcess)packetWrapper._ReceivePacket;
            int result = loginPacket.result;
            // Three result codes branch off here. NEED_CHECK_VERSION restarts GameLogin, which
            // passes its first wait at once because _bjoypleLogin is still true. Any other failure
            // code falls through to the field check below.
            if (result != (int)ReceiveLoginProcess.Result.LOGIN_SUCCESS)
            {
                switch (result)
                {
                    case (int)ReceiveLoginProcess.Result.CHECK_ADULT:
                        ShowBlockUserPopup(loginPacket.nickname, loginPacket.account_seq);
                        return;

                    case (int)ReceiveLoginProcess.Result.PENDING:
                        ShowRollbackWidthDrawPopup("s1968");
                        return;
                        
                    case (int)ReceiveLoginProcess.Result.NEED_CHECK_VERSION:
                        StartCoroutine("GameLogin");
                        return;
                }
            }

            JSONNode body = packetWrapper._JsonRoot;
            // The reply must contain all four connection fields; if any is missing, the login
            // fails.
            if (body["account_seq"] == null || body["ip"] == null || body["port"] == null || body["checksum"] == null)
            {
                MLog.LogWarning("GameLogin Not Enough Args.");
                LoginFailed();
                return;
            }

            _state = Login_State.CONNECT_LOGIN;
            
            GameGlobal.Instance()._account_Seq = Convert.ToInt64(loginPacket.account_seq);
            GameGlobal.Instance()._ip = loginPacket.ip;
            GameGlobal.Instance()._port = loginPacket.port;
            GameGlobal.Instance()._checkSum = loginPacket.checksum;
            GameGlobal.Instance()._MaxOpenedClass = (Define.CLASS_TYPE)loginPacket.max_open_grade;

            GUIlogin loginRoot = (GUIlogin)_CurrentRoot;

            //Host에 Custom IP 셋팅 값을 넣을수 있도록 추가..
            if (GameGlobal.Instance()._useCustomlServer == true && GameGlobal.Instance()._useLocalWebServer == false)
            {
                //저장된 Custom IP 사용.
                GameGlobal.Instance()._ip = PlayerPrefs.GetString("aether_ip");
            }

            ConnectServer();
        };


        WebNetworkMgr.instance.SendLoginProcess(OnReceiveHandler, url, gamecode, access_token, refresh_token, dummyTestUserKey);

    }

    public void CharacterCreate()
    {
        NationalFlagInfo nFlagInfo = null;
        // int.Parse throws if the MCC text is not numeric. A flagID of 0 triggers a second lookup
        // by country code.
        nFlagInfo = DataManager.instance.GetNationalMccInfo(int.Parse(JoypleController.instance.GetMCC(true)));
        if (nFlagInfo.flagID == 0)
        {
            nFlagInfo = DataManager.instance.GetNationalFlagInfo(JoypleController.instance.GetCountryCode());
        }
        // The nickname is "Guest" followed by the account number; for example, account 1024 sends
        // Guest1024.
        NetworkProcess.Instance().Send_CG_CREATE_USER(
            string.Format("Guest{0}", GameGlobal.Instance()._account_Seq), 0, nFlagInfo.flagID);

        Aether.AnalyticsHelper.TrackEvent(AnalyticsHelper.AnalyticsType.ALL, AnalyticsHelper.EventType.CharacterCreate);
    }

    public void ShowLogin()
    {
        // Does nothing when the current root is not a GUIlogin.
        GUIlogin guiLogin = _CurrentRoot as GUIlogin;
        if (guiLogin != null)
        {
            guiLogin.ShowLogin();
        }
    }

    public void StopLoginUI()
    {
        RollbackStateToNone(true);
    }
}
