/*
 * Lets the player choose how many of one dice dust item to sell for gold. SetPopupArg takes the
 * item ID as a boxed int, and Refresh loads the static item and the owned stack, then redraws the
 * header, slider and gold total. _sellCount is shared by the slider, the plus and minus buttons
 * and their hold-to-repeat coroutines. Each change goes through SetUI_Slider or OnRefreshSlider.
 * The slider range is capped at 999. The sell button checks the count against the owned amount
 * before sending a resell request with the stack's seq.
 */
using System.Collections;
using System.Collections.Generic;
using Network.PACKET.SC;
using UnityEngine;

public class Dice_Dust_Sell_Popup : POPUP_Base 
{
    #region Member Variables
    private int _itemInfoID_DiceDust; // 판매할 주사위 조각 아이템 인포 번호
    private ITEM_DICE_DUST _itemDiceDust; // 판매할 주사위 조각
    private USER_ITEM_OTHER _userItemOther_DiceDust; // 판매할 주사위 조각

    private UILabel _lblDiceDustName;
    private UITexture _txtrDiceDust;
    private UILabel _lblDiceDustPrice;

    private UISlider _sldrSell;
    private UILabel _lblCur;
    private UILabel _lblMax;
    /// <summary>
    /// Kept across Refresh calls. SetUI_Slider lowers it when the owned count is smaller.
    /// </summary>
    private int _sellCount; // 판매량

    private UILabel _lblGainGold; // 획득 골드
    #endregion Member Variables

    #region Unity_CallBack_Function
    public override void Initialize()
    {
        InitComponent();

        // BackButton 추가
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }
    #endregion Unity_CallBack_Function

    #region Init_UI
    private void InitComponent()
    {
        // 좌측
        _lblDiceDustName = util.GetComponent<UILabel>(this.gameObject, "DiceDustInfo/DiceDust/lblName");
        _txtrDiceDust = util.GetComponent<UITexture>(this.gameObject, "DiceDustInfo/DiceDust/txtrDiceDust");
        _lblDiceDustPrice = util.GetComponent<UILabel>(this.gameObject, "DiceDustInfo/Price/lblPrice");

        _sldrSell = util.GetComponent<UISlider>(this.gameObject, "DiceDustSell/count/Slider");
        // Dragging the slider recomputes _sellCount in OnRefreshSlider.
        UtilForNGUI.SetSliderChangeEvent(this, _sldrSell, OnRefreshSlider);
        _lblCur = util.GetComponent<UILabel>(this.gameObject, "DiceDustSell/count/lblCur");
        _lblMax = util.GetComponent<UILabel>(this.gameObject, "DiceDustSell/count/lblMax");

        _lblGainGold = util.GetComponent<UILabel>(this.gameObject, "GainGold/lblValue");

        // 버튼 이벤트
        GameObject goBtn = util.Find(this.gameObject, "DiceDustSell/btn_minus");
        // Bound to press rather than click. Pressing starts the repeat coroutine and releasing
        // stops it.
        UIEventListener.Get(goBtn).onPress = OnPressMinusButton;
        goBtn = util.Find(this.gameObject, "DiceDustSell/btn_plus");
        UIEventListener.Get(goBtn).onPress = OnPressPlusButton;
    }
    #endregion Init_UI

    #region Override_Functions
    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);

        // Unboxing as int throws if the popup was opened with a different argument type.
        _itemInfoID_DiceDust = (int)GetPopupArg();

        Refresh();
    }
    #endregion Override_Functions

    #region GUI_Event_CallBack
    public void Refresh()
    {
        DataManager.instance.GetItemInfo(_itemInfoID_DiceDust, out _itemDiceDust);
        // Null when the player holds none of this dust. The methods below treat that as zero
        // owned.
        _userItemOther_DiceDust = GameGlobal.Instance().Inventory.GetOtherItem(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST, _itemInfoID_DiceDust);

        SetUI_Top(_itemDiceDust);
        SetUI_Slider();
        SetUI_GainGold();
    }
    

    private void SetUI_Top(ITEM_DICE_DUST baseItem_DiceDust)
    {
        _lblDiceDustName.text = StringManager.Instance().GetString(baseItem_DiceDust.nameIndex);
        
        string textureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.DICE_DUST, baseItem_DiceDust.prefabName);
        UtilForNGUI.SetTexture2( _txtrDiceDust, textureName);

        _lblDiceDustPrice.text = ( baseItem_DiceDust.resell_value ).ToString();

        // The max label shows the owned count capped at 999; for example, 1500 shows 999, and no
        // stack shows 0.
        long currentHaveCount = _userItemOther_DiceDust == null ? 0 : _userItemOther_DiceDust.value;
        currentHaveCount = currentHaveCount > 999 ? 999 : currentHaveCount;
        _lblMax.text = (currentHaveCount).ToString();
    }
    /// <summary>
    /// Clamps _sellCount to the capped owned count; for example, owning 5 with _sellCount 8 sets it
    /// to 5. With nothing owned, the thumb's collider is turned off so it cannot be dragged.
    /// </summary>
    private void SetUI_Slider()
    {
        // 슬라이더 설정
        long haveCount = 0;
        if (_userItemOther_DiceDust == null)
        {
            UtilForNGUI.SetSliderValue(_sldrSell, 0, 0);
        }
        else
        {
            haveCount = _userItemOther_DiceDust.value;
            haveCount = haveCount > 999 ? 999 : haveCount;
            if (_sellCount > haveCount)
                _sellCount = (int)haveCount;
            UtilForNGUI.SetSliderValue(_sldrSell, _sellCount, haveCount);
        }

        if (haveCount == 0)
        {
            _sldrSell.thumb.GetComponent<Collider>().enabled = false;
        }
        else
        {
            _sldrSell.thumb.GetComponent<Collider>().enabled = true;
        }

        _lblCur.text = _sellCount.ToString();
    }
    private void OnRefreshSlider()
    {
        int maxSellCount = 0;
        if (_userItemOther_DiceDust != null)
        {
            maxSellCount = (int)_userItemOther_DiceDust.value;
        }
        maxSellCount = maxSellCount > 999 ? 999 : maxSellCount;

        // The count is the slider fraction of the capped maximum; for example, max 10 at value
        // 0.34 rounds 3.4 to 3.
        _sellCount = (int)UnityEngine.Mathf.Round(maxSellCount * _sldrSell.value);
        _lblCur.text = _sellCount.ToString();
        SetUI_GainGold();
    }
    /// <summary>
    /// Gold is the count times the resale value; for example, 4 × 25 = 100.
    /// </summary>
    private void SetUI_GainGold()
    {
        _lblGainGold.text = ( _sellCount * _itemDiceDust.resell_value ).ToString();
    }
    #region GUI_Event_CallBack
    public void OnButton_btn_close(GameObject btnobj)
    {
        if (_PopupInfo.okAction != null)
        {
            _PopupInfo.okAction();
        }
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
    /// <summary>
    /// Stops at 0.
    /// </summary>
    public void OnButton_btn_minus(GameObject btnobj)
    {
        if ( _sellCount > 0 )
        {
            _sellCount--;
        }
        SetUI_Slider();
    }
    /// <summary>
    /// Bounded by the raw owned value. SetUI_Slider then clamps the result to the 999 cap.
    /// </summary>
    public void OnButton_btn_plus(GameObject btnobj)
    {
        long haveCount = 0;
        if (_userItemOther_DiceDust != null)
        {
            haveCount = _userItemOther_DiceDust.value;
        }

        if (_sellCount < haveCount)
        {
            _sellCount++;
        }
        SetUI_Slider();
    }
    /// <summary>
    /// Sends only when the count is positive, a stack exists and the count does not exceed the
    /// owned value.
    /// </summary>
    public void OnButton_btn_sell(GameObject btnobj)
    {
        if (_sellCount <= 0)
        {
            return;
        }
        if (_userItemOther_DiceDust == null)
        {
            return;
        }
        if ((long)_sellCount > _userItemOther_DiceDust.value)
        {
            return;
        }

        NetworkProcess.Instance().Send_CG_RESELL_DICE_DUST(_userItemOther_DiceDust.seq, _sellCount);
    }
    #endregion GUI_Event_CallBack
    #endregion GUI_Event_CallBack

    #region Button_Event
    /// <summary>
    /// Stopping first means a release, or a fresh press, cancels any repeat still running.
    /// </summary>
    private void OnPressMinusButton(GameObject go, bool isPress)
    {
        StopCoroutine("DoMinusButton");

        if (isPress)
            StartCoroutine("DoMinusButton");
    }
    /// <summary>
    /// After a 1s hold it steps every 0.1s until stopped; for example, holding for 2s adds about
    /// ten more steps.
    /// </summary>
    private IEnumerator DoMinusButton()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            OnButton_btn_minus(null);
            yield return new WaitForSeconds(0.1f);
        }
    }
    private void OnPressPlusButton(GameObject go, bool isPress)
    {
        StopCoroutine("DoPlusButton");

        if (isPress)
            StartCoroutine("DoPlusButton");
    }
    private IEnumerator DoPlusButton()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            OnButton_btn_plus(null);
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion Button_Event
}
