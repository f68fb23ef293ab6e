/*
 * Runs a three-step setting popup whose step panels are attached as components at runtime and
 * handed a reference back to this popup. On open it either shows step 0 in guild or map mode, or
 * it restores the step and step types saved in the buy popup's argument when the popup argument
 * says it came back from the instance item buy popup. ShowInstancePopup is the outgoing half of
 * that round trip: it packs the current step and the step 0 and 1 types into a buy popup argument,
 * then deactivates this popup instead of closing it. The ChangeGradeTypeFor methods take the class
 * of the grade type stored in GameGlobal, pick the play type of another match mode for that class,
 * and write it back to GameGlobal.
 */
using UnityEngine;

public class Setting_Popup : POPUP_Base
{
    /// <summary>
    /// Cast from PopupInfo.arg in OnInitialized and null until then.
    /// </summary>
    public Setting_Popup.ARG _Arg;

    /// <summary>
    /// Public, but filled by InitComponent with components added at runtime rather than assigned in
    /// the scene; each step receives this popup through Initialize.
    /// </summary>
    public GUIPopupSettingStep0 _Step0;
    public GUIPopupSettingStep1 _Step1;
    public GUIPopupSettingStep2 _Step2;

    private GameObject _goPrev;
    private GameObject _goClose;

    /// <summary>
    /// Index of the visible step, 0 to 2, on which the back and close buttons branch. Inside this
    /// class only ShowByInstancePopup writes it; other code can move it through the public _CurStep
    /// setter.
    /// </summary>
    private int _curStep;
    public int _CurStep
    {
        get
        {
            return _curStep;
        }
        set
        {
            _curStep = value;
        }
    }
    
    public class Btn
    {
        public GameObject _Go;
    }

    /// <summary>
    /// Carried in PopupInfo.arg. _InstancePopupArg is read only when _IsInstancePopup is true.
    /// </summary>
    public class ARG
    {
        public bool _IsFree;
        public bool _IsGuild;
        public bool _IsInstancePopup;
        public Instance_Item_Buy_Popup.ARG _InstancePopupArg;
    }

    protected override void Awake()
    {
        // With base binding off, the child objects are located by path in InitComponent instead.
        _BindComponent = false;
        base.Awake(); // _BindComponent = false 이면 팝업 오브젝트속 컴포넌트 바인딩하지 않는다.
    }
    
    private void InitComponent()
    {
        // AddComponent attaches a new component on every call, and OnInitialized is the only
        // caller here.
        _Step0 = util.Find(gameObject, "Anchor/step0").AddComponent<GUIPopupSettingStep0>();
        _Step1 = util.Find(gameObject, "Anchor/step1").AddComponent<GUIPopupSettingStep1>();
        _Step2 = util.Find(gameObject, "Anchor/step2").AddComponent<GUIPopupSettingStep2>();
        
        // Steps are initialized only after all three have been added, so every _Step field is
        // already set when any step receives this popup.
        _Step0.Initialize(this);
        _Step1.Initialize(this);
        _Step2.Initialize(this);
        
        _goClose = util.Find(gameObject, "Anchor/btn_close");
        UIEventListener.Get(_goClose).onClick = OnButton_btn_close;

        _goPrev = util.Find(gameObject, "Anchor/btn_prev");
        UIEventListener.Get(_goPrev).onClick = OnButton_btn_prev;
        // Registers the back button handler by method name, so this string has to match the name
        // of OnButton_btn_prev.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_prev", 0f, null);
	}

    public override void OnInitialized()
    {
        base.OnInitialized();
        // InitComponent has to run before anything below, because the step and button fields used
        // next are only assigned there.
        InitComponent();
        
        // The caller must put a Setting_Popup.ARG into PopupInfo.arg; with any other object the as
        // cast yields null and reading _Arg._IsInstancePopup below throws.
        _Arg = _PopupInfo.arg as Setting_Popup.ARG;
        
        // All three steps start hidden so that only the one chosen below becomes visible.
        _Step0.gameObject.SetActive(false);
        _Step1.gameObject.SetActive(false);
        _Step2.gameObject.SetActive(false);
        
        // Opening this popup resets shared GameGlobal state: the instance dictionary is emptied
        // and the player is marked as host.
        GameGlobal.Instance()._curInstanceDic.Clear();
        GameGlobal.Instance().isHost = true;
        
        if (_Arg._IsInstancePopup) // 인스턴스(아이템) 구매 팝업에서 넘어왔을때
        {
            ShowByInstancePopup( _Arg._InstancePopupArg );
        }
        else
        {
            // Both branches activate step 0; only the type passed to Show differs.
            if (_Arg._IsGuild)
            {
                _Step0.gameObject.SetActive(true);
                _Step0.Show(GUIPopupSettingStep0.TYPE.GUILD);
            }
            else
            {
                _Step0.gameObject.SetActive(true);
                _Step0.Show(GUIPopupSettingStep0.TYPE.MAP);
            }
        }
    }

    /// <summary>
    /// Restores the state captured by ShowInstancePopup, reactivating the popup first because
    /// ShowInstancePopup deactivated it. Step 2 is shown with the type it already holds, and a step
    /// value outside 0 to 2 shows no step. Example: a saved step of 1 with _Step1Type T sets
    /// _curStep to 1 and calls _Step1.Show(T).
    /// </summary>
    public void ShowByInstancePopup(Instance_Item_Buy_Popup.ARG arg)
    {
        gameObject.SetActive(true);
        
        _curStep = arg._SettingPopupStep;
        _Step0._Type = arg._Step0Type;
        _Step0._SelectType = arg._Step0SelectType;
        _Step1._Type = arg._Step1Type;
        _Step1._SelectType = arg._Step1SelectType;

        if (arg._SettingPopupStep == 0)
        {
            _Step0.Show(_Step0._Type);
        }
        else if (arg._SettingPopupStep == 1)
        {
            _Step1.Show(_Step1._Type);
        }
        else if (arg._SettingPopupStep == 2)
        {
            _Step2.Show(_Step2._Type);
        }
    }

    /// <summary>
    /// Opens the instance item buy popup with a snapshot of the current step and the step 0 and 1
    /// types and selections, which later comes back through ShowByInstancePopup. This popup is only
    /// deactivated, not closed, so its steps keep their state for the return.
    /// </summary>
    public void ShowInstancePopup(bool isHost, bool isGuest)
    {
        Instance_Item_Buy_Popup.ARG arg = new Instance_Item_Buy_Popup.ARG();
        arg._SettingPopupStep = _CurStep;
        arg._Step0Type = _Step0._Type;
        arg._Step0SelectType = _Step0._SelectType;
        arg._Step1Type = _Step1._Type;
        arg._Step1SelectType = _Step1._SelectType;
        PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM, arg = arg });

        // The new popup is looked up by type after ShowPopupEx. When it is not found, SetData is
        // skipped, but this popup is still hidden.
        Instance_Item_Buy_Popup popup =
            PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM) as Instance_Item_Buy_Popup;
        
        if (popup != null)
        {
            // SetData takes the guest flag before the host flag, which is the reverse of this
            // method's parameter order.
            popup.SetData(GameGlobal.Instance().currentGradeType, isGuest, isHost);
        }
        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes shared state held by GameGlobal, not by this popup.
    /// </summary>
    public void SetCurGradeType(Define.PLAY_TYPE playType)
    {
        GameGlobal.Instance().SetCurGradeType(playType);
    }

    public void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
    
    /// <summary>
    /// Steps back one panel: it goes from 2 to 1 or from 1 to 0, and it closes the popup from 0. It
    /// reads _CurStep but does not change it, and any other value does nothing. Before that it
    /// calls SetComponentEvent with the same name and delay used at registration.
    /// </summary>
    private void OnButton_btn_prev(GameObject go)
    {
        BackButtonController.instance.SetComponentEvent(this, "OnButton_btn_prev", 0f);

        if (_CurStep == 2)
        {
            _Step2.Hide();
            _Step1.Show(_Step1._Type);
        }
        else if (_CurStep == 1)
        {
            _Step1.Hide();
            _Step0.Show(_Step0._Type);
        }
        else if (_CurStep == 0)
        {
            Close();
            return;
        }
    }

    private void OnButton_btn_close(GameObject go)
    {
        // 대전채널이나 랭킹일대 1:1, 3인 0단계의 경우는 듀얼매칭이나 개인전 매칭을 하는 중이면 팝업을 닫을 수 없다
        if (_CurStep == 0 && _Step0.IsTouchEnabled() == false)
        {
            return;
        }
        
        // On steps 1 and 2 the touch check is skipped, so the popup always closes.
        Close();
    }

    /// <summary>
    /// These let the step panels show or hide the back and close buttons. Both need InitComponent
    /// to have run, since the button objects are found there.
    /// </summary>
    public void PrevButtonSetActive(bool flag)
    {
        _goPrev.SetActive(flag);
    }

    public void CloseButtonSetActive(bool flag)
    {
        _goClose.SetActive(flag);
    }

    /// <summary>
    /// Keeps the class of the current grade type and switches the mode to one on one. Example:
    /// PLAY_TYPE_FAKE_USER_TEAM_4_MASTER gives CLASS_TYPE.MASTER, so the new type is
    /// PLAY_TYPE_GRADE_DUEL_2_MASTER. GetClassType returns only the six classes handled here, so a
    /// grade type is always set.
    /// </summary>
    public void ChangeGradeTypeFor_Ranking_1vs1()
    {
        Define.CLASS_TYPE classType = GetClassType(GameGlobal.Instance().currentGradeType);

        switch (classType)
        {
            case Define.CLASS_TYPE.ROOKIE:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ROOKIE);
                break;
            case Define.CLASS_TYPE.ADVANCED:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ADVANCED);
                break;
            case Define.CLASS_TYPE.PROFESSIONAL:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_PRO);
                break;
            case Define.CLASS_TYPE.MASTER:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_MASTER);
                break;
            case Define.CLASS_TYPE.GRANDSLAM:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_GRAND);
                break;
            case Define.CLASS_TYPE.UNIVERSE:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_UNIVERS);
                break;
        }
    }

    /// <summary>
    /// Same mapping for the three-player individual mode, except that a rookie gets the NEWBE
    /// variant while GameGlobal flags the player as newbie class.
    /// </summary>
    public void ChangeGradeTypeFor_Ranking_1vs1vs1()
    {
        Define.CLASS_TYPE classType = GetClassType(GameGlobal.Instance().currentGradeType);
        switch (classType)
        {
            case Define.CLASS_TYPE.ROOKIE:
                if (GameGlobal.Instance()._IsNewbieClass)
                {
                    SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE);
                }
                else
                {
                    SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE);
                }
                break;
            case Define.CLASS_TYPE.ADVANCED:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED);
                break;
            case Define.CLASS_TYPE.PROFESSIONAL:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO);
                break;
            case Define.CLASS_TYPE.MASTER:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER);
                break;
            case Define.CLASS_TYPE.GRANDSLAM:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND);
                break;
            case Define.CLASS_TYPE.UNIVERSE:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS);
                break;
        }
    }

    /// <summary>
    /// Same mapping for the four-player team mode. Example: PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR
    /// counts as master and becomes PLAY_TYPE_GRADE_TEAM_4_MASTER.
    /// </summary>
    public void ChangeGradeTypeFor_Ranking_2vs2()
    {
        Define.CLASS_TYPE classType = GetClassType(GameGlobal.Instance().currentGradeType);
        switch (classType)
        {
            case Define.CLASS_TYPE.ROOKIE:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE);
                break;
            case Define.CLASS_TYPE.ADVANCED:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ADVANCED);
                break;
            case Define.CLASS_TYPE.PROFESSIONAL:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_PRO);
                break;
            case Define.CLASS_TYPE.MASTER:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_MASTER);
                break;
            case Define.CLASS_TYPE.GRANDSLAM:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GRAND);
                break;
            case Define.CLASS_TYPE.UNIVERSE:
                SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_UNIVERS);
                break;
        }
    }
    
    /// <summary>
    /// Groups grade and fake-user play types by class. PLAY_TYPE_AI_2 counts as rookie, and the
    /// guild minor and major team types count as professional and master. Any other play type, such
    /// as the free modes or the HEAVEN types, falls through to ROOKIE, so the result is always one
    /// of the six classes. Setting_Skill_Popup also uses it to label the room's class.
    /// </summary>
    public static Define.CLASS_TYPE GetClassType(Define.PLAY_TYPE playType)
    {
        switch (playType)
        {
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_AI_2:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_ROOKIE:
                return Define.CLASS_TYPE.ROOKIE;

            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_ADVANCED:
                return Define.CLASS_TYPE.ADVANCED;

            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_PRO:
                return Define.CLASS_TYPE.PROFESSIONAL;

            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_MASTER:
                return Define.CLASS_TYPE.MASTER;

            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_GRAND:
                return Define.CLASS_TYPE.GRANDSLAM;
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_UNIVERS:
                return Define.CLASS_TYPE.UNIVERSE;
        }

        return Define.CLASS_TYPE.ROOKIE;
    }
}
