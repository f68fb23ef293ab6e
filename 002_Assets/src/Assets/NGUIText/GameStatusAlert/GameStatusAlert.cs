/*
 * Drives the in-game status display: the remaining-turn countdown, skill-card draw reminders, the
 * betting total and the danger alerts. Init must run first, because it caches the ingame_main
 * reference and the UI objects that every other member reads, seeds the countdown and builds a
 * descending list of turns on which a skill card is drawn. ChangeTurn is the per-turn coroutine:
 * it plays voice and BGM cues, consumes the front of that list when its turn arrives, then updates
 * the two-digit flip counter through SetFlip. ChangeTurn hides _curTxtTypeBetting during
 * skill-card animations and shows it again afterwards, while AddBettingMoney and
 * ClearTxtTypeBetting swap which object it holds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameStatusAlert : MonoBehaviour
{
    #region PublicMembers

    public int RemainedCycle
    {
        get { return _remainedCycle; }
        // Drops every entry at or above the new value from the front of the descending draw-turn
        // list, so only future draw turns remain; e.g. list 10,7,4,1 with value 7 leaves 4,1. It
        // then switches to the _3 BGM with fade-out whenever the count is at or below
        // bgmChangeTurn, and redraws the counter.
        set
        {
            _remainedCycle = value;

            while (0 < _skillDrawCycleList.Count)
            {
                if (_skillDrawCycleList[0] < value)
                {
                    break;
                }

                _skillDrawCycleList.RemoveAt(0);
            }

            int bgmChangeTurn = _main.MapLogicInfo.bgmChangeTurn;
            if(_remainedCycle <= bgmChangeTurn)
            {
                SoundInfo sound = new SoundInfo();
                sound.isBGM = true;
                sound.soundName = string.Format("Sound/{0}_3", _main.MapSkinBGMInfo.mapBGMName);
                sound.isFadeOut = true;
                SoundManager.instance.Play(sound);
            }

            SetFlip(value);
        }
    }
    /// <summary>
    /// The RemainedCycle assignment runs while the draw-turn list is still empty, so nothing is
    /// pruned; _countFlip must already be found because the setter calls SetFlip.
    /// </summary>
    public void Init(ingame_main main)
    {
        _main = main;

        _tollIncrease = util.FindChildRecursive(_main.GetUIRoot().transform, "INGAME_UI_EFFECT_TOLL_INCREASE").gameObject;
        _impendPlayEnd = util.FindChildRecursive(_main.GetUIRoot().transform, "INGAME_UI_EFFECT_DANGER_TURN_END").gameObject;
        _countFlip = util.FindChildRecursive(_main.GetUIRoot().transform, "count_flip", true).gameObject;
        _totalBettingMoneyLabel = util.FindChildRecursive(_main.GetUIRoot().transform, "total_betting_money_label").gameObject.GetComponent<UILabel>();
        _drawSkillTurnRemainingLabel = util.FindChildRecursive(_main.GetUIRoot().transform, "draw_turn_remaining_label").gameObject.GetComponent<UILabel>();
        _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_default").gameObject;
        _curTxtTypeBetting.SetActive(true);

        RemainedCycle = _main.MapLogicInfo.battleTotalCycle;
        int skillCardGiveInterval = _main.MapLogicInfo.skillCardGiveInterval;
        int firstSkillCardGiveInterval = _main.MapLogicInfo.firstSkillCardGiveTurn;
        // Counts down from firstSkillCardGiveTurn by skillCardGiveInterval while above zero; e.g.
        // 10 and 3 give 10,7,4,1. The pruning loop and ChangeTurn's front-of-list checks rely on
        // this descending order.
        for (int i = firstSkillCardGiveInterval; i > 0; i -= skillCardGiveInterval)
            _skillDrawCycleList.Add(i);
        SetFlip(RemainedCycle);

        if (GameGlobal.Instance().isIngameTutorial)
        {
            // In the tutorial, before the skill-card step is reached, the list is emptied so no
            // draw reminders appear.
            if (GameGlobal.Instance()._playTutorialStep < (int)IngameTutorialPlayStep.STEP_DRAW_SKILL_CARD)
            {
                _skillDrawCycleList.Clear();
            }
        }
    }
    /// <summary>
    /// Does nothing if the count is unchanged. It writes the field directly rather than through
    /// RemainedCycle, so no list pruning happens here and the front entry is removed only when its
    /// turn is reached. Unlike the setter, the BGM switch here fires only on an exact match with
    /// bgmChangeTurn.
    /// </summary>
    public IEnumerator ChangeTurn(int remainedCycle)
    {
        if (_remainedCycle != remainedCycle)
        {
            int prev_remainedCycle = _remainedCycle;
            _remainedCycle = remainedCycle;

            int cycle = _main.MapLogicInfo.bgmChangeTurn;
            if (_remainedCycle == cycle)
            {
                SoundInfo sound = new SoundInfo();
                sound.isBGM = true;
                sound.soundName = string.Format("Sound/{0}_3", _main.MapSkinBGMInfo.mapBGMName);
                sound.isFadeOut = true;
                SoundManager.instance.Play(sound);
            }

            if (_remainedCycle == 99)
            {
                yield return StartCoroutine(VisibleImpendPlayEndAlert());
            }
            else if (_remainedCycle == 0)
            {
                SoundInfo sound = new SoundInfo();
                sound.soundName = "Sound/Voice_Ingame_Gameover";
                sound.isBGM = false;
                SoundManager.instance.Play(sound);
            }
            else if (_remainedCycle < 4)
            {
                SoundInfo sound = new SoundInfo();
                sound.soundName = string.Format("Sound/Voice_Ingame_Last{0}Turn", _remainedCycle);
                sound.isBGM = false;
                SoundManager.instance.Play(sound);
            }

            if (_skillDrawCycleList.Count != 0 && !_main.simpleGUI)
            {
                // Turns left until the next draw: remaining 6 with front entry 4 gives 2, so the
                // label shows 2 with the turn-remaining animation, while remaining 5 gives 1 and
                // plays the next-draw voice.
                int diffSkillDrawCycle = _remainedCycle - _skillDrawCycleList[0];
                if (diffSkillDrawCycle < 4)
                {
                    _curTxtTypeBetting.SetActive(false);
                    if (diffSkillDrawCycle == 0)
                    {
                        _skillDrawCycleList.RemoveAt(0);
                        yield return StartCoroutine(util.WaitAnimation(this.gameObject.GetComponent<Animation>(), "ingame_uiobject_skillcard_drow"));
                    }
                    else if (diffSkillDrawCycle == 1)
                    {
                        SoundInfo sound = new SoundInfo();
                        sound.soundName = "Sound/Voice_Ingame_SkillCard_Getturn1";
                        sound.isBGM = false;
                        SoundManager.instance.Play(sound);

                        yield return StartCoroutine(util.WaitAnimation(this.gameObject.GetComponent<Animation>(), "ingame_uiobject_skillcard_next_drow"));
                    }
                    else
                    {
                        _drawSkillTurnRemainingLabel.text = string.Format(StringManager.Instance().GetString("s1241"), diffSkillDrawCycle);
                        yield return StartCoroutine(util.WaitAnimation(this.gameObject.GetComponent<Animation>(), "ingame_uiobject_turn_remaining"));
                    }
                    // After the reminder animation, the current text object (default or betting)
                    // is shown again.
                    yield return new WaitForSeconds(0.1f);

                    _curTxtTypeBetting.SetActive(true);
                }
            }

            SetFlip(remainedCycle);
            yield return StartCoroutine(util.WaitAnimation(_countFlip.GetComponent<Animation>(), "count_flip_animation"));
        }
    }
    /// <summary>
    /// Only positive amounts count. The first one, while the total is still zero, swaps the shown
    /// text object from default to betting (left hidden under simpleGUI); later amounts only add to
    /// the total and refresh the formatted label.
    /// </summary>
    public void AddBettingMoney(long bettingMoney)
    {
        if (bettingMoney > 0)
        {
            if (_totalBettingMoney == 0)
            {
                _curTxtTypeBetting.SetActive(false);
                _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_betting").gameObject;
                if (!_main.simpleGUI)
                {
                    _curTxtTypeBetting.SetActive(true);
                }
            }
            _totalBettingMoney += bettingMoney;

            _totalBettingMoneyLabel.text = StringManager.Instance().GetStringFromMoney(_totalBettingMoney, true);
        }
    }

    #endregion //PublicMembers

    #region PrivateMembers

    private ingame_main _main;
    private UILabel _totalBettingMoneyLabel;
    private UILabel _drawSkillTurnRemainingLabel;
    private GameObject _impendPlayEnd;
    private GameObject _countFlip;
    private GameObject _tollIncrease;
    private long _totalBettingMoney;
    private GameObject _curTxtTypeBetting;
    private int _remainedCycle = -1;
    /// <summary>
    /// Remaining-turn values at which a skill card is drawn, kept descending so the next draw is
    /// always at index 0.
    /// </summary>
    private List<int> _skillDrawCycleList = new List<int>();

    public IEnumerator VisibleTollIncreaseAlert()
    {
        if (_main.simpleGUI)
        {
            yield break;
        }

        // The increase shown in txt_02 is looked up by map ID and by the class group of the
        // current grade.
        int group = DataManager.instance._classGradeInfoMap[(int)GameGlobal.Instance().currentGradeType].group;
        int mapID = _main.MapLogicInfo.mapID;
        int value = DataManager.instance._tollIncreaseClassValue[mapID][group].tollIncreaseAddValue;
        // txt_01
        util.Find(_tollIncrease, "toll_increase/txt_01").GetComponent<UILabel>().SetText(StringManager.Instance().GetString("SmallIsland_UI_024"));
        // txt_02
        util.Find(_tollIncrease, "toll_increase/txt_02").GetComponent<UILabel>().SetText(string.Format(StringManager.Instance().GetString("SmallIsland_UI_027"), value));

        _tollIncrease.SetActive(true);
        yield return StartCoroutine(util.WaitAnimation(_tollIncrease.GetComponent<Animation>(), "ingame_ui_effect_danger"));
        _tollIncrease.SetActive(false);
    }

    private IEnumerator VisibleImpendPlayEndAlert()
    {
        if (_main.simpleGUI)
        {
            yield break;
        }

        _impendPlayEnd.SetActive(true);
        yield return StartCoroutine(util.WaitAnimation(_impendPlayEnd.GetComponent<Animation>(), "ingame_ui_effect_danger"));
        _impendPlayEnd.SetActive(false);
    }

    /// <summary>
    /// Hides flip_00 to flip_09 under both the tens container 01 and the units container 02.
    /// </summary>
    public void AllFlipReset()
    {
        GameObject obj1 = util.FindChildRecursive(_countFlip.transform, "01", true).gameObject;
        GameObject obj2 = util.FindChildRecursive(_countFlip.transform, "02", true).gameObject;

        for (int i = 0; i <= 9; ++i)
        {
            util.FindChildRecursive(obj1.transform, "flip_0" + i).gameObject.SetActive(false);
            util.FindChildRecursive(obj2.transform, "flip_0" + i).gameObject.SetActive(false);
        }
    }
    public void SetFlip(int remainTurn)
    {
        // The 0# format pads to at least two characters, so 7 becomes 07 and 12 stays 12;
        // character 0 picks the tens object and character 1 the units object, so the counter
        // expects values from 0 to 99.
        string remainTurnString = remainTurn.ToString("0#"); ;
        AllFlipReset();

        GameObject obj1 = util.FindChildRecursive(_countFlip.transform, "01", true).gameObject;
        GameObject obj2 = util.FindChildRecursive(_countFlip.transform, "02", true).gameObject;

        util.FindChildRecursive(obj1.transform, "flip_0" + remainTurnString[0]).gameObject.SetActive(true);
        util.FindChildRecursive(obj2.transform, "flip_0" + remainTurnString[1]).gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the four alternate text objects and leaves the default one shown and stored in
    /// _curTxtTypeBetting, so later skill-card animations restore the default text.
    /// </summary>
    public void ClearTxtTypeBetting()
    {
        _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_betting").gameObject;
        _curTxtTypeBetting.SetActive(false);
        _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_turn_remaining").gameObject;
        _curTxtTypeBetting.SetActive(false);
        _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_skillcard_next_drow").gameObject;
        _curTxtTypeBetting.SetActive(false);
        _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_skillcard_drow").gameObject;
        _curTxtTypeBetting.SetActive(false);
        _curTxtTypeBetting = util.FindChildRecursive(_main.GetUIRoot().transform, "txt_type_default").gameObject;
        _curTxtTypeBetting.SetActive(true);
    }

    #endregion //PrivateMembers
}
