/*
 * Moves a target object along a cubic Bezier curve from one transform's position to another. The
 * two middle control points are chosen at random. SetData stores the ends and picks the control
 * points, and StartMoving starts a timed run. Update places the target each frame, then hides it
 * and calls the finish callback when time runs out. Timing uses DateTime ticks (10,000,000 per
 * second), and the script also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CBezier : MonoBehaviour
{
    public Vector3[] _points = new Vector3[4];
    private bool _bNowMoving = false;
    public float _movingTime = 0f;
    public float _noizeTime = 0f;

    public GameObject _target = null;
    public long _startTick = 0;
    public long _endTick = 0;
    public long _term = 0;	
    public long _noizetick = 0;
    private System.Action _cbFinish = null;

    /// <summary>
    /// Captures positions only at call time and stops any current run; StartMoving must be called
    /// afterwards.
    /// </summary>
    public void SetData(Transform from, Transform to, GameObject target, float noizeTime, float movingTime, System.Action cbFinish = null)
    {
        _bNowMoving = false;

        _points[0] = from.position;
        _points[3] = to.position;
        _target = target;
        _movingTime = movingTime;
        _noizeTime = noizeTime;
        _cbFinish = cbFinish;

        RandOtherPoints();
    }

    // 이동 시작 (from에서 to로 noizetime 이 흐른 다음 movingTime초 동안의 이동을 수행, 이외의 시간에는 비활성)
    public void StartMoving()
    {
        _bNowMoving = true;
        // Converts seconds to ticks. For example, 1.5 s gives 15,000,000 ticks.
        _term = (long)(_movingTime * 10000000);
        _noizetick = 0;

        if(_noizeTime > 0)
        {
            _noizetick = (long)(_noizeTime * 10000000);
        }

        // The run begins after the noise delay, so the target stays untouched for that long.
        _startTick = System.DateTime.UtcNow.Ticks + _noizetick;
        _endTick = _startTick + _term;
    }

    // 이동 중단
    public void StopMoving()
    {
        _bNowMoving = false;
    }

    // 준비가 되었을 때만 잘 작동
    private void RandOtherPoints()
    {
        // Midpoint of the ends, used as one bound for the control points' z.
        Vector3 mid = new Vector3();
        mid.x = (_points[0].x + _points[3].x) / 2;
        mid.y = (_points[0].y + _points[3].y) / 2;
        mid.z = (_points[0].z + _points[3].z) / 2;

        float ndist = 0.8f; // 두개의 점이 줄에서 떨어지는 거리

        float fminX = _points[0].x - ndist;
        float fmaxX = _points[0].x + ndist;
        float fminY = _points[0].y;
        float fmaxY = _points[0].y;
        float fminZ = System.Math.Min(mid.z, _points[0].z);
        float fmaxZ = System.Math.Max(mid.z, _points[0].z);
        // The y range is a single value, so the first control point keeps the start's y. x lies
        // within ±0.8 of the start, and z lies between the start and the midpoint.
        _points[1] = new Vector3(Random.Range(fminX, fmaxX), Random.Range(fminY, fmaxY), Random.Range(fminZ, fmaxZ));

        fminX -= 0.1f;
        fmaxX += 0.1f;
        fminY += 0.1f;
        fmaxY += 0.1f;
        fminZ = System.Math.Min(mid.z, _points[3].z);
        fmaxZ = System.Math.Max(mid.z, _points[3].z);
        // The second point uses x within ±0.9 of the start, y of the start plus 0.1, and z between
        // the midpoint and the end.
        _points[2] = new Vector3(Random.Range(fminX, fmaxX), Random.Range(fminY, fmaxY), Random.Range(fminZ, fmaxZ));
    }

    private Vector3 GetPointAtTime(float t)
    {
        // Clamping keeps overshoot past the end time on the curve.
        if(t > 1.0f)
        {
            t = 1.0f;
        }
        else if(t < 0.0f)
        {
            t = 0.0f;
        }

        //간단한 베지어 곡선 정리
        float one_minus_t = (1 - t);
        float sq = t * t;
        float sq_1 = one_minus_t * one_minus_t;
        float cu = sq_1 * one_minus_t;
        float cu1 = sq * t;

        // Bernstein form: at t=0 this gives _points[0], and at t=1 it gives _points[3].
        Vector3 p = cu * _points[0];
        p += 3 * sq_1 * t * _points[1];
        p += 3 * one_minus_t * sq * _points[2];
        p += cu1 * _points[3];

        return p;
    }

    void Update()
    {
        if(!_bNowMoving || _target == null)
        {
            return;
        }

        // Checked before the start, so a run that has ended always hides the target and fires the
        // callback once.
        if(System.DateTime.UtcNow.Ticks > _endTick)
        {
            _bNowMoving = false;
            _target.SetActive(false);

            if(_cbFinish != null)
            {
                _cbFinish();
            }

            return;
        }

        // Still inside the noise delay, so nothing moves.
        if(_startTick > System.DateTime.UtcNow.Ticks)
        {
            return;
        }

        if(!_target.activeSelf)
        {
            _target.SetActive(true);
        }

        float t = 0f;

        // For example, with _term 10,000,000 and 2,500,000 ticks elapsed, t is 0.25.
        t = (System.DateTime.UtcNow.Ticks - _startTick) * 1.0f / _term;
        _target.transform.position = GetPointAtTime(t);
    }
}
