/*
 * Shows the skill deck choice before a match starts, with a seven-second countdown. Awake starts
 * the countdown coroutine. Initialize selects the deck stored in GameGlobal, attaches the skill
 * equip panel, and fills the map, class, mode and maximum JOY labels from GameGlobal's RoomInfo.
 * When the countdown reaches zero or the start button is pressed, the popup sends the selected
 * deck index to the server, turns off UI camera input, closes itself and changes to the game
 * scene; sceneChangeCalled lets that happen only once. The coroutine first touches lblTimer after
 * a one-second wait, so Initialize must have run by then.
 */
using UnityEngine;
using System.Collections;
using GodLib;

public class Setting_Skill_Popup : POPUP_Base
{
    /// <summary>
    /// String key for the toast shown when a preset button's deck cannot be shown.
    /// </summary>
    private const string EmptyDeckStrKey = "QuickMatching_NotGenerated_SCDeck";
    /// <summary>
    /// Countdown length in seconds; also the starting text of the timer label.
    /// </summary>
    private const float WaitStartTime = 7f;

    /// <summary>
    /// Zero-based preset index, 0 to 2, sent to the server when the match starts.
    /// </summary>
    private int selectedDeckIndex;
    private UILabel lblTimer;
    /// <summary>
    /// Set once the equip request and scene change have been issued, so the timer and the start
    /// button cannot both issue them.
    /// </summary>
    private bool sceneChangeCalled;

    private GUISkillEquip_SettingSkill guiSkillEquip;
    private GameObject goDetailInfo;

    private UISprite sprOriginalMap;
    private UISprite sprSmallMap;

    private UILabel lblClass;
    private UILabel lblDesc;
    private UILabel lblMap;
    private UILabel lblMode;

    public override void Initialize()
    {
        base.Initialize();
        // Only toggles the preset markers and stores the index. It must run before
        // guiSkillEquip.Initialize, which receives selectedDeckIndex.
        SelectDeck(GameGlobal.Instance().SkillDeckInfo.index);

        lblTimer = util.GetComponent<UILabel>(gameObject, "time/time_num");
        lblTimer.text = WaitStartTime.ToString();

        sprOriginalMap = util.GetComponent<UISprite>(gameObject, "info/sp_original");
        sprSmallMap = util.GetComponent<UISprite>(gameObject, "info/sp_compact");

        lblClass = util.GetComponent<UILabel>(gameObject, "info/lb_class");
        lblDesc = util.GetComponent<UILabel>(gameObject, "info/lb_desc");
        lblMap = util.GetComponent<UILabel>(gameObject, "info/lb_map");
        lblMode = util.GetComponent<UILabel>(gameObject, "info/lb_mode");

        //select deck
        UIEventListener.Get(util.Find(gameObject, "skill/card_preset/btn_preset1")).onClick = OnButton_btn_selectDeck_1;
        UIEventListener.Get(util.Find(gameObject, "skill/card_preset/btn_preset2")).onClick = OnButton_btn_selectDeck_2;
        UIEventListener.Get(util.Find(gameObject, "skill/card_preset/btn_preset3")).onClick = OnButton_btn_selectDeck_3;

        //Start
        UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_start;

        var roomInfo = GameGlobal.Instance().RoomInfo;

        var guiObj = util.Find(gameObject, "skill");
        guiSkillEquip = guiObj.AddComponent<GUISkillEquip_SettingSkill>();
        guiSkillEquip.Initialize(this, selectedDeckIndex, roomInfo);

        // Map 3 shows the compact map sprite and map 1 the original. Any other id only logs a
        // warning and leaves both sprites and lblMap as they are.
        if (roomInfo.mapID == 3)
        {
            sprOriginalMap.gameObject.SetActive(false);
            sprSmallMap.gameObject.SetActive(true);

            lblMap.text = StringManager.Instance().GetString("name_small_map");
        }
        else if(roomInfo.mapID == 1)
        {
            sprOriginalMap.gameObject.SetActive(true);
            sprSmallMap.gameObject.SetActive(false);

            lblMap.text = StringManager.Instance().GetString("name_original_map");
        }
        else
        {
            MLog.LogWarning("not expected map type: " + ((Define.MAP_ID)roomInfo.mapID).ToString());
        }

        // The class comes from Setting_Popup.GetClassType, so unlisted play types are labelled as
        // rookie. The string keys are not in class order: GRANDSLAM uses Context_6 and UNIVERSE
        // uses Context_5.
        var classType = Setting_Popup.GetClassType((Define.PLAY_TYPE)roomInfo.playType);
        switch(classType)
        {
            case Define.CLASS_TYPE.ROOKIE:
                lblClass.text = StringManager.Instance().GetString("QuickMatching_Map_Select_Context_1");
                break;
            case Define.CLASS_TYPE.ADVANCED:
                lblClass.text = StringManager.Instance().GetString("QuickMatching_Map_Select_Context_2");
                break;
            case Define.CLASS_TYPE.PROFESSIONAL:
                lblClass.text = StringManager.Instance().GetString("QuickMatching_Map_Select_Context_3");
                break;
            case Define.CLASS_TYPE.MASTER:
                lblClass.text = StringManager.Instance().GetString("QuickMatching_Map_Select_Context_4");
                break;
            case Define.CLASS_TYPE.GRANDSLAM:
                lblClass.text = StringManager.Instance().GetString("QuickMatching_Map_Select_Context_6");
                break;
            case Define.CLASS_TYPE.UNIVERSE:
                lblClass.text = StringManager.Instance().GetString("QuickMatching_Map_Select_Context_5");
                break;
        }

        // When no grade info exists for the play type, lblDesc keeps its prefab text. Otherwise
        // the maximum JOY is formatted as money and passed as the argument of the description
        // string.
        var gradeInfo = DataManager.instance.GetClassGradeInfo(roomInfo.playType);
        if(gradeInfo != null)
        {
            var joyText = StringManager.Instance().GetStringFromMoney(gradeInfo.gainJoyMax);
            lblDesc.text = StringManager.Instance().GetString("QuickMatching_MaxGetJOY_Context", joyText);
        }

        // Three-player individual types use Mode_Select_Context_2, four-player team and guild
        // types use Context_3, and two-player types use Context_1. Any other type is logged as an
        // error and lblMode is left unchanged.
        switch ((Define.PLAY_TYPE)roomInfo.playType)
        {
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_HEAVEN:
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3:
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_HEAVEN:
                
                lblMode.text = StringManager.Instance().GetString("QuickMatching_Mode_Select_Context_2");
                break;
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_HEAVEN:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR:
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4:
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4:
            
                lblMode.text = StringManager.Instance().GetString("QuickMatching_Mode_Select_Context_3");
                break;
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ROOKIE:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ADVANCED:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_PRO:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_MASTER:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_GRAND:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_UNIVERS:
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_HEAVEN:
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2:
            
                lblMode.text = StringManager.Instance().GetString("QuickMatching_Mode_Select_Context_1");
                break;

            default:
                MLog.LogError("not expected map type: " + ((Define.PLAY_TYPE)roomInfo.playType).ToString());
                break;
        }
    }

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake(); // _BindComponent = false 이면 팝업 오브젝트속 컴포넌트 바인딩하지 않는다.

        // Started by name so that OnButton_btn_start can stop it with StopCoroutine(string), which
        // in Unity stops only coroutines started by name.
        StartCoroutine("Co_CheckStartTime");
    }

    /// <summary>
    /// Ticks once a second in scaled time, so the label reads 6, 5 and so on down to 0 after seven
    /// waits. The loop ends exactly at 0 because subtracting 1 from 7 is exact in float. After
    /// that, unless the start button already acted, it runs the same start sequence as
    /// OnButton_btn_start.
    /// </summary>
    IEnumerator Co_CheckStartTime()
    {
        var waitTime = WaitStartTime;
        while(waitTime > 0)
        {
            yield return new WaitForSeconds(1f);
            waitTime -= 1.0f;

            lblTimer.text = waitTime.ToString();
        }

        lblTimer.text = 0.ToString();

        if(sceneChangeCalled == false)
        {
            NetworkProcess.Instance().Send_CG_GAME_EQUIP_USER_SKILLCARD(selectedDeckIndex);
            sceneChangeCalled = true;

            // Input is turned off before the close, so no other button can be pressed while the
            // popup closes and the scene changes.
            GameGlobal.Instance().SetActiveUICameraInput(false);
            
            // The scene change runs in the close callback, so it happens only after the popup has
            // closed.
            PopupManager.ClosePopupAndCallback(_PopupInfo, gameObject, () =>
            {
                GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GAME);
            });
        }
    }

    /// <summary>
    /// Opens the large skill card popup for one card. If the popup or its Skill_Large_Popup
    /// component is missing, nothing more happens.
    /// </summary>
    public void ShowDetailInfo(SkillCard skillCard)
    {
        var obj = PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.SKILL_LARGE });
        if(obj != null)
        {
            var skill_large = obj.GetComponent<Skill_Large_Popup>();
            if(skill_large != null)
            {
                skill_large.Set(goDetailInfo, skillCard);
            }
        }
    }
    
    /// <summary>
    /// Marks one of the three preset buttons as selected and the others as deselected. Button paths
    /// are numbered from 1, so deckIndex 1 lights btn_preset2. An index outside 0 to 2 deselects
    /// all three but is still stored.
    /// </summary>
    void SelectDeck(int deckIndex)
    {
        for(int i = 0; i < 3; ++i)
        {
            var selectPath = string.Format("skill/card_preset/btn_preset{0}/select", i + 1);
            var deselectPath = string.Format("skill/card_preset/btn_preset{0}/deselect", i + 1);
            if(deckIndex == i)
            {
                util.Find(gameObject, selectPath).SetActive(true);
                util.Find(gameObject, deselectPath).SetActive(false );
            }
            else
            {
                util.Find(gameObject, selectPath).SetActive(false);
                util.Find(gameObject, deselectPath).SetActive(true);
            }
        }

        selectedDeckIndex = deckIndex;
    }
    
    /// <summary>
    /// Deck 0 becomes the selected deck only when the equip panel can show it. Otherwise a toast is
    /// shown and the selection stays as it was. The other two preset handlers do the same for decks
    /// 1 and 2.
    /// </summary>
    void OnButton_btn_selectDeck_1(GameObject go)
    {
        if(guiSkillEquip.TryShowDeck(0) == true)
        {
            SelectDeck(0);
        }
        else
        {
            PopupManager.ShowToastID(EmptyDeckStrKey);
        }
    }
    
    void OnButton_btn_selectDeck_2(GameObject go)
    {
        if (guiSkillEquip.TryShowDeck(1) == true)
        {
            SelectDeck(1);
        }
        else
        {
            PopupManager.ShowToastID(EmptyDeckStrKey);
        }
    }
    
    void OnButton_btn_selectDeck_3(GameObject go)
    {
        if (guiSkillEquip.TryShowDeck(2) == true)
        {
            SelectDeck(2);
        }
        else
        {
            PopupManager.ShowToastID(EmptyDeckStrKey);
        }
    }
    
    void OnButton_btn_start(GameObject go)
    {
        // Stopping the countdown first keeps it from running the start sequence again.
        // sceneChangeCalled also covers the case where the timer already finished.
        StopCoroutine("Co_CheckStartTime");

        if(sceneChangeCalled == false)
        {
            NetworkProcess.Instance().Send_CG_GAME_EQUIP_USER_SKILLCARD(selectedDeckIndex);
            sceneChangeCalled = true;
            GameGlobal.Instance().SetActiveUICameraInput(false);
            PopupManager.ClosePopupAndCallback(_PopupInfo, gameObject, () =>
            {
                GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GAME);
            });
        }
    }
}
