/*
 * Shows a rolling banner strip of up to ten image notices in the lobby, each with a page dot that
 * marks the banner in view. SetImageNoticeCount sets the last index, then reuses, trims or creates
 * banner items whose URLs come from DradevoController, and shows one dot per banner. While the
 * object is enabled, a coroutine advances the index on a timer and scrolls the view. Pressing a
 * banner pauses that, and centering a banner by dragging syncs the index and dot. Each nested
 * ImageNoticeItem downloads its own thumbnail and, once it has loaded, opens the notice popup for
 * its index.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GUILobbyImageNotice : MonoBehaviour
{
    private GameObject _itemPrefab;
    private UIScrollView _scrollView;
    private UIGrid _grid;
    private UIGrid _rollingGrid;

    private GameObject _goNoticeBack;
    private UISprite[] _spNoticeNum = new UISprite[10];           // 현재 노출 가능중인 넘버링 (리소스 최대 10장)
    private List<ImageNoticeItem> _lstItemNotice = new List<ImageNoticeItem>();    

    private bool _initialized = false;
    private bool _isOpenBanner = false;
    private int _noticeIndexCur = -1;                                               // 현재 노출중인 배너 인덱스
    private int _noticeIndexMax = -1;                                               // 최대 노출 가능 인덱스

    private void InitComponent()
    {
        _itemPrefab = ResourceManager.Load("UI/Prefab/OutGame/Lobby_Image_Notice_Item") as GameObject;

        _scrollView = util.GetComponent<UIScrollView>(util.Find(gameObject, "ScrollView"));
        _grid = util.GetComponent<UIGrid>(util.Find(gameObject, "ScrollView/grid"));
        // Fires when a drag settles on a banner, so manual scrolling keeps _noticeIndexCur and the
        // dot in step with what is shown.
        _grid.gameObject.GetComponent<UICenterOnChild>().onCenter = OnGridItemCenter;

        _rollingGrid = util.GetComponent<UIGrid>(util.Find(gameObject, "rolling"));
        _goNoticeBack = util.Find(gameObject, "bg_google");
        util.Find(gameObject, "bg_ios").SetActive(false);
        
        for (int i = 0; i < _spNoticeNum.Length; i++)
        {
            // Each dot's "front" sprite is the highlight; its parent "pointN" object is what
            // SetImageNoticeCount shows or hides per banner.
            _spNoticeNum[i] = util.GetComponent<UISprite>(gameObject, string.Format("rolling/point{0}/front", i));
            _spNoticeNum[i].gameObject.SetActive(false);
        }        
    }

    public void Initialize()
    {
        // The guard stops repeated calls from resolving the children again.
        if (!_initialized)
        {
            InitComponent();
            _initialized = true;
        }
    }

    /// 활성화
    void OnEnable()
    {        
        StopCoroutine("CoUpdateNotice");
        StartCoroutine("CoUpdateNotice");
    }

    /// 비활성화
    void OnDisable()
    {
        StopCoroutine("CoUpdateNotice");
    }

    /// 스크롤뷰 중앙 아이템 감지
    void OnGridItemCenter(GameObject go)
    {
        if (go == null || go.GetComponent<ImageNoticeItem>() == null)
            return;

        _noticeIndexCur = go.GetComponent<ImageNoticeItem>().GetIndex();
        SetImageNoticePoint(_noticeIndexCur);
    }

    // 페이지 넘버 설정
    void SetImageNoticePoint(int index)
    {
        for (int i = 0; i < _spNoticeNum.Length; i++)
        {
            if (_spNoticeNum[i] == null || _spNoticeNum[i].gameObject == null)
                continue;

            if (i == index)
                _spNoticeNum[i].gameObject.SetActive(true);
            else
                _spNoticeNum[i].gameObject.SetActive(false);
        }
    }
          
    /// 이미지 공지 갯수 설정
    public void SetImageNoticeCount(int count)
    {
        // Caps the last index at 9 to match the ten dots: 3 notices give 2, 15 give 9, and 0 gives
        // -1, meaning no banners.
        _noticeIndexMax = Mathf.Min(9, count - 1);
        _noticeIndexCur = 0;

        MakeItemList();

        // UI 노출 개수
        for (int i = 0; i < _spNoticeNum.Length; i++)
        {
            // Each dot slot is shown only if its index is within range, so 3 notices leave slots 0
            // to 2 visible.
            _spNoticeNum[i].transform.parent.gameObject.SetActive(i <= _noticeIndexMax);
        }

        SetImageNoticePoint(_noticeIndexCur);
        _rollingGrid.Reposition();

        // 이미지공지 유무에 따라서 배너 뒷 배경 숨김처리
        if (_noticeIndexMax < 0)
            _goNoticeBack.SetActive(false);
        else
            _goNoticeBack.SetActive(true);
        
        StopCoroutine("CoUpdateNotice");
        // A coroutine cannot start on an inactive object; OnEnable restarts it when the panel
        // becomes visible.
        if (gameObject.activeInHierarchy)
            StartCoroutine("CoUpdateNotice");
    }

    void MakeItemList()
    {
        //최적화로 리스트 아이템 변경이 있는 경우
        if (_lstItemNotice.Count > _noticeIndexMax + 1)
        {
            int itemCount = _lstItemNotice.Count;
            for (int i = itemCount - 1; i > _noticeIndexMax; i--)
            {
                if (_lstItemNotice[i] != null && _lstItemNotice[i].gameObject != null && _lstItemNotice[i].transform != null)
                {
                    Destroy(_lstItemNotice[i].gameObject);
                }
                _lstItemNotice.RemoveAt(i);
            }
        }

        for (int i = 0; i <= _noticeIndexMax; i++)
        {
            string bannerUrl = DradevoController.instance.GetImageNoticeSmallURL(i);
            string linkUrl = DradevoController.instance.GetImageNoticeTargetURL(i);

            // Existing items are re-initialised with the new URLs, and only missing indices get a
            // new instance.
            if (_lstItemNotice.Count > i)
            {
                ChangeItemList(i, bannerUrl, linkUrl);
            }                
            else
            {
                AddItemList(i, bannerUrl, linkUrl);
            }                
        }

        _grid.Reposition();

    }
    /// 아이템 변경 처리
    void ChangeItemList(int index, string bannerUrl, string linkUrl)
    {
        if (index <= _lstItemNotice.Count)
        {
            ImageNoticeItem item = _lstItemNotice[index].GetComponent<ImageNoticeItem>();
            item.Initialize(index, bannerUrl, linkUrl, OnGridItemPress);
        }
    }

    /// 아이템 추가 처리
    void AddItemList(int index, string bannerUrl, string linkUrl)
    {
        // The item instance is created under the grid on the grid's layer, and the ImageNoticeItem
        // component is added to it at runtime.
        GameObject obj = ResourceManager.Instantiate(_itemPrefab, _grid.transform, _grid.gameObject.layer);

        ImageNoticeItem itemscript = obj.AddComponent<ImageNoticeItem>();
        itemscript.Initialize(index, bannerUrl, linkUrl, OnGridItemPress);

        _lstItemNotice.Add(itemscript);
    }
          
    /// 공지 아이템 터치이벤트
    void OnGridItemPress(int index, bool pressed)
    {
        // 터치 시 롤링 멈춤
        if (pressed)
            StopCoroutine("CoUpdateNotice");
        else
            StartCoroutine("CoUpdateNotice");
    }

    /// 이미지 공지 자동 롤링
    IEnumerator CoUpdateNotice()
    {
        // The interval comes from the UI define table and is read once each time the coroutine
        // starts.
        float waitSec = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.IMG_NOTICE_ROLLING_TIME);
        
        while (true)
        {
            yield return new WaitForSeconds(waitSec);

            // 인덱스 수정 및 위치이동처리
            _noticeIndexCur++;
            // Wraps to the first banner after the last, so with 3 banners the index cycles 0, 1,
            // 2, 0.
            if (_noticeIndexCur > _noticeIndexMax)
                _noticeIndexCur = 0;

            // 페이지 표시 이동
            SetImageNoticePoint(_noticeIndexCur);

            // 스크롤뷰 위치 이동
            if (_scrollView != null)
            {
                // Scrolls the view to the new index, passing the item count and the grid's cell
                // width.
                _scrollView.MoveToIndex_Horizontal(_noticeIndexCur, _lstItemNotice.Count, _grid.cellWidth);
            }
        }
    }

    void OnButton_btn_banner(GameObject btnObj)
    {
        // Toggles between the open and close animations, stopping any clip still playing first.
        Animation anim = GetComponent<Animation>();
        anim.Stop();

        if (_isOpenBanner == true)
        {
            _isOpenBanner = false;
            anim.Play("banner_close");
        }
        else
        {
            _isOpenBanner = true;
            anim.Play("banner_open");
        }
    }
    
    /// <summary>
    /// Banner item that loads its thumbnail into the UITexture on the same object and reports
    /// presses back to the owning panel.
    /// </summary>
    class ImageNoticeItem : MonoBehaviour
    {
        private string _bannerUrl;             // 배너 썸네일 URL
        private string _linkUrl;               // 배너 타겟 URL
        private int _bannerIndex;              // 배너 인덱스
        private Action<int, bool> _cbPress;     // 배너 Press 콜백

        UITexture _texBanner;
        private bool _bFinishSetTexture = false;

        private void Awake()
        {
            InitComponent();
        }

        private void OnEnable()
        {
            SetData();
        }

        private void onDisable()
        {
            StopCoroutine("SetBannerTexture");
        }

        void InitComponent()
        {
            _bannerIndex = 0;        
            _texBanner = gameObject.GetComponent<UITexture>();
            UIEventListener.Get(gameObject).onClick = OnButton;
            UIEventListener.Get(gameObject).onPress = OnItemPress;
        }

        public void Initialize(int bannerIndex, string bannerUrl, string linkUrl, Action<int, bool> cbPress)
        {
            _bannerIndex = bannerIndex;
            _bannerUrl = bannerUrl;
            _linkUrl = linkUrl;
            _cbPress = cbPress;
            
            // Clearing the flag lets a reused item load its new thumbnail instead of keeping the
            // old one.
            _bFinishSetTexture = false;

            SetData();
        }

        void SetData()
        {
            // 썸네일 다운로드 후 팝업노출
            StopCoroutine("SetBannerTexture");
            // Starts the download only when the item is active, not already loaded and has a
            // non-empty URL; OnEnable calls this again, so hidden items load once they are shown.
            if (gameObject.activeInHierarchy && (_bFinishSetTexture == false) && (_bannerUrl != null && _bannerUrl.Length > 0))
                StartCoroutine("SetBannerTexture");
        }

        public int GetIndex()
        {
            return _bannerIndex;
        }
        
        /// 배너 이미지 설정 코루틴
        IEnumerator SetBannerTexture()
        {
            _bFinishSetTexture = false;

            if (string.IsNullOrEmpty(_bannerUrl))
                yield return null;

            // The texture load runs as a coroutine on TextureManager; this one waits for it and
            // then marks the banner as ready for clicks.
            yield return TextureManager.instance.StartCoroutine(TextureManager.instance.CoSetUnreleasingTexture(_texBanner, _bannerUrl));

            _bFinishSetTexture = true;
        }
        
        void OnButton(GameObject gameObj)
        {
            // Taps made before the thumbnail has loaded are ignored.
            if (_bFinishSetTexture == false)
                return;
            
            PopupInfo info = new PopupInfo();
            info.popupType = PopupManager.POPUPTYPE.IMG_NOTICE;
            info.arg = new Notice_Popup.ARG { _IsBannerClick = true, _bannerClickIndex = _bannerIndex };     // 배너 클릭요청 처리, 요청 배너 인덱스 처리
            PopupManager.ShowPopupEx(info);
        }

        void OnItemPress(GameObject go, bool state)
        {
            // 이벤트 처리 콜백
            if (_cbPress != null)
                _cbPress(_bannerIndex, state);
        }
    }
}
