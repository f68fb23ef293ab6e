/*
 * Shows lobby notice images one page at a time, from either the list of currently enabled lobby
 * notices or a single notice picked from a banner. SetPopupArg builds the list of notice indices,
 * and once the open animation ends the first page is drawn. Next moves forward, and on the last
 * page only the close button is shown. If the checkbox is ticked when Next or Close leaves a page,
 * an exposure time is stored for that notice. Tapping the image opens the notice's target URL with
 * the encrypted account sequence appended.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Notice_Popup : POPUP_Base
{
    public struct ARG
    {
        public bool _IsBannerClick;
        public int _bannerClickIndex;
    }
    private ARG _arg;

    private UILabel _lblNoticeCur;
    private UILabel _lblNoticeMax;
    private UITexture _texImg;
    private GameObject _goCheckBox;
    private GameObject _goPage;
    private GameObject _goBtnClose;
    private GameObject _goBtnNext;
    private UIToggle _toggle;

    /// <summary>
    /// Position of the shown page within _notificationIndexList.
    /// </summary>
    private int _curPos;
    /// <summary>
    /// Holds notice indices as used by DradevoController and GameGlobal, not page positions.
    /// </summary>
    private List<int> _notificationIndexList;

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    public override void Initialize()
    {
        base.Initialize();

        _texImg = util.GetComponent<UITexture>(gameObject, "Anchor/img", false);
        _lblNoticeCur = util.GetComponent<UILabel>(gameObject, "Anchor/page/Label_y", false);
        _lblNoticeMax = util.GetComponent<UILabel>(gameObject, "Anchor/page/Label", false);
        _toggle = util.GetComponent<UIToggle>(gameObject, "Anchor/checkbox", false);
        _goBtnClose = util.Find(gameObject, "Anchor/btn_cancel", false);
        _goBtnNext = util.Find(gameObject, "Anchor/btn_next", false);
        _goCheckBox = util.Find(gameObject, "Anchor/checkbox", false);
        _goPage = util.Find(gameObject, "Anchor/page", false);

        UIEventListener.Get(_goBtnClose).onClick = OnButton_btn_close;
        UIEventListener.Get(_goBtnNext).onClick = OnButton_btn_next;
        UIEventListener.Get(util.Find(gameObject, "Anchor/img", false)).onClick = OnButton_btn_link;
        UIEventListener.Get(util.Find(gameObject, "Anchor/checkbox", false)).onClick = OnButton_Toggle;

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");

        _goCheckBox.SetActive(false);
        _goPage.SetActive(false);
    }

    public override void SetPopupArg(System.Object arg)
    {
        base.SetPopupArg(arg);
        _arg = (ARG)GetPopupArg();

        if (_arg._IsBannerClick)
        {
            // The list is reused, so a repeated argument in banner mode leaves only the clicked
            // notice.
            if (_notificationIndexList == null)
            {
                _notificationIndexList = new List<int>();
            }
            else
            {
                _notificationIndexList.Clear();
            }
            _notificationIndexList.Add(_arg._bannerClickIndex);
        }
        else
        {
            MakeNotificationIndexList();
        }
    }

    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);
        // The checkbox and page counter are shown only for the multi-page list.
        if (_arg._IsBannerClick)
        {
            _goCheckBox.SetActive(false);
            _goPage.SetActive(false);   
        }
        else
        {
            _goCheckBox.SetActive(true);
            _goPage.SetActive(true);
        }

        SetInfo(0);
    }

    void SetInfo(int pos)
    {
        // null or empty check
        if (_notificationIndexList == null || pos >= _notificationIndexList.Count())
        {
            OnButton_btn_close(null);
            return;
        }

        _curPos = pos;
        // For example, pos 0 in a list of 3 shows "1" and "/ 3".
        _lblNoticeCur.text = (_curPos + 1).ToString();
        _lblNoticeMax.text = string.Format("/ {0}", _notificationIndexList.Count());

        // notice list_index로 데이터 얻기
        string imageURL = DradevoController.instance.GetImageNoticeURL(_notificationIndexList[_curPos]);
        // A null or empty URL leaves the previous image in place.
        if ( imageURL != null && imageURL.Length > 0 )
        {
            UtilForNGUI.SetTextureFromURL(_texImg, imageURL);
        }

        // For example, _curPos 2 with Count 3 gives true; banner mode always has a single page, so
        // it is forced to true.
        bool isMax = (_curPos + 1) >= _notificationIndexList.Count();
        if (_arg._IsBannerClick)
        {
           isMax = true;    
        }

        _goBtnClose.SetActive(isMax);
        _goBtnNext.SetActive(!isMax);
        // The checkbox is unticked for every new page.
        _toggle.Set(false, true);
    }



    // router
    public void OnButton_Toggle(GameObject btnObj)
    {
    }

    public void OnButton_btn_link(GameObject btnObj)
    {
        string imageTargetURL = DradevoController.instance.GetImageNoticeTargetURL(_notificationIndexList[_curPos]);
        if (string.IsNullOrEmpty(imageTargetURL) == false)
        {
            // The account sequence is AES-encrypted and sent as the appId query value.
            string encrypt = DradevoCrypto.AESEncrypt(GameGlobal.Instance()._account_Seq.ToString());
            Application.OpenURL(imageTargetURL + "?appId=" + encrypt);
        }
    }

    void OnButton_btn_next(GameObject btnObj)
    {
        if (_arg._IsBannerClick)
        {
            OnButton_btn_close(null);
            return;
        }

        // The current page is recorded before moving on.
        if (_toggle.value) SetNotificationCheckTime(_curPos);

        if ((_curPos + 1) >= _notificationIndexList.Count())
        {
            OnButton_btn_close(null);
            return;
        }

        SetInfo(_curPos + 1);
    }

    public void OnButton_btn_close(GameObject btnObj)
    {
        if (_arg._IsBannerClick == false)
        {
            // upate exposure time
            if (_toggle.value) SetNotificationCheckTime(_curPos);
        }

        PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
    }

    void MakeNotificationIndexList()
    {
        // A null result becomes an empty list, which SetInfo treats as nothing to show.
        _notificationIndexList = GameGlobal.Instance().GetEnableLobbyNoticeIndexList();

        if (_notificationIndexList == null)
        {
            _notificationIndexList = new List<int>();
        }
    }

    void SetNotificationCheckTime(int pos)
    {
        // The notice index stored at pos is passed, not pos itself.
        GameGlobal.Instance().SetLobbyNoticeExposureTime(_notificationIndexList[pos]);
    }

    public override void Release()
    {
        ReleaseTexture();
    }
}
