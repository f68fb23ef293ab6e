/*
 * Animates one digit of a two-digit counter, using NGUI labels for the current and next digit and
 * two clips on this object's Animation. After Init it counts flips toward a goal and reports each
 * count through the number-change callback. It reports each wrap past 9 through the zero-passed
 * callback and the final step through the finish callback. Without Init, only Play_EndNumber,
 * ResetAni and SetImmediateNumber move it.
 */
using System;
using UnityEngine;


public class DiceDustGachaNumberFliper : MonoBehaviour
{
    public enum DIGIT_TYPE
    {
        DIGIT_NUMBER_1 = 0,
        DIGIT_NUMBER_2,
    }

    const string PLAY_ANI = "dice_piece_gacha_number_change";
    const string END_ANI = "dice_piece_gacha_number_change_last";

    public DIGIT_TYPE _digitType = DIGIT_TYPE.DIGIT_NUMBER_1;
    public int _number = 0;
    public int _numberNext = 1;

    UILabel _lblNumber;
    UILabel _lblNumberNext;

    Action _cbFinish;
    Action _cbZeroPassed;
    Action<int> _cbNumberChange;

    int _goalNumber = 0;
    int _countedNumber = 0;

    void Awake()
    {
        _lblNumber = util.GetComponent<UILabel>(gameObject, "number");
        _lblNumberNext = util.GetComponent<UILabel>(gameObject, "number_next");
    }

    /// <summary>
    /// Resets the count, sets the digits to 0 and 1, and replaces all three callbacks. The labels
    /// are redrawn only at the next refresh.
    /// </summary>
    public void Init(Action cbZeroPassed, Action cbFinish, Action<int> cbNumberChange, int goalNumber)
    {
        _countedNumber = 0;
        _number = 0;
        _numberNext = 1;

        _cbZeroPassed = cbZeroPassed;
        _cbFinish = cbFinish;
        _cbNumberChange = cbNumberChange;

        _goalNumber = goalNumber;
    }

    /// <summary>
    /// Advances one step. A goal of 0 ends at once on 9, and a goal of 1 ends on 0. Otherwise the
    /// count and digit rise, and a wrap from 9 to 0 fires zero-passed. The ones digit stops one
    /// flip early because Play_EndNumber adds the last count, so goal 3 ends with count 3 and
    /// digits 2 and 3 loaded. A goal that is a multiple of 10 never wraps before ending, so
    /// zero-passed fires once more; goal 10 ends with 9 and 0 loaded.
    /// </summary>
    private void OnFlipNumber()
    {
        // 비정상 처리
        if (_goalNumber == 0)
        {
            Play_EndNumber(9, true);
            return;
        }

        // 비정상 처리
        if (_goalNumber == 1)
        {
            Play_EndNumber(0, true);
            return;
        }

        _countedNumber++;

        _number++;
        _numberNext = (_number + 1) % 10;

        if (_number > 9)
        {
            _number = 0;
            CallbackZeroPassed();
        }
        RefreshNumber();
        CallbackNumberChange();

        if (_digitType == DIGIT_TYPE.DIGIT_NUMBER_1)
        {
            if (_countedNumber + 1 >= _goalNumber)
            {
                Play_EndNumber(_number, true);

                if (_goalNumber % 10 == 0)
                {
                    CallbackZeroPassed();
                }
            }
        }
    }

    private void CallbackZeroPassed()
    {
        if (_cbZeroPassed != null)
        {
            _cbZeroPassed();
        }
    }

    private void CallbackFinish()
    {
        if (_cbFinish != null)
        {
            _cbFinish();
        }
    }

    /// <summary>
    /// Reports the running count, not the shown digit.
    /// </summary>
    private void CallbackNumberChange()
    {
        if (_cbNumberChange != null)
        {
            _cbNumberChange(_countedNumber);
        }
    }

    private void RefreshNumber()
    {
        _lblNumber.text = _number.ToString();
        _lblNumberNext.text = _numberNext.ToString();
    }

    /// <summary>
    /// Changes only the looping clip's speed; the end clip keeps its own.
    /// </summary>
    public void SetPlaySpeed(float val)
    {
        GetComponent<Animation>()[PLAY_ANI].speed = val;
    }

    public void Play_LoopNumber()
    {
        _number = 0;
        _numberNext = 1;
        RefreshNumber();

        GetComponent<Animation>().Play(PLAY_ANI);
    }

    /// <summary>
    /// Counts one more step, loads the number and its successor, and queues the end clip to play
    /// now. Finish fires right away, without waiting for the clip.
    /// </summary>
    public void Play_EndNumber(int number, bool isFinish = false)
    {
        _countedNumber++;

        _number = number;
        _numberNext = (number + 1) % 10;
        RefreshNumber();

        CallbackNumberChange();

        GetComponent<Animation>().PlayQueued(END_ANI, QueueMode.PlayNow);

        if (isFinish)
            CallbackFinish();
    }

    /// <summary>
    /// Shows 9 with 0 next and plays the end clip from a stopped state.
    /// </summary>
    public void ResetAni()
    {
        _number = 9;
        _numberNext = 0;
        RefreshNumber();

        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(END_ANI);
    }

    /// <summary>
    /// Loads the digit before the target, with the target as next and 0 wrapping to 9, so 7 shows 6
    /// and 7. It then plays the end clip and leaves the callbacks and count untouched.
    /// </summary>
    public void SetImmediateNumber(int number)
    {
        int numberBefore = number - 1;
        if (numberBefore < 0)
            numberBefore = 9;

        _number = numberBefore;
        _numberNext = number;
        RefreshNumber();

        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(END_ANI);
    }
}
