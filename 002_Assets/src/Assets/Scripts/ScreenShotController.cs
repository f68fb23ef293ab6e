/*
 * Shows a boast popup, captures the screen, and posts the image as a Facebook photo feed.
 * ScreenCapture copies the current render target into one shared static texture.
 * ScreenshotController is a singleton whose coroutine runs one share at a time. It opens the
 * popup, waits for _Take, takes the image through the popup, uploads it, then waits for
 * _ClosePopup before closing the popup and clearing its flags. _ClosePopup is set by the OK button
 * of the result popup that SendShare shows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GodLib;
using GodLib.JsonUtil;

public class ScreenCapture
{
    static Texture2D tex;
    /// <summary>
    /// 화면 전체 캡쳐
    /// </summary>
    public static Texture2D Capture()
    {
        // Full-screen capture reads the whole screen into the bottom-left of the texture, so the
        // texture ends up screen-sized.
        return ScreenCapture.Capture(
            new Rect(0, 0, Screen.width, Screen.height),
            0, 0);
    }

    /// <summary>
    /// 화면 특정 부분 캡쳐 (texture객체 재사용)
    /// </summary>
    public static Texture2D Capture(Rect source, int destX, int destY)
    {
        // The texture must hold the destination offset plus the source size. For example, an
        // 800x600 source at dest (10, 20) needs an 810x620 texture.
        int newWidth = destX + Mathf.RoundToInt(source.width);
        int newHeight = destY + Mathf.RoundToInt(source.height);

        // The texture is kept between calls, so every caller gets the same object and the next
        // capture overwrites the pixels a caller still holds.
        if (tex == null)
        {
            tex = new Texture2D(newWidth, newHeight, TextureFormat.RGB24, false);
        }
        else if (tex.width != newWidth || tex.height != newHeight)
        {
            // Resize only runs when the size changes, so repeated same-size captures reuse the
            // existing buffer.
            tex.Resize(newWidth, newHeight);
        }

        // Pull pixels from current render target.
        tex.ReadPixels(source, destX, destY, false);
        // ReadPixels only writes CPU-side pixel data, and Apply uploads it so the texture can be
        // used for rendering.
        tex.Apply();

        return tex;
    }
}

public class ScreenshotController : Singleton<ScreenshotController>
{
    public bool Processing
    {
        get { return isProcessing; }
    }

    /// <summary>
    /// Guards Co_Process so that a second TakeScreenshot while one is running exits without opening
    /// another popup.
    /// </summary>
    bool isProcessing = false;

    /// <summary>
    /// Set by TakeScreenshot; SendShare turns SNS_REWARD_TYPE_JOY into SNS_REWARD_TYPE_END once the
    /// upload is requested.
    /// </summary>
    public SNS_REWARD_TYPE type
    {
        get;
        set;
    }

    /// <summary>
    /// Called at most once per upload by the result popup's OK action, which then clears it.
    /// </summary>
    public System.Action<bool> resultAction;

    /// <summary>
    /// Parents this object under a persistent "PlatformControllerBase" root so it survives scene
    /// loads; the root is created on first use.
    /// </summary>
    void Awake()
    {
        GameObject platformRoot = GameObject.Find("PlatformControllerBase");
        if (platformRoot == null)
        {
            platformRoot = new GameObject("PlatformControllerBase");
            UnityEngine.Object.DontDestroyOnLoad(platformRoot);
        }
        platformRoot.transform.localPosition = Vector3.zero;
        platformRoot.transform.localScale = Vector3.one;
        platformRoot.transform.localRotation = Quaternion.identity;

        transform.parent = platformRoot.transform;
    }

    /// <summary>
    /// type and resultAction are overwritten even when a share is already running, in which case
    /// the started coroutine returns at once.
    /// </summary>
    public void TakeScreenshot(SNS_REWARD_TYPE _type, System.Action<bool> resultCb = null)
    {
        type = _type;
        resultAction = resultCb;
        StartCoroutine(Co_Process());
    }

    /// <summary>
    /// Both are handshake flags polled by Co_Process; this class only clears _Take and expects
    /// another caller to set it when the image should be taken.
    /// </summary>
    public bool _Take { get; set; }
    public bool _ClosePopup { get; set; }

    public IEnumerator Co_Process()
    {
        if (isProcessing == true)
        {
            yield break;
        }

        isProcessing = true;

        Boast_Popup BoastComp = null;

        GameObject goBoastJoy = PopupManager.ShowPopupEx(
            new PopupInfo() { popupType = PopupManager.POPUPTYPE.BOAST_JOY });
        // Clears the busy flag on failure so that later requests can still start.
        if (goBoastJoy == null) { isProcessing = false; yield break; }

        BoastComp = goBoastJoy.GetComponent<Boast_Popup>();

        // Waiting for end of frame means the popup has been fully rendered before its screenshot
        // is read.
        do { yield return new WaitForEndOfFrame(); }
        while (!_Take);

        Texture2D screenshot = BoastComp.TakeScreenshot();
        SendShare(screenshot, "");

        // Keeps the popup open until the user confirms the upload result popup.
        do { yield return new WaitForEndOfFrame(); }
        while (!_ClosePopup);

        PopupManager.ClosePopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.BOAST_JOY }, BoastComp.gameObject);

        // Stores the current max rank point under "LAST_BOAST_JOY" once each share flow has
        // finished.
        PlayerPrefs.SetString("LAST_BOAST_JOY",
            GameGlobal.Instance().gameRecordInfo.maxRankPoint.ToString());

        // Both flags are reset so the next share waits for fresh signals.
        _Take = false;
        _ClosePopup = false;
        isProcessing = false;
    }

    public void SendShare(Texture2D tx, string comment) {
        // The upload blocks input with a wait lock that the FeedPhoto callback removes, whether
        // the upload succeeds or fails.
        var bytes = tx.EncodeToPNG();

        PopupManager.ShowWaitLockPacket();

        Aether.Facebook.Manager.userAdapter.FeedPhoto(
            bytes,
            comment,
            "",
            delegate (bool success) {
                PopupManager.HideWaitLockPacket();

                // 업로드 성공 여부를 팝업으로 처리
                if (success == true)
                {
                    MLog.Log("[DradevoFacebookManager] Feed Facebook Photo - Success");
                    // 성공
                    PopupInfo info = new PopupInfo() { isLock = true, popupType = PopupManager.POPUPTYPE.OK,
                        message = StringManager.Instance().GetString("FB_Swagger_Popup_Desc_uploaded"),
                        okAction = () =>
                        {
                            Singleton<ScreenshotController>.instance._ClosePopup = true;
                            if (resultAction != null)
                            {
                                resultAction(true);
                                resultAction = null;
                            }
                        }
                    };

                    PopupManager.ShowPopupEx(info);    
                }
                else
                {
                    // 실패
                    MLog.Log("[DradevoFacebookManager] Feed Facebook Photo - Failure");
                    PopupInfo info = new PopupInfo() { isLock = true, popupType = PopupManager.POPUPTYPE.OK,
                        message = StringManager.Instance().GetString("FB_Swagger_Popup_Desc_fail_upload"),
                        okAction = () =>
                        {
                            Singleton<ScreenshotController>.instance._ClosePopup = true;
                            if (resultAction != null)
                            {
                                resultAction(false);
                                resultAction = null;
                            }
                        }
                    };

                    PopupManager.ShowPopupEx(info);
                }
            }
            );

        // Runs right after the upload is requested, before its callback arrives.
        switch (type)
        {
            case SNS_REWARD_TYPE.SNS_REWARD_TYPE_JOY:
                type = SNS_REWARD_TYPE.SNS_REWARD_TYPE_END;
                break;
        }
    }

    /// <summary>
    /// Has to be started as a coroutine by the caller; it shows the toast after delayTime seconds.
    /// </summary>
    public IEnumerator ShowToastDelayed(string stringKey, float delayTime) {
        yield return new WaitForSeconds(delayTime);
        PopupManager.ShowToastID(stringKey);
    }
}
