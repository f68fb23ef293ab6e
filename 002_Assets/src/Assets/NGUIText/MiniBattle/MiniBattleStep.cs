/*
 * Shows the mini-battle multiplier, 2 to the power of step minus one, as three digits, each drawn
 * by activating one of ten number objects. SetStep computes the new value. When the display is
 * hidden, it fills in every digit and plays the appear animation; when visible, it plays a change
 * or grow animation chosen by digit counts. Past 8 it turns on buff effects.
 */
using UnityEngine;
using System;

public class MiniBattleStep : MonoBehaviour {

    public int CurStep = 1;
    private int _prevMultiplyValue = 2;
    private int _curMultiplyValue = 2;
    private GameObject[,] _digitNums = new GameObject[3, 10];

    void Awake() { Clear(); }

	/// <summary>
	/// Caches number_position_i into row 2-i, so row 0 holds units and row 2 hundreds, matching the
	/// power of ten used by Event_ChangeMultiplyValue. It resets the step and hides the object but
	/// leaves the multiplier values and digit objects unchanged.
	/// </summary>
	public void Clear()
    {
        for(int i = 0; i < 3; ++i)
        {
            string posName = string.Format("number_position_{0}", i);
            GameObject pos = util.FindChildRecursive(this.gameObject.transform, posName, true).gameObject;

            for(int j = 0; j < 10; ++j)
            {
                string numberName = string.Format("number_{0}", j);
                _digitNums[2-i,j] = util.FindChildRecursive(pos.transform, numberName).gameObject;
            }
        }

        CurStep = 1;
        this.gameObject.SetActive(false);
    }

    private int GetCipherCount(int value)
    {
        if (value / 100 != 0)
            return 3;
        else if (value / 10 != 0)
            return 2;
        else
            return 1;
    }

    public void SetStep(int step)
    {
        if (CurStep == step)
            return;

        CurStep = step;

        _prevMultiplyValue = _curMultiplyValue;
        // E.g. step 5 gives 16 and step 6 gives 32.
        _curMultiplyValue = (int)Math.Pow(2, step - 1);

        if (false == this.gameObject.activeSelf)
        {
            for (int i = 1; i <= 3; ++i)
                Event_ChangeMultiplyValue(i);

            this.gameObject.SetActive(true);
            this.gameObject.GetComponent<Animation>().Play("ingame_minibattle_multiple_number_apear");
        }
        else
        {
            // When already visible, no digit object is changed here; only the animation is picked:
            // 8 to 16 goes from 1 to 2 digits and plays grow_1to2, 16 to 32 plays change_2, and
            // fewer digits plays nothing.
            int currentCipherCount = GetCipherCount(_curMultiplyValue);
            int prevCipherCount = GetCipherCount(_prevMultiplyValue);

            if(currentCipherCount == prevCipherCount)
            {
                this.gameObject.GetComponent<Animation>().Play(string.Format("ingame_minibattle_multiple_number_change_{0}", currentCipherCount));
            }
            else if(prevCipherCount < currentCipherCount)
            {
                this.gameObject.GetComponent<Animation>().Play(string.Format("ingame_minibattle_multiple_number_grow_{0}to{1}", prevCipherCount, currentCipherCount));
            }
        }

        // At 16 the first buff effect is turned on; above 16 it is swapped for the second one, and
        // only while that one is inactive.
        if (_curMultiplyValue > 8)
        {
            ingame_main _main = GameObject.Find("MainMessage").GetComponent<ingame_main>();

            GameObject region = _main.GetRegion(ingame_main.Block.Type.BT_MINI_BATTLE);
            if(_curMultiplyValue > 16)
            {
                GameObject effObj = util.Find(region, "block_ani/eff_minigame_burf_2");
                if (effObj.activeSelf == false)
                {
                    util.Find(region, "block_ani/eff_minigame_burf_1").SetActive(false);
                    effObj.SetActive(true);
                }
            }
            else
            {
                util.Find(region, "block_ani/eff_minigame_burf_1").SetActive(true);
            }
        }
    }

    public void IncreaseStep()
    {
        SetStep(CurStep + 1);
    }

    /// <summary>
    /// digitNum is 1-based, with 1 meaning units. E.g. from 8 to 16, digit 1 hides number_8 and
    /// shows number_6, and digit 2 hides number_0 and shows number_1.
    /// </summary>
    public void Event_ChangeMultiplyValue(int digitNum)
    {
        --digitNum;
        int prevCipher = (_prevMultiplyValue / (int)Math.Pow(10, digitNum)) % 10;
        int currentCipher = (_curMultiplyValue / (int)Math.Pow(10, digitNum)) % 10;

        _digitNums[digitNum, prevCipher].SetActive(false);
        _digitNums[digitNum, currentCipher].SetActive(true);
    }
}
