/*
 * While enabled, moves _CurVal toward _TargetVal each frame with NGUIMath.SpringLerp, then snaps
 * to it and disables itself once within _MaxDiff, calling _OnFinished. Setting _TargetVal
 * re-enables it and, by default, drops _CurVal at once when the new target is below it.
 */
using UnityEngine;

public class SpringVal : MonoBehaviour {
    public float _CurVal = 0;
    private float _targetVal;

    public delegate void OnFinished();
    public OnFinished _OnFinished = null;

    public float _Strength = 10;
    public float _MaxDiff = 0.1f;
    public bool _ImmediatelyMoveIfTargetValLessThanCurVal = true;

    void Update() {
        this._CurVal = NGUIMath.SpringLerp(this._CurVal, this._TargetVal, this._Strength, Time.deltaTime);
        if(this._MaxDiff >= Mathf.Abs(this._TargetVal - this._CurVal)) {
            this._CurVal = this._TargetVal;
            this.enabled = false;
            if(null != this._OnFinished) {
                this._OnFinished();
            }
        }
    }

    /// <summary>
    /// Assigning _TargetVal through the property enables the component, so disabling has to come
    /// after it.
    /// </summary>
    public void Reset() {
        this._CurVal = 0;
        this._TargetVal = 0;
        this.enabled = false;
    }

    public float _TargetVal {
        get {
            return _targetVal;
        }
        set {
            this._targetVal = value;
            this.enabled = true;
            if(this._targetVal < _CurVal&& this._ImmediatelyMoveIfTargetValLessThanCurVal) {
                this._CurVal = this._targetVal;
            }
        }
    }
}
