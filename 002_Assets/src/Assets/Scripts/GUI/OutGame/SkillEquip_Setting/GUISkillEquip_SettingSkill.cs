/*
 * Builds nine skill card slots for a deck preview and fills them from the player's saved deck at
 * the selected index, with each card shown read-only. Clicking a slot forwards its card to the
 * owning popup's detail view. TryShowDeck switches to another deck only when every card that deck
 * lists is in the inventory.
 */
using UnityEngine;

public class GUISkillEquip_SettingSkill : MonoBehaviour
{
    private Setting_Skill_Popup guiSkill; 
    /// <summary>
    /// Row of GameGlobal.Instance().SkillDeckInfo.seq_list that RefreshEquiplSkill reads from.
    /// </summary>
    private int selectedDeckIndex;

    //--------------------------------slot1~9 장착 된 카드
    private ITEM_skillcard_small_list[] arrItemSkillCardSmallListEquip = new ITEM_skillcard_small_list[9];


    //-----------------------------------------------------
    GameObject _goLockUI;

    //-----------------------------------------------------
    void InitComponent()
    {
        GameObject goPrefab = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Small_List") as GameObject;

        for (int index = 0; index < 9; index++)
        {
            string parentName = string.Empty;

            // Slots 0-2 go under the start deck and slots 3-5 and 6-8 under two add-deck clipping
            // groups; names count 01-09 across all groups, e.g. index 4 becomes
            // Add_deck/Clipping_2/SkillSlot_05.
            if (index < 3)
            {
                parentName = string.Format("Start_deck/Clipping_1/SkillSlot_{0:00}", index + 1);
            }
            else if (index < 6)
            {
                parentName = string.Format("Add_deck/Clipping_2/SkillSlot_{0:00}", index + 1);
            }
            else
            {
                parentName = string.Format("Add_deck/Clipping_3/SkillSlot_{0:00}", index + 1);
            }

            GameObject goParent = util.Find(gameObject, parentName);

            // Each call instantiates new slot objects under these parents.
            GameObject goNew = ResourceManager.Instantiate(goPrefab, goParent.transform, -1);
            arrItemSkillCardSmallListEquip[index] = goNew.AddComponent<ITEM_skillcard_small_list>();
            arrItemSkillCardSmallListEquip[index].SetClickCb(OnItemClick);
        }
    }


    public void Initialize(Setting_Skill_Popup guiSkill, int initSelectedDeckIndex, ROOM_INFO roomInfo)
    {
        this.guiSkill = guiSkill;

        this.selectedDeckIndex = initSelectedDeckIndex;

        // Slots must exist before the refresh reads them.
        InitComponent();

        //---------------------------------
        RefreshEquiplSkill();
    }

    //-----------------------------------------------------
    public void RefreshEquiplSkill()
    {
        for (int i = 0; i < arrItemSkillCardSmallListEquip.Length; i++)
        {
            // Slot i shows the inventory card for sequence i of the selected deck, and dragging is
            // turned off for every slot.
            long seq = GameGlobal.Instance().SkillDeckInfo.seq_list[selectedDeckIndex][i];
            SkillCard card = GameGlobal.Instance().Inventory.GetSkillCard(seq);
            arrItemSkillCardSmallListEquip[i].Initialize(GUIGodDragDropItem.Type.SKILL_SMALL_MIX, card, i);
            arrItemSkillCardSmallListEquip[i].SetDraggable(false);
        }
    }

    //-----------------------------------------------------
    void OnItemClick(ITEM_skillcard_small_list item)
    {
        guiSkill.ShowDetailInfo(item._SkillCard);
    }

    //-----------------------------------------------------
    public bool TryShowDeck(int deckIndex)
    {
        bool bSuccess = true;

        // Stops at the first sequence with no inventory card; the selected deck and the slots then
        // stay unchanged and false is returned.
        foreach (long itemSeq in GameGlobal.Instance().SkillDeckInfo.seq_list[deckIndex])
        {
            SkillCard itemSkillCard = GameGlobal.Instance().Inventory.GetSkillCard(itemSeq);
            if (itemSkillCard == null)
            {
                bSuccess = false;
                break;
            }
        }

        if (bSuccess == true)
        {
            this.selectedDeckIndex = deckIndex;

            RefreshEquiplSkill();
        }

        return bSuccess;
    }
}
