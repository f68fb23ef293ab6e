/*
 * Shows a grid of characters passed in the popup argument, lets the user toggle each one between
 * normal and selected, and totals the resell price of the selected ones on the sell button.
 * SetPopupArg builds one list item per character from a shared prefab, wires each item's click to
 * OnItemClick, and keeps the items in _lstItem, which every selection handler and the price
 * refresh read. Two pairs of buttons swap places: with nothing selected the all-select and confirm
 * buttons show, and with at least one item selected the clear-all and sell buttons show.
 * Initialize has to run before SetPopupArg, because SetPopupArg uses the grid and button
 * references that InitComponent finds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character_Sell_Popup : POPUP_Base
{
    /// <summary>
    /// Filled by unboxing the popup argument in SetPopupArg; every later step reads the character
    /// list from it.
    /// </summary>
    ARG _arg;

    UIGrid _grid;
	UIPanel _gridPanel;
	/// <summary>
	/// Layer given to each new list item; it stays 0 until OnLayerChanged runs, so it only reaches
	/// items created after that call.
	/// </summary>
	int _popupLayer;

    private GameObject _goBtnSell;
    private GameObject _goBtnConfirm;
    private GameObject _goBtnAllSelect;
    private GameObject _goBtnAllX;

    UILabel _lblPrice;
    UITexture _texPriceIco;

    /// <summary>
    /// Holds one entry per character, in the same order as _arg._lstCharacter; nothing here removes
    /// entries.
    /// </summary>
    List<ITEM_character_small_list> _lstItem = new List<ITEM_character_small_list>();

    /// <summary>
    /// Argument the caller must pass; _characterShopDisplay is cast to int and used as an index
    /// into DataManager's gacha display info list.
    /// </summary>
    public struct ARG
    {
		public List<Character> _lstCharacter;
        public Character_Buy_Popup.CharacterShopDisplay _characterShopDisplay;
    }

    /// <summary>
    /// All paths are relative to the popup root; the price label and its icon sit under the sell
    /// button.
    /// </summary>
    void InitComponent()
    {
		_gridPanel = util.GetComponent<UIPanel> (gameObject, "grid_panel");
        _grid = util.GetComponent<UIGrid>(gameObject, "grid_panel/grid");
        _goBtnSell = util.Find(gameObject, "btn_sell");
        _goBtnConfirm = util.Find(gameObject, "btn_confirm");
        _goBtnAllSelect = util.Find(gameObject, "btn_allselect");
        _goBtnAllX = util.Find(gameObject, "btn_allX");
        _lblPrice = util.GetComponent<UILabel>(gameObject, "btn_sell/upgrade/lblPrice");
        _texPriceIco = util.GetComponent<UITexture>(gameObject, "btn_sell/upgrade/ico_flour");
    }

    public override void Initialize()
    {
        base.Initialize();

        InitComponent();
    }

    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);

        // ARG is a struct, so this unboxing throws if the argument is null or of another type.
        _arg = (ARG)GetPopupArg();
        // Starts in the nothing-selected button layout.
        SetBtnVisible(false);

        var dispInfo = DataManager.instance._characterGachaDisplayInfoList[(int)_arg._characterShopDisplay];
        // A display entry with a bonus string index shows that text as a queued toast; an empty
        // index shows nothing.
        if (!string.IsNullOrEmpty(dispInfo.bonus_index))PopupManager.ShowToastQueue(StringManager.Instance().GetString(dispInfo.bonus_index));

        // The grid's x scale is handed to each item so its particle start size matches the scaled
        // grid.
        float localScale = _grid.transform.localScale.x;

        var prefab = ResourceManager.Load("UI/Prefab/OutGame/Character_Small_List");


        for (int i=0;i < _arg._lstCharacter.Count; ++i)
        {
            GameObject goItem = Instantiate(prefab) as GameObject;
            NGUITools.SetLayer(goItem, _popupLayer);
            goItem.transform.parent = _grid.transform;
            goItem.transform.localScale = Vector3.one;

            ITEM_character_small_list item = goItem.AddComponent<ITEM_character_small_list>();
            // The loop index i is given to the item as its position in the list.
            item.Initialize(GUIGodDragDropItem.Type.CHARACTER_SMALL_SELL, _arg._lstCharacter[i], i);

            item.SetClickCb(OnItemClick);
            item.SetState(ITEM_character_small_list.State.NORMAL);
            item.SetParticleSystemStartSizeScale(localScale);

            item.enabled = false;

            // Grade 4 gets the four-star loop effect, and any grade at or above 5_GOLD in enum
            // order gets the five-star effect; lower grades get none.
            if (_arg._lstCharacter[i].grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4)
            {
                GameObject goEffPrefab = ResourceManager.Load("Effect/Prefab/ui_effect/character_highlight_loop_star4") as GameObject;
                ResourceManager.Instantiate(goEffPrefab, goItem.transform, goItem.layer);
            }
            else if (_arg._lstCharacter[i].grade >= Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
            {
                GameObject goEffPrefab = ResourceManager.Load("Effect/Prefab/ui_effect/character_highlight_loop_star5") as GameObject;
                ResourceManager.Instantiate(goEffPrefab, goItem.transform, goItem.layer);
            }

            _lstItem.Add(item);
        }

        // Called once after all children are added, so the grid lays them out in a single pass.
        _grid.Reposition();

        // The back button is routed to the same close handler as the close button.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0.0f, null);
    }

	public override void OnLayerChanged(GUIManager.PopupInfo popupInfo)
	{
		var popupPanel = popupInfo._Pivot.GetComponent<UIPanel> ();
		if (popupPanel != null) {
			// Keeps the grid panel drawn above the popup's own panel; if the pivot has no UIPanel,
			// the depth is left unchanged.
			_gridPanel.depth = popupPanel.depth + 5;//팝업 매니저의 depth 설정보다 우선되는 5
		}
		_popupLayer = popupInfo._Layer;
	}

    /// <summary>
    /// For a given flag, exactly two of the four buttons are active: true shows clear-all and sell,
    /// false shows all-select and confirm.
    /// </summary>
    void SetBtnVisible(bool selected)
    {
        _goBtnAllSelect.SetActive(!selected);
        _goBtnAllX.SetActive(selected);
        _goBtnConfirm.SetActive(!selected);
        _goBtnSell.SetActive(selected);
    }

    /// <summary>
    /// Adds util.GetCharacterResellPrice for each item in SELECT state into a long. For example,
    /// two selected characters worth 1200 and 300 show "1,500" (N0 uses the current culture's group
    /// separator), and no selection shows "0".
    /// </summary>
    void RefreshPriceInfo()
    {
        long price = 0;
        for (int i = 0; i < _lstItem.Count; ++i)
        {
            var item = _lstItem[i];
            if (item._State != ITEM_character_small_list.State.SELECT)
            {
                continue;
            }
            var character = item._Character;
            price += util.GetCharacterResellPrice(character);
        }

        _lblPrice.text = price.ToString("N0");

		// The price icon texture is reloaded on every refresh.
		string texturePath = StringManager.Instance().GetCharacterPriceIco ();
		UtilForNGUI.SetTexture2 (_texPriceIco, texturePath);
    }

    /// <summary>
    /// Flips the clicked item's state, then scans for any selected item; the first one found sets
    /// the selected layout and ends the scan.
    /// </summary>
    void OnItemClick(ITEM_character_small_list item)
    {
        if (item._State == ITEM_character_small_list.State.SELECT)
        {
            item.SetState(ITEM_character_small_list.State.NORMAL);
        }
        else
        {
            item.SetState(ITEM_character_small_list.State.SELECT);
        }

        for (int i = 0; i < _lstItem.Count; ++i)
        {
            if (_lstItem[i]._State == ITEM_character_small_list.State.SELECT)
            {
                SetBtnVisible(true);
                RefreshPriceInfo();
                return;
            }
        }
        // Reached only when no item is selected, which returns the popup to its starting button
        // layout.
        SetBtnVisible(false);
        RefreshPriceInfo();
    }

    /// <summary>
    /// Confirm only closes the popup; nothing else is done here.
    /// </summary>
    void OnButton_btn_confirm(GameObject goBtn)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    /// <summary>
    /// Selects every item even when the list is empty, in which case the sell button shows with a
    /// price of 0.
    /// </summary>
    void OnButton_btn_allselect(GameObject goBtn)
    {
        for (int i=0;i< _lstItem.Count;++i)
        {
            _lstItem[i].SetState(ITEM_character_small_list.State.SELECT);
        }
        SetBtnVisible(true);
        RefreshPriceInfo();
    }

    /// <summary>
    /// Clears every selection and recomputes the price, which brings the total back to 0.
    /// </summary>
    void OnButton_btn_allX(GameObject goBtn)
    {
        for (int i = 0; i < _lstItem.Count; ++i)
        {
            _lstItem[i].SetState(ITEM_character_small_list.State.NORMAL);
        }
        SetBtnVisible(false);
        RefreshPriceInfo();
    }

    /// <summary>
    /// Close is also the back-button target registered in SetPopupArg.
    /// </summary>
    void OnButton_btn_close(GameObject goBtn)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }
}
