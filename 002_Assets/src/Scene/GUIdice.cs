/*
 * Builds and keeps up a scrolling list of dice items. Each time the object is enabled, a coroutine
 * waits one frame. On the first pass only, it caches scene components and button handlers. It then
 * hides the clipping camera and rebuilds the list from the visible dice in DataManager, sorted by
 * new-item flag and then by display order. Rows are pooled in _lstItemDice: existing rows are
 * re-initialized in place, and extra rows are created from a loaded prefab under the grid.
 * Callbacks for compose, reward, equip and sell results refresh either one row, found by item info
 * ID, or every row, and each refresh rewrites the owned-dice count label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GodLib;

public class GUIdice : UIRootEx
{
    UIScrollView _scrollView = null;
    UIGrid _grid = null;
    UILabel _lblDiceCount = null;
    GameObject _itemPrefab = null;

    /// <summary>
    /// The scroll view x and clip offset x are captured once, in InitComponent. SetFocusing
    /// measures every shift from these two values, so focusing again does not add to an earlier
    /// shift.
    /// </summary>
    float _scrollViewOriginPosX = 0;
    float _clipOffsetOriginPosX = 0;

    /// <summary>
    /// Row components are reused across enables. Index i holds the row for the i-th entry of the
    /// most recent sorted list.
    /// </summary>
    List<ITEM_dice_item> _lstItemDice = new List<ITEM_dice_item>();

    /// <summary>
    /// Set after the first CoInitialize finishes, so later enables skip component lookup and button
    /// binding and only rebuild the list.
    /// </summary>
    bool _initiazlied = false;

    /// <summary>
    /// When true, the sort ignores the new-item flag, so rows are ordered by displayOrder alone.
    /// </summary>
    public bool _isTutorial = false;

    public GUIdice()
    {

    }

    protected override void Awake()
    {
        _BindComponent = false;

        base.Awake();
    }

    void OnEnable()
    {
        StartCoroutine(CoInitialize());
    }

    IEnumerator CoInitialize()
    {
        // Waiting one frame moves lookups and list building to the next frame instead of running
        // them inside OnEnable.
        yield return null;

        if (_initiazlied == false)
        {
            InitComponent();
        }

        // The clipping camera is turned off on every enable and stays off until
        // SetScrollviewVisible(true) is called.
        SetScrollviewVisible(false);

        MakeItemList();
        // Registers OnButton_btn_back by name with the back-button controller on every enable. The
        // on-screen back button is wired only once, in InitComponent.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back", 0f, null);

        _initiazlied = true;
    }

    void InitComponent()
    {
        _itemPrefab = ResourceManager.Load("UI/Prefab/OutGame/Dice_Item") as GameObject;

        _scrollView = util.GetComponent<UIScrollView>(gameObject, "Anchor/DiceItemPanel/Scrollview");
        _scrollViewOriginPosX = _scrollView.transform.localPosition.x;
        _clipOffsetOriginPosX = _scrollView.GetComponent<UIPanel>().clipOffset.x;

        _grid = util.GetComponent<UIGrid>(gameObject, "Anchor/DiceItemPanel/Scrollview/Grid");
        _lblDiceCount = util.GetComponent<UILabel>(gameObject, "AnchorTop/ticket/ico_gold/label");

        UIEventListener.Get(util.Find(gameObject, "Anchor/btn_piece_gacha")).onClick = OnButton_btn_piece_gacha;
        UIEventListener.Get(util.Find(gameObject, "Anchor/btn_piece_inven")).onClick = OnButton_btn_piece_inven;
        UIEventListener.Get(util.Find(gameObject, "AnchorTop/title/btn_back")).onClick = OnButton_btn_back;

        // 크롭용 카메라 setting
        UIViewport vp = util.GetComponent<UIViewport>(gameObject, "Anchor/DiceItemPanel/CameraClipping");
        // The viewport that crops the list uses the shared UI root camera as its source camera.
        vp.sourceCamera = GUIManager.Instance._CameraUIRoot;
    }

    public void SetScrollEnable(bool flag)
    {
        // Looks up the scroll view lazily, so this works even if it is called before InitComponent
        // has run.
        if (_scrollView == null)
        {
            _scrollView = util.GetComponent<UIScrollView>(gameObject, "Anchor/DiceItemPanel/Scrollview");
        }

        _scrollView.enabled = flag;
    }

    void MakeItemList()
    {
        List<ITEM_DICE> lstItemDice = new List<ITEM_DICE>();

        foreach (ITEM_DICE diceInfo in DataManager.instance._itemDiceMap.Values )
        {
            // 해금 안됐으면 보여주지 않음.
            if (diceInfo.isVisible == false)
            {
                continue;
            }

            lstItemDice.Add(diceInfo);
        }

        // Outside the tutorial, new items come first. bool.CompareTo ranks true above false, so
        // negating it sorts a new lhs ahead of an old rhs. Ties then fall back to ascending
        // displayOrder. Example: A is new with order 5 and B is old with order 1, so A comes
        // first; in the tutorial, B comes first. List.Sort is unstable, so fully equal entries may
        // appear in any order.
        lstItemDice.Sort((lhs, rhs) => 
        {
            // 튜토리얼에서는 NEW 뜨지 않음
            bool lhsNewItem = DataManager.instance._gameToolManager.IsNewItem(GAMETOOL_ITEM_TYPE.GIT_DICE, lhs.itemInfoID);
            bool rhsNewItem = DataManager.instance._gameToolManager.IsNewItem(GAMETOOL_ITEM_TYPE.GIT_DICE, rhs.itemInfoID);

            int i = 0;

            if (_isTutorial == false)
            {
                i = lhsNewItem.CompareTo(rhsNewItem);
                if (i != 0)
                {
                    return -i;
                }
            }
            
            i = lhs.displayOrder.CompareTo(rhs.displayOrder);
            if (i != 0)
            {
                return i;
            }

            return 0;
        });

        // Pooled rows are reused for the first itemDiceCount sorted entries, and any later entries
        // get new rows. Example: with 4 pooled rows and 6 visible dice, rows 0–3 are
        // re-initialized and 2 rows are added.
        int itemDiceCount = _lstItemDice.Count;
        int diceInfoCount = lstItemDice.Count;
        
        for (int i = 0; i < lstItemDice.Count; i++)
        {
            ITEM_DICE diceInfo = lstItemDice[i];

            if (i < itemDiceCount)
            {
                ChangeItemList(i, diceInfo);
            }
            else 
            {
                AddItemList(diceInfo);
            }
        }

        // An ID of -1 refreshes every row, reactivates it, repositions the grid and resets the
        // scroll.
        RefreshItemDice(-1);
    }

    void ChangeItemList(int index, ITEM_DICE diceInfo)
    {
        int itemDiceCount = _lstItemDice.Count;
        if (index <= itemDiceCount)
        {
            ITEM_dice_item itemDice = null;
            itemDice = _lstItemDice[index].GetComponent<ITEM_dice_item>();
            itemDice.Initialize(this, diceInfo);
        }
    }

    void AddItemList(ITEM_DICE diceInfo)
    {
        // The new row is parented under the grid on the grid's layer. The row component is added
        // at runtime instead of being taken from the prefab.
        GameObject obj = ResourceManager.Instantiate(_itemPrefab, _grid.transform, _grid.gameObject.layer);
        ITEM_dice_item itemDice = obj.AddComponent<ITEM_dice_item>();
        itemDice.Initialize(this, diceInfo);

        _lstItemDice.Add(itemDice);
    }

    public void OnResultComposeDiceDust(USER_ITEM_DICE userItemDice, Dice_Dust_Compose_Popup.COMPOSE_RESULT_TOAST eComposeResultToast)
    {
        Dice_Dust_Compose_Popup dicePopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.DICE_DUST_COMPOSE) as Dice_Dust_Compose_Popup;

        if (dicePopup != null)
        {
            dicePopup.Refresh(true, eComposeResultToast);
        }
        
        // Only the row for the composed dice is redrawn, not the whole list.
        RefreshItemDice(userItemDice.iteminfo_dice_ID);
        RefreshDiceCount();
    }

    public void OnRewardDice(USER_ITEM_DICE userItemDice)
    {
        Dice_Treasure_Popup dicePopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.DICE_TREASURE) as Dice_Treasure_Popup;

        if (dicePopup != null)
        {
            dicePopup.Refresh();
        }

        RefreshItemDice(userItemDice.iteminfo_dice_ID);
    }

    public void SuccesssEquipDice(long seqId)
    {
        // 왼쪽 플레이어가 사용중인 다이스 (갱신을 시키기 위해 예외처리 코드임을 주의한다.)
        int lastUsedDiceItemInfoID = GameGlobal.Instance().EquipInfo.dice.iteminfo_dice_ID;
        // After EquipDice, EquipInfo points to the new dice. That is why the previous ID is read
        // first, so both the new and the old rows can be redrawn.
        GameGlobal.Instance().Inventory.EquipDice(seqId);
        RefreshItemDice(GameGlobal.Instance().EquipInfo.dice.iteminfo_dice_ID);
        RefreshItemDice(lastUsedDiceItemInfoID); // 예외처리 코드
        
        PopupManager.ShowToastID("s_dice_change");
    }

    public void OnResultSellDiceDust(USER_ITEM_OTHER userItemOther)
    {
        Dice_Dust_Inven_Popup dicePopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.DICE_DUST_INVEN) as Dice_Dust_Inven_Popup;

        if (dicePopup != null)
        {
            dicePopup.Refresh();
        }

        Dice_Dust_Sell_Popup sellPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.DICE_DUST_SELL_POPUP) as Dice_Dust_Sell_Popup;

        if (sellPopup != null)
        {
            sellPopup.Refresh();
        }

        // Selling dust can affect any row, so every row is refreshed.
        RefreshItemDice(-1);
    }

    public void RefreshDiceCount()
    {
        _lblDiceCount.text = GameGlobal.Instance().Inventory.GetOwnDiceCount().ToString();
    }

    void RefreshItemDice(int itemInfoID = -1)
    {
        // An ID of zero or less means refresh all rows. A positive ID refreshes only the first row
        // whose _itemInfoID_Dice matches and then stops. If no row matches, no row changes, but
        // the count label is still updated.
        if (itemInfoID <= 0)
        {
            foreach (ITEM_dice_item itemDice in _lstItemDice)
            {
                itemDice.Refresh();

                // NEW 마크를 지우는 상황 대응
                itemDice.gameObject.SetActive(true);
            }

            _grid.Reposition();
            _scrollView.ResetPosition();
        }
        else
        {
            foreach (ITEM_dice_item itemDice in _lstItemDice)
            {
                if (itemDice._itemInfoID_Dice == itemInfoID)
                {
                    itemDice.Refresh();
                    break;
                }
            }
        }

        RefreshDiceCount();
    }

    void OnButton_btn_back(GameObject btnobj)
    {
        GameGlobal.Instance().PrevScene();
    }

    void OnButton_btn_piece_gacha(GameObject go)
    {
        // MENU LOCK
        if (LockButtonInfo.isDiceDustBuyLock != false)
        {
            LockButtonInfo.ShowPopup();
            return;
        }
        // The gacha scene opens only when isDiceDustBuyLock is false. Otherwise the lock popup is
        // shown.
        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_DICE_GACHA);
    }

    void OnButton_btn_piece_inven(GameObject go)
    {
        // MENU LOCK
        PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.DICE_DUST_INVEN, isLock = true });
    }

    /// <summary>
    /// Finds the row whose GameObject name equals itemName and targets the row just before it.
    /// Index 0 targets itself, and a name with no match targets row 0. The list then scrolls so the
    /// target sits at the scroll view's original x.
    /// </summary>
    public void SetFocusing(string itemName)
    {
        MLog.Log("SetFocusing:" + itemName);

        if (_lstItemDice.Count <= 0)
        {
            return;
        }

        ITEM_dice_item idit = null;

        for (int index = 0; index < _lstItemDice.Count; index++)
        {
            if (itemName == _lstItemDice[index].name)
            {
                if (index == 0)
                {
                    idit = _lstItemDice[index];
                }
                else
                {
                    idit = _lstItemDice[index - 1];
                }

                break;
            }
        }

        if (idit == null)
        {
            idit = _lstItemDice[0];
        }

        UIPanel clip = _scrollView.GetComponent<UIPanel>();

        // X 좌표를 아이템만큼 옮기고 옮긴량만큼 UIClip의 위치를 보정해줘야한다((-)만큼이동)  
        float scrollPosX = 0.0f;
        float clipPosX = 0.0f;
        float dragMoveMargin = 0.0f;

        ITEM_dice_item lastDice = _lstItemDice.LastOrDefault();
        if (lastDice == null) { return; }

        // dragMoveMargin is the lowest scroll x allowed, set by the last row's position. Example:
        // origin 0, clip origin 0, last row at 800 and target at 300 give scrollPosX = max(-800, 0
        // - 300) = -300. Because maxItemPosX is taken against clipPosX (0), a target at a negative
        // x leaves the list at its origin.
        dragMoveMargin = _clipOffsetOriginPosX - lastDice.transform.localPosition.x;
        float focusItemPosX = idit.transform.localPosition.x;

        float maxItemPosX = Mathf.Max(clipPosX, focusItemPosX);
        scrollPosX = Mathf.Max(dragMoveMargin, (_scrollViewOriginPosX - maxItemPosX));

        _scrollView.transform.localPosition = new Vector3(scrollPosX, _scrollView.transform.localPosition.y, _scrollView.transform.localPosition.z);
        // The clip offset moves opposite to the panel move so the clipped window stays fixed on
        // screen. A panel move of -300 gives a clip offset of origin + 300.
        clip.clipOffset = new Vector2(_clipOffsetOriginPosX + _scrollViewOriginPosX - _scrollView.transform.localPosition.x, clip.clipOffset.y);

        MLog.Log("SetFocusing:localPosition:" + _scrollView.transform.localPosition);
        MLog.Log("SetFocusing:clipOffset: " + clip.clipOffset);
    }

    public void SetScrollviewVisible(bool visible)
    {
        // 크롭용 카메라 setting
        Camera camera = util.GetComponent<Camera>(gameObject, "Anchor/DiceItemPanel/CameraClipping");
        // If the clipping camera cannot be found, the method returns without doing anything.
        if (camera == null)
        {
            return;
        }

        camera.gameObject.SetActive(visible);
    }
}
