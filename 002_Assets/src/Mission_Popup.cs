/*
 * Shows a two-tab popup of missions and achievements, each tab a TabBase subclass kept in _tabs
 * and built in Initialize from every TabState value. SetTabState switches which tab's on and off
 * buttons and content are active and refreshes the chosen tab. The MonoBehaviour Update forwards
 * every frame to each tab; the mission tab uses that to update item timers once per second.
 * OpenAnimationEnd first loads achievement data and then forwards to the tabs, which is when the
 * achievement list is built. TryMissionQuit and TryMissionReward turn off UI input and send the
 * request; within this class, input comes back on only in MissionTab.RefreshUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GodLib;
using Aether.Facebook;
using UnityEngine;

public class Mission_Popup : POPUP_Base
{
    public enum TabState
    {
        Mission,
        Achievement,
    }

    /// <summary>
    /// Because an unset _currTabState already equals Mission, Initialize has to force the first
    /// SetTabState or the tab objects would never be set up.
    /// </summary>
    private const TabState DefaultTabState = TabState.Mission;

    private TabState _currTabState;

    private GameObject _btnClose;

    private UILabel _lblOffGameCenterPlatform;
    private UILabel _lblOnGameCenterPlatform;

    /// <summary>
    /// Holds exactly one tab per TabState value, filled once in Initialize; indexing it by state
    /// throws if Initialize has not run.
    /// </summary>
    private Dictionary<TabState, TabBase> _tabs = new Dictionary<TabState, TabBase>();

    /// <summary>
    /// Base for each tab: it keeps the popup that owns it, finds its own on, off and content
    /// objects in Initialize, and gets Update and OpenAnimationEnd calls that do nothing unless
    /// overridden.
    /// </summary>
    abstract class TabBase
    {
        public TabState _tabState;
        protected Mission_Popup _owner;
        protected GameObject _gameObject;

        public GameObject _goTabOn;
        public GameObject _goTabOff;
        public GameObject _goContent;

        public TabBase(TabState tabState, Mission_Popup owner)
        {
            _tabState = tabState;
            _owner = owner;
            _gameObject = owner.gameObject;
        }

        /// <summary>
        /// Maps each TabState to its subclass; a value with no case returns null, and
        /// Mission_Popup.Initialize would then fail on tab.Initialize.
        /// </summary>
        public static TabBase Create(TabState tabState, Mission_Popup owner)
        {
            TabBase result = null;

            switch (tabState)
            {
                case TabState.Mission:
                    {
                        result = new MissionTab(tabState, owner);
                    }
                    break;
                case TabState.Achievement:
                    {
                        result = new AchievementTab(tabState, owner);
                    }
                    break;
            }

            return result;
        }

        public abstract void Initialize();

        public virtual void Update()
        {
        }

        public virtual void OpenAnimationEnd(string animationName)
        {
        }

        public abstract void RefreshUI();
    }

    #region 미션 탭

    class MissionTab : TabBase
    {
        private GameObject _goEmptyMission;

        private UIGridReuse _gridReuse;
        private UIGrid _grid;
        private List<USER_MISSION_INFO> _missionList;

        private float _fDeltaTime = 0f;
        /// <summary>
        /// A snapshot taken in Initialize that maps mission_seq to expire_time; a mission whose seq
        /// and expire_time both match it counts as already present when the popup opened.
        /// </summary>
        private Dictionary<Int32, Int64> _dicFirstMissionSeq = new Dictionary<Int32, Int64>();

        public MissionTab(TabState tabState, Mission_Popup owner)
            : base(tabState, owner)
        {
        }

        public override void Initialize()
        {
            _goTabOn = util.Find(_gameObject, "Anchor/tab/tab1/on");
            _goTabOff = util.Find(_gameObject, "Anchor/tab/tab1/off");
            _goContent = util.Find(_gameObject, "Anchor/mission");
            _goEmptyMission = util.Find(_gameObject, "Anchor/mission/empty");

            _grid = util.GetComponent<UIGrid>(_gameObject, "Anchor/mission/list_box/ScrollView/Grid");

            // UIGridReuse reuses pooled item objects and calls OnGridItemActive to fill an item
            // for a given list index.
            _gridReuse = util.GetOrAddComponent<UIGridReuse>(_grid.gameObject);
            _gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Mission_Popup_List") as GameObject;
            _gridReuse.Initialize(OnGridItemActive, 1f);

            _fDeltaTime = 0f;

            // 수락 하지 않은 최초 미션 리스트
            List<USER_MISSION_INFO> list = GameGlobal.Instance()._missionManager.GetTaskAB_List();
            // Add throws on a repeated key, so the list is expected to hold each mission_seq once.
            foreach (USER_MISSION_INFO info in list)
            {
                if (info != null)
                {
                    _dicFirstMissionSeq.Add(info.mission_seq, info.expire_time);
                }
            }
        }

        public override void RefreshUI()
        {
            _missionList = GameGlobal.Instance()._missionManager.GetTaskAB_List();
            int count = _missionList.Count;

            // list를 통해서 그리고 grid에 붙어 있는 포지션 함수는 호팔하지 않는다.
            // grid에 달려있는 포지션 함수는 스크롤 리스트 갯수 정보가 바뀔 경우 스크롤되는 갯수 프레임이 맞지 않을수 있으니
            // 이렇게 한경우는 그냥 가변하는 리스트 갯수 갱신
            // _grid.Reposition() -- 사용 금지

            _missionList.Sort(SortTaskAB);

            // Stopping momentum and the spring animation before ResetPosition keeps the old scroll
            // motion from carrying into the rebuilt list.
            UIScrollView m_scrollView = _gridReuse._ScrollView;
            m_scrollView.currentMomentum = Vector3.zero;

            SpringPanel panel = m_scrollView.transform.GetComponent<SpringPanel>();
            if (panel != null)
                panel.enabled = false;

            _gridReuse.ResetPosition(count);

            // The empty placeholder shows only when the list has no missions.
            _goEmptyMission.SetActive(count > 0 ? false : true);
            // Turns UI input back on after TryMissionQuit or TryMissionReward turned it off.
            GameGlobal.Instance().SetActiveUICameraInput(true);
        }

        private Int32 SortTaskAB(USER_MISSION_INFO lhs, USER_MISSION_INFO rhs)
        {
            // Seqs below 100000000 divide to 0 and count as level missions, so 12345 does but
            // 100000001 does not.
            bool lhsIsLevelMissionSeq = (lhs.mission_seq / 100000000 == 0) ? true : false;
            bool rhsIsLevelMissionSeq = (rhs.mission_seq / 100000000 == 0) ? true : false;
            Define.USER_MISSION_STATE lhsState = (Define.USER_MISSION_STATE)lhs.state;
            Define.USER_MISSION_STATE rhsState = (Define.USER_MISSION_STATE)rhs.state;

            bool lhsIsFirstMission = true;
            bool rhsIsFirstMission = true;

            // A mission counts as not first only when its seq is in the snapshot with the same
            // expire_time; a new seq or a changed expire_time keeps it first.
            if (_dicFirstMissionSeq.ContainsKey(lhs.mission_seq) &&
                _dicFirstMissionSeq[lhs.mission_seq] == lhs.expire_time)
            {
                lhsIsFirstMission = false;
            }

            if (_dicFirstMissionSeq.ContainsKey(rhs.mission_seq) &&
                _dicFirstMissionSeq[rhs.mission_seq] == rhs.expire_time)
            {
                rhsIsFirstMission = false;
            }

            //1. 레벨업 중에서 먼저 비교.
            if (lhsIsLevelMissionSeq != rhsIsLevelMissionSeq)
            {
                // Checks run in order, and the first difference decides: level missions, then
                // WAITING_REWARD, then FAILED, then first missions, then ascending seq.
                if (lhsIsLevelMissionSeq)
                    return -1;

                return 1;
            }

            //2. 보상 받기 미션 먼저 비교.
            if (lhsState != rhsState)
            {
                // When both states differ but neither is WAITING_REWARD, this block returns
                // nothing and the FAILED check below decides.
                if (lhsState == Define.USER_MISSION_STATE.USER_MISSION_STATE_WAITING_REWARD)
                    return -1;
                else if (rhsState == Define.USER_MISSION_STATE.USER_MISSION_STATE_WAITING_REWARD)
                    return 1;
            }

            //3. 실패 미션 비교
            if (lhsState != rhsState)
            {
                if (lhsState == Define.USER_MISSION_STATE.USER_MISSION_STATE_FAILED)
                    return -1;
                else if (rhsState == Define.USER_MISSION_STATE.USER_MISSION_STATE_FAILED)
                    return 1;
            }

            //1. 수락하지 않은 미션 비교
            if (lhsIsFirstMission != rhsIsFirstMission)
            {
                if (lhsIsFirstMission)
                {
                    return -1;
                }
                else if (rhsIsFirstMission)
                    return 1;
            }

            // Equal on every earlier key, so ascending mission_seq gives a stable final order, for
            // example 5 before 9.
            return lhs.mission_seq.CompareTo(rhs.mission_seq);
        }

        public override void Update()
        {
            OnMissionTimer();
        }

        /// <summary>
        /// 타이머가 시시각각 줄어드는 연출을 위해서 그리드안에 포함된 개별 미션리스트의 UpdateVariableData 함수를 매 프레임 호출한다.
        /// 미션리스트 내에서는 효율을 위해 타임만 검사하여 매초 단위로 셋팅.
        /// </summary>
        private void OnMissionTimer()
        {
            // While the popup is hidden the timer is held at zero, so updates pick up one second
            // after it shows again.
            if (!_owner.gameObject.activeSelf)
            {
                _fDeltaTime = 0f;
                return;
            }

            // Time adds up across frames; at 60 frames per second about 60 frames pass before
            // items update.
            _fDeltaTime += Time.deltaTime;

            if (_fDeltaTime < 1)
            {
                return;
            }

            // Only the pooled items are updated; they are the only ones on screen.
            for (int i = 0; i < _gridReuse._LstItem.Count; i++)
            {
                Mission_Popup_Item item = _gridReuse._LstItem[i].GetComponent<Mission_Popup_Item>();
                if (item == null)
                {
                    continue;
                }
                item.UpdateVariableData();
            }

            // Resetting to zero rather than subtracting one drops the extra fraction, so the
            // interval can run slightly longer than a second.
            _fDeltaTime = 0;
        }

        private void OnGridItemActive(int index, GameObject itm_object)
        {
            // The reuse grid may ask for more slots than the list holds; those extra items are
            // left as they are.
            if (index >= _missionList.Count)
                return;

            Mission_Popup_Item mission = util.GetOrAddComponent<Mission_Popup_Item>(itm_object);
            if (mission == null)
                return;

            // Example: a mission in the snapshot with an unchanged expire_time shows no shine,
            // while one that is new or has a new expire_time since the popup opened does.
            bool bFlag = true;    // 반짝이는 효과 표시

            if (_dicFirstMissionSeq.ContainsKey(_missionList[index].mission_seq))
            {
                Int64 expireTime = _dicFirstMissionSeq[_missionList[index].mission_seq];
                if (expireTime == _missionList[index].expire_time)
                {
                    bFlag = false;
                }
            }

            mission.Initialize(_missionList[index], _owner, bFlag);
        }
    }

    #endregion

    #region 업적 탭

    class AchievementTab : TabBase
    {
        private UILabel _lblCountTitle;
        private UILabel _lblCount;
        private GameObject _goFacebookNotLogined;
        private UIGrid _grid;

        private GameObject _objItem;
        private List<ITEM_Facebook_Achievement_List> _dicMission = new List<ITEM_Facebook_Achievement_List>();

        private Int32 _complete_count;

        public AchievementTab(TabState tabState, Mission_Popup owner)
            : base(tabState, owner)
        {
        }

        public override void Initialize()
        {
            _goTabOn = util.Find(_gameObject, "Anchor/tab/tab2/on");
            _goTabOff = util.Find(_gameObject, "Anchor/tab/tab2/off");
            _goContent = util.Find(_gameObject, "Anchor/achievement");

            _lblCountTitle = util.GetComponent<UILabel>(_gameObject, "Anchor/achievement/label_complete");
            _lblCount = util.GetComponent<UILabel>(_gameObject, "Anchor/achievement/lb_complete_num");
            _goFacebookNotLogined = util.Find(_gameObject, "Anchor/achievement/facebook_login");
            _grid = util.GetComponent<UIGrid>(_gameObject, "Anchor/achievement/list_box/ScrollView/Grid");

            _objItem = ResourceManager.Load("UI/Prefab/OutGame/Achievement_List") as GameObject;
            UIEventListener.Get(util.Find(_gameObject, "Anchor/achievement/facebook_login/btn_reward")).onClick = OnButton_btn_tryConnectFacebook;
        }

        public override void RefreshUI()
        {
            // The Facebook login prompt and the achievement grid are shown the other way round
            // from each other, based on the login state.
            _goFacebookNotLogined.SetActive(!Aether.Facebook.Manager.userAdapter.IsLogined);
            _grid.gameObject.SetActive(Aether.Facebook.Manager.userAdapter.IsLogined);
        }

        public override void OpenAnimationEnd(string animationName)
        {
            // A destroyed popup reads as null through Unity's == operator, which stops the list
            // from being built after the close.
            if (_gameObject == null)
                return;

            base.OpenAnimationEnd(animationName);
            // Builds the list, then the count, and then Reposition, because RefreshCount reads
            // _dicMission and _complete_count filled by MakeItemList, and Reposition needs the new
            // children in place.
            MakeItemList();
            RefreshCount();
            _grid.Reposition();
        }

        private void OnFinishGetMissionList()
        {
            MakeItemList();
            RefreshCount();
            _grid.Reposition();

            PopupManager.HideWaitLockPacket();
        }

        void MakeItemList()
        {
            List<AchievementInfo> sortedMissionList = new List<AchievementInfo>();
            Dictionary<int, AchievementInfo> groupList = new Dictionary<int, AchievementInfo>();

            // 그룹별로 성공한 미션이 있으면 그것을 띄어주고 성공한 것이 없으면 성공하지 않은 것 중 첫번째 것을 띄워준다.
            foreach (KeyValuePair<int, AchievementInfo> m in DataManager.instance._mapFacebookAchievementInfo)
            {
                // Keeps one entry per group_seq: the first one seen becomes the header, a rewarded
                // header gives way to any higher step, and an unrewarded header gives way only to
                // a lower, unrewarded step.
                AchievementInfo info = m.Value;
                int group_seq = info.group_seq;
                int group_step = info.group_step;
                int group_maxStep = info.group_maxStep;

                if (!groupList.ContainsKey(group_seq))
                {
                    groupList.Add(group_seq, info);
                }
                else
                {
                    // Example: rewarded steps 1 and 2 and unrewarded step 3 seen in that order end
                    // at step 3 through higher rewarded headers; seen as 3, 1, 2, step 3 stays
                    // because 1 and 2 are rewarded.
                    AchievementInfo header = groupList[group_seq];

                    // 보상을 받은 것
                    if (header.platform_facebook_rewarded == 1)
                    {
                        // 보상을 받은 것 중에 category별로 맥스로 레벨링된 것을 넣는다.

                        if (info.group_step > header.group_step)
                            groupList[group_seq] = info;
                    }
                    else // 보상을 받지 않은 것
                    {
                        // 보상을 받지 않은 것은 스텝이 낮은 것을 넣는다.
                        if (info.group_step < header.group_step &&
                            info.platform_facebook_rewarded == 0)
                        {
                            groupList[group_seq] = info;
                        }
                    }
                }
            }

            // 그룹리스트에서 하나씩을 꺼내어 리스트로 정렬한다.
            foreach (KeyValuePair<int, AchievementInfo> p in groupList)
            {
                AchievementInfo info = p.Value;
                sortedMissionList.Add(info);
            }

            // Dictionary order is not kept, so the chosen entries are sorted by seq for a fixed
            // display order.
            sortedMissionList.Sort((AchievementInfo left, AchievementInfo right) =>
            {
                return left.seq.CompareTo(right.seq);
            });

            // 정렬된 업적을 붙임
            _dicMission.Clear();
            // The count is rebuilt on every call and covers rewarded entries only, which
            // RefreshCount shows as completed.
            _complete_count = 0;            
            foreach (AchievementInfo missionInfo in sortedMissionList)
            {
                if (missionInfo == null)
                {
                    MLog.LogError("AchievementInfo is null.");
                    continue;
                }

                MakeMission(missionInfo);
                if (missionInfo.platform_facebook_rewarded == 1)
                {
                    _complete_count++;
                }
            }            
        }

        void MakeMission(AchievementInfo info)
        {
            // Each call makes a new item under the grid and copies the grid's layer, so NGUI draws
            // it with the grid's camera.
            GameObject m = (GameObject)GameObject.Instantiate(_objItem);
            ITEM_Facebook_Achievement_List mission = m.AddComponent<ITEM_Facebook_Achievement_List>();
            mission.Initialize(info);
            NGUITools.SetLayer(m, _grid.gameObject.layer);
            m.transform.parent = _grid.transform;
            m.transform.localScale = Vector3.one;
            _dicMission.Add(mission);
        }

        void RefreshCount()
        {
            long totalCount = (long)_dicMission.Count;
            int completeCount = _complete_count;

            if (totalCount > 0)
            {
                // The NGUI color tag tints only the completed number, for example 3 of 10 shows as
                // 3 / 10 with the 3 colored.
                _lblCount.text = string.Format("[ffd338]{0}[-] / {1}", completeCount, totalCount);
                _lblCountTitle.gameObject.SetActive(true);
                _lblCount.gameObject.SetActive(true);
            }
            else
            {
                _lblCountTitle.gameObject.SetActive(false);
                _lblCount.gameObject.SetActive(false);
            }
        }

        void OnButton_btn_tryConnectFacebook(GameObject go)
        {
            // The callback refreshes the tab whether or not the connection worked, so the login
            // prompt and grid follow the new login state.
            Singleton<Manager>.instance.TryAccountConnectOrDo(
                "publish_actions",
                (bool success, AccountConnectErorCode errorCode) =>
                {
                    RefreshUI();
                    // Only the duplicated-type error gets its own OK popup with FB_ui_053; other
                    // failures only refresh.
                    if (errorCode == AccountConnectErorCode.DuplicatedTypeFromJoypleServer)
                    {
                        PopupManager.Instance.ShowPopup(new PopupInfo
                        {
                            popupType = PopupManager.POPUPTYPE.OK,
                            message = StringManager.Instance().GetString("FB_ui_053")
                        });
                    }
                });
        }
    }

    #endregion 업적 탭

    void SetTabState(TabState newState, bool forced = false)
    {
        // Choosing the current tab again does nothing unless forced.
        if (!forced && newState == _currTabState)
        {
            return;
        }

        MLog.Log(string.Format("SetTabState called: {0}, {1}", newState.ToString(), forced.ToString()));

        // The coroutine has no yield before its end, so StartCoroutine runs all of it at once and
        // the switch is done before this returns.
        StartCoroutine(Co_WaitStateChange(newState));
    }

    IEnumerator Co_WaitStateChange(TabState newState)
    {
        // Every tab's objects are set on each switch, so only the chosen tab's on button and
        // content stay active.
        foreach (TabBase tab in _tabs.Values)
        {
            tab._goTabOff.SetActive(tab._tabState != newState);
            tab._goTabOn.SetActive(tab._tabState == newState);
            tab._goContent.SetActive(tab._tabState == newState);
        }

        _currTabState = newState;
        // The state is stored before the refresh, so RefreshUI called later refreshes the same
        // tab.
        _tabs[newState].RefreshUI();

        yield break;
    }

    void OnButton_btn_close(GameObject go)
    {
            PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    protected override void Awake()
    {
        _BindComponent = false;

        base.Awake();
    }
    
    public override void Initialize()
    {
        base.Initialize();

        // Tabs are made in enum order, and each must be initialized before it is stored, because
        // SetTabState below reads its objects.
        foreach (TabState state in Enum.GetValues(typeof(TabState)))
        {
            TabBase tab = TabBase.Create(state, this);
            tab.Initialize();
            _tabs.Add(state, tab);
        }

        UIEventListener.Get(util.Find(gameObject, "Anchor/tab/tab1")).onClick = (GameObject btnobj) =>
        {
            SetTabState(TabState.Mission);
        };
        UIEventListener.Get(util.Find(gameObject, "Anchor/tab/tab2")).onClick = (GameObject btnobj) =>
        {
            SetTabState(TabState.Achievement);
        };

        _btnClose = util.Find(gameObject, "Anchor/btn_close");
        UIEventListener.Get(_btnClose).onClick = OnButton_btn_close;

        // Forced because _currTabState already holds Mission, which would otherwise be skipped as
        // unchanged.
        SetTabState(DefaultTabState, forced: true);

        util.Find(gameObject, "Anchor/tab", false).SetActive(true);
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);

        // The tabs are told the open animation has ended only after the achievement data has
        // loaded, so the achievement list is built from that data.
        Singleton<AchievementManager>.instance.Load((bool reloaded) =>
        {
            foreach (TabBase tab in _tabs.Values)
            {
                tab.OpenAnimationEnd(animationName);
            }
        });
    }

    void Update()
    {
        // Forwarded every frame, including frames where the popup object is inactive; MissionTab
        // checks that itself.
        foreach (TabBase tab in _tabs.Values)
        {
            tab.Update();
        }
    }

    ///////////// 이벤트
    public void TryMissionQuit(USER_MISSION_INFO info)
    {
        // 이벤트 막기
        GameGlobal.Instance().SetActiveUICameraInput(false);
        // Input stays off until MissionTab.RefreshUI is called for the result.
        NetworkProcess.Instance().Send_CG_DELETE_USER_MISSION(info.mission_seq);
    }

    public void TryMissionReward(USER_MISSION_INFO info)
    {

        // 이벤트 막기
        GameGlobal.Instance().SetActiveUICameraInput(false);

        NetworkProcess.Instance().Send_CG_RECEIVE_USER_MISSION_REWARD(info.mission_seq);
    }

    public void RefreshUI()
    {
        // Refreshes only the current tab; the other tab refreshes when it is next selected.
        _tabs[_currTabState].RefreshUI();
    }
}
