/*
 * Shows a skill card catalogue popup with one tab per player class. Each tab lists the catalogue
 * entries that drop in that class and have a matching skill card item, sorted by their order
 * value. Card objects are pooled in _lstGrid and reused across tab changes; extra ones are hidden
 * rather than destroyed. After the open animation ends, a rating list is requested from the
 * server, and on success every visible card is refreshed to show as blinded or discovered and
 * marked new or not. Card clicks open a detail popup, but only once that server reply has come
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using Soap;
using ObveVik;


public class Skillcard_Book_Popup : POPUP_Base
{
    /// <summary>
    /// Set by the rating reply callback whether or not the reply succeeded; OnClickItem ignores
    /// card clicks while it is false.
    /// </summary>
    private bool _isSkillCardRatingItemReceived = false;
    /// <summary>
    /// Starts true and is cleared only by a successful rating reply.
    /// </summary>
    public bool _IsMiscServerDead = true;

    UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();

    /// <summary>
    /// Class tab buttons in class order; a button missing from the hierarchy is skipped, so it gets
    /// no slot here.
    /// </summary>
    List<GameObject> _lstClassBtn = new List<GameObject>();

    /// <summary>
    /// Pool of instantiated card objects; while active, position i shows _lstSkillBookInfo[i], and
    /// positions beyond the current tab's count are hidden.
    /// </summary>
    List<GameObject> _lstGrid = new List<GameObject>();
    List<SkillCardBookInfo> _lstSkillBookInfo = new List<SkillCardBookInfo>();

    /// <summary>
    /// When positive, picks the tab shown first; otherwise the player's current class is shown.
    /// </summary>
    public Define.CLASS_TYPE presetClassType;
    
    //-----------------------------------------------------
    GameObject _goPrefab;

    /// <summary>
    /// Class of the tab currently shown; OnClick_Tab returns early when asked for this same class
    /// again.
    /// </summary>
    Define.CLASS_TYPE _selectClassType;
    
    //-----------------------------------------------------
    void InitComponent()
    {
        _goPrefab = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Popup_Book_Card") as GameObject;

        _scrollAlways._scrollview = util.GetComponent<UIScrollView>(gameObject, "list/ScrollView");
        _scrollAlways._grid = util.GetComponent<UIGrid>(gameObject, "list/ScrollView/Grid");

        // Looks up buttons by class value from START through UNIVERSE inclusive, formatted to two
        // digits; e.g. class value 3 maps to button/button_03.
        for (int index = (int)Define.CLASS_TYPE.START; index <= (int)Define.CLASS_TYPE.UNIVERSE; index++)
        {
            GameObject goButton = util.Find(gameObject, string.Format("button/button_{0:00}", index), true);
            if (goButton == null)
                continue;

            _lstClassBtn.Add( goButton );
            // Open classes start with all three states hidden and get on/off from OnClick_Tab;
            // closed classes show only the lock, which OnClick_Tab later reads to leave them
            // untouched.
            if ( GameGlobal.Instance().IsOpenedClass( (Define.CLASS_TYPE)index ) )
            {
                util.Find(goButton, "on").SetActive(false);
                util.Find(goButton, "off").SetActive(false);
                util.Find(goButton, "lock").SetActive(false);
            }
            else
            {
                util.Find(goButton, "on").SetActive(false);
                util.Find(goButton, "off").SetActive(false);
                util.Find(goButton, "lock").SetActive(true);
            }
            

        }

        // Routes the back button to the close handler.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    #region POPUPBASE_FUNCTION
    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);
        if (arg == null)
            return;

        // The argument is unboxed as an int class value; a null argument keeps the existing
        // presetClassType.
        presetClassType = (Define.CLASS_TYPE)(int)arg;
    }

    public override void OnInitialized()
    {
        base.OnInitialized();

        // Components and tab buttons must exist before the first OnClick_Tab, which reads
        // _lstClassBtn and _goPrefab.
        InitComponent();

        // 클래스 표시
        // 0번 인덱스가 디폴트 프리셋 클래스 값이고 그게 0이 아닌경우 프리셋 클래스를 보여줌
        if (presetClassType > 0)
        {
            OnClick_Tab(presetClassType);
        }
        else
        {
            // 현재 선택된 클래스 정보를 보여줌.
            OnClick_Tab(GameGlobal.Instance().GetCurClassType());
        }

        _scrollAlways.Reposition();
    }


    /// <summary>
    /// 서버에서 내 슬기카드 점수를 요청하고 받은 데이터로 아이콘 상태를 갱신
    /// </summary>
    /// <param name="animationName"></param>
    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);
        // The rating request goes out once the popup has finished opening; until its reply
        // arrives, card clicks are ignored.
        SendMiscSkillCardRatingUserPointListAndRefreshIcon();
    }
    #endregion
    //-----------------------------------------------------

    void OnItemActive(int index, GameObject itm_object)
    {
        // Prepares a card for the entry at index in the filtered list and immediately applies its
        // blind/new state.
        Skillcard_Popup_Book_Card popup = util.GetOrAddComponent<Skillcard_Popup_Book_Card>(itm_object);
        popup.Initialize(_lstSkillBookInfo[index]);
        popup.SetClickCb(OnClickItem);
        
        RefreshItemState(popup);
    }

    public void OnClick_Tab(Define.CLASS_TYPE classType)
    {
        // A closed class shows a toast and changes nothing, including the selected tab.
        if (!GameGlobal.Instance().IsOpenedClass(classType))
        {
            string db = StringManager.Instance().GetString("class_closed", StringManager.Instance().GetStringClassType(classType));
            PopupManager.ShowToast(db);
            return;
        }

        if ( _selectClassType == classType )
            return;

        for( int i=0;i< _lstClassBtn.Count; i++)
        {
            GameObject goClassOn = util.Find(_lstClassBtn[i], "on");
            GameObject goClassOff = util.Find(_lstClassBtn[i], "off");
            GameObject goClassLock = util.Find(_lstClassBtn[i], "lock");

            // 잠긴 버튼은 on/off 모두 꺼주자~
            if (goClassLock.activeSelf == true)
            {
                goClassOn.SetActive(false);
                goClassOff.SetActive(false);
                continue;
            }

            // Button list positions are zero-based, so classType - 1 picks the lit button: class
            // value 1 turns on position 0, and every other unlocked button shows off.
            goClassOn.SetActive(i == (int)classType - 1);
            goClassOff.SetActive(i != (int)classType - 1);
        }

        // Rebuilds the entry list: an entry is kept only when an item with its type at its max
        // level exists and its drop class equals the chosen class.
        _lstSkillBookInfo.Clear();
        for (int i = 0; i < DataManager.instance._skillCardBookInfoList.Count; i++)
        {
            SkillCardBookInfo bookInfo = DataManager.instance._skillCardBookInfoList[i];

            ITEM_SKILLCARD itemSkillCard = GetItemSkillCard(bookInfo.type, bookInfo.max_level);
            if (itemSkillCard == null)
                continue;

            if (bookInfo.drop_class != (int)classType)
                continue;

            _lstSkillBookInfo.Add(bookInfo);
        }

        _lstSkillBookInfo.Sort(delegate (SkillCardBookInfo f1, SkillCardBookInfo f2)
        {
            // Sorted ascending by order, so list position matches display order in the grid.
            return f1.order.CompareTo(f2.order);
        });

        // Reuses pooled cards first and instantiates only the shortfall; e.g. with 5 pooled and 3
        // needed, positions 0-2 are reinitialised and 3-4 hidden, while with 2 pooled and 4
        // needed, 0-1 are reused and 2-3 created.
        int maxCount = _lstGrid.Count;
        int needCount = _lstSkillBookInfo == null ? 0 : _lstSkillBookInfo.Count;
         
        int i2 = 0;
        for ( ; i2 < needCount; i2++)
        {
            if ( i2 < maxCount )
            {
                ChangeItemList(i2);
            }
            else
            {
                AddItemList(i2);
            }
        }

        // 새로 들어온 애들만큼 정리 해줌다~
        for ( ; i2 < _lstGrid.Count; i2++)
        {
            // i2 carries on from needCount, so only pooled cards past the new count are hidden.
            _lstGrid[i2].SetActive(false);
        }

        // State refresh runs after activation because RefreshItemState skips inactive cards.
        RefreshAllItemState();
        _scrollAlways.Reposition(true);
        _scrollAlways._scrollview.RestrictWithinBounds(false);

        // Recorded last, so the early return above compares against the tab that finished loading.
        _selectClassType = classType;
    }

    private void ChangeItemList(int index)
    {
        // Has no effect when the pool has no object at index or that object lacks a card
        // component.
        if (_lstGrid.Count <= index)
            return;

        Skillcard_Popup_Book_Card err = _lstGrid[index].GetComponent<Skillcard_Popup_Book_Card>();
        if (err == null)
            return;

        err.Initialize(_lstSkillBookInfo[index]);
        err.SetClickCb(OnClickItem);
        _lstGrid[index].SetActive(true);
    }

    private void AddItemList(int index)
    {
        GameObject goItem = GameObject.Instantiate( _goPrefab ) as GameObject;
        if ( goItem != null)
        {
            goItem.transform.parent = _scrollAlways._grid.transform;
            // New cards start at an x offset of 1500 under the grid, ahead of the grid reposition
            // that follows in OnClick_Tab, and each is scaled to 0.82.
            goItem.transform.localPosition = new Vector3(1500, 0, 0);
            goItem.transform.localScale = new Vector3((float)0.82, (float)0.82, 1);

            Skillcard_Popup_Book_Card err = goItem.AddComponent<Skillcard_Popup_Book_Card>();
            err.Initialize(_lstSkillBookInfo[index]);
            err.SetClickCb(OnClickItem);

            _lstGrid.Add(goItem);
        }
    }
    

    private void SendMiscSkillCardRatingUserPointListAndRefreshIcon()
    {
        WebNetworkMgr.instance.SendMiscSkillCardRatingUserPointList((ObveVik.PacketWrapper pw) =>
        {
            // Nothing is touched once util.Disconnected reports true for this popup.
            if (util.Disconnected(this)) return;

            // Marked before the success check, so a failed reply still lets cards open the detail
            // popup.
            _isSkillCardRatingItemReceived = true;

            if (!pw._Success)
            {
                return;
            }

            // Only a successful reply clears this flag and refreshes card states.
            _IsMiscServerDead = false;

            RefreshAllItemState();
        });
    }
    
    /// <summary>
    /// Scans the item map in order for the first entry whose type and level both match; returns
    /// null when none does.
    /// </summary>
    private ITEM_SKILLCARD GetItemSkillCard(int type, int level)
    {
        foreach ( KeyValuePair<int, ITEM_SKILLCARD> kvp in DataManager.instance._itemSkillCardMap )
        {
            if ( kvp.Value.type == type )
            {
                if ( kvp.Value.level == level)
                    return kvp.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// 서버에서 제공하는 슬기카드 점수 리스트에서
    /// 뽑으면서
    /// 데이터가 없으면 0으로.
    /// </summary>
    public float GetOwnerRating(int skillcardType)
    {
        // Returns 0 when the rating list is absent, has no entry for the type, or the entry's
        // rating is -1; otherwise returns the stored rating.
        if (GameGlobal.Instance().Inventory._lstSkillCardRatingItem == null)
            return 0f;

        ObveVik.Packet.SkillCardRatingItem info 
            = GameGlobal.Instance().Inventory._lstSkillCardRatingItem.Find(x => x.skillcardType == skillcardType);

        if (info == null)
            return 0f;

        if (info.rating == -1f)
            return 0f;

        return info.rating;
    }

    private void RefreshAllItemState()
    {
        for (int i = 0; i < _lstGrid.Count; i++)
        {
            Skillcard_Popup_Book_Card err = _lstGrid[i].GetComponent<Skillcard_Popup_Book_Card>();
            RefreshItemState(err);
        }
    }

    private void RefreshItemState(Skillcard_Popup_Book_Card book)
    {
        // Skips null cards, inactive cards, and cards whose item, skill card or card info is
        // missing.
        if (book == null)
            return;

        if (book.gameObject.activeSelf == false)
            return;

        GUIskill.SkillCardItem cardItem = book._SkillCardItem;
        if (cardItem == null)
            return;

        SkillCard skillCard = cardItem._SkillCard;
        if (skillCard == null)
            return;

        ITEM_SKILLCARD skillCardInfo = skillCard.skillCardInfo;
        if (skillCardInfo == null)
            return;

        // 보유 중인 슬기 카드 종류인지
        bool hasSkillType = GameGlobal.Instance().Inventory.HasSkillType( skillCardInfo.type );
        // An unowned type still counts as discovered when the rating list holds an entry for it;
        // otherwise the card is blinded.
        if (hasSkillType == false)
        {
            // 보유하고 있지 않아도 점수 정보가 있는 슬기카드는 발견한 것으로 처리
            ObveVik.Packet.SkillCardRatingItem info
            = GameGlobal.Instance().Inventory._lstSkillCardRatingItem.Find(x => (x.skillcardType == skillCardInfo.type));

            if (info != null)
            {
                hasSkillType = true;
            }
        }

        book.SetBlind(!hasSkillType);

        // 보유 중인 슬기카드 중에서 NEW 여부
        bool isNewSkillCard = DataManager.instance._gameToolManager.IsNewItem(GAMETOOL_ITEM_TYPE.GIT_SKILLCARD,
            skillCard.iteminfo_skill_ID);

        // The new mark comes from the game tool manager's check on the card's skill id, separate
        // from the blind state.
        book.SetNew(isNewSkillCard);
    }

    private void OnClickItem(Skillcard_Popup_Book_Card item)
    {
        // 점수 리스트를 받기 전에는 상세 팝업을 열지 않음.
        if (_isSkillCardRatingItemReceived == false)
            return;

        // The detail popup opens locked and shows the clicked card's type.
        GameObject popup = PopupManager.ShowPopupEx(new PopupInfo() { isLock = true, popupType = PopupManager.POPUPTYPE.SKILLCARD_DETAIL });
        if (popup != null)
        {
            Skillcard_Detail_Popup detail_popup = popup.GetComponent<Skillcard_Detail_Popup>();
            detail_popup.Initialize();
            detail_popup.Show(item._SkillCardItem._SkillCard.skillCardInfo.type);
        }
    }

    void OnButton_btn_close(GameObject goBtn)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject );
    }
    void OnButton_button_01(GameObject goBtn)
    {
        // Each tab handler reports the touch to the game guide before switching the class tab.
        NotityToGameGuide(goBtn);
        OnClick_Tab(Define.CLASS_TYPE.ROOKIE);
    }
    void OnButton_button_02(GameObject goBtn)
    {
        NotityToGameGuide(goBtn);
        OnClick_Tab(Define.CLASS_TYPE.ADVANCED);
    }
    void OnButton_button_03(GameObject goBtn)
    {
        NotityToGameGuide(goBtn);
        OnClick_Tab(Define.CLASS_TYPE.PROFESSIONAL);
    }
    void OnButton_button_04(GameObject goBtn)
    {
        NotityToGameGuide(goBtn);
        OnClick_Tab(Define.CLASS_TYPE.MASTER);
    }
    void OnButton_button_05(GameObject goBtn)
    {
        NotityToGameGuide(goBtn);
        OnClick_Tab(Define.CLASS_TYPE.GRANDSLAM);
    }
    void OnButton_button_06(GameObject goBtn)
    {
        NotityToGameGuide(goBtn);
        OnClick_Tab(Define.CLASS_TYPE.UNIVERSE);
    }

    private void NotityToGameGuide(GameObject boBtn)
    {
        // Identifies the touch by this popup object's name and the button's name.
        GameGuideManager.Instance().OnTouchButton(gameObject.name, boBtn.name);
    }

}
