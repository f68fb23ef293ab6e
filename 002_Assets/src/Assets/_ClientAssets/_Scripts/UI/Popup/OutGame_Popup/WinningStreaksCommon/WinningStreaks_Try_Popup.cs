/*
 * Builds and runs the popup shown before a winning-streak attempt: a weekly best section with
 * reward icons, and a row of daily steps with a progress bar and an animated marker on the current
 * step. Initialize finds the child objects and creates one step item per step_NN child found. It
 * then fills both sections through SetInfo and routes the back button to the close handler.
 * SetInfo first works out whether the weekly best is a new record, because both the weekly reward
 * animations and the step sound depend on it. The OK button sends the player to the lobby when the
 * mode is not open; otherwise it sets the winning-streak play type and opens the in-game item
 * purchase popup in place of this one.
 */
using GodLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinningStreaks_Try_Popup : POPUP_Base
{
    /// <summary>
    /// Wraps one instantiated step item with three state children; each Set method activates
    /// exactly one of basic, win or try and writes the given count into that child's lb_win label.
    /// </summary>
    class Step
    {
        GameObject _Go;
        GameObject _goBasic;
        GameObject _goWin;
        GameObject _goTry;
        int _index;

        public Step()
        {
        }

        public GameObject Go
        {
            get { return _Go; }
        }

        public GameObject Try
        {
            get { return _goTry; }
        }

        public int Index
        {
            get { return _index; }
        }

        public void InitComponent(GameObject go, int index)
        {
            _index = index;
            _Go = go;
            _goBasic = util.Find(go, "basic");
            _goWin = util.Find(go, "win");
            _goTry = util.Find(go, "try");
        }

        public void SetBasic(int win)
        {
            _goBasic.SetActive(true);
            _goWin.SetActive(false);
            _goTry.SetActive(false);

            // Counts above one use one string key and counts of one or less use the _1 key; SetWin
            // and SetTry split the same way.
            if (win > 1)
            {
                util.GetComponent<UILabel>(_goBasic, "lb_win").text = StringManager.Instance().GetString("Winning_Streak_Map_03", win);
            }
            else
            {
                util.GetComponent<UILabel>(_goBasic, "lb_win").text = StringManager.Instance().GetString("Winning_Streak_Map_03_1", win);
            }
        }

        public void SetWin(int win)
        {
            _goBasic.SetActive(false);
            _goWin.SetActive(true);
            _goTry.SetActive(false);

            if (win > 1)
            {
                util.GetComponent<UILabel>(_goWin, "lb_win").text = StringManager.Instance().GetString("Winning_Streak_Map_03", win);
            }
            else
            {
                util.GetComponent<UILabel>(_goWin, "lb_win").text = StringManager.Instance().GetString("Winning_Streak_Map_03_1", win);
            }
        }

        public void SetTry(int win)
        {
            _goBasic.SetActive(false);
            _goWin.SetActive(false);
            _goTry.SetActive(true);

            if (win > 1)
            {
                util.GetComponent<UILabel>(_goTry, "lb_win").text = StringManager.Instance().GetString("Winning_Streak_Map_04", win);
            }
            else
            {
                util.GetComponent<UILabel>(_goTry, "lb_win").text = StringManager.Instance().GetString("Winning_Streak_Map_04_1", win);
            }
        }
    }

    /// <summary>
    /// Holds one reward group: a group found as reward_NN gets NN icon and label pairs, looked up
    /// as tx_reward_01, lb_num_01 and so on and stored under zero-based keys. Missing children are
    /// skipped, which leaves gaps in the dictionaries.
    /// </summary>
    class Reward
    {
        GameObject _Go;
        int _index;
        Dictionary<int, UITexture> _lstIcon = new Dictionary<int, UITexture>();
        Dictionary<int, UILabel> _lstValue = new Dictionary<int, UILabel>();

        public Reward()
        {
        }

        public GameObject Go
        {
            get { return _Go; }
        }

        public Dictionary<int, UITexture> LstIcon
        {
            get { return _lstIcon; }
        }

        public Dictionary<int, UILabel> LstValue
        {
            get { return _lstValue; }
        }

        public int Index
        {
            get { return _index;}
        }

        public void InitComponent(GameObject go, int max)
        {
            _Go = go;
            // _index equals the slot count passed in, so reward_02 gets index 2.
            _index = max;
            for (int i = 0; i < max; i++)
            {
                UITexture tex = util.GetComponent<UITexture>(go, string.Format("tx_reward_{0:00}", i + 1), true);
                if (tex != null)
                {
                    _lstIcon.Add(i, tex);
                }

                UILabel label = util.GetComponent<UILabel>(go, string.Format("lb_num_{0:00}", i + 1), true);
                if (label != null)
                {
                    _lstValue.Add(i, label);
                }
            }
        }
    }

    UILabel _lbWinLast;
    UILabel _lbWinNew;
    List<Reward> _rewardLast = new List<Reward>();
    List<Reward> _rewardNew = new List<Reward>();
  


    List<Step> _step = new List<Step>();
    UIProgressBar _progress;
    GameObject _goStepEffect;
    GameObject _goRewardEffect;

    bool _isWeeklyRecord;

    protected override void Awake()
    {
        _BindComponent = false;
        // MonoBehaviourBind에 지원을 안하니 _BindComponent = false로 하고 따로 Initialize에서 컴포넌트 초기화
        base.Awake();
    }
    
    void InitComponent()
    {
        _lbWinLast = util.GetComponent<UILabel>(gameObject, "weekly_top/win/lb_win");
        _lbWinNew = util.GetComponent<UILabel>(gameObject, "weekly_top/win/lb_win_new");

        int i = 0;
        GameObject goReward = null;
        // Probes reward_00, reward_01 and so on, stopping at the first missing index, so groups
        // after a gap are never found; group i is built with i slots.
        do
        {
            goReward = util.Find(gameObject, string.Format("weekly_top/reward/reward_last/reward_{0:00}", i), true);

            if (goReward != null)
            {
                Reward reward = new Reward();
                reward.InitComponent(goReward, i);
                _rewardLast.Add(reward);
            }
            i++;
        } while (goReward != null);

        i = 0;
        goReward = null;
        do
        {
            goReward = util.Find(gameObject, string.Format("weekly_top/reward/reward_new/reward_{0:00}", i), true);

            if (goReward != null)
            {
                Reward reward = new Reward();
                reward.InitComponent(goReward, i);
                _rewardNew.Add(reward);
            }
            i++;
        } while (goReward != null);
        
        int j = 1;
        GameObject goStep = null;
        // Steps are numbered from step_01, unlike reward groups, which start at 00; the list still
        // uses zero-based positions, so _step[0] is step_01 with index 1.
        do
        {
            goStep = util.Find(gameObject, string.Format("win_step/step_{0:00}", j), true);

            if (goStep != null)
            {
                // 스텝 아이템 프리팹을 로딩해서 스텝별로 붙여준다!
                GameObject go = NGUITools.AddChild(goStep, ResourceManager.Load<GameObject>("UI/Prefab/OutGame/WinningStreaks_Step_Item"));

                Step step = new Step();
                step.InitComponent(go, j);
                _step.Add(step);
            }
            j++;
        } while (goStep != null);

        _progress = util.GetComponent<UIProgressBar>(gameObject, "win_step/gage_win");

        UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_ok;
        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
        UIEventListener.Get(util.Find(gameObject, "guide/btn_guide")).onClick = OnButton_btn_guide;

    }

    public override void Initialize()
    {
        base.Initialize();

        InitComponent();

        SetInfo();

        // The back key is routed to the same handler as the close button, given by its method
        // name.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0.0f);
    }
 
    public void SetInfo()
    {
        // 최고 승리니까 스텝이랑 보상을 세팅해줘야지~
        gameObject.SetActive(true);

        // Computed before both setters, because SetWeeklyReward picks its branch on it and the
        // step intro coroutine plays a sound only when it is true.
        _isWeeklyRecord = WinningStreaksManager.instance.IsNewWeeklyRecord(WinningStreaksManager.NEW_WEEKLY_RECORD_CHECKER_TYPE.TRY_POPUP);
        
        SetWeeklyReward();

        SetStep();
    }

    void SetWeeklyReward()
    {
        // On a new record the last label shows one less than the current count and the new label
        // shows the current count, with the new-record effect; otherwise only the last label is
        // shown, with the plain show animations. Example: a weekly max of 7 that is a new record
        // shows 6 as last and 7 as new.
        int wincount = WinningStreaksManager.instance.GetWeeklyMaxCount();

        if (_isWeeklyRecord == true)
        {
            SetRewardData(wincount - 1, _lbWinLast, _rewardLast);
            SetRewardData(wincount, _lbWinNew, _rewardNew);
            SetRewardNewEffect();
        }
        else
        {
            SetRewardData(wincount, _lbWinLast, _rewardLast);
            _lbWinNew.gameObject.SetActive(false);
            SetRewardEffect();
        }
    }

    void SetRewardData(int wincount, UILabel lbWin, List<Reward> lstReward)
    {
        // 승리 횟수 표기 세팅~
        int maxWin = wincount;
        // Clamps the count to the range 0 to MaxWinningCount before it is shown and used to look
        // up a reward tier.
        if (maxWin <= 0)
        {
            maxWin = 0;
        }
        if (maxWin > WinningStreaksManager.instance.MaxWinningCount)
        {
            maxWin = WinningStreaksManager.instance.MaxWinningCount;
        }
        
        if (maxWin > 1)
        {
            lbWin.gameObject.SetActive(true);
            lbWin.text = StringManager.Instance().GetString("Winning_Streak_Map_03", maxWin);
        }
        else
        {
            lbWin.gameObject.SetActive(true);
            lbWin.text = StringManager.Instance().GetString("Winning_Streak_Map_03_1", maxWin);
        }

        // 승수별 보상 세팅~!
        const int INDEX_MIN = 0;

        // When a tier exists, the group shown is the one whose slot count equals the number of
        // reward items with a positive item type, and its slots 0 to count-1 get icon and value
        // from the tier. Example: a tier with three positive item types shows reward_03 and fills
        // its three slots, while a count of 0 uses reward_00. That group's dictionaries must hold
        // every key up to count-1.
        WINNING_STREAKS_REWARD_INFO rewardInfo = GetRewardInfo(maxWin);
        if (rewardInfo != null)
        {
            int index = 0;
            if (maxWin - 1 < 0)
            {
                index = 0;
            }
            else
            {
                index = GetRewardMaxCount(rewardInfo);
            }


            for (int i = 0; i < _rewardLast.Count; i++)
            {
                if (i == index)
                {
                    lstReward[i].Go.SetActive(true);

                    for (int j = 0; j < i; j++ )
                    {
                        SetRewardIcon(lstReward[i].LstIcon[j], rewardInfo, j);
                        SetRewardValue(lstReward[i].LstValue[j], rewardInfo, j);
                    }
                }
                else
                {
                    lstReward[i].Go.SetActive(false);
                }
            }
        }
        else
        {
            // 승리가 한번도 없는 유저는 보상을 보여주낟~
            for (int i = 0; i < _rewardLast.Count; i++)
            {
                // When no tier applies, only group 0, which has no reward slots, stays visible.
                if (i == INDEX_MIN)
                {
                    lstReward[i].Go.SetActive(true);
                }
                else
                {
                    lstReward[i].Go.SetActive(false);
                }
            }
        }
    }
 
    /// <summary>
    /// Walks the weekly tiers in list order, keeping the last one whose winningCount is at most
    /// wins and stopping at the first that exceeds it; with tiers in ascending order this is the
    /// highest tier reached. Example: tiers at 1, 3 and 5 with 4 wins give the tier at 3, and 0
    /// wins gives null.
    /// </summary>
    WINNING_STREAKS_REWARD_INFO GetRewardInfo(int wins)
    {
        WINNING_STREAKS_REWARD_INFO info = null;

        foreach (WINNING_STREAKS_REWARD_INFO curInfo in DataManager.instance._lstWinningStreaksWeeklyRewardInfo)
        {
            if (curInfo.winningCount <= wins)
            {
                info = curInfo;
            }
            else
            {
                break;
            }
        }

        return info;
    }

    /// <summary>
    /// Counts reward items with a positive item type; entries of type 0 or less count as empty.
    /// </summary>
    int GetRewardMaxCount(WINNING_STREAKS_REWARD_INFO rewardInfo)
    {
        int count = 0;
        foreach (REWARD_ITEM_INFO item in rewardInfo.rewardItemInfo)
        {
            if (item.reward_ItemType > 0)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Loads and creates the weekly effect under SocFX_weekly only while no effect reference is
    /// stored. It then plays the new-record animations on the win and reward sections, followed by
    /// a sound.
    /// </summary>
    void SetRewardNewEffect()
    {
        if (_goRewardEffect == null)
        {
            _goRewardEffect = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_winningStreaks_weekly") as GameObject;

            GameObject goEffectRoot = util.Find(gameObject, string.Format("weekly_top/SocFX_weekly"), false);
            ResourceManager.Instantiate(_goRewardEffect, goEffectRoot.transform, goEffectRoot.layer);
        }

        GameObject goWin = util.Find(gameObject, string.Format("weekly_top/win"), false);
        if (goWin != null)
        {
            Animation ani = goWin.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play("winning_streaks_weekly_top_score");
            }
        }

        GameObject goReward = util.Find(gameObject, string.Format("weekly_top/reward"), false);
        if (goReward != null)
        {
            Animation ani = goReward.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play("winning_streaks_weekly_top_reward");
            }
        }


        SoundInfo info = new SoundInfo();
        info.isBGM = false;
        info.soundName = "Sound/FX_Winning_Streak_Win_Renewal_2";
        SoundManager.instance.Play(info);
    }

    /// <summary>
    /// Clears the stored effect reference, so a later new-record display loads and creates the
    /// effect again, then plays the plain show animations.
    /// </summary>
    void SetRewardEffect()
    {
        if (_goRewardEffect != null)
        {
            Destroy(_goRewardEffect);
            _goRewardEffect = null;
        }

        GameObject goWin = util.Find(gameObject, string.Format("weekly_top/win"), false);
        if (goWin != null)
        {
            Animation ani = goWin.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play("winning_streaks_weekly_top_score_show");
            }
        }

        GameObject goReward = util.Find(gameObject, string.Format("weekly_top/reward"), false);
        if (goReward != null)
        {
            Animation ani = goReward.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play("winning_streaks_weekly_top_reward_show");
            }
        }
    }

    void SetRewardValue(UILabel label, WINNING_STREAKS_REWARD_INFO rewardInfo, int index)
    {
        if (label == null)
        {
            return;
        }

        if (rewardInfo == null)
        {
            return;
        }

        // Negative indexes fall back to slot 0.
        if (index <= 0)
        {
            index = 0;
        }

        // Gold amounts go through the money formatter; every other type shows its value with N0
        // digit grouping, such as 12,345 under an English culture.
        if (rewardInfo.rewardItemInfo[index].reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GOLD)
        {
            label.text = StringManager.Instance().GetStringFromMoney(rewardInfo.rewardItemInfo[index].reward_iteminfo_value, false);
        }
        else
        {
            label.text = string.Format("{0}", rewardInfo.rewardItemInfo[index].reward_iteminfo_value.ToString("N0"));
        }
    }

    void SetRewardIcon(UITexture tex, WINNING_STREAKS_REWARD_INFO rewardInfo, int index)
    {
        if (tex == null)
        {
            return;
        }

        if (rewardInfo == null)
        {
            return;
        }

        if (index <= 0)
        {
            index = 0;
        }

        // The texture name depends on both the item type and the item id of that reward slot.
        string texName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardInfo.rewardItemInfo[index].reward_ItemType, rewardInfo.rewardItemInfo[index].reward_iteminfoID);

        UtilForNGUI.SetTexture2(tex, texName, null);
    }

    void SetStep()
    {
        // The daily tier count is also the step count. The daily max win count is clamped to 0
        // through maxStep-1 and sets both the bar and the current step. Example: 5 tiers and 2
        // daily wins give a bar value of 2/4 = 0.5, steps 0 and 1 in the win state, step 2 as the
        // try step labelled 3, and steps 3 and 4 in the basic state. The step list needs at least
        // maxStep entries.
        int maxStep = DataManager.instance._lstWinningStreaksDailyRewardInfo.Count;
        int maxWin = WinningStreaksManager.instance.GetDailyMaxCount();
        
        if (maxWin <= 0)
        {
            maxWin = 0;
        }

        if (maxWin > maxStep - 1)
        {
            maxWin = maxStep - 1;
        }

        _progress.value = (float)maxWin / (float)(maxStep - 1);

        WINNING_STREAKS_REWARD_INFO rewardInfo = DataManager.instance._lstWinningStreaksDailyRewardInfo[maxWin];
        if (rewardInfo != null)
        {
            // 기본 보상 밖에 세팅
            for (int i = 0; i < maxStep; i++)
            {
                if (i == maxWin)
                {
                    // The current step also gets the block effect on its try child's SocFX object
                    // and shows the first reward item of the daily tier at the clamped count.
                    _step[i].SetTry(i + 1);

                    SetEffect(_step[i].Go, util.Find(_step[i].Try,"SocFX",false));

                    // 칸 보상
                    SetRewardIcon(util.GetComponent<UITexture>(_step[i].Try, "tx_reward"), rewardInfo, 0);
                    SetRewardValue(util.GetComponent<UILabel>(_step[i].Try, "lb_reward"), rewardInfo, 0);
                }
                else if (i < maxWin)
                {
                    _step[i].SetWin(i + 1);
                }
                else
                {
                    _step[i].SetBasic(i + 1);
                }
            }
        }
    }

    /// <summary>
    /// Creates the block effect under goEffectRoot only the first time, then restarts the intro
    /// animation coroutine on the step item.
    /// </summary>
    void SetEffect(GameObject goAniRoot, GameObject goEffectRoot)
    {
        if (_goStepEffect == null)
        {
            _goStepEffect = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_winningStreaks_block") as GameObject;
            ResourceManager.Instantiate(_goStepEffect, goEffectRoot.transform, goEffectRoot.layer);
        }

        StopCoroutine(CoStepEffect(goAniRoot));
        StartCoroutine(CoStepEffect(goAniRoot));
    }

    /// <summary>
    /// Plays the intro clip once and polls each frame until it stops, then switches to the looping
    /// idle clip; it leaves at once when the object or its Animation is missing. The extra sound
    /// plays only on a new weekly record.
    /// </summary>
    IEnumerator CoStepEffect(GameObject go)
    {
        if (go == null)
        {
            yield break;
        }

        Animation ani = go.GetComponent<Animation>();

        if (ani == null)
        {
            yield break;
        }

        ani.wrapMode = WrapMode.Once;
        ani.Play("fxAni_ui_winningStreakes_Step_in");

        if (_isWeeklyRecord)
        {
            SoundInfo info = new SoundInfo();
            info.isBGM = false;
            info.soundName = "Sound/FX_Winning_Streak_Win_Renewal";
            SoundManager.instance.Play(info);
        }

        while (ani.isPlaying == true)
        {
            yield return null;
        }

        ani.wrapMode = WrapMode.Loop;
        ani.Play("fxAni_ui_winningStreakes_Step_idle");
    }

    public void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
    }
    void OnButton_btn_close(GameObject go)
    {
        Close();
    }

    void OnButton_btn_ok(GameObject go)
    {
        // When the mode is not open, sets the lobby auto-popup case to 2, changes to the lobby
        // scene and closes this popup instead of starting an attempt.
        if (WinningStreaksManager.instance.GetCurrentStatus() != WinningStreaksManager.Status.STATUS_OPENED)
        {
            GameGlobal.Instance()._autoWinningStreaksPopupCase = 2;
            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
            Close();
            return;
        }

        // 비로소 도전!
        GameGlobal.Instance().SetCurMapId(Define.MAP_ID.NOT_SELECTED);
        GameGlobal.Instance().SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_WINNING_STREAK);

        // 인게임 아이템을 사러 가볼까!
        ShowInstancePopup();
    }

    void OnButton_btn_guide(GameObject go)
    {
        // 연승전 가이드
        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_GUIDE
        });
    }

    public void ShowInstancePopup()
    {
        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM,
        });

        Instance_Item_Buy_Popup instancePopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM) as Instance_Item_Buy_Popup;

        if ( instancePopup != null)
        {
            // Passes the global currentGradeType with three false flags; this only happens when
            // the opened popup is found as an Instance_Item_Buy_Popup.
            instancePopup.SetData(GameGlobal.Instance().currentGradeType, false, false, false);
        }

        // This popup is only hidden here rather than closed through Close.
        gameObject.SetActive(false);
    }
}
