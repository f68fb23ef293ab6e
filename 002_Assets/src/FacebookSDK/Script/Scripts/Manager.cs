/*
 * Connects the current game account to Facebook and exposes the shared friend and user adapters
 * through a singleton. TryAccountConnectOrDo stores a final callback in a field and makes sure the
 * user adapter is initialized. It then logs out, requests the given permissions and links the
 * Facebook access token to the Joyple session. A link refused with certain access errors goes on
 * to account verification, and a duplicate account found there leads to a server lookup and an
 * account merge popup that receives the same final callback. That callback hides the wait lock and
 * clears the busy flag, so another attempt can start.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using ObveVik;
using GodLib;
using SimpleJSON;

namespace Aether.Facebook
{
    class Manager : Singleton<Manager>
    {
        /// <summary>
        /// Final step of the current connect attempt; the link, verify and overlap handlers call
        /// it, and the merge popup receives it as its connect action.
        /// </summary>
        AccountConnectDelegate tryAccountConnectOrDoAction;
        /// <summary>
        /// Blocks a second connect attempt until the final step clears it.
        /// </summary>
        bool _processingAccountConnect = false;

        private FriendAdapter _friendAdapter = new FriendAdapter();
        public static FriendAdapter friendAdapter
        {
            // Both static accessors go through the singleton instance, so every caller shares one
            // adapter of each kind.
            get { return Singleton<Manager>.instance._friendAdapter; }
        }

        private UserAdapter _userAdapter = new UserAdapter();
        public static UserAdapter userAdapter
        {
            get { return Singleton<Manager>.instance._userAdapter; }
        }

        public Manager()
        {
        }

        public void TryAccountConnectOrDo(
            string facebookPersmissions,
            AccountConnectDelegate resultAction)
        {
            if (_processingAccountConnect)
            {
                MLog.Log("TryAccountConnectOrDo is Processing already.");
                return;
            }
            // The flag is set before validation, so the null check below has to clear it again on
            // its way out.
            _processingAccountConnect = true;

            if (resultAction == null)
            {
                MLog.Log("resultAction can not be null.");
                _processingAccountConnect = false;
                return;
            }


            //final action while account connection.
            this.tryAccountConnectOrDoAction = (result, errorCode) =>
            {
                if (result == false)//connection fail.
                {
                    // On failure the adapter is logged out and the result and error code go to the
                    // caller.
                    Manager.userAdapter.Logout();
                    resultAction(result, errorCode);
                }
                else //success account connection.
                {
                    // On success resultAction is not called; the always-on-top OK popup is the
                    // only follow-up.
                    PopupManager.ShowPopupEx(
                        new PopupInfo(){
                            popupType = PopupManager.POPUPTYPE.OK,
                            message = StringManager.Instance().GetString("FB_ui_054"),
                            alwaysOnTop = true,
                            okAction = ()=>{
                                //go to log out & re-login.
                                JoypleController.instance.Logout(forced: true);
                            },
                            isLock = true
                        }
                    );
                }
                // Runs for both outcomes: it hides the wait lock shown before linking and clears
                // the field and flag so a new attempt can start.
                PopupManager.HideWaitLockPacket();
                this.tryAccountConnectOrDoAction = null;
                _processingAccountConnect = false;
            };

            System.Action permissionRequestAction = () =>
            {
                // The adapter is logged out before permissions are checked and requested.
                Manager.userAdapter.Logout();
                bool useFacebookSDKReadWrite = Manager.userAdapter.HasPermission(Permission.ALL_READ);
                // Permissions are requested only when ALL_READ is not already held.
                if (!useFacebookSDKReadWrite)
                {
                    Manager.userAdapter.RequestPermissionAndDo(facebookPersmissions, (success) => 
                    {
                        MLog.Log("FACEBOOK SUCCESS: " + success);
                        if (success)
                        {
                            // The login is recorded in PlayerPrefs, then the wait lock goes up for
                            // the link request; the final step takes the lock down.
                            PlayerPrefs.SetInt("FACEBOOK_LOGIN", 1);
                            PopupManager.ShowWaitLockPacket();
                            LinkServiceWithAuthType();
                        }
                        else
                        {
                            MLog.Log("Getting permissions failed.");
                            this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.FacebookPermissionFailed);
                        }
                    });
                }
            };

            // Init runs first when it is needed, and the permission request waits for its
            // callback.
            if(Manager.userAdapter._Initialized)
            {
                permissionRequestAction();
            }
            else
            {
                Manager.userAdapter.Init(() => 
                {
                    permissionRequestAction();
                });
            }
        }

        private void LinkServiceWithAuthType()
        {
            JoypleSessionManager.LinkServiceWithAuthType(AuthType.FACEBOOK, Manager.userAdapter.accessToken, (state, exception) =>
            {
                // Both an opened session and a reissued token count as a successful link.
                if (state.Equals(SessionState.OPEN) || state.Equals(SessionState.TOKEN_REISSUED))
                {
                    MLog.Log("Link Success!!!");
                    // Push registration with GCM is set up and its registered callback is handed
                    // to JoypleController before the final step reports success.
                    GCM.Initialize();
                    GCM.Register(new string[] { "YOUR_GCM_SENDER_ID" });
                    GCM.SetRegisteredCallback(JoypleController.instance.GCMOnRegistered);
                    this.tryAccountConnectOrDoAction(true, AccountConnectErorCode.None);
                }
                else
                {
                    if (state.Equals(SessionState.ACCESS_FAILED)) // If the error of error code type is included in state
                    {
                        MLog.Log("ACCESS_FAILED Session Error = " + exception.getErrorMessage());
                        MLog.Log("ACCESS_FAILED Session Error Code = " + exception.getErrorCode());

                        // Only the error codes -121 and -122 lead to account verification; any
                        // other access failure ends as UnexpectedError.
                        if (exception.getErrorCode() == -121 ||
                            exception.getErrorCode() == -122)
                        {
                            MLog.Log("JoypleSession RequestVerifyAccount is called." + exception.getErrorCode());
                            RequestVerifyAccount();
                        }
                        else
                        {
                            MLog.Log("This is not not accepted error code");
                            this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.UnexpectedError);
                        }
                    }
                    else //REISSUED FAIL
                    {
                        // Every state other than OPEN, TOKEN_REISSUED and ACCESS_FAILED ends here
                        // as UnexpectedError.
                        MLog.Log("REISSUED Session Error = " + exception.getErrorMessage());
                        MLog.Log("REISSUED Session Error Code = " + exception.getErrorCode());
                        this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.UnexpectedError);
                    }
                }
            });
        }


        /// <summary>
        /// For Overlapped User
        /// </summary>
        private void RequestVerifyAccount()
        {
            JoypleSessionManager.RequestVerifyAccount(AuthType.FACEBOOK, (success_Verify, json) =>
            {
                // A null payload fails before the success flag is even looked at.
                if (json == null)
                {
                    MLog.Log("RequestVerifyAccount JSON is Null!");
                    this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.UnexpectedError);
                    return;
                }

                if (success_Verify)
                {
                    // The reply is read as data.status and data.error, with dup_type and userkey
                    // under data.result.
                    JSONNode response = JSONNode.Parse(json);
                    JSONNode data = response["data"];
                    JSONNode result = data["result"];

                    string status = (string)data["status"];
                    string dup_type = (string)result["dup_type"];

                    MLog.Log("VERIFY RESULT received");
                    MLog.Log("VERRIFY STATUS = " + status);
                    MLog.Log("VERRIFY DUP_TYPE = " + dup_type);

                    // Only dup_type "2" with status "1" continues; any other dup_type fails as
                    // DuplicatedTypeFromJoypleServer, and any other status fails as
                    // UnexpectedError.
                    if (dup_type.Equals("2"))
                    {
                        if (status.Equals("1"))
                        {
                            string userkey = (string)result["userkey"];
                            MLog.Log("onHandleNativeEvent OnDuplicateAccount userkey = " + userkey);

                            //check duplicated
                            if(GameGlobal.Instance()._account_Seq.ToString().Equals(userkey))
                            {
                                // When the reported userkey equals the current account's
                                // _account_Seq as text, no merge is needed and the attempt ends
                                // with success.
                                MLog.LogError("OnDuplicateAccount userkey and guest userKey is same.");
                                this.tryAccountConnectOrDoAction(true, AccountConnectErorCode.None);
                                return;
                            }

                            // The overlapping key is saved on GameGlobal before the server lookup
                            // for that user.
                            GameGlobal.Instance().accountOverlappedUserInfo.overlappedUserKey = userkey;

                            this.SendGetOverlappedUserInfoPacket(userkey);
                        }
                        else
                        {
                            // The error code and message are read, but only the generic
                            // UnexpectedError is reported.
                            JSONNode error = data["error"];
                            string error_code = (string)error["error_code"];
                            string error_message = (string)error["error_message"];
                            
                            this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.UnexpectedError);
                        }
                    }
                    else
                    {
                        this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.DuplicatedTypeFromJoypleServer);
                    }
                }
                else
                {
                    MLog.Log("RequestVerifyAccount call fail = " + json.ToString());
                    this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.UnexpectedError);
                }
            });
        }

        private void SendGetOverlappedUserInfoPacket(string userkey)
        {
            WebNetworkMgr.instance.SendGetOverlappedUserInfoPacket(
                (packetWrapper) =>
                {
                    if (!packetWrapper._Success)
                    {
                        MLog.LogError("GetOverlappedUserInfo failed");
                        // A failed lookup ends the attempt as GameServerError.
                        this.tryAccountConnectOrDoAction(false, AccountConnectErorCode.GameServerError);
                        return;
                    }
                    // Hides the wait lock for the merge popup; the final step is not called here
                    // but is handed to the popup through arg.accountConnectAction.
                    PopupManager.HideWaitLockPacket();

                    var arg = new Account_Overlap_Popup.ARG();
                    arg.email = string.Empty;
                    arg.accountConnectAction = this.tryAccountConnectOrDoAction;

                    // The email field gets the owner's accountSeq as text when that text is
                    // non-empty and otherwise stays empty.
                    if (!string.IsNullOrEmpty(GameGlobal.Instance().OwnerInfo.accountSeq.ToString()))
                    {
                        arg.email = GameGlobal.Instance().OwnerInfo.accountSeq.ToString();
                    }

                    PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.FACEBOOK_ACCOUNT_MERGE, hasCamera = true, arg = arg });
                },
                userkey);
        }
        
        public bool IsAnyFacebookAcheivementReward()
        {
            bool isAcheivement = false;            

            if (userAdapter.IsLogined)
            {
                foreach (var row in DataManager.instance._mapFacebookAchievementInfo)
                {
                    if (row.Value.ContainType(AchievementInfo.PlatformType.Facebook))
                    {
                        // An achievement counts when its progress has reached the target and no
                        // Facebook reward has been given. Example: mission_cval 5, mission_arg1 5
                        // and platform_facebook_rewarded 0 returns true and stops the scan.
                        if ((row.Value.mission_cval >= row.Value.mission_arg1) && (row.Value.platform_facebook_rewarded == 0))
                        {
                            isAcheivement = true;
                            break;
                        }
                    }
                }
            }

            return isAcheivement;
        }
    }
}
