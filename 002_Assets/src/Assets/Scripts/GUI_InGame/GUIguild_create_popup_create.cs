using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIguild_create_popup_create : MonoBehaviour
{
    private UIInput         _uiInput;
    private bool            _isInputSelected;
    private SpringPosition  _springPos;
    private Transform       _pivotTop;
    private Transform       _pivotCenter;
    private UILabel         _lblNameLimit;
    private UILabel         _lblPrice;
    private UITexture       _texPriceIco;
    private UITexture       _texNationalFlag;

    private int _selectedMCC;
    private int _selectedNationalFlag;

    private bool _initialized = false;

    private void InitComponent()
    {
        _uiInput        = util.GetComponent<UIInput>(gameObject, "moveObj/insert_nick/Input");
        _uiInput.label.UseArial = true;
        _springPos      = util.GetComponent<SpringPosition>(gameObject, "moveObj");
        _pivotTop       = util.Find(gameObject, "AnchorTop/pivotTop").transform;
        _pivotCenter    = util.Find(gameObject, "pivotCenter").transform;
        _lblNameLimit   = util.GetComponent<UILabel>(gameObject, "moveObj/insert_nick/label");
        _lblPrice       = util.GetComponent<UILabel>(gameObject, "moveObj/btn_ok_price/price/label");
        _texPriceIco    = util.GetComponent<UITexture>(gameObject, "moveObj/btn_ok_price/price/ico");
        _texNationalFlag = util.GetComponent<UITexture>(gameObject, "moveObj/flag/Button/national_flag/flag");

        UIEventListener.Get(util.Find(gameObject, "moveObj/flag/Button")).onClick = OnButton_btn_flag;
        UIEventListener.Get(util.Find(gameObject, "moveObj/btn_close")).onClick = OnButton_btn_close;
        UIEventListener.Get(util.Find(gameObject, "moveObj/btn_ok_price")).onClick = OnButton_btn_ok;
    }

    public void Initialize()
    {
        if (_initialized == false)
        {
            InitComponent();

            util.AddLockBack(gameObject);
            _initialized = true;
        }

        gameObject.SetActive(true);
        
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
        
        StopCoroutine("CoSticker");
        StartCoroutine("CoSticker");

        _selectedMCC = int.Parse(DradevoController.instance.GetMCC());
        _selectedNationalFlag = GameGlobal.Instance().OwnerInfo.nationalFlag;

        _uiInput.value = string.Empty;
        Refresh();
    }

    private void Refresh()
    {
        _uiInput.characterLimit = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.MAX_GUILD_NAME);
        _lblNameLimit.text = StringManager.Instance().GetSpecialString(
            "GUILD_CREATE_NAME_LIMIT", 
            2, 
            DataManager.instance.GetUiDefineValue(UIDefine.TYPE.MAX_GUILD_NAME));

        util.SetNationalFlag(_texNationalFlag, _selectedNationalFlag);
        _lblPrice.text = DataManager.instance._guildCreateInfo.iteminfo_value.ToString("N0");
        
        string iconName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)DataManager.instance._guildCreateInfo.itemType);
        UtilForNGUI.SetTexture2(_texPriceIco, iconName);
    }

    private IEnumerator CoSticker()
    {
        while (true)
        {
            if (_uiInput.isSelected == _isInputSelected)
            {
                yield return null;
            }

            _isInputSelected = _uiInput.isSelected;
            if (_isInputSelected)
            {
                _springPos.target = _pivotTop.position;
            }
            else
            {
                _springPos.target = _pivotCenter.position;
            }

            _springPos.enabled = true;
            yield return null;
        }
    }

    private bool ProcessCanSend()
    {
        string name = _uiInput.value;
        if (name == _uiInput.defaultText) name = string.Empty;
        if (name.Length < 2 || name.Length > DataManager.instance.GetUiDefineValue(UIDefine.TYPE.MAX_GUILD_NAME))
        {
            string message = StringManager.Instance().GetSpecialString(
            "GUILD_CREATE_NAME_LIMIT", 
            2, 
            DataManager.instance.GetUiDefineValue(UIDefine.TYPE.MAX_GUILD_NAME));
            
            PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.OK, message = message });
            return false;
        }


        if (!StringManager.Instance().CanUseNickName(name))
        {
            string message = StringManager.Instance().GetSpecialString("ERROR_FILTER_STRING");
            PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.OK, message = message });
            return false;
        }

        Define.ITEM_TYPE type = (Define.ITEM_TYPE)DataManager.instance._guildCreateInfo.itemType;
        long priceValue = DataManager.instance._guildCreateInfo.iteminfo_value;
        if (!util.CheckWallet(type, priceValue))
        {
            return false;
        }

        return true;
    }
    
    
    //presentation

    public void Close()
    {
        StopCoroutine("CoSticker");
        StopCoroutine("CoClose");
        StartCoroutine("CoClose");
    }

    private IEnumerator CoClose()
    {
        yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "common_popup_out"));
        gameObject.SetActive(false);
    }

    // presentation
    private void OnButton_btn_flag(GameObject go)
    {
        GameObject goCommon_Popup_Ex = PopupManager.ShowPopupEx(new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.NATIONAL_FLAG_SETTING,
            arg = new National_Flag_Setting_Popup.ARG
            {
                type = National_Flag_Setting_Popup.TYPE.GUILD,
                cbSelectNationalFlag = onSelectNationalFlag,
            },
        });
    }

    private void onSelectNationalFlag(int flag)
    {
        if (this == null || gameObject == null) return;

        _selectedNationalFlag = flag;
        Refresh();
    }

    private void OnButton_btn_ok(GameObject go)
    {
        if (!ProcessCanSend()) return;
        
        PopupManager.ShowPopupEx(new PopupInfo {
            popupType = PopupManager.POPUPTYPE.OKCANCEL,
            message = StringManager.Instance().GetString("GUILD_CREATE_CONFIRM"),
            okAction = () => {
            
            NetworkProcess.Instance().Send_CG_CREATE_GUILD(_uiInput.value, _selectedNationalFlag);
        }});
    }

    private void OnButton_btn_close(GameObject go)
    {
        Close();
    }
}
