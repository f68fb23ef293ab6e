/*
 * Counts down whole seconds and passes the remaining time, formatted by StringManager, to a
 * callback once at start and then after every interval. It never stops by itself: at zero it keeps
 * reporting zero until StopTimer or another SetTimer call.
 */
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour {
    Action<string> _cb;
    float _intervalSec;
    long _remainSec;

    public void SetTimer(long remainSec, Action<string> cb) {
        this._cb = cb;
        this._remainSec = remainSec;
        this._intervalSec = 1.0f;
        // Coroutines started by string name can be stopped by that name, so restarting here leaves
        // only one countdown running.
        StopCoroutine("CoUpdate");
        StartCoroutine("CoUpdate");
    }

    public void SetTimer(long remainSec, float intervalSec, Action<string> cb) {
        this._remainSec = remainSec;
        this._intervalSec = intervalSec;
        this._cb = cb;
        StopCoroutine("CoUpdate");
        StartCoroutine("CoUpdate");
    }

    public void StopTimer() {
        StopCoroutine("CoUpdate");
    }

    IEnumerator CoUpdate() {
        this._remainSec = Math.Max(0, this._remainSec);
        while (true) {
            string strTime = StringManager.Instance().TimeToStr(this._remainSec);
            if (null != _cb) this._cb(strTime);
            yield return new WaitForSeconds(this._intervalSec);
            // One second is taken off per tick whatever the interval, so a 0.5s interval counts
            // down twice as fast as real time.
            this._remainSec--;
            this._remainSec = Math.Max(0, this._remainSec);
        }
    }
}
