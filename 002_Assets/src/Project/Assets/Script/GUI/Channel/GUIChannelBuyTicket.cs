/*
 * Drives the panel for buying an entry ticket for the channel that matches the current grade play
 * type. Initialize must run first: it caches the children, adds the back and input locks, and
 * hooks up the close and OK buttons. Show then fills in the price, currency icon and ticket icon
 * from the shop entry and turns on the one matching grade label. GetShopInfo maps the play type to
 * a slot in DataManager's ticket display list and looks up that product. OK looks the entry up
 * again when clicked, checks the wallet and sends the buy request. Both buttons close the panel
 * through the popup-out animation while input is locked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;

public class GUIChannelBuyTicket : MonoBehaviour
{
    //-----------------------------------------
    //Cache
    //-----------------------------------------
    private GameObject _goLockInput;
    private GameObject _goRookie;
    private GameObject _goPro;
    private GameObject _goMaster;
    private GameObject _goGrand;

    private UITexture _texPriceIco;
    private UILabel _lblPrice;
    private UILabel _lblConfirm;
    private UITexture _texTicket;

    //-----------------------------------------
    //Member
    //-----------------------------------------
    private enum ChannelDisplay
    {
        /// <summary>
        /// GetShopInfo reads the display list by these positions, so rookie always uses slot 0 and
        /// grand slam uses slot 3.
        /// </summary>
        ROOKIE = 0,
        PRO = 1,
        MASTER = 2,
        GRAND = 3
    };

    //-----------------------------------------
    //Init Method
    //-----------------------------------------
        void InitComponent()
        {
            _goRookie = util.Find(base.gameObject, "label_rookie", false);
            _goPro = util.Find(base.gameObject, "label_pro", false);
            _goMaster = util.Find(base.gameObject, "label_master", false);
            _goGrand = util.Find(base.gameObject, "label_grandslam", false);

            _texPriceIco = util.GetComponent<UITexture>(base.gameObject, "btn_ok/buy/ico_flour", false);
            _lblPrice = util.GetComponent<UILabel>(base.gameObject, "btn_ok/buy/lblPrice", false);
            _lblConfirm = util.GetComponent<UILabel>(base.gameObject, "label", false);
            _texTicket = util.GetComponent<UITexture>(base.gameObject, "icon_frame/ico_ticket", false);
           

            // The input lock starts hidden. It is shown only while CoClose waits for the closing
            // animation, so it blocks clicks during that time.
            util.AddLockBack(gameObject);
            _goLockInput = util.AddLockInput(gameObject);
            _goLockInput.SetActive(false);

            UIEventListener.Get(util.Find(base.gameObject, "btn_close", false)).onClick = OnButton_btn_close;
            UIEventListener.Get(util.Find(base.gameObject, "btn_ok", false)).onClick = OnButton_btn_ok;
        }
    //-----------------------------------------
    //Public Method
    //-----------------------------------------
    public void Initialize()
    {
        InitComponent();
    }

    public void Show()
    {
        base.gameObject.SetActive(true);

        // All four grade labels are hidden first, so only the label matching the current play type
        // comes back on. A play type outside the four grades leaves all of them hidden.
        _goRookie.SetActive(false);
        _goPro.SetActive(false);
        _goMaster.SetActive(false);
        _goGrand.SetActive(false);
        SHOP_INFO info = GetShopInfo(GameGlobal.Instance().currentGradeType);
        // When there is no shop entry, the text, price and icons keep whatever they showed before,
        // and the panel still opens.
        if (info != null)
        {
            _lblConfirm.text = StringManager.Instance().GetSpecialString("shop_0135");
            // N0 adds group separators and drops decimals, so 12000 shows as 12,000 in an English
            // culture.
            _lblPrice.text = info.sell_value.ToString("N0");
            var iconName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.sell_ItemType);
            UtilForNGUI.SetTexture2(_texPriceIco, iconName);
            //유니버설 티켓아이콘좌표처리하기
            iconName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.rewardItemInfo.reward_ItemType, info.rewardItemInfo.reward_iteminfoID);
            UtilForNGUI.SetTexture2(_texTicket, iconName);
        }

        if (GameGlobal.Instance().currentGradeType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE)
            _goRookie.SetActive(true);
        else if (GameGlobal.Instance().currentGradeType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO)
            _goPro.SetActive(true);
        else if (GameGlobal.Instance().currentGradeType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER)
            _goMaster.SetActive(true);
        else if (GameGlobal.Instance().currentGradeType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND)
            _goGrand.SetActive(true);

        GetComponent<Animation>().Play("common_popup_in");

        // Registers OnButton_btn_close by name, so the device back button also closes this panel.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    private SHOP_INFO GetShopInfo(Define.PLAY_TYPE playType)
    {
        // -1 marks a play type that is not one of the four grades, and it makes the method return
        // null.
        int product_id = -1;

        if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE)
            product_id = DataManager.instance._channelTicketDisplayInfoList[(int)ChannelDisplay.ROOKIE].product_id;
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO)
            product_id = DataManager.instance._channelTicketDisplayInfoList[(int)ChannelDisplay.PRO].product_id;
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER)
            product_id = DataManager.instance._channelTicketDisplayInfoList[(int)ChannelDisplay.MASTER].product_id;
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND)
            product_id = DataManager.instance._channelTicketDisplayInfoList[(int)ChannelDisplay.GRAND].product_id;

        if (product_id == -1)
        {
            return null;
        }

        return DataManager.instance.GetShopInfo(product_id);
    }

    //-----------------------------------------
    //Event Method
    //-----------------------------------------

    private void OnButton_btn_ok(GameObject go)
    {
        // The panel starts closing before any check. So when the entry is missing or the wallet
        // check fails, the panel still closes, and the toast appears after it.
        Close();

        SHOP_INFO info = GetShopInfo(GameGlobal.Instance().currentGradeType);
        if(info == null)
        {
            PopupManager.ShowToast("s1941");
            return;
        }

        // When CheckWallet returns false, the method ends here without sending anything.
        bool ret = util.CheckWallet((Define.ITEM_TYPE)info.sell_ItemType, info.sell_value);
        if (ret == false)
            return;

        NetworkProcess.Instance().Send_CG_BUY_ITEM(info.productID);
    }
    //-----------------------------------------
    //Close Control Method
    //-----------------------------------------

    private void Close()
    {
        StartCoroutine(CoClose());
    }

    private void OnButton_btn_close(GameObject go)
    {
        Close();
    }

    IEnumerator CoClose()
    {
        // The lock covers the whole common_popup_out animation and is removed before the object is
        // deactivated.
        _goLockInput.SetActive(true);
        yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "common_popup_out"));
        _goLockInput.SetActive(false);
        base.gameObject.SetActive(false);
    }
}
