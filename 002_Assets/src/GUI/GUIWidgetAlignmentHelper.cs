/*
 * Places this object beside a target widget, to its left or right, with a padding gap. The
 * position is recomputed on enable and whenever the target reports a change, and Refresh turns the
 * target's pivot into the x of its near edge.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUIWidgetAlignmentHelper : MonoBehaviour
{
  public enum PIVOT
  {
    LEFT = 0,
    RIGHT
  };

  public PIVOT       _TargetIs = PIVOT.LEFT;
  public UIWidget    _Target;
  public float       _Padding = 0.0f;
  public bool        _Refresh = false;
  
  void Awake()
  {
    if (_Target == null)
    {
      return;
    }

    // Assignment replaces any other onChange handler already on the target.
    _Target.onChange = OnDimensionsChanged;
  }

  void OnEnable()
  {
    if (_Target == null)
    {
      return;
    }

    Refresh(_Target);
  }

  void Refresh(UIWidget widget)
  {
    Vector3 trnLabelPos = widget.transform.localPosition;
    // With RIGHT the target is on the right, so this object goes past the target's left edge; with
    // a Center pivot, width 100 and padding 5, x becomes target x - 55.
    if (_TargetIs == PIVOT.RIGHT)
    {
      if (widget.pivot == UIWidget.Pivot.Right)
      {
        trnLabelPos.x -= widget.width + _Padding;
      }
      else if (widget.pivot == UIWidget.Pivot.Center)
      {
        trnLabelPos.x -= widget.width / 2 + _Padding;
      }
      else
      {
        trnLabelPos.x -= _Padding;
      }
    }
    else
    {
      if (widget.pivot == UIWidget.Pivot.Right)
      {
        trnLabelPos.x += _Padding;
      }
      else if (widget.pivot == UIWidget.Pivot.Center)
      {
        trnLabelPos.x += widget.width / 2 + _Padding;
      }
      else
      {
        trnLabelPos.x += widget.width + _Padding;
      }
    }

    // The target's localPosition is used in this object's local space, so they line up only when
    // both share a parent.
    transform.localPosition = trnLabelPos;
  }

  void OnPostFill(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
  {
    Refresh(widget);
  }

  void OnDimensionsChanged()
  {
    Refresh(_Target);
  }
}
