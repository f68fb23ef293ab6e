/*
 * Runs the nine skill-card equip slots, the drag-and-drop and tap-to-equip flows that change them,
 * and the gacha entry button. `InitComponent` builds one small card item per slot, and
 * `RefreshEquiplSkill` fills the slots from the stored equip info. In NORMAL state, tapping a slot
 * shows card details. Tapping a large card (`ProcessLargeItemClick`) switches to EQUIP state,
 * where the next slot tap puts that card in the slot. Both taps and drops pass
 * `ProcessCanDropEquipSkill` before the slot changes. Edits change only the slot items, and
 * `EquipSkillCardChanged` reports whether they differ from the stored equip info.
 */
using UnityEngine;
using System.Collections;
using Defines;
using UI = GodLib.UI;

public class GUISkillEquip : MonoBehaviour
{
    public enum State
    {
        NORMAL,     // 카드 장착 모드가 아님
        EQUIP,      // 카드 장착 모드
    }
    /// <summary>
    /// Set by `ProcessLargeItemClick` (EQUIP) and `SetNormal` (NORMAL); `OnItemClick` branches on
    /// it.
    /// </summary>
    public State _State { get; private set; }


    GUIskill _guiSkill;

    GameObject _goFrameEquip;
    GameObject _goGachaFree;

    GameObject _goLockUI;

    // == right ==
    ITEM_skillcard_small_list[] _arrItemSkillCardSmallListEquip = new ITEM_skillcard_small_list[9];
    // == end right ==

    void InitComponent()
    {
        // right
        _goFrameEquip = util.Find(gameObject, "Frame_equip");

        GameObject prefab_Skillcard_Small_List = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Small_List") as GameObject;

        // Slot numbers run across the groups: i=0 gives "Start_deck/Clipping_1/SkillSlot_01" and
        // i=4 gives "Add_deck/Clipping_2/SkillSlot_05".
        for (int i = 0; i < 9; i++)
        {
            string slotName = string.Empty;
            if (i < 3)
            {
                slotName = string.Format("Start_deck/Clipping_1/SkillSlot_{0:00}", i + 1);
            }
            else if (i < 6)
            {
                slotName = string.Format("Add_deck/Clipping_2/SkillSlot_{0:00}", i + 1);
            }
            else
            {
                slotName = string.Format("Add_deck/Clipping_3/SkillSlot_{0:00}", i + 1);
            }
            GameObject parentSlot = util.Find(gameObject, slotName);
            GameObject goSkillCardItem = ResourceManager.Instantiate(prefab_Skillcard_Small_List, parentSlot.transform);
            _arrItemSkillCardSmallListEquip[i] = goSkillCardItem.AddComponent<ITEM_skillcard_small_list>();
            // Every slot routes taps to `OnItemClick`, which acts according to `_State`.
            _arrItemSkillCardSmallListEquip[i].SetClickCb(OnItemClick);
        }


        // 가챠 신규 표시
        _goGachaFree = util.Find(gameObject, "Btn_gacha/new");



        // All four frame colliders share one handler that leaves equip mode.
        GameObject go = util.Find(gameObject, "Frame_equip/Collider/Collider1");
        UIEventListener.Get(go).onClick = OnButton_collider;
        go = util.Find(gameObject, "Frame_equip/Collider/Collider2");
        UIEventListener.Get(go).onClick = OnButton_collider;
        go = util.Find(gameObject, "Frame_equip/Collider/Collider3");
        UIEventListener.Get(go).onClick = OnButton_collider;
        go = util.Find(gameObject, "Frame_equip/Collider/Collider4");
        UIEventListener.Get(go).onClick = OnButton_collider;
        go = util.Find(gameObject, "Btn_gacha");
        UIEventListener.Get(go).onClick = OnButton_Btn_gacha;
    }

    /// <summary>
    /// Slots must exist before `RefreshEquiplSkill` fills them, so the order of these two calls
    /// matters.
    /// </summary>
    public void Initialize(GUIskill guiSkill)
    {
        _guiSkill = guiSkill;

        InitComponent();

        RefreshEquiplSkill();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        // The free-gacha badge is re-evaluated each time the panel is shown.
        RefreshFreeGachaNew();
    }

    // 가챠 신규 표시
    public void RefreshFreeGachaNew()
    {
        _goGachaFree.SetActive(util.IsAbleVipEnhanceFreeSkillCard());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills slot i from equip entry i: entries with a seq above 0 become a `SkillCard` and others
    /// leave the slot empty. Each slot accepts drops from other equip slots and from large cards.
    /// </summary>
    public void RefreshEquiplSkill()
    {
        for (int i = 0; i < GameGlobal.Instance().EquipInfo.skillList.skillList.Length; i++)
        {
            USER_ITEM_SKILL curEquipSkill = GameGlobal.Instance().EquipInfo.skillList.skillList[i];
            if (curEquipSkill.seq > 0)
            {
                SkillCard skillCard = SkillCard.Create(curEquipSkill);
                _arrItemSkillCardSmallListEquip[i].Initialize(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP, skillCard, i);
            }
            else
            {
                _arrItemSkillCardSmallListEquip[i].Initialize(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP, null, i);
            }

            _arrItemSkillCardSmallListEquip[i]._UsePressToDrag = true;
            _arrItemSkillCardSmallListEquip[i].RegisterDropPossibleType(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP);
            _arrItemSkillCardSmallListEquip[i].RegisterDropPossibleType(GUIGodDragDropItem.Type.SKILL_LARGE);
        }
    }

    /// <summary>
    /// Checks whether any filled slot holds a card of this type; empty slots are skipped.
    /// </summary>
    public bool HasSkillType(int skillType)
    {
        for (int i = 0; i < _arrItemSkillCardSmallListEquip.Length; i++)
        {
            ITEM_skillcard_small_list itemSkillcardSmallList = _arrItemSkillCardSmallListEquip[i];
            if (itemSkillcardSmallList._SkillCard == null) continue;
            if (itemSkillcardSmallList._SkillCard.skillCardInfo.type == skillType)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasSkillCard(long cardSeq)
    {
        ITEM_skillcard_small_list item = GetSkillCardBySeq(cardSeq);
        return item != null;
    }

    /// <summary>
    /// Returns the first slot whose card has this seq, or null.
    /// </summary>
    public ITEM_skillcard_small_list GetSkillCardBySeq(long cardSeq)
    {
        for (int i = 0; i < _arrItemSkillCardSmallListEquip.Length; i++)
        {
            ITEM_skillcard_small_list itemSkillcardSmallList = _arrItemSkillCardSmallListEquip[i];
            if (itemSkillcardSmallList._SkillCard == null) continue;
            if (itemSkillcardSmallList._SkillCard.seq == cardSeq)
            {
                return itemSkillcardSmallList;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the upper bound is checked: index 9 or above returns null.
    /// </summary>
    public ITEM_skillcard_small_list GetSkillCardBySlotIndex(int slotIndex)
    {
        if (slotIndex >= 9)
            return null;

        return _arrItemSkillCardSmallListEquip[slotIndex];
    }

    /// <summary>
    /// Compares each slot's card seq (0 when empty) with the stored equip entry. Any difference
    /// means the slots hold unsaved edits.
    /// </summary>
    public bool EquipSkillCardChanged()
    {
        for (int i = 0; i < 9; i++)
        {
            long seqNow = 0;
            if (_arrItemSkillCardSmallListEquip[i]._SkillCard != null)
                seqNow = _arrItemSkillCardSmallListEquip[i]._SkillCard.seq;
            long seqBefore = GameGlobal.Instance().EquipInfo.skillList.skillList[i].seq;

            if (seqNow != seqBefore)
                return true;
        }
        return false;
    }

    public void SetNormal()
    {
        _State = State.NORMAL;

        _goFrameEquip.SetActive(false);

        for (int i = 0; i < _arrItemSkillCardSmallListEquip.Length; i++)
        {
            ITEM_skillcard_small_list itemSkillcardSmallList = _arrItemSkillCardSmallListEquip[i];
            itemSkillcardSmallList.SetState(ITEM_skillcard_small_list.State.NORMAL);
        }
    }

    /// <summary>
    /// Highlights every slot whatever is being dragged.
    /// </summary>
    public void ProcessEquipItemDrag(ITEM_skillcard_small_list dragItem)
    {
        for (int i = 0; i < _arrItemSkillCardSmallListEquip.Length; i++)
        {
            ITEM_skillcard_small_list itemSkillcardSmallList = _arrItemSkillCardSmallListEquip[i];
            itemSkillcardSmallList.SetState(ITEM_skillcard_small_list.State.HIGHLIGHT);
        }
    }

    /// <summary>
    /// If a slot already holds the large card's type, only those slots are highlighted and the rest
    /// are blinded, so the card can only replace its own type. Otherwise every slot is highlighted.
    /// Highlighted slots are made non-draggable, and blinded ones are left as they were.
    /// </summary>
    private void SetBlindOrHighlight(ITEM_skillcard_large_list largeItem)
    {
        if (HasSkillType(largeItem._SkillCardItem._SkillCard.skillCardInfo.type))
        {
            for (int i = 0; i < _arrItemSkillCardSmallListEquip.Length; i++)
            {
                ITEM_skillcard_small_list itemSkillcardSmallList = _arrItemSkillCardSmallListEquip[i];
                if (itemSkillcardSmallList._SkillCard != null &&
                    itemSkillcardSmallList._SkillCard.skillCardInfo.type == largeItem._SkillCardItem._SkillCard.skillCardInfo.type)
                {
                    itemSkillcardSmallList.SetState(ITEM_skillcard_small_list.State.HIGHLIGHT);
                    itemSkillcardSmallList.SetDraggable(false);
                }
                else
                {
                    itemSkillcardSmallList.SetState(ITEM_skillcard_small_list.State.BLIND);
                }
            }
        }
        else
        {
            for (int i = 0; i < _arrItemSkillCardSmallListEquip.Length; i++)
            {
                ITEM_skillcard_small_list itemSkillcardSmallList = _arrItemSkillCardSmallListEquip[i];
                itemSkillcardSmallList.SetState(ITEM_skillcard_small_list.State.HIGHLIGHT);
                itemSkillcardSmallList.SetDraggable(false);
            }
        }
    }

    public void ProcessLargeItemDrag(ITEM_skillcard_large_list largeItem)
    {
        SetBlindOrHighlight(largeItem);
    }

    public void ProcessLargeItemClick(ITEM_skillcard_large_list largeItem)
    {
        _State = State.EQUIP;

        _goFrameEquip.SetActive(true);

        SetBlindOrHighlight(largeItem);
    }



    /// <summary>
    /// In EQUIP state, both panels return to normal before the drop check, so a failed equip still
    /// ends equip mode.
    /// </summary>
    private void OnItemClick(ITEM_skillcard_small_list item)
    {
        if (_State == State.NORMAL)
        {
            _guiSkill.ShowDetailInfo(item._SkillCard);
        }
        else if (_State == State.EQUIP)
        {
            if (_guiSkill._clickLargeItem == null) return;

            _guiSkill.SetNormal();
            SetNormal();

            // 장착 가능 확인
            bool bDroppable = ProcessCanDropEquipSkill(_guiSkill._clickLargeItem._SkillCardItem._SkillCard, item._SlotIndex);
            if (bDroppable == false) return;


            SwapLargeAndSmall(_guiSkill._clickLargeItem, item);
        }
    }

    /// <summary>
    /// Rejects cards whose `equip_flag` is 0, and any slot index that has no item. It also rejects
    /// a card whose type sits in a different slot. Example: a type-5 card in slot 2 allows dropping
    /// another type-5 card on slot 2 (replacement) but not on slot 4.
    /// </summary>
    public bool CanDropEquipSkill(SkillCard skillCard, int targetSlotIndex)
    {
        // 장착 가능 여부 flag default : 1, 0 : 장착이 불가
        if (skillCard.skillCardInfo.equip_flag == 0)
        {
            return false;
        }

        for (int j = 0; j < 9; j++)
        {
            ITEM_skillcard_small_list skillCardTo = GetSkillCardBySlotIndex(j);
            if (skillCardTo == null)
            {
                return false;
            }

            // 카드 정보 없으면 건너뛰기(빈 슬롯)
            if (skillCardTo._SkillCard == null)
            {
                continue;
            }

            if (skillCardTo._SkillCard.skillCardInfo == null)
            {
                continue;
            }

            // 종류 같은 스킬 있으면 패스
            if (skillCardTo._SkillCard.skillCardInfo.type == skillCard.skillCardInfo.type &&
                targetSlotIndex != j)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Shows error5 for a card whose `equip_flag` is 0, and error2 for any other rejection.
    /// </summary>
    public bool ProcessCanDropEquipSkill(SkillCard skillCard, int targetSlotIndex)
    {
        // 장착 가능 여부 체크
        bool bResult = CanDropEquipSkill(skillCard, targetSlotIndex);
        if (bResult == false)
        {
            // 장착 가능 여부 flag default : 1, 0 : 장착이 불가
            if (skillCard.skillCardInfo.equip_flag == 0)
            {
                PopupManager.ShowToastID("r_skill_set_error5");
            }
            else
            {
                // 같은 종류의 SKILL_CARD때문에 발생한 메시지이므로, 장착 가능 여부를 체크하지 않았던 코드
                PopupManager.ShowToastID("r_skill_set_error2");
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Puts the large card into the small slot, preferring its in-deck copy, then re-sorts the card
    /// list. The large item is not reinitialized here. The toast formats the card's level and name.
    /// </summary>
    void SwapLargeAndSmall(ITEM_skillcard_large_list large, ITEM_skillcard_small_list small)
    {
        SkillCard skillCard = large._SkillCardItem.GetSkillCardInDeck();
        if (skillCard == null)
            skillCard = large._SkillCardItem._SkillCard;
        small.Initialize(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP, skillCard, small._SlotIndex);
        _guiSkill.Sort();

        small.PlayEquipEffect();
        large.PlayEquipEffect();

        // 토스트 메시지
        string fmt = StringManager.Instance().GetString("CHANGE_SKILLCARD");
        string skillCardName = StringManager.Instance().GetString(small._SkillCard.skillCardInfo.nameStrID);
        string msg = string.Format(fmt, small._SkillCard.skillCardInfo.level, skillCardName);
        PopupManager.ShowToast(msg);
    }

    /// <summary>
    /// Ends equip mode first. A small-to-small drop swaps the two slots' cards with no type check,
    /// and both become SKILL_SMALL_EQUIP items. A large-to-small drop, in either direction, equips
    /// the large card into the small slot after the drop check.
    /// </summary>
    public void OnSkillCardDrop(GUIGodDragDropItem srcItem, GUIGodDragDropItem targetItem)
    {
        _guiSkill.SetNormal();
        SetNormal();

        if (srcItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_INVEN
            || srcItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP)
        {
            ITEM_skillcard_small_list src = srcItem as ITEM_skillcard_small_list;
            if (targetItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_INVEN
            || targetItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP)
            {
                ITEM_skillcard_small_list target = targetItem as ITEM_skillcard_small_list;
                SkillCard tempSkillCardInfo = src._SkillCard;
                src.Initialize(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP, target._SkillCard, src._SlotIndex);
                target.Initialize(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP, tempSkillCardInfo, target._SlotIndex);

                src.PlayEquipEffect();
                target.PlayEquipEffect();
            }
            else if (targetItem._Type == GUIGodDragDropItem.Type.SKILL_LARGE)
            {
                ITEM_skillcard_large_list target = targetItem as ITEM_skillcard_large_list;

                // 장착 가능 확인
                bool bDroppable = ProcessCanDropEquipSkill(target._SkillCardItem._SkillCard, srcItem._SlotIndex);
                if (bDroppable == false) return;

                SwapLargeAndSmall(target, src);
            }
        }
        else if (srcItem._Type == GUIGodDragDropItem.Type.SKILL_LARGE)
        {
            ITEM_skillcard_large_list src = srcItem as ITEM_skillcard_large_list;
            if (targetItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_INVEN
            || targetItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP)
            {
                // 장착 가능 확인
                bool bDroppable = ProcessCanDropEquipSkill(src._SkillCardItem._SkillCard, targetItem._SlotIndex);
                if (bDroppable == false) return;

                SwapLargeAndSmall(src, targetItem as ITEM_skillcard_small_list);
            }
        }
    }

    /// <summary>
    /// Lets `GUIskill` handle the collider tap, then returns the slots to normal.
    /// </summary>
    void OnButton_collider(GameObject goBtn)
    {
        _guiSkill.OnEquipColliderClick();
        SetNormal();
    }

    /// <summary>
    /// Waits for the "common_popup_out" animation to finish before hiding the object.
    /// </summary>
    IEnumerator CoClose(GameObject go)
    {
        yield return StartCoroutine(util.WaitAnimation(go.GetComponent<Animation>(), "common_popup_out"));
        go.SetActive(false);
    }

    public void OnButton_Btn_gacha(GameObject goBtn)
    {
        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SKILL_GACHA, false);
    }

    /// <summary>
    /// Inventory room is checked first. A usable VIP free draw then skips the wallet check;
    /// otherwise the wallet must cover the product's sell type and value.
    /// </summary>
    public bool ProcessCanDraw(SHOP_INFO shopInfo)
    {
        // 인벤토리 자리 확인
        if (!util.CanReceiveItem(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET, shopInfo.rewardItemInfo.reward_iteminfo_value))
            return false;

        // vip 스킬 무료 가챠 사용중이면 재화 확인 패스
        if (util.IsAbleVipEnhanceFreeSkillCard())
        {
            return true;
        }
        // 재화 확인
        else
        {
            if (util.CheckWallet(
                    (Define.ITEM_TYPE)shopInfo.sell_ItemType,
                    shopInfo.sell_value) == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the VIP privilege when a free draw is available; otherwise the paid purchase goes
    /// through `GUIskill`.
    /// </summary>
    private void SendBuySkillcard()
    {
        if (util.IsAbleVipEnhanceFreeSkillCard())
        {
            NetworkProcess.Instance().Send_CG_USE_VIP_PRIVILEGE(Define.VIP_PRIVILEGE_TYPE.VIP_PRIVILEGE_BEGIN);
        }
        else
        {
            _guiSkill.SendBuySkillcard();
        }
    }

    /// <summary>
    /// When skill-card buying is locked, it shows the lock popup instead. Otherwise it opens the
    /// drawing popup with its own camera and passes the unique flag.
    /// </summary>
    public void ShowSkillDrawingPopup(bool bIsUinque)
    {
        if (LockButtonInfo.isSkillCardBuyLock)
        {
            LockButtonInfo.ShowPopup();
            return;
        }

        PopupInfo popup = new PopupInfo();
        popup.popupType = PopupManager.POPUPTYPE.SKILLCARD_DRAWING;
        popup.hasCamera = true;

        Skillcard_Drawing_Popup.ARG arg = new Skillcard_Drawing_Popup.ARG();
        arg._isUnique = bIsUinque;
        popup.arg = arg;

        GameObject go = PopupManager.ShowPopupEx(popup);
    }
}
