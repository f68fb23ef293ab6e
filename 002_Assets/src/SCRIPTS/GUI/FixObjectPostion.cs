/*
 * In play mode, snaps the object back to the world position it had at Start whenever no touch is
 * active.
 */
using UnityEngine;

public class FixObjectPostion : MonoBehaviour
{
  Vector3 _colliderOriginPos;
  bool _onTouch = false;

  void Start()
  {
    _colliderOriginPos = this.transform.position;
  }

  void LateUpdate()
  {
    if (Application.isPlaying == false)
    {
      return;
    }

    // While any touch is held the object may move freely.
    if (UICamera.touchCount > 0)
    {
      return;
    }

    if (this.transform.position != _colliderOriginPos)
    {
      this.transform.position = _colliderOriginPos;
    }
  }
}
