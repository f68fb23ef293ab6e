/*
 * Lists dice dust items in a reusable grid. Initialize wires the grid's cell callback and calls
 * Refresh. Refresh rebuilds the list and passes its count to the grid, which calls
 * OnActiveItemDiceDust with an index for each cell it shows. Only dust whose itemInfoID maps to a
 * visible dice is listed, ordered by displayOrder.
 */
using System;
using System.Collections.Generic;
using Network.PACKET.SC;
using UnityEngine;

public class Dice_Dust_Inven_Popup : POPUP_Base
{
    private UIGridReuse _gridReuse;
    /// <summary>
    /// Rebuilt on every Refresh. Grid cell indexes point into this list.
    /// </summary>
    private List<ITEM_DICE_DUST> _lstItemDiceDustForDisplayOrder = new List<ITEM_DICE_DUST>();

    public override void Initialize()
    {
        InitComponent();
        // The grid is set up before Refresh, because Refresh immediately passes the item count to
        // it.
        _gridReuse.Initialize(OnActiveItemDiceDust, 1f);
        Refresh();
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    private void InitComponent()
    {
        _gridReuse = util.GetOrAddComponent<UIGridReuse>(util.Find(gameObject, "AnchorBottom/PivotAni/Panel/Grid"));
        _gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Dice_Dust_Inven_Popup_Item") as GameObject;

        // Clicking the "lock" object closes the popup without running okAction.
        UIEventListener.Get(util.Find(gameObject, "lock")).onClick = OnButton_btn_close;
    }

    private void MakeItemList()
    {
        _lstItemDiceDustForDisplayOrder.Clear();

        foreach (ITEM_DICE_DUST each in DataManager.instance._itemDiceDustMap.Values)
        {
            // Dust with no matching dice entry is skipped, so the _itemDiceMap lookup below cannot
            // miss.
            if (!DataManager.instance._itemDiceMap.ContainsKey(each.itemInfoID)){continue;}

            if (!DataManager.instance._itemDiceMap[each.itemInfoID].isVisible)
                continue;
            
            _lstItemDiceDustForDisplayOrder.Add(each);
        }

        // List.Sort is not stable, so entries with equal displayOrder may come out in any order.
        _lstItemDiceDustForDisplayOrder.Sort(
            (ITEM_DICE_DUST lhs, ITEM_DICE_DUST rhs) =>
            {
                int compare = lhs.displayOrder.CompareTo(rhs.displayOrder);
                if (compare != 0)
                    return compare;

                return 0;
            });
    }

    /// <summary>
    /// Cells are reused, so GetOrAddComponent keeps one controller per cell and rebinds it to the
    /// entry at this index.
    /// </summary>
    private void OnActiveItemDiceDust(int index, GameObject go)
    {
        ITEM_DICE_DUST itemDiceDust = _lstItemDiceDustForDisplayOrder[index];
        ITEM_dice_dust_item itemController = util.GetOrAddComponent<ITEM_dice_dust_item>(go);
        itemController.Initialize(itemDiceDust);
    }
    
    public void Refresh()
    {
        MakeItemList();
        _gridReuse.Refresh(_lstItemDiceDustForDisplayOrder.Count);
    }
    
    #region GUI_Event_CallBack
    /// <summary>
    /// Runs okAction and then closes, unlike OnButton_btn_close.
    /// </summary>
    public void OnButton_btn_piece_inven(GameObject btnobj)
    {
        if (_PopupInfo.okAction != null)
        {
            _PopupInfo.okAction();
        }
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
    private void OnButton_btn_close(GameObject go)
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
    #endregion GUI_Event_CallBack
}
