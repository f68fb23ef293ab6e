/*
 * Popup that offers one step of skill-card inventory expansion. Initialize binds buttons and
 * labels, then RefreshUI reads the current and max tier indexes, shows the current size and the
 * next tier's size and price, and closes the popup when the data is invalid or no tier is left.
 * The OK button checks the wallet, asks for confirmation the first time, then sends the slot
 * purchase. _bRequesting blocks repeat sends until RefreshUI runs again, and RefreshUI(true) also
 * shows a toast with the current size.
 */
using System;
using UnityEngine;

public class Skillcard_Expend_Popup : POPUP_Base
{
	private UIButton	_btnOk;
	private UIButton 	_btnClose;
	private UILabel		_lbCurInventorySize;
	private UILabel		_lbNextInventorySize;
	private UITexture	_txtItemNeed;
	private UILabel		_lbItemNeedCnt;

	/// <summary>
	/// Set after the first confirmation; later OK taps in this popup buy without asking again.
	/// </summary>
	private bool						_bConfirmBuy = false;
	/// <summary>
	/// Guards against double sends and is cleared only by RefreshUI.
	/// </summary>
	private bool						_bRequesting = false;
	/// <summary>
	/// Next tier's row; it stays null when nothing can be bought, which makes the OK button do
	/// nothing.
	/// </summary>
	private SKILLCARD_INVENTORY_INFO	_nextSkillcardInventoryInfo = null;

	void InitComponent()
	{
		_btnOk					= util.Find(gameObject, "btn_expand").GetComponent<UIButton>();
		_btnClose				= util.Find(gameObject, "btn_close").GetComponent<UIButton>();
		_lbCurInventorySize		= util.Find(gameObject, "Now/lblValue").GetComponent<UILabel>();
		_lbNextInventorySize		= util.Find(gameObject, "Expand/lblValue").GetComponent<UILabel>();

		_txtItemNeed				= util.Find(gameObject, "btn_expand/Price/ico_gold").GetComponent<UITexture>();
		_lbItemNeedCnt			= util.Find(gameObject, "btn_expand/Price/lblPrice").GetComponent<UILabel>();
		
		UIEventListener.Get(_btnOk.gameObject).onClick 		= this.OnButton_btn_ok;
		UIEventListener.Get(_btnClose.gameObject).onClick 	= this.OnButton_btn_close;
		
		// The back button routes to the same close handler.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0, null);
	}
	
	protected override void Awake() {
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		InitComponent();

		RefreshUI(false);
	}

	public override void SetPopupArg(System.Object arg)
	{
	}

	public void RefreshUI(bool bIncreased)
	{
		_bRequesting = false;
		_nextSkillcardInventoryInfo = null;

		int currentCount 			= GameGlobal.Instance().Inventory._skillCardList.Count;
		int curInventoryInfoIndex	= GameGlobal.Instance().GetCurSkillcardInventoryInfoIndex();
		int maxInventoryInfoIndex	= GameGlobal.Instance().GetMaxSkillcardInventoryInfoIndex();
		if( curInventoryInfoIndex == -1 || maxInventoryInfoIndex == -1 )
		{
			GodLib.MLog.Log("SkillCard Inventory Data is Wrong");
			this.OnButton_btn_close(null);
			return;
		}

		int curInventorySize			=  GameGlobal.Instance().Inventory.skillCardMaxCount;
		int nextInventorySize		= 0;

		if( bIncreased )
		{
        	string txt = StringManager.Instance().GetString("SKILLCARD_INVENTORY_RESULT", curInventorySize);
			PopupManager.ShowToast(txt);
		}

		// At the last tier there is nothing to buy, so the popup closes; e.g. indexes 3 and 3
		// close it, while 2 and 3 read row 3.
		if( curInventoryInfoIndex >= maxInventoryInfoIndex )
		{
			this.OnButton_btn_close(null);
			return;
		}
		else
		{
			nextInventorySize = DataManager.instance._skillcardInventoryInfoList[curInventoryInfoIndex+1].inventorySize;
		}

		_lbCurInventorySize.text 	= curInventorySize.ToString();
		_lbNextInventorySize.text 	= nextInventorySize.ToString();

		// If the next tier adds no space, the OK button is hidden and _nextSkillcardInventoryInfo
		// stays null.
		if( curInventorySize == nextInventorySize )
		{
			_btnOk.gameObject.SetActive(false);						
		}
		else
		{
			_btnOk.gameObject.SetActive(true);						

			_nextSkillcardInventoryInfo = DataManager.instance._skillcardInventoryInfoList[curInventoryInfoIndex+1];
			string textureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_nextSkillcardInventoryInfo.buyItemType, _nextSkillcardInventoryInfo.buyiteminfoID);
			UtilForNGUI.SetTexture2(_txtItemNeed, textureName);
			_lbItemNeedCnt.text = _nextSkillcardInventoryInfo.buyiteminfoValue.ToString();
		}
	}

	public void OnButton_btn_ok(GameObject btnobj)
	{
		if( _bRequesting )
			return;

		if( _nextSkillcardInventoryInfo == null )
			return;

		if( util.CheckWallet( (Define.ITEM_TYPE)_nextSkillcardInventoryInfo.buyItemType, 
			_nextSkillcardInventoryInfo.buyiteminfoValue) == false ) 
			return;

		if( _bConfirmBuy == true )
		{
			_bRequesting = true;
			NetworkProcess.Instance().Send_CG_BUY_SKILLCARD_SLOT();
		}
		else
		{
			string strEx = StringManager.Instance().GetString("s_buy_popup");
			string strText = StringManager.Instance().GetString("INVENTORY_EXTEND_BUY");
			PopupManager.ShowPopupEx(new PopupInfo()
			{
				okAction = delegate {
					_bConfirmBuy = true;
					_bRequesting = true;
					NetworkProcess.Instance().Send_CG_BUY_SKILLCARD_SLOT();
				},
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = strText
			});
		}
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
        PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
	}
}
