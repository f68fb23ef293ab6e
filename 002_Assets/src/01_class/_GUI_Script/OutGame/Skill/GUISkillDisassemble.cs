/*
 * Runs the skill-card disassemble panel: the player marks card copies to break into dust, and a
 * gauge shows how many card packs the wallet dust plus the marked dust would buy.
 * `_curSkillCardDustCount` is the wallet snapshot and `_assignedSkillCardDustCount` is the running
 * dust of marked copies, and every selection path updates them and then redraws through
 * `SetProgress`. `Initialize` must run before `Show`, because `Show` relies on the effects and
 * icon that `InitComponent` creates. The disassemble button sends the marked card seqs to the
 * server, and `BuySkillCardByDust` plays a use effect and then sends a buy request. While that
 * effect plays, `_bNowShowEffectUse` makes the button handlers ignore input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EasyMotion;
using Defines;
using Boomlagoon.JSON;
using UI = GodLib.UI;

public class GUISkillDisassemble : MonoBehaviour
{
    public enum EFFECT_STATE
    {
        NONE,
        GET,
        USE,
    }

    GUIskill _guiSkill;
    UILabel _lbGachaCount;
    UIProgressBar _progressSkillDust;
    GameObject goEffectIdle;
    GameObject goEffectUse;
    GameObject goEffectGet;
    GameObject goIcon;
    UILabel _lbSkillDustCount;

    /// <summary>
    /// Wallet dust, re-read from the wallet info each time `clear` runs.
    /// </summary>
    long _curSkillCardDustCount;
    /// <summary>
    /// Dust from the copies marked so far; each added or removed copy moves it by that card's grade
    /// value.
    /// </summary>
    long _assignedSkillCardDustCount;
    /// <summary>
    /// Upper limit for wallet plus marked dust, read from entry 7 of the global data list in
    /// `Initialize`; `IsOver` compares against it.
    /// </summary>
    long _maxSkillCardDustCount;

    /// <summary>
    /// Dust per pack, used to split the dust total into whole packs and a remainder; while it is
    /// zero, `SetProgress` draws nothing.
    /// </summary>
    long _progress_max;
    /// <summary>
    /// True during the 0.6 second use effect in `CoStartBuySkillCardByDust`; every button handler
    /// returns early while it is set.
    /// </summary>
    bool _bNowShowEffectUse;
    /// <summary>
    /// Pack count from the previous `SetProgress`, so the get effect replays only when the count
    /// grows.
    /// </summary>
    long prevGachaCount;

    Define.CLASS_TYPE lastEffectClassType;

    /// <summary>
    /// Caches the gauge widgets, wires the buttons, creates the three effect objects under the
    /// effect socket, and reads the pack price.
    /// </summary>
    void InitComponent()
    {
        _lbGachaCount = util.GetComponent<UILabel>(gameObject, "skillcard_get_gauge/my_status/progress/label_number");
        _progressSkillDust = util.GetComponent<UIProgressBar>(gameObject, "skillcard_get_gauge/my_status/progress");
        _lbSkillDustCount = util.GetComponent<UILabel>(gameObject, "skillcard_get_gauge/my_status/progress/label_count");
        _lbSkillDustCount.gameObject.SetActive(false);

        // 버튼
        UIEventListener.Get(util.Find(gameObject, "auto_select/btn1")).onClick = OnButtonAutoSelect2Star;
        UIEventListener.Get(util.Find(gameObject, "auto_select/btn2")).onClick = OnButtonAutoSelect3Star;
        UIEventListener.Get(util.Find(gameObject, "auto_select/btn3")).onClick = OnButtonDeselectAll;
        UIEventListener.Get(util.Find(gameObject, "btn_sell")).onClick = OnButtonDisassemble;
        UIEventListener.Get(util.Find(gameObject, "skillcard_get_gauge/my_status/btn_info")).onClick = OnButtonInfo;


        GameObject goEffectPoint = util.Find(gameObject, "skillcard_get_gauge/SocFX_disassemblePoint");
        // The null checks keep a second `InitComponent` call from instantiating the effects again.
        if (goEffectIdle == null)
        {
            GameObject effectIdle = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardPack_disassemblePoint_idle") as GameObject;
            goEffectIdle = ResourceManager.Instantiate(effectIdle, goEffectPoint.transform, goEffectPoint.layer);
            goEffectIdle.SetActive(false);
        }
        if (goEffectUse == null)
        {
            GameObject effectUse = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardPack_disassemblePoint_use") as GameObject;
            goEffectUse = ResourceManager.Instantiate(effectUse, goEffectPoint.transform, goEffectPoint.layer);
            goEffectUse.SetActive(false);
        }
        if (goEffectGet == null)
        {
            GameObject effectGet = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardPack_disassemblePoint_get") as GameObject;
            goEffectGet = ResourceManager.Instantiate(effectGet, goEffectPoint.transform, goEffectPoint.layer);
            goEffectGet.SetActive(false);
        }


        goIcon = util.Find(gameObject, "skillcard_get_gauge/icon_stay");

        // The ROOKIE piece1 product's price sets the pack size, whichever class type is current.
        int productID = DataManager.instance._classTicketInfoList[Define.CLASS_TYPE.ROOKIE].piece1_product_ID;
        SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(productID);
        _progress_max = shopInfo.sell_value;
    }

    public void Initialize(GUIskill guiSkill)
    {
        _guiSkill = guiSkill;

        _maxSkillCardDustCount = DataManager.instance._globalDataList[7].value;

        InitComponent();
    }

    /// <summary>
    /// Clears the use flag because deactivating the GameObject stops its coroutines, which could
    /// leave the flag stuck true. Then it applies the class materials and discards any selection
    /// through `Refresh`.
    /// </summary>
    public void Show()
    {
        _bNowShowEffectUse = false;
        gameObject.SetActive(true);
        SetEffectMaterials();
        Refresh();
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks one more copy of the card. The cap check runs before the count changes, so a rejected
    /// click leaves everything as it was. Example: wallet 900, marked 80, cap 1000, card worth 30
    /// gives 1010 &gt; 1000, so a toast is shown and nothing is added.
    /// </summary>
    public void ProcessLargeItemAddClick(ITEM_skillcard_large_list largeItem)
    {
        if (largeItem == null)                              return;
        if (largeItem._SkillCardItem._SkillCard == null)    return;
        SkillCard card = largeItem._SkillCardItem._SkillCard;

        int dustCount = GameGlobal.GetSkillCardDisassembleDust(card.grade);
        if (dustCount <= 0) return;

        // 카드 전환량 오버하면 패스
        if (IsOver(dustCount))
        {
            PopupManager.ShowToastID("card_div_cant_select");
            return;
        }

        // 카드 정보 ID로
        int skillCardInfoID = card.iteminfo_skill_ID;

        // 카드 UI 가져오기
        GUIskill.SkillCardItem guiSkillCardItem = _guiSkill.GetLargeCardItem(skillCardInfoID);
        if (guiSkillCardItem == null) return;

        // 이전과 수량 동일하면 더이상 추가하지 않고 리턴
        int count = guiSkillCardItem.GetDisassembleCount();
        // The count before the call is compared with the count the add returns; if they are equal,
        // no copy was added, so the dust must not grow.
        if (guiSkillCardItem.AddDisassembleCount() == count)
            return;


        _assignedSkillCardDustCount += dustCount;

        // 전환량 표시
        _guiSkill.setDisassembleInventory(skillCardInfoID);

        SetProgress();
    }

    /// <summary>
    /// Mirror of the add path: unmarks one copy and subtracts its dust only if the item's count
    /// actually dropped.
    /// </summary>
    public void ProcessLargeItemReduceClick(ITEM_skillcard_large_list largeItem)
    {
        if (largeItem == null)                              return;
        if (largeItem._SkillCardItem._SkillCard == null)    return;
        SkillCard card = largeItem._SkillCardItem._SkillCard;

        int dustCount = GameGlobal.GetSkillCardDisassembleDust(card.grade);
        if (dustCount <= 0) return;

        int skillCardInfoID = card.iteminfo_skill_ID;
        GUIskill.SkillCardItem guiSkillCardItem = _guiSkill.GetLargeCardItem(skillCardInfoID);
        if (guiSkillCardItem == null) return;

        int count = guiSkillCardItem.GetDisassembleCount();
        if (guiSkillCardItem.ReduceDisassembleCount() == count)
            return;


        // 1개당 분해 스킬 차감
        _assignedSkillCardDustCount -= dustCount;
        // The clamp keeps the marked dust at zero or above.
        if (_assignedSkillCardDustCount < 0) _assignedSkillCardDustCount = 0;

        _guiSkill.setDisassembleInventory(skillCardInfoID);

        SetProgress();
    }

    /// <summary>
    /// A click on a card with no marked copies marks one through the add path; otherwise it only
    /// redraws the gauge.
    /// </summary>
    public void ProcessLargeItemClick(ITEM_skillcard_large_list largeItem)
    {
        if (largeItem == null)                              return;
        if (largeItem._SkillCardItem._SkillCard == null)    return;
        SkillCard card = largeItem._SkillCardItem._SkillCard;

        // 카드 정보 ID로
        int skillCardInfoID = card.iteminfo_skill_ID;

        // 카드 UI 가져오기
        GUIskill.SkillCardItem guiSkillCardItem = _guiSkill.GetLargeCardItem(skillCardInfoID);
        if (guiSkillCardItem == null) return;

        // 추가된 수량 가져오기
        int count = guiSkillCardItem.GetDisassembleCount();
        if (count == 0)
        {
            ProcessLargeItemAddClick(largeItem);
        }
        else
        {
            SetProgress();
        }
    }

    /// <summary>
    /// Zeroes the marked count on every large card item and resyncs the dust fields, so the gauge
    /// again reflects only the wallet.
    /// </summary>
    void clear()
    {
        for (int i = 0; i < _guiSkill._lstSkillCardLarge.Count; i++)
        {
            _guiSkill._lstSkillCardLarge[i].ResetDisassembleCount();
        }

        _curSkillCardDustCount = GameGlobal.Instance().WalletInfo.skillcard_dust_value;
        _assignedSkillCardDustCount = 0;
    }

    public void Refresh()
    {
        clear();
        goIcon.SetActive(true);
        UISprite sprIcon = goIcon.GetComponent<UISprite>();
        string spriteName = GameGlobal.Instance().GetSpriteSkillCardPack(GameGlobal.Instance().GetCurClassType(), false);
        sprIcon.spriteName = spriteName;

        // The argument -1 is passed here and in the auto-select and deselect handlers, which
        // update all cards rather than one card ID.
        _guiSkill.setDisassembleInventory(-1);

        SetProgress();
    }

    /// <summary>
    /// Picks a pack product from the number of whole packs the wallet dust alone covers (marked
    /// dust is ignored). Example: pack 100 and wallet 350 give 3, so `piece3_product_ID` is used.
    /// Counts of 0 or above 5 leave the product at 0, and the method returns false. It returns true
    /// only when the buy coroutine was started.
    /// </summary>
    public bool BuySkillCardByDust()
    {
        Define.CLASS_TYPE classType = GameGlobal.Instance().GetCurClassType();

        long dustBox = _curSkillCardDustCount / _progress_max;

        int dust = 0;
        switch (dustBox)
        {
            case 1: dust = DataManager.instance._classTicketInfoList[classType].piece1_product_ID; break;
            case 2: dust = DataManager.instance._classTicketInfoList[classType].piece2_product_ID; break;
            case 3: dust = DataManager.instance._classTicketInfoList[classType].piece3_product_ID; break;
            case 4: dust = DataManager.instance._classTicketInfoList[classType].piece4_product_ID; break;
            case 5: dust = DataManager.instance._classTicketInfoList[classType].piece5_product_ID; break;            
        }

        if (dust == 0) return false;

        SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(dust);
        if (shopInfo == null || GameGlobal.Instance().WalletInfo.skillcard_dust_value < shopInfo.sell_value)
        {
            return false;
        }

        // Stopping by name first means a repeated call restarts the sequence instead of running
        // two in parallel.
        StopCoroutine("CoStartBuySkillCardByDust");
        StartCoroutine("CoStartBuySkillCardByDust", shopInfo.productID);
        return true;
    }

    /// <summary>
    /// Plays the use effect, then sends the buy request after 0.6 seconds. The icon stays hidden
    /// until `Refresh` turns it back on.
    /// </summary>
    IEnumerator CoStartBuySkillCardByDust(int productID)
    {
        goEffectIdle.SetActive(false);
        goEffectGet.SetActive(false);
        goEffectUse.SetActive(false);
        // Turning the effect off and then on restarts its playback even if it was already active.
        goEffectUse.SetActive(true);
        goIcon.SetActive(false);
        _bNowShowEffectUse = true;

        yield return new WaitForSeconds(0.6f);

        _bNowShowEffectUse = false;
        goEffectUse.SetActive(false);
        NetworkProcess.Instance().Send_CG_BUY_ITEM(productID);
    }

    /// <summary>
    /// Splits wallet plus marked dust into whole packs and a remainder. Example: pack 100 and total
    /// 250 give a label of "2" and a bar at 50/100 = 0.5. The count label shows the total over the
    /// cap.
    /// </summary>
    void SetProgress()
    {
        if (_progress_max == 0) return;

        long dustTotal = _assignedSkillCardDustCount + _curSkillCardDustCount;

        long box = dustTotal / _progress_max;
        long rest = dustTotal - (_progress_max * box);

        _lbGachaCount.text = box.ToString();
        _progressSkillDust.value = (float)rest / (float)_progress_max;
        _lbSkillDustCount.text = string.Format("{0}/{1}", (_curSkillCardDustCount + _assignedSkillCardDustCount), _maxSkillCardDustCount);

        //가챠 횟수가 있으면 Idle 이펙트 액티브
        goEffectIdle.SetActive(box > 0 ? true : false);

        //이펙트 Get을 표시 하는 않는 버그 수정하기 위해서 켜질때 끄고 다시 켜준다.
        if (box > prevGachaCount && box > 0)
        {
            goEffectGet.SetActive(false);
            goEffectGet.SetActive(true);
        }
        else
            goEffectGet.SetActive(false);

        prevGachaCount = box;
    }

    /// <summary>
    /// Marks every 2-star copy that fits under the cap, then redraws all cards and the gauge.
    /// </summary>
    void OnButtonAutoSelect2Star(GameObject go)
    {
        if(_bNowShowEffectUse)
        {
            return;
        }
        selectSkillcardsByGrade(2);
        _guiSkill.setDisassembleInventory(-1);
        SetProgress();
    }

    void OnButtonAutoSelect3Star(GameObject go)
    {
        if (_bNowShowEffectUse)
        {
            return;
        }
        selectSkillcardsByGrade(3);
        _guiSkill.setDisassembleInventory(-1);
        SetProgress();
    }

    void OnButtonDeselectAll(GameObject go)
    {
        if (_bNowShowEffectUse)
        {
            return;
        }
        clear();
        _guiSkill.setDisassembleInventory(-1);
        SetProgress();
    }

    /// <summary>
    /// Gathers the positive seqs from every card's marked list and sends them in one disassemble
    /// request. It requires at least one seq and nonzero marked dust.
    /// </summary>
    void OnButtonDisassemble(GameObject go)
    {
        if (_bNowShowEffectUse)
        {
            return;
        }

        List<long> lstDelSkillCardSeqs = new List<long>();
        for (int i = 0; i < _guiSkill._lstSkillCardLarge.Count; i++)
        {
            List<long> list = _guiSkill._lstSkillCardLarge[i].GetDisassembleSeqList();
            if (list == null) continue;
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j] > 0)
                {
                    lstDelSkillCardSeqs.Add(list[j]);
                }
            }
        }

        if (lstDelSkillCardSeqs.Count == 0 || _assignedSkillCardDustCount == 0)
        {
            PopupManager.ShowToastID("card_div_no_select");
            return;
        }

        // When the guide manager takes the touch, the request is not sent.
        if (GameGuideManager.Instance().OnTouchButton(gameObject.name, go.name))
        {
            return;
        }

        NetworkProcess.Instance().Send_CG_DISENCHANT_SKILLCARD(lstDelSkillCardSeqs);
    }

    void OnButtonInfo(GameObject go)
    {
        if (_bNowShowEffectUse)
        {
            return;
        }

        PopupInfo popup = new PopupInfo();
        popup.popupType = PopupManager.POPUPTYPE.SKILLCARD_DISASSEMBLE_GUIDE;
        PopupManager.ShowPopupEx(popup);
    }

    /// <summary>
    /// For each card of the given grade, adds copies up to its `_Count`. On the first copy that
    /// would pass the cap, it shows a toast and stops the whole scan, keeping copies already added.
    /// A card refusing more copies moves the scan to the next card. If nothing was added, it shows
    /// a different toast.
    /// </summary>
    void selectSkillcardsByGrade(int grade)
    {
        int count = 0;

        for (int i = 0; i < _guiSkill._lstSkillCardLarge.Count; i++)
        {
            if (_guiSkill._lstSkillCardLarge[i] == null ||
                _guiSkill._lstSkillCardLarge[i]._SkillCard == null) continue;

            int g = _guiSkill._lstSkillCardLarge[i]._SkillCard.grade;
            int c = _guiSkill._lstSkillCardLarge[i]._Count;
            if (grade == g)
            {
                int dustCount = GameGlobal.GetSkillCardDisassembleDust(g);

                for (int j = 0; j < c; j++)
                {
                    if (IsOver(dustCount))
                    {
                        PopupManager.ShowToastID("card_div_cant_select");
                        return;
                    }

                    int count2 = _guiSkill._lstSkillCardLarge[i].GetDisassembleCount();
                    if (_guiSkill._lstSkillCardLarge[i].AddDisassembleCount() == count2)
                        break;

                    _assignedSkillCardDustCount += dustCount;
                    count++;
                }
            }
        }

        if (count == 0)
        {
            PopupManager.ShowToastID("card_div_nothing_select");
            return;
        }
    }

    /// <summary>
    /// The comparison is strictly greater, so reaching the cap exactly is allowed. Example: cap
    /// 1000 with 970 plus 30 gives 1000, which is not over.
    /// </summary>
    bool IsOver(int additionalDustCount)
    {
        if ((_curSkillCardDustCount + _assignedSkillCardDustCount + additionalDustCount) > _maxSkillCardDustCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads the current class type's pack material, with any unlisted type falling back to rookie,
    /// and applies it to the two use-effect renderers and the get-effect renderer. It skips the
    /// work when the class type matches the last one applied.
    /// </summary>
    void SetEffectMaterials()
    {
        Define.CLASS_TYPE classType = GameGlobal.Instance().GetCurClassType();
        if (lastEffectClassType == classType) return;

        lastEffectClassType = classType;

        string effectMatPath;

        switch (classType)
        {
            case Define.CLASS_TYPE.UNIVERSE:
                effectMatPath = "Effect/Material/UI/skillCardPack_premium_universe";
                break;
            case Define.CLASS_TYPE.GRANDSLAM:
                effectMatPath = "Effect/Material/UI/skillCardPack_premium_grandslam";
                break;
            case Define.CLASS_TYPE.MASTER:
                effectMatPath = "Effect/Material/UI/skillCardPack_premium_master";
                break;
            case Define.CLASS_TYPE.PROFESSIONAL:
                effectMatPath = "Effect/Material/UI/skillCardPack_premium_professional";
                break;
            case Define.CLASS_TYPE.ADVANCED:
                effectMatPath = "Effect/Material/UI/skillCardPack_premium_advanced";
                break;
            default:
                effectMatPath = "Effect/Material/UI/skillCardPack_premium_rookie";
                break;
        }

        Material classMat = ResourceManager.Load(effectMatPath, typeof(Material)) as Material;

        GameObject goUse0 = util.Find(goEffectUse.gameObject, "dm_use/skillCardPack_start");
        Renderer rendUse0 = goUse0.GetComponent<Renderer>();
        rendUse0.material = classMat;

        GameObject goUse1 = util.Find(goEffectUse.gameObject, "dm_use/skillCardPack_fly");
        Renderer rendUse1 = goUse1.GetComponent<Renderer>();
        rendUse1.material = classMat;

        GameObject goGet = util.Find(goEffectGet.gameObject, "dm_get/skillCardPack_impact");
        Renderer rendGet = goGet.GetComponent<Renderer>();
        rendGet.material = classMat;
    }
}
