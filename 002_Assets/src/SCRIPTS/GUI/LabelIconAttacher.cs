/*
 * Serializable settings for one icon placed beside a label. Apply finds the label's left or right
 * edge from its pivot and moves the icon widget there, plus padding. GetWidth adds a visible
 * UITexture's width to the left or right total used for centering.
 */
using UnityEngine;
using GodLib;

[System.Serializable]
public class LabelIconAttacherInfo
{
  public enum ALIGN
  {
    LEFT = 0,
    RIGHT
  }

  public UIWidget      _uiWidget;
  public ALIGN         _algin = ALIGN.LEFT;
  public Vector2       _padding = new Vector2(0, 0);

  Transform _trnWidget;
  
  public void Apply(UILabel label)
  {
    if (label == null)
    {
      MLog.LogWarning("label is null");
      return;
    }

    if (_uiWidget == null)
    {
      MLog.LogWarning("IconTexture is NULL", label.gameObject);
      return;
    }

    float labelWidth = label.width;
    Vector3 trnLabelPos = label.transform.localPosition;
    
    // The label x is first moved to its center; left and right pivots shift by half the width, and
    // other pivots count as centered.
    if (label.pivot == UIWidget.Pivot.Left || label.pivot == UIWidget.Pivot.BottomLeft || label.pivot == UIWidget.Pivot.TopLeft)
    {
      trnLabelPos.x += labelWidth / 2.0f;
    }
    else if (label.pivot == UIWidget.Pivot.Right || label.pivot == UIWidget.Pivot.BottomRight || label.pivot == UIWidget.Pivot.TopRight)
    {
      trnLabelPos.x -= labelWidth / 2.0f;
    }

    // From the center, the icon goes to the chosen edge; a Left-pivot label at x 0, width 120,
    // aligned RIGHT with padding (8,0) puts the icon at x 128.
    if (_algin == ALIGN.LEFT)
    {
      trnLabelPos.x -= labelWidth / 2.0f;
    }
    else if (_algin == ALIGN.RIGHT)
    {
      trnLabelPos.x += labelWidth / 2.0f;
    }

    _trnWidget = _uiWidget.transform;
    // The icon keeps its own z, so only x and y follow the label.
    _trnWidget.localPosition = new Vector3(trnLabelPos.x + _padding.x, trnLabelPos.y + _padding.y, _trnWidget.localPosition.z);
  }

  public void GetWidth(ref float leftWidth, ref float rightWidth)
  {
    // Only visible widgets with a UITexture add width, so other widget types count as 0.
    if (_uiWidget.isVisible)
    {
      UITexture texture = _uiWidget.GetComponent<UITexture>();
      if (texture != null)
      { 
        if (_algin == ALIGN.LEFT)
        {
          leftWidth += texture.localSize.x;
        }
        else if (_algin == ALIGN.RIGHT)
        {
          rightWidth += texture.localSize.x;
        }
      }
    }
  }
}
