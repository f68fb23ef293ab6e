/*
 * Drives the orthographic main camera over a fixed map area. Init finds the camera and sets its
 * starting size. Update then follows a target while shrinking toward a target size, and the zoom
 * coroutines move position and size together over a set time. Follow and zoom-in targets are
 * clamped so the view stays inside the map unless bounds are ignored. Init must run before tracing
 * or zooming, since both read the cached camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

public class camera_control : MonoBehaviour
{
    public GameObject _targetObj;
    public float _targetSize;
    public bool _traceTarget;

    float _traceSpeed;

    GameObject _camObj;
    Camera _cam;

    Vector3 _camOriginPos = new Vector3();
    public float _camOriginSize;

    /// <summary>
    /// Half-extents of the map around the origin; the view's edges are kept within plus or minus
    /// these values.
    /// </summary>
    Vector2 _mapSize = new Vector2(6.4f, 4.8f);

    /// <summary>
    /// Turns tracing on after a delay; it has to be run through StartCoroutine.
    /// </summary>
    public IEnumerator DelayTrace(float time)
    {
        yield return new WaitForSeconds(time);
        _traceTarget = true;
    }

    void Update()
    {
        if (_traceTarget)
        {
            // A zero target size means follow only, with no zoom. The size only ever decreases
            // here, so a target above the current size is reached at once, because the first step
            // already falls below it and gets snapped.
            if (_targetSize != 0)
            {
                if (_targetSize != _cam.orthographicSize)
                {
                    _cam.orthographicSize -= Time.deltaTime * _traceSpeed;
                    if (_cam.orthographicSize < _targetSize)
                    {
                        _cam.orthographicSize = _targetSize;
                    }
                }
            }

            Vector3 targetPos = _targetObj.transform.position;

            // Clamps with the current size, so the allowed range widens as the camera zooms in.
            processTargetPos(ref targetPos, _cam.orthographicSize);

            _camObj.transform.localPosition = targetPos;
        }
    }

    void processTargetPos(ref Vector3 targetPos, float targetOrthographicSize, bool ignoreMapSize = false,
        float offsetX = 0, float offsetY = 0)
    {
        // Orthographic size is half the view height, so aspect times size gives the half-width;
        // for example 1920x1080 at size 3.6 gives 6.4.
        float targetSizeX = (float)Screen.width / (float)Screen.height * targetOrthographicSize;
        if (!ignoreMapSize)
        {
            //X범위 체크
            if (_mapSize.x < targetPos.x + targetSizeX)
            {
                // Shifts the target so the right view edge sits on the map edge: with map 6.4,
                // half-width 2 and target x 5.5, x becomes 4.4.
                targetPos.x = _mapSize.x - targetSizeX;
            }
            else if (targetPos.x - targetSizeX < -_mapSize.x)
            {
                targetPos.x = targetSizeX - _mapSize.x;
            }

            //Y범위 체크
            if (_mapSize.y < targetPos.y + targetOrthographicSize)
            {
                targetPos.y = _mapSize.y - targetOrthographicSize;
            }
            else if (targetPos.y - targetOrthographicSize < -_mapSize.y)
            {
                targetPos.y = targetOrthographicSize - _mapSize.y;
            }
        }

        targetPos.x += offsetX;
        targetPos.y += offsetY;
        // Keeps the camera's own depth so that only x and y change.
        targetPos.z = _camObj.transform.localPosition.z;
    }

    public void Init()
    {
        _camObj = GameObject.Find("Main Camera");
        _cam = _camObj.GetComponent<Camera>();

        _camOriginPos = _camObj.transform.position;

        // Chooses the size that makes the view's half-width equal the map's 6.4; on a 4:3 screen
        // that is 4.8, so the view fills the map exactly.
        _camOriginSize = _mapSize.x * Screen.height / Screen.width;

        _cam.orthographicSize = _camOriginSize;

        // Tracing shrinks the view by 70% of the starting size per second.
        _traceSpeed = _cam.orthographicSize * 0.7f;
    }

    IEnumerator ProcessZoom(Vector3 targetPos, float targetSize, float time)
    {
        // Guards the divisions below; it logs and ends without moving the camera.
        if (time == 0)
        {
            MLog.LogError("Devide Zero");
            yield break;
        }

        Vector3 dir = targetPos - _camObj.transform.localPosition;
        dir.Normalize();

        float dis = Vector3.Distance(_camObj.transform.localPosition, targetPos);
        // Constant rates, so position and size both reach their targets after about the given
        // time.
        float moveSpeed = dis / time;

        float sizeSpeed = (targetSize - _cam.orthographicSize) / time;

        float elaspedTime = 0;

        while (true)
        {
            _camObj.transform.localPosition += moveSpeed * Time.deltaTime * dir;

            // With no size change the loop ends on elapsed time. Otherwise it ends once the size
            // reaches or passes the target, from whichever side it approaches.
            if (sizeSpeed == 0)
            {
                elaspedTime += Time.deltaTime;

                if (time <= elaspedTime)
                {
                    break;
                }
            }
            else
            {
                _cam.orthographicSize += sizeSpeed * Time.deltaTime;
                if (sizeSpeed < 0)
                {
                    if (_cam.orthographicSize <= targetSize)
                    {
                        break;
                    }
                }
                else
                {
                    if (_cam.orthographicSize >= targetSize)
                    {
                        break;
                    }
                }
            }
            yield return null;
        }

        // Snaps to the exact targets to remove any overshoot from the last frame.
        _camObj.transform.localPosition = targetPos;
        _cam.orthographicSize = targetSize;
    }

    public IEnumerator ZommIn(float targetSize, float time, bool ignoreMapSize = false, float offsetX = 0, float offsetY = 0)
    {
        // Uses the target's local position, whereas Update uses its world position.
        Vector3 targetPos = _targetObj.transform.localPosition;

        processTargetPos(ref targetPos, targetSize,ignoreMapSize,offsetX,offsetY);

        yield return StartCoroutine(ProcessZoom(targetPos, targetSize, time));
    }

    public IEnumerator ZommOut(float time)
    {
        // Returns to the position and size recorded by Init, with no map clamping.
        yield return StartCoroutine(ProcessZoom(_camOriginPos, _camOriginSize, time));
    }
}
