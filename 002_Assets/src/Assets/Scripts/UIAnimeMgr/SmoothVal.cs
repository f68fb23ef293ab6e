/*
 * Moves a float from start toward end each frame with a speed (_addVal, units per second) that
 * changes by _accel per second, and reports every value to the callback. It ends with one more
 * callback at exactly the end value. When the object is inactive, the coroutine cannot run, so the
 * callback gets the end value at once.
 */
using GodLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmoothVal : MonoBehaviour {
    System.Action<float> _cb;
    public float _addVal;
    float _startVal;
    float _endVal;
    float _accel;

    public void Play(System.Action<float> cb, float addVal, float startVal, float endVal, float accel) {
        this._cb = cb;
        this._addVal = addVal;
        this._startVal = startVal;
        this._endVal = endVal;
        this._accel = accel;
        if(false == this.gameObject.activeInHierarchy) {
            this._cb(endVal);
            return;
        }

        StopCoroutine("CoUpdate");
        StartCoroutine("CoUpdate");
    }

    public void Stop()
    {
        StopCoroutine("CoUpdate");
    }

    IEnumerator CoUpdate() {
        var curVal = this._startVal;
        while (true) {
            if(null != this._cb) {
                this._cb(curVal);
            }
            
            yield return null;

            this._addVal += this._accel * Time.deltaTime;

            curVal += this._addVal * Time.deltaTime;
            // The clamp side follows the sign of the current speed. For example, speed 100, accel
            // 0, start 0, end 10 at 0.05s frames gives 5 and then 10, where it stops.
            if (this._addVal > 0) {
                curVal = Mathf.Min(this._endVal, curVal);
            } else {
                curVal = Mathf.Max(this._endVal,curVal);
            }

            // Exact equality works because the clamp assigns _endVal itself.
            if(curVal == this._endVal) {
                if (null != this._cb) {
                    this._cb(curVal);
                }

                yield break;
            }
        }
    }
}
