/*
 * Detects single-finger swipes inside a UIPanel's clip area and reports them through _cbDrag. On
 * enable it puts two marker children at the panel's clip corners and converts them to screen
 * coordinates with the UI camera, which gives a touch rectangle. Began or Moved touches inside
 * that rectangle record a start point, normalized to the screen, only once per drag. Ended or
 * Canceled compares the end point with the start and can fire one horizontal and one vertical
 * direction.
 */
using UnityEngine;

public class DragEventReceiver : MonoBehaviour
{
  public enum DIRECTION
  {
    TOLEFT = 0,
    TORIGHT,
    TOUP,
    TODOWN,
  }

  [System.NonSerialized]
  public System.Action<DIRECTION> _cbDrag;

  bool _isDragging = false;
  UIPanel _Panel;
  GameObject _topLeft, _bottomRight;
  Vector3 _dragStartPos = Vector3.zero;
  float _top, _bottom, _left, _right;

  [System.NonSerialized]
  public float _triggerCondition = 0.1f;

  void OnEnable()
  {
    _isDragging = false;
    _Panel = util.GetComponent<UIPanel>(this.gameObject, false);

    // With no panel the markers are not created and IsTouchArea accepts every touch.
    if (_Panel == null)
    {
      return;
    }

    if (_topLeft == null)
    {
      _topLeft = new GameObject();
      _topLeft.transform.parent = _Panel.transform;
      _topLeft.name = "DragEvent - TopLeft";
    }

    if (_bottomRight == null)
    {
      _bottomRight = new GameObject();
      _bottomRight.transform.parent = _Panel.transform;
      _bottomRight.name = "DragEvent - BottomRight";
    }

    CalculateTouchArea();
  }

  void CalculateTouchArea()
  {
    // The clip center is the panel position plus clipOffset plus the region center, and z and w
    // are width and height; a region (0,0,400,200) with offset (0,50) gives corners (-200,150) and
    // (200,-50).
    Vector3 panelPos = _Panel.transform.localPosition;
    panelPos.x += _Panel.clipOffset.x;
    panelPos.x += _Panel.baseClipRegion.x;
    panelPos.y += _Panel.clipOffset.y;
    panelPos.y += _Panel.baseClipRegion.y;

    Vector3 topLeftPos = panelPos;
    topLeftPos.x -= _Panel.baseClipRegion.z / 2;
    topLeftPos.y += _Panel.baseClipRegion.w / 2;
    _topLeft.transform.localPosition = topLeftPos;

    Vector3 bottomRightPos = panelPos;
    bottomRightPos.x += _Panel.baseClipRegion.z / 2;
    bottomRightPos.y -= _Panel.baseClipRegion.w / 2;
    _bottomRight.transform.localPosition = bottomRightPos;

    // Bounds are computed only here, on enable, so they do not follow later panel scrolling or
    // screen changes.
    Camera uiCam = GUIManager.Instance._CameraUIRoot;
    Vector3 scrPos_TL = uiCam.WorldToScreenPoint(_topLeft.transform.position);
    Vector3 scrPos_BR = uiCam.WorldToScreenPoint(_bottomRight.transform.position);

    _left = scrPos_TL.x;
    _bottom = scrPos_BR.y;
    _right = scrPos_BR.x;
    _top = scrPos_TL.y;
  }

  bool IsTouchArea(Vector3 touchPos)
  {
    if (_Panel != null)
    {
      if (touchPos.x < _left)
      {
        return false;
      }
      if (touchPos.x > _right)
      {
        return false;
      }
      if (touchPos.y < _bottom)
      {
        return false;
      }
      if (touchPos.y > _top)
      {
        return false;
      }
    }
    return true;
  }

  void Update()
  {
    // Exactly one touch is needed, so a second finger also keeps the end of the drag from being
    // seen.
    if (Input.touchCount == 1)
    {
      switch (Input.GetTouch(0).phase)
      {
        case TouchPhase.Began:
        case TouchPhase.Moved:
          {
            // Moved also goes here, so a touch that starts outside the area begins a drag once it
            // enters.
            OnDragBegin(Input.GetTouch(0).position);
          }
          break;
        case TouchPhase.Ended:
        case TouchPhase.Canceled:
          {
             OnDragEnd(Input.GetTouch(0).position);
          }
          break;

      }
    }
  }

  void OnDragBegin(Vector3 touchPos)
  {
    if (IsTouchArea(touchPos) == false)
    {
      return;
    }
    
    if (_isDragging == false)
    {
      _dragStartPos.x = touchPos.x / Screen.width;
      _dragStartPos.y = touchPos.y / Screen.height;

      _isDragging = true;
    }
  }

  void OnDragEnd(Vector3 touchPos)
  {
    if (_isDragging == false)
    {
      return;
    }
    // Cleared before the callback check so the next touch can start a new drag even with no
    // listener.
    _isDragging = false;

    if (_cbDrag == null)
    {
      return;
    }

    float screen_width = Screen.width;
    float screen_height = Screen.height;

    float normalized_x = touchPos.x / screen_width;
    float normalized_y = touchPos.y / screen_height;

    if ((_dragStartPos.x - normalized_x) >= _triggerCondition)
    {
      _cbDrag(DIRECTION.TOLEFT);
    }
    else if ((normalized_x - _dragStartPos.x) >= _triggerCondition)
    {
      _cbDrag(DIRECTION.TORIGHT);
    }

    if ((_dragStartPos.y - normalized_y) >= _triggerCondition)
    {
      _cbDrag(DIRECTION.TODOWN);
    }
    else if ((normalized_y - _dragStartPos.y) >= _triggerCondition)
    {
      _cbDrag(DIRECTION.TOUP);
    }
  }
}
