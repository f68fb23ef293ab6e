/*
 * Drives the skill card disenchant panel: four disenchant buttons for four-star and five-star
 * cards, each paid in cash or gold, plus a dust counter shown against a maximum. Show records the
 * current dust amount, and Refresh compares later wallet values against it to announce gains with
 * a toast. Selecting a large card marks it as the one to disenchant, unmarks the previous one and
 * moves the inventory view to it.
 */
using UnityEngine;

public class GUISkillMix : MonoBehaviour
{
    GUIskill _guiSkill;

    // 4성, 5성 슬기카드 분해 버튼 ui
    public enum DISENCHANT_TYPE
    {
        /// <summary>
        /// INVAID marks no selection; MAX sizes the button array and is not a button.
        /// </summary>
        INVAID = -1,
        STAR4_CASH = 0,
        STAR4_GOLD,
        STAR5_CASH,
        STAR5_GOLD,
        MAX,
    };

    /// <summary>
    /// Indexed by DISENCHANT_TYPE value, from STAR4_CASH at 0 to STAR5_GOLD at 3.
    /// </summary>
    GameObject[] _goDisenchant = new GameObject[(int)DISENCHANT_TYPE.MAX];
    DISENCHANT_TYPE _curDisenchantType = DISENCHANT_TYPE.INVAID;
    GameObject _goEff_skill_special_mix;            // 스킬 특성 분해 효과  
    GameObject _goeff_skill_mix;                    // 스킬 분해 효과
    UILabel _lbDustValue;
    public bool _IsSpecialMix { get; private set; }

    /// <summary>
    /// Dust amount last announced; Refresh raises it to the wallet value whenever that value is
    /// higher.
    /// </summary>
    int _curSkillcardDustValue;                     // 스킬 분해로 얻은 보유 가루 수량 
    ITEM_skillcard_large_list _curLageItem;         // 스킬 분해할 스킬 큰 카드

    //-----------------------------------------------------
    void InitComponent()
    {
        _goEff_skill_special_mix = util.Find(gameObject, "eff_skill_special_mix");
        _goeff_skill_mix = util.Find(gameObject, "eff_skill_mix");

        InitComponentDisenchant(DISENCHANT_TYPE.STAR4_CASH, "deck/4star_mix/btn_cash");
        InitComponentDisenchant(DISENCHANT_TYPE.STAR4_GOLD, "deck/4star_mix/btn_gold");
        InitComponentDisenchant(DISENCHANT_TYPE.STAR5_CASH, "deck/5star_mix/btn_cash");
        InitComponentDisenchant(DISENCHANT_TYPE.STAR5_GOLD, "deck/5star_mix/btn_gold");

        _lbDustValue = util.GetComponent<UILabel>(gameObject, "deck/dust/lb_value");

        GameObject goDesc = util.Find(gameObject, "deck/btn_mix_deck_desc");
        UIEventListener.Get(goDesc).onClick = OnButton_btn_mix_deck_desc;
    }

    //-----------------------------------------------------
    void InitComponentDisenchant(DISENCHANT_TYPE type, string path)
    {
        // Attaches a disenchant item component to the button found at path and routes the button's
        // clicks to that component.
        _goDisenchant[(int)type] = util.Find(gameObject, path);

        Skillcard_Disenchant_Item item = _goDisenchant[(int)type].AddComponent<Skillcard_Disenchant_Item>();

        // Each type gets its own string id for the item's Initialize; a type outside the four
        // keeps 0.
        int stringId = 0;

        switch (type)
        {
            case DISENCHANT_TYPE.STAR4_GOLD: 
                stringId = 51;
                break;
            case DISENCHANT_TYPE.STAR5_GOLD:
                stringId = 52;
                break;
            case DISENCHANT_TYPE.STAR4_CASH:
                stringId = 53;
                break;
            case DISENCHANT_TYPE.STAR5_CASH:
                stringId = 54;
                break;            
        }

        item.Initialize(stringId);

        UIEventListener.Get(_goDisenchant[(int)type]).onClick = item.OnClickItem;
    }

    //-----------------------------------------------------
    public void SetActiveFalseEffect()
    {
        _goEff_skill_special_mix.SetActive(false);
        _goeff_skill_mix.SetActive(false);
    }

    //-----------------------------------------------------
    public void Initialize(GUIskill guiSkill)
    {
        _guiSkill = guiSkill;

        // Clears every button slot before InitComponent fills them again.
        for (int index = 0; index < (int)DISENCHANT_TYPE.MAX; index++)
        {
            _goDisenchant[index] = null ;
        }

        InitComponent();
    }

    //-----------------------------------------------------
    public void Show()
    {
        gameObject.SetActive(true);
        _goEff_skill_special_mix.SetActive(false);
        _goeff_skill_mix.SetActive(false);

        // Taking the snapshot before Refresh means opening the panel does not toast dust gained
        // earlier.
        _curSkillcardDustValue = GameGlobal.Instance().WalletInfo.skillcard_dust_value;

        Refresh();
    }

    //-----------------------------------------------------
    public void Hide()
    {
        gameObject.SetActive(false);
    }


    //-----------------------------------------------------
    public void ProcessLargeItemClick(ITEM_skillcard_large_list largeItem)
    {
        // A card that the equip panel holds cannot be chosen for disenchanting, and the current
        // choice is kept.
        if (_guiSkill._guiSkillEquip.HasSkillCard(largeItem._SkillCardItem._SkillCard.seq) == true)
        {
            return;
        }

        // 이전 스킬 분해할 스킬 큰 카드 선택 해제
        if (_curLageItem != null)
        {
            // Only one large card is marked at a time.
            _curLageItem.SetDisenchant(false);
        }

        // 새로운 스킬 분해할 스킬 큰 카드 선택
        _curLageItem = largeItem;
        _curLageItem.SetDisenchant(true);

        // 스킬 분해할 스킬 큰 카드 위치 이동
        _guiSkill.SetPosInventory(_curLageItem._SkillCardItem);
    }

    private void OnButton_btn_mix_deck_desc(GameObject goBtn)
    {
        var info = new PopupInfo(){ popupType = PopupManager.POPUPTYPE.OK, message = StringManager.Instance().GetString("s1946") };
        PopupManager.ShowPopupEx(info);
    }

    //-----------------------------------------------------
    public void Refresh()
    {
        int curValue = GameGlobal.Instance().WalletInfo.skillcard_dust_value;

        string curValueString = StringManager.Instance().GetStringThousandMarking(curValue);

        // The maximum shown comes from the global data list entry at position 7.
        long maxValue = DataManager.instance._globalDataList[7].value;
        string maxValueString = StringManager.Instance().GetStringThousandMarking(maxValue);

        _lbDustValue.text = string.Format("{0}/{1}", curValueString, maxValueString);

        // 스킬을 분해한 경우 분해해서 얻은 수량을 보여줌, 
        // 정크 가루수량 보여주자 

        if (curValue > _curSkillcardDustValue)
        {
            // Only gains are toasted: with a snapshot of 100 and a wallet of 130, a toast shows 30
            // and the snapshot becomes 130; a drop to 80 shows nothing and keeps 100, so a later
            // rise to 120 toasts 20.
            int dif = curValue - _curSkillcardDustValue;

            PopupManager.ShowToastGetItem(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_DUST, dif, 0);
            
            _curSkillcardDustValue = curValue;
        }
    }

}
