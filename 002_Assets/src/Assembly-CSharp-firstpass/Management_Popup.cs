/*
 * Handles account email and password changes for the signed-in account. The change-email button
 * toggles editing: the first press clears and focuses the field and sets isInputEmailChangeDirty,
 * and the second press validates and submits. Update reads that flag every frame to relabel the
 * button and turn the field's collider on or off. Password change opens a hidden panel and
 * validates locally. It then chains a server check of the current password into the change request
 * and logs out on success. Results arrive through callbacks that show toasts, and a successful
 * email change refetches the profile to refresh the verification state.
 */
using UnityEngine;
using System.Collections;
using System;
using GodLib;

public class Management_Popup : POPUP_Base
{
    private UIButton _btnEmailChange;
    private UIButton _btnReceiveAgain;

    private UIButton _btnOpenPasswordChange;
    private UIButton _btnPasswordChangeOk;

    private UIInput _inputCurrEmail;
    private UIInput _inputCurrPassword;
    private UIInput _inputNewPasword;
    private UIInput _inputNewPasswordConfirm;

    private UILabel _lblEmailChangeBtn;
    private UILabel _lblNotVerifiedEmail;
    private UILabel _lblVerifiedEmail;

    /// <summary>
    /// Enabled only while editing, so the email field cannot be tapped at other times.
    /// </summary>
    private BoxCollider _colliderCurrEmail;

    /// <summary>
    /// Drives the visibility of the four password controls through UpdateVisibleChangePasswordUI.
    /// The open button sets it, and a successful change clears it.
    /// </summary>
    private bool isPasswordChangeOpened = false;

    /// <summary>
    /// True between the first and second press of the change-email button. Every submit outcome
    /// clears it.
    /// </summary>
    private bool isInputEmailChangeDirty = false;

    /// <summary>
    /// An invalid address restores the account's current email and leaves edit mode without a
    /// request. A valid one shows the wait lock, which the callback hides first.
    /// </summary>
    private void OnSubmitInputEmailChange()
    {
        Action<bool, JoypleException> onChange = (success, exception) =>
        {
            PopupManager.HideWaitLockPacket();
            isInputEmailChangeDirty = false;
            // On failure the field reverts to the account address. An already-existing address
            // gets its own toast, and other codes get a network error toast. A null exception
            // returns after only a log line.
            if (success)
            {
                PopupManager.ShowToastID("China_ui_029");
                UpdateProfile();
            }
            else
            {
                _inputCurrEmail.value = JoypleController.instance.EmailAddress();
                if (exception == null)
                {
                    MLog.LogInfo("OnButton_btn_change_email: exception occurred but its instance is null.");
                    return;
                }
                
                // 이멜 변경 실패시
                if (exception.getErrorCode() == (int) Welmeza.JoypleEmailChangeError.AlreadyExistUid) // 해당 이메일이 이미 존재 한다.
                {
                    PopupManager.ShowToastID("China_ui_012");
                }
                else
                {
                    PopupManager.ShowToastID("JoypleErrorCode_NetworkError");
                    MLog.LogInfo(String.Concat("EmailOperationType.EMAIL_CHANGE:" + exception.getErrorMessage(), " ", exception.getErrorCode()));
                }
            }
        };

        _inputCurrEmail.RemoveFocus();
        if (!util.IsValidEmail(_inputCurrEmail.value))
        {
            PopupManager.ShowToastID("China_ui_007");
            _inputCurrEmail.value = JoypleController.instance.EmailAddress();
            isInputEmailChangeDirty = false;
            return;
        }

        PopupManager.ShowWaitLockPacket();
        JoypleSessionManager.ManagementEmailAccount(EmailOperationType.EMAIL_CHANGE, _inputCurrEmail.value, null, onChange);
    }

    /// <summary>
    /// The back button is bound by method name, so renaming OnButton_btn_close breaks it. UpdateUI
    /// at the end sets the initial verification and password panel visibility.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");

        _btnEmailChange = util.GetComponent<UIButton>(gameObject, "Anchor/moveObj/btn_change_email", false);
        _btnReceiveAgain = util.GetComponent<UIButton>(gameObject, "Anchor/moveObj/btn_retry", false);

        _btnOpenPasswordChange = util.GetComponent<UIButton>(gameObject, "Anchor/moveObj/btn_change_password", false);
        _btnPasswordChangeOk = util.GetComponent<UIButton>(gameObject, "Anchor/moveObj/btn_change_password_final", false);

        _inputCurrEmail = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/label_Input_Email", false);
        _inputCurrPassword = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/label_before_password", false);
        _inputNewPasword = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/label_new_password", false);
        _inputNewPasswordConfirm = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/label_check_password", false);

        _lblEmailChangeBtn = util.GetComponent<UILabel>(gameObject, "Anchor/moveObj/btn_change_email/label", false);
        _lblNotVerifiedEmail = util.GetComponent<UILabel>(gameObject, "Anchor/moveObj/label_retry", false);
        _lblVerifiedEmail = util.GetComponent<UILabel>(gameObject, "Anchor/moveObj/label_accreditation", false);

        UIEventListener.Get(util.Find(gameObject, "Anchor/moveObj/btn_close", false)).onClick = OnButton_btn_close;
        UIEventListener.Get(util.Find(_btnEmailChange.gameObject, string.Empty, false)).onClick = OnButton_btn_change_email;
        UIEventListener.Get(util.Find(_btnReceiveAgain.gameObject, string.Empty, false)).onClick = OnButton_btnReceiveAgain;
        UIEventListener.Get(util.Find(_btnOpenPasswordChange.gameObject, string.Empty, false)).onClick = OnButton_btnOpoenPasswordChange;
        UIEventListener.Get(util.Find(_btnPasswordChangeOk.gameObject, string.Empty, false)).onClick = OnButton_btnPasswordChangeOk;

        _inputCurrEmail.value = JoypleController.instance.EmailAddress();

        // Starts with the idle label. Update then rewrites it every frame from the flag.
        _lblEmailChangeBtn.text = StringManager.Instance().GetString("China_ui_023");

        _colliderCurrEmail = _inputCurrEmail.GetComponent<BoxCollider>();
        
        UpdateUI();
    }
    
    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    /// <summary>
    /// Closes this popup and reopens the option popup in its place.
    /// </summary>
    private void OnButton_btn_close(GameObject go)
    {
        PopupManager.CloseAndShowPopupEx(_PopupInfo, gameObject,
            new PopupInfo { popupType = PopupManager.POPUPTYPE.OPTION });
    }

    /// <summary>
    /// The second press submits whatever is typed in the field. Update swaps the label to show the
    /// edit state.
    /// </summary>
    private void OnButton_btn_change_email(GameObject go)
    {
        if (isInputEmailChangeDirty)
        {
            OnSubmitInputEmailChange();
        }
        else
        {
            _inputCurrEmail.value = string.Empty;
            _inputCurrEmail.isSelected = true;
            isInputEmailChangeDirty = true;
        }
    }

    /// <summary>
    /// Resends the verification email without a wait lock. SendFailed gets a dedicated toast, and
    /// other errors show the returned message as it is.
    /// </summary>
    private void OnButton_btnReceiveAgain(GameObject go)
    {
        Action<bool, JoypleException> onResend = (success, exception) =>
        {
            if (success)
            {
                PopupManager.ShowToastID("China_ui_030");
            }
            else
            {
                if (exception == null)
                {
                    MLog.LogInfo("OnButton_btnReceiveAgain: exception occurred but its instance is null.");
                    return;
                }
                
                if (exception.getErrorCode() == (int) Welmeza.JoypleEmailCertError.SendFailed)
                {
                    PopupManager.ShowToastID("China_ui_error_003");
                }
                else
                {
                    // 기타 에러들 - 네트워크, 현재 같은 UID로 이메일 번경 요청이 진행중.
                    PopupManager.ShowToast(exception.getErrorMessage());
                    MLog.LogInfo(string.Concat(exception.getErrorMessage(), " ", exception.getErrorCode()));
                }
            }
        };
        JoypleSessionManager.ManagementEmailAccount(EmailOperationType.EMAIL_CERT_SEND, null, null, onResend);
    }

    /// <summary>
    /// Runs once per popup. The open button is hidden here and no code below turns it back on.
    /// </summary>
    private void OnButton_btnOpoenPasswordChange(GameObject go)
    {
        if (isPasswordChangeOpened)
        {
            return;
        }

        isPasswordChangeOpened = true;
        _btnOpenPasswordChange.gameObject.SetActive(false);
        UpdateUI();
    }

    /// <summary>
    /// Waits 2.15 seconds after the toast, then deletes the auto-login cache before disconnecting.
    /// </summary>
    private IEnumerator Co_DisconnectAfterToast()
    {
        PopupManager.ShowToastID("China_ui_034");
        yield return new WaitForSeconds(2.15f);
        PlayerPrefsKey.DeleteAutoLoginCache();
        NetworkProcess.Instance().DoDisconnect(false);
    }

    /// <summary>
    /// Three local checks run in order, each showing a toast and returning: any field empty, any
    /// field failing the password format check, and new and confirmation differing. No server call
    /// is made until all three pass.
    /// </summary>
    private void OnButton_btnPasswordChangeOk(GameObject go)
    {
        string password = _inputCurrPassword.value;
        string newPassword = _inputNewPasword.value;
        string newPasswordCheck = _inputNewPasswordConfirm.value;

        // 암호입력 부 미입력 일시, return.
        if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(newPassword) || string.IsNullOrEmpty(newPasswordCheck))
        {
            PopupManager.ShowToastID("China_ui_035");
            return;
        }
        
        // 암호문법이 잘못되었을 시, return.
        if (!(util.IsValidPassward(password) && util.IsValidPassward(newPassword) && util.IsValidPassward(newPasswordCheck))){
            PopupManager.ShowToastID("China_ui_008");
            return;
        }

        // 비밀번호 일치 확인
        if (!newPassword.Equals(newPasswordCheck))
        {
            PopupManager.ShowToastID("China_ui_013");
            return;
        }
        
        // Runs only after the current password is confirmed. InvalidPwdLength reuses the format
        // toast. On success the fields are cleared and the account is logged out.
        Action<bool, JoypleException> changePasswordAction = (success, exception) => 
        {
            if (!success)
            {
                if (exception == null)
                {
                    MLog.LogInfo("OnButton_btnPasswordChangeOk: changePasswordAction exception occurred but its instance is null.");
                    return;
                }
                
                if (exception.getErrorCode() == (int) Welmeza.JoyplePwChangeError.InvalidPwdLength)
                {
                    PopupManager.ShowToastID("China_ui_008");
                }
                else
                {
                    PopupManager.ShowToast("EmailOperationType.EMAIL_CHANGE_PASSWORD:" + exception.getErrorMessage() + " " + exception.getErrorCode());
                }
                
            }               
            else
            {
                isPasswordChangeOpened = false;
                _inputCurrPassword.value = string.Empty;
                _inputNewPasword.value = string.Empty;
                _inputNewPasswordConfirm.value = string.Empty;

                JoypleController.instance.Logout(false);
            }
        };
        
        // The server checks the current password first, and only its success sends the change with
        // the newPassword captured above. NotMatchedPwd reuses the mismatch toast.
        Action<bool, JoypleException> checkPasswordAction = (success, exception) =>
        {
            if (success)
            {
                JoypleSessionManager.ManagementEmailAccount(EmailOperationType.EMAIL_CHANGE_PASSWORD, null, newPassword, changePasswordAction);
            }
            else
            {
                if (exception == null)
                {
                    MLog.LogInfo("OnButton_btnPasswordChangeOk: checkPasswordAction exception occurred but its instance is null.");
                    return;
                }

                if (exception.getErrorCode() == (int) Welmeza.JoypleCheckPwError.NotMatchedPwd)
                {
                    PopupManager.ShowToastID("China_ui_013");
                }
                else
                {
                    PopupManager.ShowToast("EmailOperationType.EMAIL_CHECK_PASSWORD:" + exception.getErrorMessage() + " " + exception.getErrorCode());
                }
                
            }
        };
        JoypleSessionManager.ManagementEmailAccount(EmailOperationType.EMAIL_CHECK_PASSWORD, null, password, checkPasswordAction);
    }

    /// <summary>
    /// Rewrites the label and collider every frame from isInputEmailChangeDirty, so code that
    /// changes the flag needs no extra UI call.
    /// </summary>
    void Update()
    {
        if (isInputEmailChangeDirty)
        {
            _lblEmailChangeBtn.text = StringManager.Instance().GetString("China_ui_028");
            _colliderCurrEmail.enabled = true;
        }
        else
        {
            _lblEmailChangeBtn.text = StringManager.Instance().GetString("China_ui_023");
            _colliderCurrEmail.enabled = false;
        }
    }

    /// <summary>
    /// Refetches the profile and calls UpdateUI only on success. A failed fetch leaves the old
    /// verification display.
    /// </summary>
    private void UpdateProfile()
    {
        Action<bool, JoypleException> onGetProfile = (success, exception) =>
        {
            if (success)
            {
                UpdateUI();
            }
        };
        JoypleSessionManager.GetProfile(onGetProfile);
    }

    private void UpdateUI()
    {
        UpdateVisibleVerifyEmail();
        UpdateVisibleChangePasswordUI();
    }

    /// <summary>
    /// An unverified account shows the resend button and the not-verified label. A verified account
    /// shows only the verified label.
    /// </summary>
    private void UpdateVisibleVerifyEmail()
    {
        _btnReceiveAgain.gameObject.SetActive(!JoypleController.instance.IsEmailCertificated());
        _lblNotVerifiedEmail.gameObject.SetActive(!JoypleController.instance.IsEmailCertificated());
        _lblVerifiedEmail.gameObject.SetActive(JoypleController.instance.IsEmailCertificated());
    }

    /// <summary>
    /// All four password controls follow the one flag, so they always appear and disappear
    /// together.
    /// </summary>
    private void UpdateVisibleChangePasswordUI()
    {
        bool isOpened = isPasswordChangeOpened;
        _btnPasswordChangeOk.gameObject.SetActive(isOpened);
        _inputCurrPassword.gameObject.SetActive(isOpened);
        _inputNewPasword.gameObject.SetActive(isOpened);
        _inputNewPasswordConfirm.gameObject.SetActive(isOpened);
    }
}
