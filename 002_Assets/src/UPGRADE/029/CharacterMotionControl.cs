/*
 * Plays idle animations in a weighted random loop. SetIdleMotionList chooses the motion list for a
 * state from DataManager, and it must run before UpdateIdleAni. Entry 0 is the basic idle. After
 * any other motion, the next pass plays entry 0; after entry 0, the next pass picks by weight.
 * Each clip is awaited until it ends, is disabled, or the Animation is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GodLib;

using static Define;

public class CharacterMotionControl : MonoBehaviour
{
    List<IdleMotionInfo> _idleMotionList;

    /// <summary>
    /// An unknown state falls back to the NORMAL list.
    /// </summary>
    public void SetIdleMotionList(IDLE_MOTION_STATE STATE)
    {
        // 지정된 배열 가져오기 실패
        if (DataManager.instance._characterIdleMotionMap.ContainsKey((int)STATE) == false)
        {
            // 평상시
            _idleMotionList = DataManager.instance._characterIdleMotionMap[(int)IDLE_MOTION_STATE.NORMAL];
            return;
        }

        _idleMotionList = DataManager.instance._characterIdleMotionMap[(int)STATE];
    }

    public IEnumerator UpdateIdleAni(Animation ani)
    {
        bool basic_idle = false;

        // The weights are summed once, when the coroutine begins.
        int totalRate = 0;
        for (int idx = 0; idx < _idleMotionList.Count; ++idx)
        {
            totalRate += _idleMotionList[idx].playRate;
        }

        while (true)
        {
            if (ani == null)
            {
                yield break;
            }

            // Weighted pick: with rates [50, 30, 20], a roll of 60 subtracts 50 at entry 0,
            // leaving 10, and 10 is not above 30, so entry 1 plays. A roll of 50 plays entry 0.
            int randomRate = UnityEngine.Random.Range(0, totalRate);
            for (int i = 0; i < _idleMotionList.Count; i++)
            {
                if (basic_idle == true)
                {
                    if (_idleMotionList[i].playRate < randomRate)
                    {
                        randomRate -= _idleMotionList[i].playRate;
                        continue;
                    }
                    else
                    {
                        // Only choosing entry 0 keeps weighted picking on; any other choice forces
                        // entry 0 on the next pass.
                        if (i == 0)
                        {
                            basic_idle = true;
                        }
                        else
                        {
                            basic_idle = false;
                        }

                        // A motion missing from the Animation falls back to entry 0, and the wait
                        // tracks the clip actually played.
                        string playName = ani.GetClip(_idleMotionList[i].motionName) == null ? _idleMotionList[0].motionName : _idleMotionList[i].motionName;
                        if (ani.GetClip(_idleMotionList[i].motionName) == null)
                        {
                            ani.Play(_idleMotionList[0].motionName);
                        }
                        else
                        {
                            ani.Play(_idleMotionList[i].motionName);
                        }

                        do
                        {
                            yield return new WaitForEndOfFrame();
                            if (ani == null)
                            {
                                break;
                            }
                        }
                        while (ani[playName].normalizedTime < 1.0f && ani[playName].enabled);
                        break;
                    }
                }
                else
                {
                    // In the non-weighted pass only entry 0 matches, so the first pass always
                    // plays the basic idle.
                    if (i == 0)
                    {
                        basic_idle = true;

                        if (ani.GetClip(_idleMotionList[i].motionName) == null)
                        {
                            ani.Play(_idleMotionList[0].motionName);
                        }
                        else
                        {
                            ani.Play(_idleMotionList[i].motionName);
                        }

                        do
                        {
                            yield return new WaitForEndOfFrame();
                            if (ani == null)
                            {
                                break;
                            }
                        }
                        while (ani[_idleMotionList[i].motionName].normalizedTime < 1.0f && ani[_idleMotionList[i].motionName].enabled);
                        // Leaves the for loop after one played clip so each while pass plays
                        // exactly one motion.
                        break;
                    }
                }
            } //for

        } // while
    }
}
