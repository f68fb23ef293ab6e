/*
 * Shows one dice dust type with its name, texture and owned count, and opens the sell popup when
 * tapped. Awake binds the click and caches the labels, so Initialize and Refresh depend on Awake
 * having run first. Refresh is public so that the count can be re-read from the inventory later.
 */
using UnityEngine;

public class ITEM_dice_dust_item : MonoBehaviour {
	ITEM_DICE_DUST _itemDiceDust;

	UILabel    _lblDiceDustName;
	UITexture  _txtrDiceDust;
	UILabel    _lblDiceDustCount;
	
	void Awake ()
	{
		InitComponent();
	}

	void InitComponent ()
	{
		UtilForNGUI.ButtonEventSet(this, string.Empty, OnClick_SellDiceDust);
		_lblDiceDustName        = util.GetComponent<UILabel>(gameObject, "Title/label", false);
		_txtrDiceDust			= util.GetComponent<UITexture>(gameObject, "txtrDiceDust", false);
		_lblDiceDustCount       = util.GetComponent<UILabel>(gameObject, "DiceDustCount/label", false);
	}

	public void Initialize (ITEM_DICE_DUST diceDustInfo)
	{
		_itemDiceDust = diceDustInfo;
		
		Refresh();
	}
	
	public void Refresh ()
	{
        _lblDiceDustName.text = StringManager.Instance().GetString(_itemDiceDust.nameIndex);
		string textureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.DICE_DUST, _itemDiceDust.prefabName);
        UtilForNGUI.SetTexture2(_txtrDiceDust, textureName);
		
        USER_ITEM_OTHER diceDustInfo = GameGlobal.Instance().Inventory.GetOtherItem(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST, _itemDiceDust.itemInfoID);
        // When none of this dust is in the inventory, the label shows 0 rather than keeping a
        // stale count.
        if (null == diceDustInfo)
        {
            _lblDiceDustCount.text = string.Format("{0}", 0);
        }
        else
        {
            _lblDiceDustCount.text = string.Format("{0}", diceDustInfo.value);
        }
    }

    public void OnClick_SellDiceDust(GameObject btnObj)
    {
        // The item info ID is the only argument the sell popup receives.
        PopupInfo popupInfo = new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.DICE_DUST_SELL_POPUP,
            arg = _itemDiceDust.itemInfoID
        };
        PopupManager.ShowPopupEx(popupInfo);
    }
}
