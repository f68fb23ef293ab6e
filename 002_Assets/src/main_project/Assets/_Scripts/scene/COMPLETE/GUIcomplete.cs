/*
 * Shows completion entries that GameGlobal's _completeItemManager keeps in six dictionaries, one
 * for each tab, together with the reward of the selected entry. Awake binds every scene object
 * once through InitComponent. Each OnEnable hides the old rows and opens the NO_LIMIT tab through
 * InitData. In LateUpdate, limited entries whose end time has passed are removed from the
 * manager's maps and the manager is flagged dirty. The next dirty pass rebuilds the current tab,
 * switches to another non-empty tab, or goes back to the lobby when every map is empty. A reward
 * claim plays a count effect on each matching part row and then a particle effect, and a click on
 * an input blocker can skip both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;


/// <summary>
/// UIRootEx's Awake runs inside this class's Awake. Every list shown here is read from
/// GameGlobal.Instance()._completeItemManager on each refresh, so this component holds only view
/// state: the open tab, the selected row and the bound widgets.
/// </summary>
public class GUIcomplete : UIRootEx
{
	/// <summary>
	/// Each value except NONE and NO_LIMIT_VIP maps to one dictionary in the manager and one BtnTab
	/// field. NONE means no tab is open yet: OnEnable sets it so SetTab's same-tab check cannot
	/// match. The default branches of UpdateConfrim and UpdateTabMark(CompleteTab) handle NONE by
	/// refreshing every map.
	/// </summary>
	private enum CompleteTab
	{
        NONE,
        NO_LIMIT,
        LIMIT,
        LIMIT_VIP,
        NO_LIMIT_VIP,
        LIMIT_CHARACTER,
        LIMIT_SKILL_CARD,
        LIMIT_SEASON,
	}
#region Private Variables
    /// <summary>
    /// Wraps one tab button. Its "on" and "off" children show the selected or unselected look, and
    /// its "ico_reward" child is the marker for completed entries that are not yet confirmed.
    /// </summary>
    private class BtnTab
    {
        public GameObject _Go;
        private GameObject _goOn;
        private GameObject _goOff;
        private GameObject _go_exist_complete;

        public BtnTab()
        {
        }
        /// <summary>
        /// Looks up the three child objects by name under the given button. Any of them can come
        /// back null, and the other methods check for that before touching them.
        /// </summary>
        public void Init(GameObject go)
        {
            _Go     = go;
            _goOn   = util.Find(go, "on", false);
            _goOff  = util.Find(go, "off", false);
            _go_exist_complete = util.Find(go, "ico_reward", false);
        }
        /// <summary>
        /// Shows "on" and hides "off" for true, and the reverse for false. The call does nothing
        /// unless both children were found, which includes a BtnTab whose Init never ran, such as
        /// _tab_btn_no_limit_vip_tab in InitComponent.
        /// </summary>
        public void SetActive(bool flag)
        {
            if (_goOn != null && _goOff != null)
            {
                _goOn.SetActive(flag);
                _goOff.SetActive(!flag);
            }
        }
        /// <summary>
        /// Shows or hides the reward marker. It does nothing when Init found no "ico_reward" child
        /// or never ran.
        /// </summary>
        public void ExistComplete(bool exist)
        {
            if (_go_exist_complete != null)
            {
                _go_exist_complete.SetActive(exist);
            }
        }
    }

    /// <summary>
    /// _scroll_view_root and _scroll_view_grid point at the same Grid object. The root transform is
    /// used to walk and hide child rows, and the UIGrid is used to lay them out again in
    /// ResetScroll.
    /// </summary>
    class CompleteScrollViewData
    {
        public Transform    _scroll_view_root;
        public UIScrollView _scroll_view;
        public UIGrid       _scroll_view_grid;
    }
    /// <summary>
    /// Labels and containers of the header above the part list. Whole GameObjects are kept so that
    /// the remain-time and success-count blocks can be hidden rather than left with empty text.
    /// </summary>
    class CompleteItemMainData
    {
        public UILabel      _ui_label_complete_name;
        public UILabel      _ui_label_success_count;
        public UILabel      _ui_label_remain_time;
        public GameObject   _ui_go_remain_time;
        public GameObject   _ui_go_success_count;
    }
    /// <summary>
    /// Widgets of the reward panel. SetRewardData hides the item, character and skill-card views
    /// and then shows exactly one of them for the current reward type.
    /// </summary>
    class CompleteItemRewardData
    {
        public UILabel      _ui_label_text_item_count;
        public UITexture    _ui_item_texture;
        public GameObject   _go_item_btn_view;

        public UITexture    _ui_charcter_texture;               // 캐릭터
        public UILabel      _ui_character_level;
        public UITexture    _ui_skill_card_texture;             // 스킬

		/// <summary>
		/// Filled in InitComponent from ".../skill_texture/2star" up to "6star", so index i holds
		/// the "(i+2)star" object. For example, index 0 is "2star" and index 4 is "6star".
		/// </summary>
		public GameObject[] _go_skill_card_grade = new GameObject[5];

        public GameObject   _go_skill_card_root;

        /// <summary>
        /// Index i holds ".../star/small/(i+2)star", so index 0 is "2star" and index 3 is "5star".
        /// SetRewardGrade relies on this offset of 2 when it turns a skill-card level into an
        /// index.
        /// </summary>
        public GameObject[] _go_small_grade = new GameObject[4]; // 심플 아이템. 캐릭터, 스킬의 등급
        public GameObject   _go_small_root;                
        /// <summary>
        /// Index 0 is "gold", index 1 is "ple" and index 2 is "dia". SetRewardGrade reaches them
        /// for character grades 4, 5 and 6 through grade - 4.
        /// </summary>
        public GameObject[] _go_large_grade = new GameObject[3];
        public GameObject   _go_large_root;

        /// <summary>
        /// These two buttons are toggled as a pair, and both send clicks to OnButton_btn_reward.
        /// That handler tells them apart only by whether _go_btn_reward_on is active in the
        /// hierarchy.
        /// </summary>
        public GameObject   _go_btn_reward_on;
        public GameObject   _go_btn_reward_off;
        public GameObject   _go_reward_effect;
    }

    /// <summary>
    /// The tab whose dictionary GetCompleteInfo, PostUpdateCompleteLifeTime and the dirty refresh
    /// read from. Only SetTab, OnEnable and InitData assign it.
    /// </summary>
    private CompleteTab     _current_complete_tab;
    private BtnTab          _tab_btn_no_limit         = new BtnTab(); 
    private BtnTab          _tab_btn_limit_tab        = new BtnTab();
    private BtnTab          _tab_btn_no_limit_vip_tab = new BtnTab(); 
    private BtnTab          _tab_btn_limit_vip_tab    = new BtnTab();
    private BtnTab          _tab_btn_limit_character_tab  = new BtnTab();
    private BtnTab          _tab_btn_limit_skill_card_tab = new BtnTab();
    private BtnTab          _tab_btn_limit_season_tab     = new BtnTab();

    /// <summary>
    /// The left list of completion entries. Each row carries a COMPLETE_complete_item_main whose
    /// GetIndex is the key into the current tab's dictionary.
    /// </summary>
    private CompleteScrollViewData      _ui_scroll_view_complete_list      = new CompleteScrollViewData();
    /// <summary>
    /// The list of parts for the selected entry. Each row carries a COMPLETE_complete_item whose
    /// GetInfo type and id are matched against partsInfo when the count effect plays.
    /// </summary>
    private CompleteScrollViewData      _ui_scroll_view_complete_item_list = new CompleteScrollViewData();
    private CompleteItemMainData        _complete_item_main_data           = new CompleteItemMainData();
    private CompleteItemRewardData      _complete_item_reward_data         = new CompleteItemRewardData();

    private Dictionary<string, GameObject> _complete_item_map = new Dictionary<string, GameObject>();

    /// <summary>
    /// Set active while a reward effect runs. A click on it goes to OnButton_skip_reward_effect,
    /// and it is turned off again when the effect finishes, is skipped, or finds no entry to play.
    /// </summary>
    private GameObject  _go_reward_effect_input;
    /// <summary>
    /// The selected row, and the dictionary key of that row. ClearScrollView resets both together,
    /// so a tab change or a rebuild never keeps the selection from the previous list.
    /// </summary>
    private GameObject  _select_complete_object;
    private string      _select_complete_index  = string.Empty;
    #endregion
    /// <summary>
    /// Set only at the end of InitData. It keeps PostUpdateCompleteData from rebuilding the lists
    /// before the first full initialisation has run.
    /// </summary>
    private bool        _init_data;
	#region UIRootEx inherited member methods

    public GUIcomplete()
    {
    }

    /// <summary>
    /// _BindComponent is assigned before base.Awake so the base class sees the value while it runs.
    /// InitComponent then resolves every widget by path only once, so the later methods can use the
    /// cached fields.
    /// </summary>
    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
        InitComponent();
    }
    /// <summary>
    /// Binds widgets by hierarchy path and hooks the click handlers. Most later code dereferences
    /// these fields without null checks, so a path missing from the prefab only shows up when the
    /// screen is used.
    /// </summary>
    private void InitComponent()
    {
        GameObject btn_back = util.Find(gameObject, "AnchorTop/title_title/btn_back", false);
        UIEventListener.Get(btn_back).onClick = OnButton_btn_back;

        _go_reward_effect_input = util.Find(gameObject, "Reward_effect_Input", false); 
        UIEventListener.Get(_go_reward_effect_input).onClick = OnButton_skip_reward_effect;

        _tab_btn_no_limit.Init(util.Find(gameObject, "Anchor/tab/Tap_btn_normal", false));
        UIEventListener.Get(_tab_btn_no_limit._Go).onClick = this.OnButton_btn_tab_no_limit;
        _tab_btn_limit_character_tab.Init(util.Find(gameObject, "Anchor/tab/Tap_btn_character", false));
        UIEventListener.Get(_tab_btn_limit_character_tab._Go).onClick = this.OnButton_btn_tab_limit_character;
        _tab_btn_limit_skill_card_tab.Init(util.Find(gameObject, "Anchor/tab/Tap_btn_skillcard", false));
        UIEventListener.Get(_tab_btn_limit_skill_card_tab._Go).onClick = this.OnButton_btn_tab_limit_skill_card;
        _tab_btn_limit_season_tab.Init(util.Find(gameObject, "Anchor/tab/Tap_btn_event", false));
        UIEventListener.Get(_tab_btn_limit_season_tab._Go).onClick = this.OnButton_btn_tab_limit_season;
        _tab_btn_limit_tab.Init(util.Find(gameObject, "Anchor/tab/Tap_btn_session", false));
        UIEventListener.Get(_tab_btn_limit_tab._Go).onClick = this.OnButton_btn_tab_limit;
        _tab_btn_limit_vip_tab.Init(util.Find(gameObject, "Anchor/tab/Tap_btn_vip", false));
        UIEventListener.Get(_tab_btn_limit_vip_tab._Go).onClick = this.OnButton_btn_tab_limit_vip;

        // The Grid transform is stored so that ClearScrollViewMainItem, SelectFirstCompleteItem
        // and PostUpdateCompleteLifeTime can walk the rows by child index.
        _ui_scroll_view_complete_list._scroll_view_root = util.Find(gameObject, "Anchor/scroll_view_complete_list/Grid", false).transform;
        _ui_scroll_view_complete_list._scroll_view      = util.GetComponent<UIScrollView>(gameObject, "Anchor/scroll_view_complete_list", false);
        _ui_scroll_view_complete_list._scroll_view_grid = util.GetComponent<UIGrid>(gameObject, "Anchor/scroll_view_complete_list/Grid", false);

        _ui_scroll_view_complete_item_list._scroll_view_root = util.Find(gameObject, "Anchor/COMPLETE_LIST/scroll_view_complete_item_list/Grid", false).transform;
        _ui_scroll_view_complete_item_list._scroll_view      = util.GetComponent<UIScrollView>(gameObject, "Anchor/COMPLETE_LIST/scroll_view_complete_item_list", false);
        _ui_scroll_view_complete_item_list._scroll_view_grid = util.GetComponent<UIGrid>(gameObject, "Anchor/COMPLETE_LIST/scroll_view_complete_item_list/Grid", false);

        _complete_item_main_data._ui_label_complete_name    = util.GetComponent<UILabel>(gameObject,"Anchor/COMPLETE_LIST/back/complet_name/name", false);
        _complete_item_main_data._ui_label_success_count    = util.GetComponent<UILabel>(gameObject, "Anchor/COMPLETE_LIST/back/complet_name/num/Label", false);
        _complete_item_main_data._ui_label_remain_time      = util.GetComponent<UILabel>(gameObject, "Anchor/COMPLETE_LIST/back/remain_time", false);
        // The clipping viewport of the part list is pointed at the UI root camera of GUIManager.
        // It needs that camera to project its clip rectangle onto the screen.
        UIViewport uiv = util.GetComponent<UIViewport>(gameObject, "Anchor/COMPLETE_LIST/CameraClipping", false);
        uiv.sourceCamera = GUIManager.Instance._CameraUIRoot;
        _complete_item_main_data._ui_go_remain_time         = util.Find(gameObject, "Anchor/COMPLETE_LIST/back/remain_time", false);
        _complete_item_main_data._ui_go_success_count       = util.Find(gameObject, "Anchor/COMPLETE_LIST/back/complet_name/num", false);

        _complete_item_reward_data._ui_label_text_item_count    = util.GetComponent<UILabel>(gameObject, "Anchor/reward_info/lblItemCount", false);
        _complete_item_reward_data._ui_item_texture             = util.GetComponent<UITexture>(gameObject, "Anchor/reward_info/Item/item_texture", false);
        _complete_item_reward_data._go_item_btn_view            = util.Find(gameObject, "Anchor/reward_info/Item/item_texture/btn_view", false);
        UIEventListener.Get(_complete_item_reward_data._go_item_btn_view).onClick = OnButton_reward_btn_view;

        _complete_item_reward_data._ui_charcter_texture         = util.GetComponent<UITexture>(gameObject, "Anchor/reward_info/Item/char_texture", false);
        _complete_item_reward_data._ui_character_level          = util.GetComponent<UILabel>(gameObject, "Anchor/reward_info/Item/char_texture/info_level/Label", false);
        UIEventListener.Get(util.Find(gameObject, "Anchor/reward_info/Item/char_texture/btn_view", false)).onClick      = OnButton_reward_btn_view;

        _complete_item_reward_data._go_skill_card_root      = util.Find(gameObject, "Anchor/reward_info/Item/skill_texture", false);
        _complete_item_reward_data._ui_skill_card_texture   = util.GetComponent<UITexture>(gameObject, "Anchor/reward_info/Item/skill_texture/Sprite", false);
        // Five iterations bind "2star" to "6star" under skill_texture. This matches the fixed size
        // 5 of _go_skill_card_grade.
        for( int i = 0; i < 5; ++i )
        {
            _complete_item_reward_data._go_skill_card_grade[i]  = util.Find(gameObject, string.Format("Anchor/reward_info/Item/skill_texture/{0}star", i + 2), false);
        }
        UIEventListener.Get(util.Find(gameObject, "Anchor/reward_info/Item/skill_texture/btn_view", false)).onClick    = OnButton_reward_btn_view;

        _complete_item_reward_data._go_large_root           = util.Find(gameObject, "Anchor/reward_info/star/large", false);
        // The large grade objects are bound by fixed names rather than in a loop. Their array
        // order, gold then ple then dia, is what grade - 4 in SetRewardGrade indexes into.
        _complete_item_reward_data._go_large_grade[0]       = util.Find(gameObject, string.Format("Anchor/reward_info/star/large/gold"), true);
        _complete_item_reward_data._go_large_grade[1]       = util.Find(gameObject, string.Format("Anchor/reward_info/star/large/ple"), true);
        _complete_item_reward_data._go_large_grade[2]       = util.Find(gameObject, string.Format("Anchor/reward_info/star/large/dia"), true);

        _complete_item_reward_data._go_small_root           = util.Find(gameObject, "Anchor/reward_info/star/small", false);
        // The loop bound is taken from the array length of 4, so it binds small/2star to
        // small/5star.
        for( int i = 0; i < _complete_item_reward_data._go_small_grade.Length; ++i )
        {
            _complete_item_reward_data._go_small_grade[i]   = util.Find(gameObject, string.Format("Anchor/reward_info/star/small/{0}star", i + 2), true);
        }
        // The "on" button and the background "off" button are both wired to the same handler. A
        // click on the disabled state therefore shows the Craft_Low_Error toast instead of doing
        // nothing.
        _complete_item_reward_data._go_btn_reward_on    = util.Find(gameObject, "Anchor/reward_info/btn_on", false);
        _complete_item_reward_data._go_btn_reward_off   = util.Find(gameObject, "Anchor/reward_info/back/btn", false);
        UIEventListener.Get(_complete_item_reward_data._go_btn_reward_on).onClick   = OnButton_btn_reward;
        UIEventListener.Get(_complete_item_reward_data._go_btn_reward_off).onClick  = OnButton_btn_reward;

        _complete_item_reward_data._go_reward_effect = util.Find(gameObject, "Anchor/reward_info/eff_complete_list_main", false);
    }
    /// <summary>
    /// Runs each time the screen is shown. It hides the rows left from the last visit, rebuilds the
    /// NO_LIMIT tab and registers the back handler.
    /// </summary>
    private void OnEnable()
    {
        MLog.Log("OnEnable: " + _ui_scroll_view_complete_list._scroll_view_root.childCount);
        
        // Resetting to NONE first makes sure a later SetTab(NO_LIMIT) is not dropped by SetTab's
        // same-tab check, even though InitData sets NO_LIMIT directly.
        _current_complete_tab = GUIcomplete.CompleteTab.NONE;
        ClearScrollView();
        InitData();
        
        // Registers the back handler with BackButtonController by its method name,
        // "OnButton_btn_back", so the name must match the method declared below.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back", 0f, null);
    }
    /// <summary>
    /// Drops the selection and hides the rows of both lists. Rows are only deactivated and never
    /// destroyed, so the same children can be reused when a list is refilled.
    /// </summary>
    private void ClearScrollView()
    { 
        _select_complete_index  = string.Empty;
        _select_complete_object = null;
        
        ClearScrollViewMainItem();
        ClearScrollViewItem();
    }
    /// <summary>
    /// Hides every child of the entry grid. Code that looks for a "first" row afterwards checks
    /// activeSelf, so only rows turned on again after this call can be picked.
    /// </summary>
    private void ClearScrollViewMainItem()
    {
        for( int i = 0; i < _ui_scroll_view_complete_list._scroll_view_root.childCount; ++i )
        {
            Transform trans_main_item = _ui_scroll_view_complete_list._scroll_view_root.GetChild(i);
            trans_main_item.gameObject.SetActive(false);
        }
    }
    private void ClearScrollViewItem()
    {
        for( int i = 0; i < _ui_scroll_view_complete_item_list._scroll_view_root.childCount; ++i )
        {
            Transform trans_item = _ui_scroll_view_complete_item_list._scroll_view_root.GetChild(i);
            trans_item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Switches the view to a tab. It clears both lists, sets only the chosen tab's button to its
    /// "on" look, refills the list from that tab's dictionary, selects the first visible row and
    /// finally re-lays both grids. NONE and NO_LIMIT_VIP have no branch, so for them the lists are
    /// only cleared and reset.
    /// </summary>
    private void SetTab(CompleteTab complete_tab)
    {
        // Returning early on the current tab means this method cannot refresh the tab that is
        // already open. PostUpdateCompleteData repeats the branch body inline for that case.
        if( _current_complete_tab == complete_tab )
            return;

        _current_complete_tab = complete_tab;

        // The clear comes before UpdateData so that rows of the previous tab cannot remain visible
        // or be chosen by SelectFirstCompleteItem.
        ClearScrollView();

        if( _current_complete_tab == CompleteTab.NO_LIMIT )
        {
            _tab_btn_limit_tab.SetActive(false);
            _tab_btn_no_limit_vip_tab.SetActive(false);
            _tab_btn_limit_vip_tab.SetActive(false);
            _tab_btn_limit_character_tab.SetActive(false);
            _tab_btn_limit_skill_card_tab.SetActive(false);
            _tab_btn_limit_season_tab.SetActive(false);

            _tab_btn_no_limit.SetActive(true);
            // NO_LIMIT passes no second argument. Only the limited tabs below pass true for
            // do_check_remain_time.
            UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
            SelectFirstCompleteItem(_current_complete_tab);
        }
        else if( _current_complete_tab == CompleteTab.LIMIT )
        {
            _tab_btn_no_limit.SetActive(false);
            _tab_btn_no_limit_vip_tab.SetActive(false);
            _tab_btn_limit_vip_tab.SetActive(false);
            _tab_btn_limit_character_tab.SetActive(false);
            _tab_btn_limit_skill_card_tab.SetActive(false);
            _tab_btn_limit_season_tab.SetActive(false);

            _tab_btn_limit_tab.SetActive(true);
            UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap, true);
            SelectFirstCompleteItem(_current_complete_tab);
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_VIP )
        {
            _tab_btn_no_limit.SetActive(false);
            _tab_btn_limit_tab.SetActive(false);
            _tab_btn_no_limit_vip_tab.SetActive(false);
            _tab_btn_limit_character_tab.SetActive(false);
            _tab_btn_limit_skill_card_tab.SetActive(false);
            _tab_btn_limit_season_tab.SetActive(false);

            _tab_btn_limit_vip_tab.SetActive(true);
            UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap, true);
            SelectFirstCompleteItem(_current_complete_tab);
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_CHARACTER )
        {
            _tab_btn_no_limit.SetActive(false);
            _tab_btn_limit_tab.SetActive(false);
            _tab_btn_no_limit_vip_tab.SetActive(false);
            _tab_btn_limit_vip_tab.SetActive(false);
            _tab_btn_limit_skill_card_tab.SetActive(false);
            _tab_btn_limit_season_tab.SetActive(false);

            _tab_btn_limit_character_tab.SetActive(true);
            UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap, true);
            SelectFirstCompleteItem(_current_complete_tab);
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_SKILL_CARD )
        {
            _tab_btn_no_limit.SetActive(false);
            _tab_btn_limit_tab.SetActive(false);
            _tab_btn_no_limit_vip_tab.SetActive(false);
            _tab_btn_limit_vip_tab.SetActive(false);
            _tab_btn_limit_character_tab.SetActive(false);            
            _tab_btn_limit_season_tab.SetActive(false);

            _tab_btn_limit_skill_card_tab.SetActive(true);
            UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap, true);
            SelectFirstCompleteItem(_current_complete_tab);
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_SEASON )
        {
            _tab_btn_no_limit.SetActive(false);
            _tab_btn_limit_tab.SetActive(false);
            _tab_btn_no_limit_vip_tab.SetActive(false);
            _tab_btn_limit_vip_tab.SetActive(false);
            _tab_btn_limit_character_tab.SetActive(false);
            _tab_btn_limit_skill_card_tab.SetActive(false);
            

            _tab_btn_limit_season_tab.SetActive(true);
            UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap, true);
            SelectFirstCompleteItem(_current_complete_tab);
        }

        // Runs after any branch, so both scroll views are re-laid and scrolled back to their start
        // even when no branch matched.
        ResetScroll();
    }
    /// <summary>
    /// The dirty rebuild runs before the lifetime check in each frame. An entry that expires in one
    /// frame sets Dirty there, and the rebuild happens in the next frame's LateUpdate.
    /// </summary>
    private void LateUpdate()
    {
        PostUpdateCompleteData();
        PostUpdateCompleteLifeTime();
    }
    /// <summary>
    /// Rebuilds the open tab when the manager reports IsDirty. If that tab's map is now empty, it
    /// moves to the first non-empty tab in a fixed fallback order. Afterwards it refreshes the
    /// confirm list and all tab markers and calls DirtyClear, so each dirty flag leads to one
    /// rebuild.
    /// </summary>
    private void PostUpdateCompleteData()
    {
        // Skips any dirty flag raised before InitData has finished. That flag stays set and is
        // handled in the first LateUpdate after initialisation.
        if (_init_data == false)
            return;

        if (GameGlobal.Instance()._completeItemManager.IsDirty())
        {
            MLog.Log("PostUpdateCompleteData");
            // Hides both lists and drops the selection before any branch. Both the inline refresh
            // and the SetTab fallbacks therefore start from empty lists.
            ClearScrollView();

            if (_current_complete_tab == CompleteTab.NO_LIMIT)
            {
                // The body is copied from SetTab instead of calling SetTab(NO_LIMIT), because
                // SetTab would return at once for the tab that is already open.
                if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0)
                {
                    _tab_btn_limit_tab.SetActive(false);
                    _tab_btn_limit_vip_tab.SetActive(false);
                    _tab_btn_no_limit_vip_tab.SetActive(false);
                    _tab_btn_limit_character_tab.SetActive(false);
                    _tab_btn_limit_skill_card_tab.SetActive(false);
                    _tab_btn_limit_season_tab.SetActive(false);

                    _tab_btn_no_limit.SetActive(true);
                    UpdateData(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
                    SelectFirstCompleteItem(_current_complete_tab);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0) 
                {
                    SetTab(CompleteTab.LIMIT_CHARACTER);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SKILL_CARD);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SEASON);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_VIP);
                }
                else
                {
                    // No tab has entries left, so the screen is left for the lobby. The confirm
                    // and marker updates and DirtyClear below still run in this same call.
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                }
            }
            else if (_current_complete_tab == CompleteTab.LIMIT_CHARACTER)
            {
                if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0)
                {
                    _tab_btn_no_limit.SetActive(false);
                    _tab_btn_limit_tab.SetActive(false);
                    _tab_btn_limit_vip_tab.SetActive(false);
                    _tab_btn_no_limit_vip_tab.SetActive(false);
                    _tab_btn_limit_skill_card_tab.SetActive(false);
                    _tab_btn_limit_season_tab.SetActive(false);

                    _tab_btn_limit_character_tab.SetActive(true);
                    UpdateData(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap, true);
                    SelectFirstCompleteItem(_current_complete_tab);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0) 
                {
                    SetTab(CompleteTab.NO_LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SKILL_CARD);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SEASON);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_VIP);
                }
                else
                {
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                }
            }
            else if (_current_complete_tab == CompleteTab.LIMIT_SKILL_CARD)
            {
                if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
                {
                    _tab_btn_no_limit.SetActive(false);
                    _tab_btn_limit_tab.SetActive(false);
                    _tab_btn_limit_vip_tab.SetActive(false);
                    _tab_btn_no_limit_vip_tab.SetActive(false);
                    _tab_btn_limit_season_tab.SetActive(false);
                    _tab_btn_limit_character_tab.SetActive(false);

                    _tab_btn_limit_skill_card_tab.SetActive(true);
                    UpdateData(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap, true);
                    SelectFirstCompleteItem(_current_complete_tab);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0) 
                {
                    SetTab(CompleteTab.NO_LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_CHARACTER);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SEASON);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_VIP);
                }
                else
                {
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                }
            }
            else if (_current_complete_tab == CompleteTab.LIMIT_SEASON)
            {
                if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
                {
                    _tab_btn_no_limit.SetActive(false);
                    _tab_btn_limit_tab.SetActive(false);
                    _tab_btn_limit_vip_tab.SetActive(false);
                    _tab_btn_no_limit_vip_tab.SetActive(false);
                    _tab_btn_limit_character_tab.SetActive(false);
                    _tab_btn_limit_skill_card_tab.SetActive(false);

                    _tab_btn_limit_season_tab.SetActive(true);
                    UpdateData(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap, true);
                    SelectFirstCompleteItem(_current_complete_tab);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0) 
                {
                    SetTab(CompleteTab.NO_LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_CHARACTER);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SKILL_CARD);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_VIP);
                }
                else
                {
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                }
            }

            else if (_current_complete_tab == CompleteTab.LIMIT)
            {
                if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
                {
                    _tab_btn_no_limit.SetActive(false);
                    _tab_btn_limit_vip_tab.SetActive(false);
                    _tab_btn_no_limit_vip_tab.SetActive(false);
                    _tab_btn_limit_character_tab.SetActive(false);
                    _tab_btn_limit_skill_card_tab.SetActive(false);
                    _tab_btn_limit_season_tab.SetActive(false);

                    _tab_btn_limit_tab.SetActive(true);
                    UpdateData(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap, true);
                    SelectFirstCompleteItem(_current_complete_tab);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0) 
                {
                    SetTab(CompleteTab.NO_LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_CHARACTER);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SKILL_CARD);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SEASON);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_VIP);
                }
                else
                {
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                }
            }
            else if (_current_complete_tab == CompleteTab.LIMIT_VIP)
            {
                if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
                {
                    _tab_btn_no_limit.SetActive(false);
                    _tab_btn_no_limit_vip_tab.SetActive(false);
                    _tab_btn_limit_tab.SetActive(false);
                    _tab_btn_limit_character_tab.SetActive(false);
                    _tab_btn_limit_skill_card_tab.SetActive(false);
                    _tab_btn_limit_season_tab.SetActive(false);

                    _tab_btn_limit_vip_tab.SetActive(true);
                    UpdateData(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap, true);
                    SelectFirstCompleteItem(_current_complete_tab);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0) 
                {
                    SetTab(CompleteTab.NO_LIMIT);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_CHARACTER);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SKILL_CARD);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT_SEASON);
                }
                else if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
                {
                    SetTab(CompleteTab.LIMIT);
                }
                else
                {
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                }
            }

            // Uses _current_complete_tab after any fallback SetTab has run. For NONE or
            // NO_LIMIT_VIP no branch above ran, and UpdateConfrim refreshes all maps through its
            // default branch.
            UpdateConfrim(_current_complete_tab);
            // NONE makes every tab button recompute its reward marker, not only the open one. A
            // rebuild caused by one tab's change can alter the marker of other tabs too.
            UpdateTabMark(CompleteTab.NONE);

            // Cleared only at the end, so a Dirty call made during this rebuild by code outside
            // this method is wiped too. PostUpdateCompleteLifeTime runs after this call, so a
            // Dirty it raises in the same frame survives.
            GameGlobal.Instance()._completeItemManager.DirtyClear();
        }
    }
    /// <summary>
    /// Runs only for the five limited tabs. For each visible entry row it recomputes the time left
    /// from the row's key. A positive value goes to the row and, for the selected row, to the
    /// header. Zero or less flags the manager dirty, and the next rebuild then drops the entry.
    /// </summary>
    private void PostUpdateCompleteLifeTime()
    {
        if( _current_complete_tab == CompleteTab.LIMIT ||
            _current_complete_tab == CompleteTab.LIMIT_VIP ||
            _current_complete_tab == CompleteTab.LIMIT_CHARACTER ||
            _current_complete_tab == CompleteTab.LIMIT_SKILL_CARD ||
            _current_complete_tab == CompleteTab.LIMIT_SEASON )
        {
            for( int i = 0; i < _ui_scroll_view_complete_list._scroll_view_root.childCount; ++i )
            {
                Transform   trans_item = _ui_scroll_view_complete_list._scroll_view_root.GetChild(i);
                // Hidden rows are leftovers from earlier lists and may hold keys no longer in the
                // map, so they are skipped.
                if( trans_item.gameObject.activeSelf == false )
                    continue;

                COMPLETE_complete_item_main complete_time = trans_item.GetComponent<COMPLETE_complete_item_main>();
                if( complete_time != null )
                {
                    // Starts at 0 so that a key missing from the map also counts as expired and
                    // ends in the Dirty call below.
                    long remain_time = 0;
                    if( _current_complete_tab == CompleteTab.LIMIT_CHARACTER )
                    {
                        this.UpdateRemainTime(complete_time.GetIndex(), ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap, ref remain_time);
                    }
                    else if( _current_complete_tab == CompleteTab.LIMIT_SKILL_CARD )
                    {
                        this.UpdateRemainTime(complete_time.GetIndex(), ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap, ref remain_time);
                    }
                    else if( _current_complete_tab == CompleteTab.LIMIT_SEASON )
                    {
                        this.UpdateRemainTime(complete_time.GetIndex(), ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap, ref remain_time);
                    }
                    else if( _current_complete_tab == CompleteTab.LIMIT)
                    {
                        this.UpdateRemainTime(complete_time.GetIndex(), ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap, ref remain_time);
                    }
                    else if( _current_complete_tab == CompleteTab.LIMIT_VIP)
                    {
                        this.UpdateRemainTime(complete_time.GetIndex(), ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap, ref remain_time);
                    }

                    // Example: startEnd 5000 and current UTC 4940 give 60, which is shown on the
                    // row. At 5000 the value is 0, the key has already been removed by
                    // UpdateRemainTime, and the manager is flagged dirty.
                    if( remain_time > 0 )
                    {
                        complete_time.SetRemainTime(remain_time);
                        if( complete_time.GetIndex() == _select_complete_index )
                        {
                            this.SetRemainTime(remain_time);
                        }
                    }
                    else
                    {
                        // The row stays on screen until the next LateUpdate, when
                        // PostUpdateCompleteData clears the lists and rebuilds them from the now
                        // smaller map.
                        GameGlobal.Instance()._completeItemManager.Dirty();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Writes startEnd minus current UTC time into remain_time for the given key and removes the
    /// entry from the manager's own map once that is zero or less. When the key is absent,
    /// remain_time is left as the caller set it. The caller walks UI rows rather than this
    /// dictionary, so removing here does not disturb that loop.
    /// </summary>
    private void UpdateRemainTime(string complete_key, ref Dictionary<string, CompleteInfo> complete_item_info_map, ref long remain_time)
    {
        if( complete_item_info_map.ContainsKey(complete_key) )
        {
            remain_time = complete_item_info_map[complete_key]._complete_item_info.startEnd - TimeManager.GetCurrntUTCTime();
            if( remain_time <= 0 )
            {
                // Because the map is the manager's field passed by ref, the removal is visible to
                // every other tab check and to GetCompleteInfo straight away.
                complete_item_info_map.Remove(complete_key);
            }
        }
    }

    #endregion


    #region Private member methods
    /// <summary>
    /// First fill of the screen on each enable. It opens NO_LIMIT without going through SetTab,
    /// picks the first visible row and refreshes the confirm list and every tab marker. At the end
    /// it sets _init_data, which lets the per-frame dirty rebuild start.
    /// </summary>
    private void InitData()
    {
        _current_complete_tab           = GUIcomplete.CompleteTab.NO_LIMIT;

        _tab_btn_limit_tab.SetActive(false);
        _tab_btn_no_limit_vip_tab.SetActive(false);
        _tab_btn_limit_vip_tab.SetActive(false); 
        _tab_btn_limit_character_tab.SetActive(false);
        _tab_btn_limit_skill_card_tab.SetActive(false);
        _tab_btn_limit_season_tab.SetActive(false);

        _tab_btn_no_limit.SetActive(true);
        UpdateData( ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
        // Same row search as SelectFirstCompleteItem, but it passes is_update_count true and skips
        // the per-tab confirm and marker updates, because the calls after this block cover every
        // tab.
        if( _ui_scroll_view_complete_list._scroll_view_root.childCount > 0 )
        {
            for( int i = 0; i < _ui_scroll_view_complete_list._scroll_view_root.childCount; ++i )
            {
                GameObject complete_object = _ui_scroll_view_complete_list._scroll_view_root.GetChild(i).gameObject;
                if (complete_object.activeSelf == true )
                {
                    _select_complete_object = complete_object;
                    SelectCompleteItem(_select_complete_object, true);
                    break;
                }           
            }
        }
        else
        {
            _select_complete_index = string.Empty;
            _select_complete_object = null;
        }
        // Refreshes the confirm list with NO_LIMIT as the open tab: all its complete entries are
        // added, and incomplete entries of the other tabs are removed.
        UpdateConfrim(CompleteTab.NO_LIMIT);
        UpdateTabMark(CompleteTab.NONE);
        _init_data = true;
        // Hides the skip blocker in case the screen was disabled while a reward effect was still
        // running.
        _go_reward_effect_input.SetActive(false);
     }
    
    /// <summary>
    /// Only removes from the confirm list. It takes out every entry of the map that is not
    /// IsComplete and never adds one, so completed entries of a tab that is not open keep their
    /// current confirm state.
    /// </summary>
    private void UpdateOtherTabConfirm(ref Dictionary<string, CompleteInfo> complete_item_info_map)
    {
        Dictionary<string, CompleteInfo>.Enumerator enumerator = complete_item_info_map.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.IsComplete() == false )
            {
                GameGlobal.Instance()._completeItemManager.RemoveConfirmList(enumerator.Current.Value._complete_item_info.index);
            }
        }
    }
    /// <summary>
    /// Updates confirm state only for entries inside their time window, startTime &lt; now &lt;
    /// startEnd. For example, with startTime 100, startEnd 200 and now 150, an entry is added if
    /// IsComplete and removed if not. At now 250, or at now 100, it is left unchanged.
    /// </summary>
    private void UpdateLimitConfirm(ref Dictionary<string, CompleteInfo> complete_item_info_map)
    {
        Dictionary<string, CompleteInfo>.Enumerator enumerator = complete_item_info_map.GetEnumerator();
        while (enumerator.MoveNext())
        {
            long remain_time = enumerator.Current.Value._complete_item_info.startEnd - TimeManager.GetCurrntUTCTime();
            if (remain_time <= 0)
                continue;

            long time_diff = TimeManager.GetCurrntUTCTime() - enumerator.Current.Value._complete_item_info.startTime;
            if (time_diff <= 0)
                continue;

            if (enumerator.Current.Value.IsComplete())
            {
                GameGlobal.Instance()._completeItemManager.AddConfirmList(enumerator.Current.Value._complete_item_info.index);
            }
            else
            {
                GameGlobal.Instance()._completeItemManager.RemoveConfirmList(enumerator.Current.Value._complete_item_info.index);
            }
        }
    }
    /// <summary>
    /// Brings the manager's confirm list in line with the open tab. Completed entries of that tab
    /// are added (limited ones only inside their time window), and incomplete entries of every
    /// other tab are removed. UpdateTabMark reads IsConfirm afterwards, so this must run first for
    /// the open tab's marker to reflect the view.
    /// </summary>
    private void UpdateConfrim(CompleteTab complete_tab)
    {
        if( complete_tab == CompleteTab.NO_LIMIT )
        {
            Dictionary<string, CompleteInfo>.Enumerator enumerator = GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.IsComplete())
                {
                    GameGlobal.Instance()._completeItemManager.AddConfirmList(enumerator.Current.Value._complete_item_info.index);
                }
                else
                {
                    GameGlobal.Instance()._completeItemManager.RemoveConfirmList(enumerator.Current.Value._complete_item_info.index);
                }
            }

            // Runs for the five other maps. Their completed entries are not added here, so their
            // markers can stay on until their own tab is opened.
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);
        }
        else if( complete_tab == CompleteTab.LIMIT_CHARACTER )
        {
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);

            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);
        }
        else if( complete_tab == CompleteTab.LIMIT_SKILL_CARD )
        {
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);

            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);
        }
        else if( complete_tab == CompleteTab.LIMIT_SEASON)
        {
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);

            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);            
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);
        }
        else if( complete_tab == CompleteTab.LIMIT )
        {
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);

            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);
        }
        else if( complete_tab == CompleteTab.NO_LIMIT_VIP )
        {
            // 비활성화
        }
        else if( complete_tab == CompleteTab.LIMIT_VIP )
        {
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);

            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);
            UpdateOtherTabConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);
        }
        else
        {
            Dictionary<string, CompleteInfo>.Enumerator enumerator = GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.IsComplete())
                {
                    GameGlobal.Instance()._completeItemManager.AddConfirmList(enumerator.Current.Value._complete_item_info.index);
                }
                else
                {
                    GameGlobal.Instance()._completeItemManager.RemoveConfirmList(enumerator.Current.Value._complete_item_info.index);
                }
            }

            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap);
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap);
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap);
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap);
            UpdateLimitConfirm(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap);
        }
    }
    
    /// <summary>
    /// Turns the marker off, then turns it on for the first entry that IsComplete while IsConfirm
    /// reports false, and stops looking at that point. An empty map leaves the marker off.
    /// </summary>
    private void UpdateTabMark(ref Dictionary<string, CompleteInfo> complete_item_info_map, ref BtnTab btn_tab, bool check_end_time)
    {
        btn_tab.ExistComplete(false);
        Dictionary<string, CompleteInfo>.Enumerator enumerator = complete_item_info_map.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // For limited maps, entries outside startTime < now < startEnd are ignored. An entry
            // that has not started or has ended never lights the marker, which matches the window
            // used by UpdateLimitConfirm.
            if (check_end_time == true)
            {
                long limit_time = TimeManager.GetCurrntUTCTime() - enumerator.Current.Value._complete_item_info.startTime;
                if (limit_time <= 0)
                    continue;

                long remain_time = enumerator.Current.Value._complete_item_info.startEnd - TimeManager.GetCurrntUTCTime();
                if (remain_time <= 0 )
                    continue;
            }
            if (enumerator.Current.Value.IsComplete() )
            {
                if( GameGlobal.Instance()._completeItemManager.IsConfirm(enumerator.Current.Value._complete_item_info.index) == false )
                {
                    btn_tab.ExistComplete(true);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Picks the map and button for one tab. The default NONE recomputes all six markers, and
    /// NO_LIMIT_VIP only forces its marker off.
    /// </summary>
    private void UpdateTabMark( CompleteTab complete_tab = CompleteTab.NONE )
    {
        if( complete_tab == CompleteTab.NO_LIMIT )
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap, ref _tab_btn_no_limit, false);
        }
        else if( complete_tab == CompleteTab.LIMIT_CHARACTER )
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap, ref _tab_btn_limit_character_tab, true);
        }
        else if( complete_tab == CompleteTab.LIMIT_SKILL_CARD )
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap, ref _tab_btn_limit_skill_card_tab, true);
        }
        else if( complete_tab == CompleteTab.LIMIT_SEASON )
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap, ref _tab_btn_limit_season_tab, true);
        }
        else if( complete_tab == CompleteTab.LIMIT )
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap, ref _tab_btn_limit_tab, true);
        }
        else if( complete_tab == CompleteTab.LIMIT_VIP )
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap, ref _tab_btn_limit_vip_tab, true);
        }
        else if( complete_tab == CompleteTab.NO_LIMIT_VIP )
        {
            _tab_btn_no_limit_vip_tab.ExistComplete(false);
        }
        else
        {
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap, ref _tab_btn_no_limit, false);
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap, ref _tab_btn_limit_character_tab, true);
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap, ref _tab_btn_limit_skill_card_tab, true);
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap, ref _tab_btn_limit_season_tab, true);
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap, ref _tab_btn_limit_tab, true);
            UpdateTabMark(ref GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap, ref _tab_btn_limit_vip_tab, true);
        }
    }
    #endregion

	#region UI button message handler methods

    /// <summary>
    /// Leaves the screen through GameGlobal's previous-scene call. OnEnable also registers this
    /// method by name with BackButtonController.
    /// </summary>
    private void OnButton_btn_back(GameObject btnobj)
    {
        GameGlobal.Instance().PrevScene();
    }
    /// <summary>
    /// Each tab handler switches only when that tab's map has entries, and shows the Craft_Nolist
    /// toast otherwise. This keeps the user from opening an empty list, even though
    /// PostUpdateCompleteData can still fall back to another tab on its own.
    /// </summary>
    private void OnButton_btn_tab_no_limit(GameObject btnobj)
	{
        if (GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.Count > 0) 
        {
            this.SetTab(GUIcomplete.CompleteTab.NO_LIMIT);
        }
        else
        {
            PopupManager.ShowToast( StringManager.Instance().GetString("Craft_Nolist") );
        }
    }
    private void OnButton_btn_tab_limit_character(GameObject btnobj)
    {
        if (GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.Count > 0)
        {
            this.SetTab(GUIcomplete.CompleteTab.LIMIT_CHARACTER);
        }
        else
        {
            PopupManager.ShowToast(StringManager.Instance().GetString("Craft_Nolist"));
        }
    }
    private void OnButton_btn_tab_limit_skill_card(GameObject btnobj)
    {
        if (GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.Count > 0)
        {
            this.SetTab(GUIcomplete.CompleteTab.LIMIT_SKILL_CARD);
        }
        else
        {
            PopupManager.ShowToast(StringManager.Instance().GetString("Craft_Nolist"));
        }
    }
    private void OnButton_btn_tab_limit_season(GameObject btnobj)
    {
        if (GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.Count > 0)
        {
            this.SetTab(GUIcomplete.CompleteTab.LIMIT_SEASON);
        }
        else
        {
            PopupManager.ShowToast(StringManager.Instance().GetString("Craft_Nolist"));
        }
    }

    private void OnButton_btn_tab_limit(GameObject btnobj)
    {
        if (GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.Count > 0)
        {
            this.SetTab(GUIcomplete.CompleteTab.LIMIT);
        }
        else
        {
            PopupManager.ShowToast(StringManager.Instance().GetString("Craft_Nolist"));
        }
    }
    private void OnButton_btn_tab_limit_vip(GameObject btnobj)
    {
        if (GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.Count > 0)
        {
            this.SetTab(GUIcomplete.CompleteTab.LIMIT_VIP);
        }
        else
        {
            PopupManager.ShowToast(StringManager.Instance().GetString("Craft_Nolist"));
        }
    }

    /// <summary>
    /// Changes the selected entry row. With no selection yet, the clicked row is taken as the
    /// previous one; a click on the row already selected does nothing. The previous row is
    /// deselected, the part list is emptied and re-laid, the new row is selected, and the confirm
    /// list and the open tab's marker are refreshed.
    /// </summary>
    private void OnButton_btn_complete_item(GameObject btn)
    {
        MLog.Log("[GUIcomplete]OnButton_btn_complete_item");

        // With no previous selection, the clicked row is first stored as the previous one, so the
        // Select(false) below hits the clicked row itself before it is selected again.
        if (_select_complete_object == null )
        {
            _select_complete_object = btn;
        }
        else
        {
            if (_select_complete_object == btn )
                return;
        }

        // The row can lack COMPLETE_complete_item_main, in which case the deselect is skipped and
        // the rest runs unchanged.
        COMPLETE_complete_item_main complete_item = _select_complete_object.GetComponent<COMPLETE_complete_item_main>();
        if( complete_item != null )
        {
            complete_item.Select(false);
        }

        // The part rows are hidden and the grid is re-laid and scrolled to its start before the
        // new entry's parts are shown, so no rows from the previous entry remain.
        ClearScrollViewItem();
        _ui_scroll_view_complete_item_list._scroll_view_grid.Reposition();
        _ui_scroll_view_complete_item_list._scroll_view.ResetPosition();

        _select_complete_object = btn;

        SelectCompleteItem(btn, false);

        // Selecting an entry counts as viewing it. UpdateConfrim runs before UpdateTabMark so the
        // marker reads the updated confirm state.
        UpdateConfrim(_current_complete_tab);
        UpdateTabMark(_current_complete_tab);
    }
    /// <summary>
    /// Writes the entry name straight into the header label. The value is not kept anywhere else,
    /// so a list rebuild leaves the previous text until it is set again.
    /// </summary>
    public void SetName(string name)
    {
        _complete_item_main_data._ui_label_complete_name.text = name;
    }
    public void SetRemainTime(long remain_time)
    {
        remain_time = 0;

        if ( remain_time <= 0 )
        {
            _complete_item_main_data._ui_go_remain_time.SetActive(false);
        }
        else
        {
            _complete_item_main_data._ui_go_remain_time.SetActive(true);
            string remain_str = StringManager.Instance().GetString("s1167"); //남음
            string time_str = StringManager.Instance().TimeToStrHM(remain_time);
            if( remain_time > 24 * 60 * 60 ) // 1일이 넘으면
            {
                time_str = StringManager.Instance().TimeToStrDay(remain_time);
            }
            _complete_item_main_data._ui_label_remain_time.text =  string.Format(StringManager.Instance().GetString("Craft_Day_Time"), time_str, remain_str);
        }
    }
    public void SetSuccessCount(int current_count, int max_count)
    {
        max_count = -1;

        if( max_count == -1 )
        {
            _complete_item_main_data._ui_go_success_count.SetActive(false);
        }
        else
        {
            _complete_item_main_data._ui_go_success_count.SetActive(true);
            _complete_item_main_data._ui_label_success_count.text =  string.Format(StringManager.Instance().GetString("Craft_MinMax_Count"), current_count, max_count);
        }
    }

    /// <summary>
    /// Selects the first active row of the entry list, in child order, and then refreshes confirm
    /// state and the tab's marker for that selection. When the grid has children but none is
    /// active, nothing changes; the caller has already cleared the selection through
    /// ClearScrollView.
    /// </summary>
    private void SelectFirstCompleteItem(CompleteTab current_tab)
    {
        if (_ui_scroll_view_complete_list._scroll_view_root.childCount > 0)
        {
            for( int i = 0; i < _ui_scroll_view_complete_list._scroll_view_root.childCount; ++i )
            {
                GameObject complete_object = _ui_scroll_view_complete_list._scroll_view_root.GetChild(i).gameObject;
                if (complete_object.activeSelf == true)
                {
                    _select_complete_object = complete_object;
                    SelectCompleteItem(_select_complete_object, false);
                    UpdateConfrim(_current_complete_tab);
                    UpdateTabMark(_current_complete_tab);
                    break;
                }
            }
        }
        else
        {
            _select_complete_index = string.Empty;
            _select_complete_object = null;
        }
    }
    private void SelectCompleteItem(GameObject select_object, bool is_update_count)
    {
        
    }
    /// <summary>
    /// Maps a reward item type to a string table key. The DICE type and the DICE_DUST_TICKET type
    /// share one key. Any other type returns an empty string, which SetRewardCount treats as having
    /// no count format.
    /// </summary>
    private string GetStringKey(int item_type)
    {
        if( item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_DICE || item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET )
        {
            return "s1978";
        }
        else if( item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST )
        {
            return "s1979";
        }
        else if( item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_JOY )
        {
            return "s1980";
        }
        return string.Empty;
    }
    /// <summary>
    /// Same on/off pairing as the first two lines of SetRewardData, so exactly one of the two
    /// reward buttons is visible.
    /// </summary>
    private void ToggleReward(bool flag)
    {
        _complete_item_reward_data._go_btn_reward_on.SetActive(flag);
        _complete_item_reward_data._go_btn_reward_off.SetActive(!flag);
    }
    /// <summary>
    /// Fills the reward panel. The claim buttons are set, all item, character and skill-card views
    /// are hidden, and then the view for the reward type is shown. The texture path is derived from
    /// the item data when none is passed. The grade stars and the count label are set last.
    /// </summary>
    private void SetRewardData(REWARD_ITEM_INFO reward_item_info, bool can_recieve_reward, string reward_img_path, string reward_count_string_index)
    {
        _complete_item_reward_data._go_btn_reward_on.SetActive(can_recieve_reward);
        _complete_item_reward_data._go_btn_reward_off.SetActive(!can_recieve_reward);

        // Everything is hidden before the type branch, so switching from a skill-card reward to a
        // plain item leaves no skill-card texture behind.
        _complete_item_reward_data._ui_item_texture.gameObject.SetActive(false);
        _complete_item_reward_data._go_item_btn_view.SetActive(false);

        _complete_item_reward_data._ui_charcter_texture.gameObject.SetActive(false);

        _complete_item_reward_data._go_skill_card_root.gameObject.SetActive(false);

        // Skill cards use their own texture and pass the card's level to SetRewardGrade, while the
        // other types pass -1, which shows no grade stars.
        if( reward_item_info.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD )
        {
            _complete_item_reward_data._go_skill_card_root.SetActive(true);
            ITEM_SKILLCARD item_skill_card = null;
            DataManager.instance.GetItemInfo(reward_item_info.reward_iteminfoID, out item_skill_card);
            string name_string = StringManager.Instance().GetString(item_skill_card.nameStrID);
            if( reward_img_path == string.Empty )
            {
                reward_img_path = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, item_skill_card.spriteName);
            }

            UtilForNGUI.SetTexture2(_complete_item_reward_data._ui_skill_card_texture, reward_img_path);

            SetRewardGrade(reward_item_info.reward_ItemType, item_skill_card.level);
            SetRewardCount(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, StringManager.Instance().GetString(item_skill_card.nameStrID), reward_item_info, reward_count_string_index);
        }
        else if( reward_item_info.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET )
        {
            _complete_item_reward_data._ui_item_texture.gameObject.SetActive(true);
            // The view button appears only for a skill-card ticket with a detail record whose
            // lstTicketContainsID does not contain -1. Otherwise it stays hidden from the reset
            // above.
            if( DataManager.instance._mapTicketDetail_SkillCard.ContainsKey(reward_item_info.reward_iteminfoID) )
            {
                TICKET_DETAIL_INFO ticket_detail_info = DataManager.instance._mapTicketDetail_SkillCard[reward_item_info.reward_iteminfoID];
                if( ticket_detail_info.lstTicketContainsID.Contains(-1) == false )
                {
                    _complete_item_reward_data._go_item_btn_view.SetActive(true);
                }
            }
            

            ITEM_SKILLCARD_TICKET item_skill_ticket = null;
            DataManager.instance.GetItemInfo(reward_item_info.reward_iteminfoID, out item_skill_ticket);
            string name_string = StringManager.Instance().GetString(item_skill_ticket.nameStringIndex);
            // An empty path means the caller supplied no image, so the path is built from the
            // ticket's item type and itemInfoID.
            if( reward_img_path == string.Empty )
            {
                reward_img_path = StringManager.Instance().GetTextureNameFromItemType(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET, item_skill_ticket.itemInfoID);
            }
            UtilForNGUI.SetTexture2(_complete_item_reward_data._ui_item_texture, reward_img_path);

            SetRewardGrade(reward_item_info.reward_ItemType, -1);
            SetRewardCount(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET, null, reward_item_info, reward_count_string_index);
        }
        else if( reward_item_info.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET )
        {
            _complete_item_reward_data._ui_item_texture.gameObject.SetActive(true);
            ITEM_DICE_DUST_TICKET item_dice_dust_ticket = null;
            DataManager.instance.GetItemInfo(reward_item_info.reward_iteminfoID, out item_dice_dust_ticket);
            if( reward_img_path == string.Empty )
            {
                reward_img_path = StringManager.Instance().GetTextureNameFromItemType(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET, item_dice_dust_ticket.itemInfoID);
            }
            UtilForNGUI.SetTexture2(_complete_item_reward_data._ui_item_texture, reward_img_path);

            SetRewardGrade(reward_item_info.reward_ItemType, -1);
            SetRewardCount(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET, null, reward_item_info, reward_count_string_index);
        }
        else
        {
            // Every other reward type shows the generic item texture, looked up from the reward's
            // own item type and id.
            _complete_item_reward_data._ui_item_texture.gameObject.SetActive(true);
            if( reward_img_path == string.Empty )
            {
                reward_img_path = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)reward_item_info.reward_ItemType, reward_item_info.reward_iteminfoID);
            }
            UtilForNGUI.SetTexture2(_complete_item_reward_data._ui_item_texture, reward_img_path);

            SetRewardGrade(reward_item_info.reward_ItemType, -1);
            SetRewardCount((Define.ITEM_TYPE)reward_item_info.reward_ItemType, null, reward_item_info, reward_count_string_index);
        }
    }
    /// <summary>
    /// Writes the reward count label. With a string key, the table format is filled with the name
    /// for characters and skill cards, a money string for JOY, or the raw value otherwise. Without
    /// a key, dice dust uses "shop_0337", characters get an empty label, JOY gets a money string,
    /// and anything else gets GetItemCountString.
    /// </summary>
    private void SetRewardCount(Define.ITEM_TYPE item_type, object arg, REWARD_ITEM_INFO reward_item_info, string count_string_index)
    {
        if( count_string_index.Length > 0 )
        {
            if( item_type == Define.ITEM_TYPE.ITEM_TYPE_CHARACTER || item_type == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
            {
                _complete_item_reward_data._ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString(count_string_index), arg);
            }
            else if( item_type == Define.ITEM_TYPE.ITEM_TYPE_JOY )
            {
                _complete_item_reward_data._ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString(count_string_index), StringManager.Instance().GetStringFromMoney(reward_item_info.reward_iteminfo_value, false));
            }
            else
            {
                _complete_item_reward_data._ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString(count_string_index), reward_item_info.reward_iteminfo_value);
            }
        }
        else
        {
            // Reached when count_string_index is empty, for example when GetStringKey returned no
            // key for the type.
            if( item_type == Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST )
            {
                _complete_item_reward_data._ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString("shop_0337"), reward_item_info.reward_iteminfo_value);
            }
            else if( item_type == Define.ITEM_TYPE.ITEM_TYPE_CHARACTER )
            {
                _complete_item_reward_data._ui_label_text_item_count.text = string.Empty;
            }
            else if( item_type == Define.ITEM_TYPE.ITEM_TYPE_JOY )
            {
                _complete_item_reward_data._ui_label_text_item_count.text = StringManager.Instance().GetStringFromMoney(reward_item_info.reward_iteminfo_value, false);
            }
            else
            {
                _complete_item_reward_data._ui_label_text_item_count.text = StringManager.Instance().GetItemCountString(reward_item_info, false);
            }
        }
    }
    /// <summary>
    /// Hides all large, small and skill-card grade objects, then shows the ones for this type and
    /// grade. Characters with grade 4 to 6 use large[grade - 4], so 5 shows "ple". Characters with
    /// grade 0 to 3 use small[grade]. Any grade below 0 shows nothing.
    /// </summary>
    private void SetRewardGrade(int item_type, int grade)
    {
        _complete_item_reward_data._go_large_root.SetActive(false);
        for( int i = 0; i < _complete_item_reward_data._go_large_grade.Length; ++i )
        {
            if( _complete_item_reward_data._go_large_grade[i] == null )
                continue;

            _complete_item_reward_data._go_large_grade[i].SetActive(false);
        }

        _complete_item_reward_data._go_small_root.SetActive(false);
        for( int i = 0; i < _complete_item_reward_data._go_small_grade.Length; ++i )
        {
            if( _complete_item_reward_data._go_small_grade[i] == null )
                continue;

            _complete_item_reward_data._go_small_grade[i].SetActive(false);
        }

        for( int i = 0; i < _complete_item_reward_data._go_skill_card_grade.Length; ++i )
        {
            _complete_item_reward_data._go_skill_card_grade[i].SetActive(false);
        }

        // Only ITEM_TYPE_CHARACTER and ITEM_TYPE_SKILLCARD have branches. Every other type ends
        // with all grade objects hidden.
        if( item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_CHARACTER )
        {
            if( grade > 3 )
            {
                _complete_item_reward_data._go_large_root.SetActive(true);
                _complete_item_reward_data._go_large_grade[grade - 4].SetActive(true);
            }
            else if( grade >= 0 )
            {
                _complete_item_reward_data._go_small_root.SetActive(true);
                _complete_item_reward_data._go_small_grade[grade].SetActive(true);
            }
        }
        else if( item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD )
        {
            // Converts a skill-card level to an array index. Level 4 gives 2, which turns on
            // small[2] ("4star") and skill_card_grade[2] ("4star"). Level 6 gives 4, which is past
            // the 4 small objects, so only skill_card_grade[4] ("6star") is shown.
            grade = grade - 2;
            if( grade < _complete_item_reward_data._go_small_grade.Length )
            {
                _complete_item_reward_data._go_small_root.SetActive(true);
                _complete_item_reward_data._go_small_grade[grade].SetActive(true);
            }
            _complete_item_reward_data._go_skill_card_grade[grade].SetActive(true);
        }
    }
    private void UpdateData(ref Dictionary<string, CompleteInfo> complete_data_info_map, bool do_check_remain_time = false)
    {
       

    }
    /// <summary>
    /// Each grid is re-laid before its scroll view is reset, so the reset works from the new row
    /// layout instead of the one from before the refill.
    /// </summary>
    private void ResetScroll()
    {
        _ui_scroll_view_complete_list._scroll_view_grid.Reposition();
        _ui_scroll_view_complete_list._scroll_view.ResetPosition();

        _ui_scroll_view_complete_item_list._scroll_view_grid.Reposition();
        _ui_scroll_view_complete_item_list._scroll_view.ResetPosition();
    }
    /// <summary>
    /// Asks for confirmation with an OK/Cancel popup whose OK action is SendRequestReward, but only
    /// while the "on" button is active in the hierarchy. Otherwise it shows the Craft_Low_Error
    /// toast.
    /// </summary>
    private void OnButton_btn_reward(GameObject btn_obj)
    {
        MLog.Log("[GUIcomplete]OnButton_btn_reward");

        if( _complete_item_reward_data._go_btn_reward_on.activeInHierarchy == true )
        {
            PopupManager.ShowPopupEx(new PopupInfo
            {
                popupType   = PopupManager.POPUPTYPE.OKCANCEL, 
                message     = StringManager.Instance().GetString("Craft_Go_Alert"), 
                okAction    = SendRequestReward
            } );
        }
        else
        {
            PopupManager.ShowToast( StringManager.Instance().GetString("Craft_Low_Error") );
        }
    }
    /// <summary>
    /// Opens the large skill popup for the selected entry's reward when that reward is a skill
    /// card. Other reward types, a missing entry or a missing reward do nothing. An unknown
    /// skill-card id is logged as an error and the popup stays empty.
    /// </summary>
    private void OnButton_reward_btn_view(GameObject btn_obj)
    {
        MLog.Log("[GUIcomplete]OnButton_reward_btn_view");

        CompleteInfo    complete_info = GetCompleteInfo(_select_complete_index);
        if( complete_info != null )
        {
            if( complete_info._complete_item_info.rewardInfo != null )
            {
                if( complete_info._complete_item_info.rewardInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD )
                {
                    GameObject go = PopupManager.ShowPopupEx(new PopupInfo{ popupType = PopupManager.POPUPTYPE.SKILL_LARGE } );
                    if( go != null )
                    {
                        Skill_Large_Popup popup = go.GetComponent<Skill_Large_Popup>();
                        if( popup != null )
                        {
                            ITEM_SKILLCARD item_skill_card = null;
                            DataManager.instance.GetItemInfo(complete_info._complete_item_info.rewardInfo.reward_iteminfoID, out item_skill_card);
                            if( item_skill_card != null )
                            {
                                // A temporary USER_ITEM_SKILL is built with seq 0 and limittime 0,
                                // and its grade is taken from the card's level, so
                                // SkillCard.Create can make a card for display that is not tied to
                                // a user item.
                                USER_ITEM_SKILL user_item_skill = new USER_ITEM_SKILL();
                                user_item_skill.seq                     = 0;
                                user_item_skill.iteminfo_skill_ID       = complete_info._complete_item_info.rewardInfo.reward_iteminfoID;
                                user_item_skill.limittime               = 0;
                                user_item_skill.grade                   = item_skill_card.level;
                                SkillCard skill_card                    = SkillCard.Create(user_item_skill);
                                skill_card.skillCardInfo                = item_skill_card;
                                // The popup's owner is the GUIcomplete found on GUIManager's
                                // current root UI, not necessarily this instance.
                                GUIcomplete gui_complete                = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIcomplete>();
                                popup.Set(gui_complete.gameObject, skill_card);
                                skill_card = null;
                            }
                            else
                            {
                                MLog.LogError("[COMPLETE_complete_item] error item id: " + complete_info._complete_item_info.rewardInfo.reward_iteminfoID);
                            }
                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// Reached from a click on the full-screen blocker while a reward effect runs.
    /// </summary>
    private void OnButton_skip_reward_effect(GameObject btn_obj)
    {
        MLog.Log("[GUIcomplete]OnButton_skip_reward_effect");
        SkipEffect();
    }
    private void SendRequestReward()
    {
        CompleteInfo complete_info = GetCompleteInfo(_select_complete_index);
        if( complete_info != null )
        {
            USE_MISSION_COMPLETE_ITEM[,] arr_useItem = new USE_MISSION_COMPLETE_ITEM[10, 30];
            for( int i = 0; i < 10; ++i )
            {
                int itemType = complete_info._complete_item_info.partsInfo[i].itemType;
                if( itemType < 0 )
                    continue;

                if( itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_CHARACTER || itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD )
                {
                    for( int j = 0; j < complete_info._complete_item_info.partsInfo[i].itemValue; ++j )
                    {
                        arr_useItem[i, j] = complete_info._current_complete_item_info[i][j];
                    }
                }
                else if( itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GOLD )
                {
                    arr_useItem[i, 0] = complete_info._current_complete_item_info[i][0];
                    arr_useItem[i, 0].itemValue = complete_info._complete_item_info.partsInfo[i].itemValue;
                }
                else
                {
                    arr_useItem[i, 0] = complete_info._current_complete_item_info[i][0];
                    arr_useItem[i, 0].itemValue = complete_info._complete_item_info.partsInfo[i].itemValue;
                }
            }
        }
        else
        {
            MLog.Log("[GUIcomplete]fail request reward");
        }
    }
    /// <summary>
    /// Public entry point that starts the claim animation for the selected entry.
    /// </summary>
    public void RecieveReward()
    {
        this.StartCompleteItemEffect();
    }
    /// <summary>
    /// Plays the claim animation. The blocker is turned on, the entry's part data is refreshed, and
    /// a count effect starts on each visible part row that matches a part, with start times spaced
    /// by part index. StartRewardEffect is scheduled after 1 second. If the selected key has no
    /// entry in the open tab, the blocker is turned off and nothing plays.
    /// </summary>
    private void StartCompleteItemEffect()
    {
        // Turned on before the entry lookup, so the early return below must turn it off again to
        // keep clicks reaching the screen.
        _go_reward_effect_input.SetActive(true);


        CompleteInfo complete_info = GetCompleteInfo(_select_complete_index);
        if( complete_info == null )
        {
            _go_reward_effect_input.SetActive(false);
            return;
        }
        // Part data is refreshed before GetPartsCount is read in the loop below, so the effects
        // count up to the new values.
        complete_info.UpdatePartsData();
        

        
        float   delay   = 0f;
        int     count   = 0;
        // Counts every child of the part grid, hidden ones included, so the spacing depends on the
        // grid size rather than on the number of visible parts.
        for( int i = 0; i < _ui_scroll_view_complete_item_list._scroll_view_root.childCount; ++i )
        {
            ++count;
        }
        if( count == 0 )
        {
            MLog.Log("[GUIcomplete] StartCompleteItemEffect active count 0");
        }
        else
        {
            // With 4 children the delay is 0.25, so part 0 starts at 0 s, part 1 at 0.25 s and
            // part 3 at 0.75 s. With no children the delay stays 0 and the loops below do nothing.
            delay = 1f / (float)count;
        }
        

        // Each part is checked against every visible row. A row whose type and id both match gets
        // an effect, and two parts with the same type and id would both play on that row.
        for( int i = 0; i < complete_info._complete_item_info.partsInfo.Length; ++i )
        {

            for( int j = 0; j < _ui_scroll_view_complete_item_list._scroll_view_root.childCount; ++j )
            {
                Transform trans = _ui_scroll_view_complete_item_list._scroll_view_root.GetChild(j);
                if( trans == null )
                    continue;

                if( trans.gameObject.activeSelf == false )
                    continue;

                COMPLETE_complete_item  complete_item = trans.GetComponent<COMPLETE_complete_item>();
                int type = complete_item.GetInfo().itemType;
                int id   = complete_item.GetInfo().itemInfoID;
                int grad = complete_item.GetInfo().grade;


                // _play_delay_time uses the part index i, not the row position. The row plays its
                // effect with the part's target value and the count from GetPartsCount.
                if( complete_info._complete_item_info.partsInfo[i].itemType == type && complete_info._complete_item_info.partsInfo[i].itemInfoID == id )
                {
                    COMPLETE_complete_item.UpdateCountData data             = new COMPLETE_complete_item.UpdateCountData();
                    data._play_delay_time                                   = delay * i;
                    data._success_count                                     = complete_info._complete_item_info.partsInfo[i].itemValue;
                    data._current_count                                     = complete_info.GetPartsCount(i);

                    complete_item.PlayEffect(data);
                }

            }

        }





        // Invoke by name, which SkipEffect can stop with CancelInvoke("StartRewardEffect").
        base.Invoke("StartRewardEffect", 1.0f); 
    }
    /// <summary>
    /// Starts the coroutine by its string name so that SkipEffect can stop it with
    /// StopCoroutine("PlayRewardEffect").
    /// </summary>
    private void StartRewardEffect()
    {
        StartCoroutine("PlayRewardEffect");
    }
    /// <summary>
    /// Shows the completion particle effect and plays its sound. It waits until
    /// util.WaitParticleEffectAlive finishes, then hides the effect, turns off the blocker and
    /// moves to ShowRewardConfirmPopup.
    /// </summary>
    private IEnumerator PlayRewardEffect()
    {
        _complete_item_reward_data._go_reward_effect.SetActive(true);
        ParticleSystem[] ps = _complete_item_reward_data._go_reward_effect.GetComponentsInChildren<ParticleSystem>(true);
        // Particles are cleared before the effect plays, so a repeat starts without particles left
        // from the last run.
        foreach( ParticleSystem p in ps )
        {
            p.Clear();
        }

        SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/FX_Craft_End" });

        // The coroutine pauses here until the helper coroutine ends, so a skip during this wait
        // stops the popup step below from running twice.
        yield return StartCoroutine(util.WaitParticleEffectAlive(_complete_item_reward_data._go_reward_effect));

        ps = _complete_item_reward_data._go_reward_effect.GetComponentsInChildren<ParticleSystem>(true);
        foreach( ParticleSystem p in ps )
        {
            p.Clear();
        }
        _complete_item_reward_data._go_reward_effect.SetActive(false);
        // The blocker is turned off just before the popup step, so clicks reach the screen again
        // only after the effect has ended.
        _go_reward_effect_input.SetActive(false);
        this.ShowRewardConfirmPopup();
    }
    private void ShowRewardConfirmPopup()
    {
    }
    /// <summary>
    /// Ends the reward animation at any stage. It cancels the pending invoke and the coroutine,
    /// stops the end sound if it is the current effect sound, clears and hides the particles, stops
    /// every visible row's count effect and then goes on to ShowRewardConfirmPopup, the same step
    /// as the normal end.
    /// </summary>
    public void SkipEffect()
    {
        _go_reward_effect_input.SetActive(false);

        // Both the pending invoke and a running coroutine are stopped, because a skip can come
        // before or after the 1 second delay.
        CancelInvoke("StartRewardEffect");
        StopCoroutine("PlayRewardEffect");

        // The current SFX is stopped only when its name matches the reward end sound, so an
        // unrelated effect sound keeps playing.
        Sound sound = SoundManager.instance.GetSound(SoundManager.SoundType.SFX);
        if( sound.name == "Sound/FX_Craft_End" )
        {
            SoundManager.instance.StopEffect();
        }

        ParticleSystem[] ps = _complete_item_reward_data._go_reward_effect.GetComponentsInChildren<ParticleSystem>(true);
        foreach( ParticleSystem p in ps )
        {
            p.Clear();
        }
        _complete_item_reward_data._go_reward_effect.SetActive(false);
       
        // Only visible rows are stopped. Hidden rows were never given an effect by
        // StartCompleteItemEffect.
        for( int j = 0; j < _ui_scroll_view_complete_item_list._scroll_view_root.childCount; ++j )
        {
            Transform trans = _ui_scroll_view_complete_item_list._scroll_view_root.GetChild(j);
            if( trans == null )
                continue;

            if( trans.gameObject.activeSelf == false )
                continue;

            COMPLETE_complete_item  complete_item = trans.GetComponent<COMPLETE_complete_item>();
            if( complete_item != null )
            {
                complete_item.StopEffect();
            }
        }

        ShowRewardConfirmPopup();
    }
    private void UpdateCompleteItemData()
    {
        MLog.Log("[GUIcomplete]UpdateCompleteItemData");
        GameGlobal.Instance()._completeItemManager.SuccessCompleteData(_select_complete_index);
        GameGlobal.Instance()._completeItemManager.Dirty();
    }
    /// <summary>
    /// Looks the key up only in the open tab's map. A key from another tab, a removed or expired
    /// key, or a NONE or NO_LIMIT_VIP tab returns null, and the callers check for null before using
    /// the result.
    /// </summary>
    private CompleteInfo GetCompleteInfo(string complete_index)
    {
        if( _current_complete_tab == CompleteTab.NO_LIMIT )
        {
            if( GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap.ContainsKey(complete_index) )
            {
                return GameGlobal.Instance()._completeItemManager._completeItemNoLimitInfoMap[complete_index];
            }
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_CHARACTER )
        {
            if( GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap.ContainsKey(complete_index) )
            {
                return GameGlobal.Instance()._completeItemManager._completeItemLimitCharacterInfoMap[complete_index];
            }
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_SKILL_CARD )
        {
            if( GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap.ContainsKey(complete_index) )
            {
                return GameGlobal.Instance()._completeItemManager._completeItemLimitSkillCardInfoMap[complete_index];
            }
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_SEASON )
        {
            if( GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap.ContainsKey(complete_index) )
            {
                return GameGlobal.Instance()._completeItemManager._completeItemLimitSeasonInfoMap[complete_index];
            }
        }
        else if( _current_complete_tab == CompleteTab.LIMIT )
        {
            if( GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap.ContainsKey(complete_index) )
            {
                return GameGlobal.Instance()._completeItemManager._completeItemLimitInfoMap[complete_index];
            }
        }
        else if( _current_complete_tab == CompleteTab.LIMIT_VIP )
        {
            if( GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap.ContainsKey(complete_index) )
            {
                return GameGlobal.Instance()._completeItemManager._completeItemLimitVipInfoMap[complete_index];
            }
        }

        return null;
    }
	#endregion
}
