/*
 * Plays the reward presentation after a treasure box or random box is opened. The caller runs
 * Initialize and then one of the two Set methods with the mail that holds the reward. Each hides
 * the reward panels and the close button and maps the mail's item type to CASH, JOY or GOLD,
 * writing the count text. It then loads a 3D box prefab under reward_box, plays its open animation
 * and a sound, and spawns the effect and popup animation for the reward type. The treasure box
 * path chooses its prefab from the entry keyed by GameGlobal._selectTreasureBoxID; the random box
 * path uses the received mail's display resource. Closing refreshes the treasure box popup if it
 * is open.
 */
using System.Collections;
using UI;
using UnityEngine;

public class Treasurebox_Result_Popup : POPUP_Base
{
    // 보상 캐쉬 박스
    GameObject _goRewardCash;
    // 보상 캐쉬 박스 수치
    UILabel _lbRewardCashNum;
    // 보상 조이 박스
    GameObject _goRewardJoy;
    // 보상 조이 박스 수치
    UILabel _lbRewardJoyNum;
    // 보상 골드 박스
    GameObject _goRewardGold;
    // 보상 골드 박스 수치
    UILabel _lbRewardGoldNum;
    // 보상 보물상자 박스
    GameObject _goRewardBox;
    // 닫기 버튼
    GameObject _goCloseBtn;

    // 보상 3d 상자
    Animation _boxAnimation;
    

    /// <summary>
    /// Stays at its previous value when the item type matches none of the cases; on a fresh popup
    /// that is CASH, the enum's zero value.
    /// </summary>
    Type _type;
    enum Type : int
    {
        CASH,
        JOY,
        GOLD,
    }

    private void InitComponent()
    {
        _goRewardCash = util.Find(gameObject, "reward_cash");
        _lbRewardCashNum = util.GetComponent<UILabel>(_goRewardCash, "lb_num");

        _goRewardJoy = util.Find(gameObject, "reward_joy");
        _lbRewardJoyNum = util.GetComponent<UILabel>(_goRewardJoy, "lb_num");

        _goRewardGold = util.Find(gameObject, "reward_gold");
        _lbRewardGoldNum = util.GetComponent<UILabel>(_goRewardGold, "lb_num");

        _goRewardBox = util.Find(gameObject, "reward_box/treasurebox");
        _goCloseBtn = util.Find(gameObject, "btn_close");
    }

    public override void Initialize()
    {
        base.Initialize();
        InitComponent();

        // The close handler is passed by name as a string, so renaming OnButton_btn_close also
        // needs this string changed.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    public void SetTreasureboxData(USER_MAIL_INFO mailInfo)
    {
        _goRewardCash.SetActive(false);
        _goRewardJoy.SetActive(false);
        _goRewardGold.SetActive(false);
        // The close button is hidden as the presentation starts and is not shown again anywhere in
        // these methods.
        _goCloseBtn.SetActive(false);

        switch ((Define.ITEM_TYPE)mailInfo.itemType)
        {
            case Define.ITEM_TYPE.ITEM_TYPE_CASH:
            // Both cash item types use the cash panel, and the count text is formatted from the
            // original item type, so the two can still render differently.
            case Define.ITEM_TYPE.ITEM_TYPE_CASH_P:
                _type = Type.CASH;
                _lbRewardCashNum.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue);
                break;
            case Define.ITEM_TYPE.ITEM_TYPE_JOY:
                _type = Type.JOY;
                _lbRewardJoyNum.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue);
                break;
            case Define.ITEM_TYPE.ITEM_TYPE_GOLD:
                _type = Type.GOLD;
                _lbRewardGoldNum.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue);
                break;
        }

        // The id saved by the purchase popup must be a key in this map, or the dictionary indexer
        // throws before any box is shown.
        var itemTreasureBoxInfo = DataManager.instance._itemTreasureBoxtMap[GameGlobal.Instance()._selectTreasureBoxID];
        GameObject prefabBox= null;

        // vip등급이 2 미만이면 normal 상자
        if (itemTreasureBoxInfo.vip_Grade < 2)
        {
            prefabBox = ResourceManager.Load<GameObject>("Model/treasurebox/treasurebox01_prefab");
        }
        // vip 2등급부터는 vip 상자
        else
        {
            prefabBox = ResourceManager.Load<GameObject>("Model/treasurebox/treasurebox02_prefab");
        }

        // If the prefab fails to load, no box, reward panel or sound appears, but the effect and
        // popup animation below still play.
        if (prefabBox != null)
        {
            var boxObject = NGUITools.AddChild(_goRewardBox, prefabBox);
            // Applies the spawned box's own layer to all of its children, so the whole model
            // renders together.
            GameGlobal.Instance().SetLayerChild(boxObject, boxObject.layer);

            boxObject.name = "3dBox";
            _boxAnimation = boxObject.GetComponentInChildren<Animation>();
            // The model must contain an Animation component with this clip somewhere in its
            // children, since the result is used without a null check.
            _boxAnimation.Play("treasurebox_open_ani");
            
            // Exactly one reward panel is turned on, chosen by _type, at the same moment the box
            // starts opening.
            _goRewardCash.SetActive( _type == Type.CASH );
            _goRewardJoy.SetActive( _type == Type.JOY );
            _goRewardGold.SetActive( _type == Type.GOLD );

            var info = new SoundInfo();
            info.isBGM = false;
            info.soundName = "Sound/FX_Chest_Reward";
            SoundManager.instance.Play(info);
        }

        GameObject prefabFx = null;
        switch (_type)
        {
            case Type.CASH:
                prefabFx = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_treasurebox_cash_normal") as GameObject;
                break;
            case Type.JOY:
                prefabFx = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_treasurebox_joy_normal") as GameObject;
                break;
            // Any type other than CASH or JOY, including GOLD, uses the gold effect.
            default:
                prefabFx = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_treasurebox_gold_normal") as GameObject;
                break;
        }

        if (prefabFx != null)
        {
            // Effects for VIP box products are lifted 0.15 units on the local y axis, presumably
            // to match the taller VIP model; normal boxes keep the prefab's own position.
            if (itemTreasureBoxInfo.buy_Type == Define.TREASURE_BOX_TYPE.SALE_VIP
                || itemTreasureBoxInfo.buy_Type == Define.TREASURE_BOX_TYPE.SALE_VIP_P)
            {
                var fxObject = ResourceManager.Instantiate(prefabFx, _goRewardBox.transform, _goRewardBox.layer);
                var localPos = fxObject.transform.localPosition;
                fxObject.transform.localPosition = new Vector3(localPos.x, localPos.y + 0.15f, localPos.z);
            }
            else
            {
                ResourceManager.Instantiate(prefabFx, _goRewardBox.transform, _goRewardBox.layer);
            }
        }

        // 걸어놔 보상 애니메이션 끝나는 시점에 실행
        Animation ani = GetComponent<Animation>();

        switch (_type)
        {
            case Type.CASH:
                ani.Play("treasurebox_cash");
                break;
            case Type.JOY:
                ani.Play("treasurebox_joy");
                break;
            default:
                ani.Play("treasurebox_gold");
                break;
        }
    }

    /// <summary>
    /// Unlike the treasure box path, this reads no global id. The prefab name comes from the
    /// received mail's item entry, and the effect is never offset.
    /// </summary>
    public void SetRandomboxData(USER_MAIL_INFO mailInfo, USER_MAIL_INFO recieveMailInfo)
    {
        _goRewardCash.SetActive(false);
        _goRewardJoy.SetActive(false);
        _goRewardGold.SetActive(false);
        _goCloseBtn.SetActive(false);

        switch ((Define.ITEM_TYPE)mailInfo.itemType)
        {
            case Define.ITEM_TYPE.ITEM_TYPE_CASH:
            case Define.ITEM_TYPE.ITEM_TYPE_CASH_P:
                _type = Type.CASH;
                _lbRewardCashNum.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue);
                break;
            case Define.ITEM_TYPE.ITEM_TYPE_JOY:
                _type = Type.JOY;
                _lbRewardJoyNum.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue);
                break;
            case Define.ITEM_TYPE.ITEM_TYPE_GOLD:
                _type = Type.GOLD;
                _lbRewardGoldNum.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue);
                break;
        }

        GameObject prefabBox = null;

        // With no received mail, or an item id missing from the random box map, no box is loaded,
        // so no reward panel is shown and no sound plays.
        if (recieveMailInfo != null)
        {
            if (DataManager.instance._itemRandomBoxtMap.ContainsKey(recieveMailInfo.iteminfo_ID))
            {
                string strprefab = DataManager.instance._itemRandomBoxtMap[recieveMailInfo.iteminfo_ID].displayResource;
                // displayResource is a file name under Model/treasurebox, for example a value X
                // loads Model/treasurebox/X.
                prefabBox = ResourceManager.Load<GameObject>($"Model/treasurebox/{strprefab}");
            }
        }

        if (prefabBox != null)
        {
            var boxObject = NGUITools.AddChild(_goRewardBox, prefabBox);
            GameGlobal.Instance().SetLayerChild(boxObject, boxObject.layer);

            boxObject.name = "3dBox";
            _boxAnimation = boxObject.GetComponentInChildren<Animation>();
            _boxAnimation.Play("treasurebox_open_ani");

            _goRewardCash.SetActive(_type == Type.CASH);
            _goRewardJoy.SetActive(_type == Type.JOY);
            _goRewardGold.SetActive(_type == Type.GOLD);

            var info = new SoundInfo();
            info.isBGM = false;
            info.soundName = "Sound/FX_Chest_Reward";
            SoundManager.instance.Play(info);
        }

        GameObject prefabFx = null;
        switch (_type)
        {
            case Type.CASH:
                prefabFx = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_treasurebox_cash_normal") as GameObject;
                break;
            case Type.JOY:
                prefabFx = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_treasurebox_joy_normal") as GameObject;
                break;
            default:
                prefabFx = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_treasurebox_gold_normal") as GameObject;
                break;
        }

        if (prefabFx != null)
        {
            ResourceManager.Instantiate(prefabFx, _goRewardBox.transform, _goRewardBox.layer);
        }

        // 걸어놔 보상 애니메이션 끝나는 시점에 실행
        Animation ani = GetComponent<Animation>();

        switch (_type)
        {
            case Type.CASH:
                ani.Play("treasurebox_cash");
                break;
            case Type.JOY:
                ani.Play("treasurebox_joy");
                break;
            default:
                ani.Play("treasurebox_gold");
                break;
        }
    }

    IEnumerator CoShowReward()
    {
        while (_boxAnimation.IsPlaying("treasurebox_open_ani"))
        {
            yield return null;
        }

        _goRewardCash.SetActive(_type == Type.CASH);
        _goRewardJoy.SetActive(_type == Type.JOY);
        _goRewardGold.SetActive(_type == Type.GOLD);
    }

    // 뒤로가기 버튼
    private void OnButton_btn_close(GameObject go)
    {
        // Refreshes the treasure box popup behind this one, if it is open, so the box that was
        // just bought shows its new state.
        Treasurebox_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.TODAY_TREASURE) as Treasurebox_Popup;
        if(popup != null)
        {
            popup.Refresh();
        }

        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
}
