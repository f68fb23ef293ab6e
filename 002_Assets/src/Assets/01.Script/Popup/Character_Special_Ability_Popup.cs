/*
 * Shows the name, description and activation text of a character skill for one of three tabs, each
 * tied to a grade index of 0, 3 or 6 in the character's skill table. Initialize creates the tab
 * wrappers, binds them to their objects and records their starting positions. SetPopupArg then
 * reads the character id and grade, hides the first tab for shop grades of 3 or more, and opens
 * the tab that matches the grade. Tab clicks and the close button go through UIEventListener, and
 * the guide manager can take a tab click first.
 */
using UnityEngine;



/**
	@brief 캐릭터 특성
*/
public class Character_Special_Ability_Popup : POPUP_Base
{
    #region :::::: Variable :::::: 

    /// <summary>
    /// Popup argument from the caller; _grade decides which tab opens first.
    /// </summary>
    public class ARG
    {
        public int _characterID;
        public int _grade;
    }

    /// <summary>
    /// START equals TAB_1, so loops from START to MAX cover tabs 0 to 2, and MAX (3) sizes the
    /// arrays.
    /// </summary>
    enum TAB_TYPE
    {	
        INVALID = -1,
    	START = TAB_1,

		TAB_1 = 0,
        TAB_2,
        TAB_3,
        
        MAX,
    }

    #region :::::: BtnTab :::::: 

    /// <summary>
    /// Wraps a tab button whose on and off children show whether it is selected.
    /// </summary>
    class BtnTab
    {
        public GameObject _go;
        GameObject _goOn;
        GameObject _goOff;

        public BtnTab()
        {
            _go = null;
        }

        public void Init(GameObject go)
        {
            _go = go;
            _goOn = util.Find(go, "on");
            _goOff = util.Find(go, "off");
        }

        public void SetOn(bool flag)
        {
            _goOn.SetActive(flag);
            _goOff.SetActive(!flag);
        }

        public void SetActive(bool flag)
        {
            _go.SetActive(flag);
        }
    }

    #endregion :::::: BtnTab :::::: 

    ARG _arg;

    UILabel _lbSkillName;
    UILabel _lbSkillDesc;
    UILabel _lbSkillActive;

    BtnTab []_btnTab = new BtnTab[(int)TAB_TYPE.MAX];
    TAB_TYPE _tabType = TAB_TYPE.INVALID;
    /// <summary>
    /// Starting local position of each tab, used to shift tabs left when the first one is hidden.
    /// </summary>
    Vector3[] _posTab = new Vector3[(int)TAB_TYPE.MAX];

    #endregion :::::: Variable :::::: 

    #region :::::: Init :::::: 

    void InitComponent()
    {
        // The BtnTab objects must already exist; Initialize creates them before it calls this.
        _btnTab[(int)TAB_TYPE.TAB_1].Init(util.Find(gameObject, "tab/tab1"));
        _btnTab[(int)TAB_TYPE.TAB_2].Init(util.Find(gameObject, "tab/tab2"));
        _btnTab[(int)TAB_TYPE.TAB_3].Init(util.Find(gameObject, "tab/tab3"));
        
        _lbSkillName = util.GetComponent<UILabel>(gameObject, "lb_skill_name");
        _lbSkillDesc = util.GetComponent<UILabel>(gameObject, "lb_desc");
        _lbSkillActive = util.GetComponent<UILabel>(gameObject, "active/lb_active");

        UIEventListener.Get(_btnTab[(int)TAB_TYPE.TAB_1]._go).onClick = OnButton_tab1;
        UIEventListener.Get(_btnTab[(int)TAB_TYPE.TAB_2]._go).onClick = OnButton_tab2;
        UIEventListener.Get(_btnTab[(int)TAB_TYPE.TAB_3]._go).onClick = OnButton_tab3;
        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
    }

    public override void Initialize()
    {
        base.Initialize();

        for (TAB_TYPE type = TAB_TYPE.START; type < TAB_TYPE.MAX; ++type)
	    {
            _btnTab[(int)type] = new BtnTab();
            _posTab[(int)type] = new Vector3();
        }

        InitComponent();

        // Positions are read only after InitComponent has bound each tab's GameObject.
        for (TAB_TYPE type = TAB_TYPE.START; type < TAB_TYPE.MAX; ++type)
        {
            _posTab[(int)type] = _btnTab[(int)type]._go.transform.localPosition;
        }

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    #endregion :::::: Init :::::: 

    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);

        _arg = (ARG)GetPopupArg();

        CHARACTER_SHOP item = DataManager.instance._charShop[_arg._characterID];
        // For shop grade 3 or more, the first tab is hidden and tabs 2 and 3 move into the first
        // two slots.
        if (item != null && item.grade >= 3)
        {
            _btnTab[(int)TAB_TYPE.TAB_1].SetActive(false);
            _btnTab[(int)TAB_TYPE.TAB_2]._go.transform.localPosition = _posTab[(int)TAB_TYPE.TAB_1];
            _btnTab[(int)TAB_TYPE.TAB_3]._go.transform.localPosition = _posTab[(int)TAB_TYPE.TAB_2];
        }

        ITEM_CHARACTER itemCharacter =DataManager.instance._itemCharacterMap[_arg._characterID];
        // Picks the opening tab from the argument grade: 6 or more opens TAB_3, 3 to 5 opens
        // TAB_2, and anything lower or a missing record opens the first tab.
        if (itemCharacter != null && _arg._grade >= 6)
        {
            RefreshTabData(TAB_TYPE.TAB_3);
        }
        else if (itemCharacter != null && _arg._grade >= 3)
        {
            RefreshTabData(TAB_TYPE.TAB_2);
        }
        else
        {
            RefreshTabData(TAB_TYPE.START);
        }
    }

    void OnButton_btn_close(GameObject btnobj)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    void OnButton_tab1(GameObject btnobj)
    {
        // When the guide manager takes the touch, the tab does not change.
        if(GameGuideManager.Instance().OnTouchButton(name, btnobj.name))
        {
            return;
        }

        RefreshTabData(TAB_TYPE.START);
    }
    void OnButton_tab2(GameObject btnobj)
    {
        if(GameGuideManager.Instance().OnTouchButton(name, btnobj.name))
        {
            return;
        }

        RefreshTabData(TAB_TYPE.TAB_2);
    }
     void OnButton_tab3(GameObject btnobj)
    {
        if(GameGuideManager.Instance().OnTouchButton(name, btnobj.name))
        {
            return;
        }

        RefreshTabData(TAB_TYPE.TAB_3);
    }

    void RefreshTabData(TAB_TYPE type)
    {
        _tabType = type;
        // 갱신
        int grade = -1;
        // Tab to grade index: TAB_3 uses 6, TAB_2 uses 3, the first tab uses 0.
        switch (type)
        {
            case TAB_TYPE.TAB_3: grade = 6; break;
            case TAB_TYPE.TAB_2: grade = 3; break;
            case TAB_TYPE.START:
            default: grade = 0; break;
        }
        if (grade == -1)
        {
            return;
        }
        _lbSkillName.text = GetCharacterSkillName(_arg._characterID, grade);

        for (TAB_TYPE t = TAB_TYPE.START; t < TAB_TYPE.MAX; ++t)
        {
            _btnTab[(int)t].SetOn(t == type);
        }

        _lbSkillDesc.text = GetCharacterSkillDesc(_arg._characterID, grade);
        // The key uses the tab number; for example TAB_3 (value 2) gives char_ability3_onactive.
        string ability = string.Format("char_ability{0}_onactive",(int)type + 1);
        _lbSkillActive.text = StringManager.Instance().GetString(ability);
    }

    string GetCharacterSkillName(int charId, int grade)
    {
        var dic = DataManager.instance._characterSkillMap;

        // Returns an empty name when the character has no skill entry or skillInfos is too short;
        // for example grade 6 needs at least 7 entries.
        if (dic.ContainsKey(charId) && dic[charId].skillInfos.Length > grade)
        {
            string nameKeyString = dic[charId].skillInfos[grade].name;
            return StringManager.Instance().GetString(nameKeyString);
        }

        return string.Empty;
    }
    /// <summary>
    /// Same lookup as GetCharacterSkillName, but it returns the localized description.
    /// </summary>
    string GetCharacterSkillDesc(int charId, int grade)
    {
        var dic = DataManager.instance._characterSkillMap;

        if (dic.ContainsKey(charId) && dic[charId].skillInfos.Length > grade)
        {
            CHARACTER_SKILL_INFO skillInfo = dic[charId];
            SKILL_INFO item = skillInfo.skillInfos[grade];

            return StringManager.Instance().GetString(item.desc);
        }

        return string.Empty;
    }
}
