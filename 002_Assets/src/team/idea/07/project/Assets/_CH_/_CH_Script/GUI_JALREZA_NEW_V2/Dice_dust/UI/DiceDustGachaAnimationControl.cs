/*
 * Plays the count-up shown after a dust gacha and then opens its result popup. Play sets the goal
 * to the gained amount, resets the gauge and both digit flippers, and wires the ones-digit
 * flipper's callbacks to this class. As that flipper counts, each wrap past 9 advances the tens
 * flipper and each new count fills a gauge slider. Animation steps change the flip speed, banner
 * text and sound. When the goal is reached, or at once when skip is pressed, OnFinish plays the
 * end clip and opens the result popup.
 */
using UnityEngine;


public class DiceDustGachaAnimationControl : AniControlSequence
{
    DiceDustGachaNumberFliper _numberFliper1;
    DiceDustGachaNumberFliper _numberFliper2;
    /// <summary>
    /// Stored by Play and read only to fill the result popup.
    /// </summary>
    long _updatedDiceDustCount;
    long _beforeDiceDustCount;

    Animation _aniTextEffect;
    GameObject _goTextGood;
    GameObject _goTextGreat;
    GameObject _goTextFantastic;
    DiceDustGachaGaugeControl _gaugeControl;
    GameObject _goSkipPlay;
    public bool _isLock = false;

    /// <summary>
    /// Inspector defaults used by Initialize; Play overwrites both through Init.
    /// </summary>
    public int _itemInfoID_DiceDust = 1;
    public int _goalNumber = 10;

    /// <summary>
    /// Flip animation speeds per step. OnNumberChange also divides 4 by the current speed to time
    /// the gauge.
    /// </summary>
    public float PLAY_SPEED_START = 1.11f;
    public float PLAY_SPEED_GOOD = 2.5f;
    public float PLAY_SPEED_GREAT = 5f;
    public float PLAY_SPEED_FANTASTIC = 8.5f;

    private float _playSpeed = 1;
    /// <summary>
    /// Number of times the ones digit has wrapped; it is handed to the tens flipper.
    /// </summary>
    int _countZeroPassed = 0;


    public enum DUST_GACHA_ANI_STEP
    {
        ON = 0,
        START,
        GOOD,
        GREAT,
        FANTASTIC,
        END,
    }

    void Awake()
    {
        InitComponent();
    }

    /// <summary>
    /// The skip button stays hidden until Play shows it.
    /// </summary>
    private void InitComponent()
    {
        _numberFliper1 = util.GetComponent<DiceDustGachaNumberFliper>(gameObject, "Gacha_machine/Count/num_01_ani");
        _numberFliper2 = util.GetComponent<DiceDustGachaNumberFliper>(gameObject, "Gacha_machine/Count/num_02_ani");
        _aniTextEffect = util.GetComponent<Animation>(gameObject, "text_eff");
        _goTextGood = util.Find(gameObject, "text_eff/main/good");
        _goTextGreat = util.Find(gameObject, "text_eff/main/great");
        _goTextFantastic = util.Find(gameObject, "text_eff/main/fantastic");
        _gaugeControl = util.GetComponent<DiceDustGachaGaugeControl>(gameObject, "Gacha_machine/Gauge");
        _goSkipPlay = util.Find(gameObject, "btn_skip");
        _goSkipPlay.SetActive(false);
    }

    public override void Initialize()
    {
        Init(_itemInfoID_DiceDust, _goalNumber);
    }

    /// <summary>
    /// Only the ones-digit flipper gets the callbacks and the goal. The tens flipper is just reset
    /// here and is moved through OnZeroPassed.
    /// </summary>
    private void Init(int itemInfoID_DiceDust, int goalNumber)
    {
        _gaugeControl.Init();
        _countZeroPassed = 0;

        _numberFliper1.ResetAni();
        _numberFliper2.ResetAni();

        _itemInfoID_DiceDust = itemInfoID_DiceDust;
        _goalNumber = goalNumber;

        _numberFliper1.Init(OnZeroPassed, OnFinish, OnNumberChange, _goalNumber);
    }

    /// <summary>
    /// Same reset as Init, but keeps the goal and the callbacks already wired.
    /// </summary>
    public void Reset()
    {
        _gaugeControl.Init();
        _countZeroPassed = 0;

        _numberFliper1.ResetAni();
        _numberFliper2.ResetAni();
    }

    /// <summary>
    /// The goal is the gained amount, updated minus before, narrowed to int without a range check;
    /// going from 120 to 157 gives 37. _Play is set last, after the flippers and gauge are reset.
    /// </summary>
    public void Play(int itemInfoID_DiceDust, long updatedDiceDustCount, long beforeDiceDustCount)
    {
        _updatedDiceDustCount = updatedDiceDustCount;
        _beforeDiceDustCount = beforeDiceDustCount;
        int goalNumber = (int)(updatedDiceDustCount - beforeDiceDustCount);

        Init(itemInfoID_DiceDust, goalNumber);

        _goSkipPlay.SetActive(true);
        _Play = true;
    }

    /// <summary>
    /// Restarts the ones digit from 0 with its looping flip clip.
    /// </summary>
    private void StartFlipNumber()
    {
        _numberFliper1.Play_LoopNumber();
    }

    /// <summary>
    /// Loads the tens flipper with the wrap count before incrementing it. The first wrap sets 0
    /// with 1 as next, and the second sets 1 with 2.
    /// </summary>
    private void OnZeroPassed()
    {
        _numberFliper2.Play_EndNumber(_countZeroPassed);
        _countZeroPassed++;
    }

    /// <summary>
    /// Stops any animation on this object before playing the end clip, and hides skip. It then
    /// opens the result popup with the goal and both totals, and calls Show on its root if that
    /// root can be found.
    /// </summary>
    private void OnFinish()
    {
        Debug.Log("OnFinish!!!");
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play("dice_piece_gacha_end");

        SoundManager.instance.Play(new SoundInfo
        {
            isBGM = false,
            soundName = "Sound/UI_FragmentMachine_End"
        });

        _goSkipPlay.SetActive(false);

        PopupInfo popupInfo = new PopupInfo();
        popupInfo.popupType = PopupManager.POPUPTYPE.DICE_DUST_GACHA_RESULT;
        popupInfo.arg = new Dice_Dust_Gacha_Result_Popup.ARG
        {
            _goalNum = _goalNumber,
            _itemInfoID_DiceDust = _itemInfoID_DiceDust,
            _beforeDiceDust = _beforeDiceDustCount,
            _updatedDiceDust = _updatedDiceDustCount
        };
        popupInfo.isLock = false;

        PopupManager.ShowPopupEx(popupInfo);

        Dice_Dust_Gacha_Result_Popup popup = GUIManager.Instance.GetPopupRoot<Dice_Dust_Gacha_Result_Popup>();
        if (popup != null)
        {
            popup.Show();
        }
    }

    /// <summary>
    /// _isLock is the inverse of flag. Only children of GridButton that carry a UIButton are
    /// toggled.
    /// </summary>
    public void SetActiveGridButton(bool flag)
    {
        _isLock = !flag;

        UIGrid gridButton = util.GetComponent<UIGrid>(gameObject, "GridButton");

        foreach (Transform child in gridButton.GetChildList())
        {
            UIButton btn = child.GetComponent<UIButton>();
            if (btn != null)
            {
                btn.enabled = flag;
            }
        }
    }

    /// <summary>
    /// Speed is reset to 1 first, so ON, END and any other step run at normal speed. Each tier
    /// shows only its own text, and START shows none. It replays the text effect and stops the
    /// current effect sound before playing its own. The new speed is then passed to the ones
    /// flipper's looping clip.
    /// </summary>
    private void OnGacahAniStep(
        DUST_GACHA_ANI_STEP step
    )
    {
        _playSpeed = 1;
        switch (step)
        {
            case DUST_GACHA_ANI_STEP.START:
                _playSpeed = PLAY_SPEED_START;

                _goTextGood.SetActive(false);
                _goTextGreat.SetActive(false);
                _goTextFantastic.SetActive(false);

                SoundManager.instance.StopEffect();
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_dice_normal"
                });
                break;
            case DUST_GACHA_ANI_STEP.GOOD:
                _playSpeed = PLAY_SPEED_GOOD;

                _goTextGood.SetActive(true);
                _goTextGreat.SetActive(false);
                _goTextFantastic.SetActive(false);

                _aniTextEffect.Play();

                SoundManager.instance.StopEffect();
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_dice_good"
                });
                break;
            case DUST_GACHA_ANI_STEP.GREAT:
                _playSpeed = PLAY_SPEED_GREAT;

                _goTextGood.SetActive(false);
                _goTextGreat.SetActive(true);
                _goTextFantastic.SetActive(false);

                _aniTextEffect.Play();

                SoundManager.instance.StopEffect();
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_dice_great"
                });
                break;
            case DUST_GACHA_ANI_STEP.FANTASTIC:
                _playSpeed = PLAY_SPEED_FANTASTIC;

                _goTextGood.SetActive(false);
                _goTextGreat.SetActive(false);
                _goTextFantastic.SetActive(true);

                _aniTextEffect.Play();

                SoundManager.instance.StopEffect();
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_dice_Fantastic"
                });
                break;
        }

        if (_numberFliper1 != null)
        {
            _numberFliper1.SetPlaySpeed(_playSpeed);
        }
    }

    /// <summary>
    /// Maps a count to one of ten gauge sliders and a fill within it. A count of 23 gives slider 2
    /// filled to about 0.3. A count of 20 gives a fraction of 0 that becomes 1, so slider 1 is
    /// shown full. Counts above 90 all use slider 9. The fill speed works out to playSpeed / 4,
    /// e.g. 0.625 at the GOOD speed of 2.5.
    /// </summary>
    private void OnNumberChange(int number)
    {
        int turn = number / 10;
        float goalTime = (number / 10f);
        goalTime -= (float)turn;

        if (goalTime == 0)
            goalTime = 1;

        float baseTime = 4f / _playSpeed;
        int currSlider = 0;
        if (number <= 10)
            currSlider = 0;
        else if (number <= 20)
            currSlider = 1;
        else if (number <= 30)
            currSlider = 2;
        else if (number <= 40)
            currSlider = 3;
        else if (number <= 50)
            currSlider = 4;
        else if (number <= 60)
            currSlider = 5;
        else if (number <= 70)
            currSlider = 6;
        else if (number <= 80)
            currSlider = 7;
        else if (number <= 90)
            currSlider = 8;
        else
            currSlider = 9;

        float speed = 1 / baseTime;
        _gaugeControl.SetSliderSmooth(currSlider, goalTime, speed);
    }

    /// <summary>
    /// Jumps to the final state, then turns off UI camera input through GameGlobal.
    /// </summary>
    public void DoSkipPlay()
    {
        GodLib.MLog.Log("DoSkipPlay");
        ImmediatelyEnd();

        GameGlobal.Instance().SetActiveUICameraInput(false);
    }

    /// <summary>
    /// Sets both digits from the goal, so 37 gives ones 7 and tens 3. It then stops the gauge tween
    /// and runs the same OnFinish as a normal end.
    /// </summary>
    private void ImmediatelyEnd()
    {
        GodLib.MLog.Log("ImmediatelyEnd: Stop(" + _goalNumber + ")");

        _numberFliper1.SetImmediateNumber(_goalNumber % 10);
        _numberFliper2.SetImmediateNumber(_goalNumber / 10);

        _gaugeControl.Stop();

        OnFinish();
    }
}
