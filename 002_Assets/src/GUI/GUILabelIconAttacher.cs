/*
 * Keeps icon widgets lined up beside a UILabel, both in the editor and at runtime. Start,
 * OnValidate and label changes all go through Apply, which starts CoApply. CoApply waits for the
 * end of the frame so the label's size is final, may shift the label to center the label and its
 * icons, then has each LabelIconAttacherInfo place its widget. ApplyForce places the icons at
 * once, with no wait and no centering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class GUILabelIconAttacher : MonoBehaviour
{
  public bool _startOnce = false;
  public bool _Refresh = false;
  public bool _AlignCenter = false;

  UILabel                 _lblLabel;

  [SerializeField] private LabelIconAttacherInfo[] _labelIconAttacherInfo;

  Transform _transform;
	
  void Start()
  {
    _lblLabel = GetComponent<UILabel>();
    _lblLabel.onChange  += OnDimensionsChanged;
    Apply();
  }
  
  public void OnValidate()
  {
    // In the editor this can run before Start has cached the label, in which case CoApply returns
    // without doing anything.
    if (!enabled)
    {
      return;
    }

    Apply();
  }

  void OnTextChanged(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
  {
    Apply();
  }

  void OnDimensionsChanged()
  {
    Apply();
  }

  IEnumerator CoApply()
  {
    yield return new WaitForEndOfFrame();
    
    if (_lblLabel == null)
    {
      yield break;
    }
    
    // When _startOnce is set, scheduled passes place nothing; only ApplyForce still moves icons.
    if (_startOnce)
    {
      yield break;
    }
    
    Transform trnLabel = _lblLabel.transform;
    if (_AlignCenter)
    {
      float _leftWidth = 0;
      float _rightWidth = 0;
      // Icon widths are summed per side, then the label moves by half the difference; with 40 on
      // the left and 20 on the right, the label x becomes 20 - 10 = 10.
      for (int i = 0; i < _labelIconAttacherInfo.Length; ++i)
      {
        _labelIconAttacherInfo[i].GetWidth(ref _leftWidth, ref _rightWidth);
      }
      trnLabel.localPosition = new Vector3(0 + _leftWidth * 0.5f - _rightWidth * 0.5f, 0, trnLabel.localPosition.z);
    }
    else
    {
      trnLabel.localPosition = new Vector3( trnLabel.localPosition.x, trnLabel.localPosition.y, trnLabel.localPosition.z );
    }
    
    for (int i = 0; i < _labelIconAttacherInfo.Length; ++i)
    {
      if (_lblLabel.gameObject.activeSelf)
      {
        _labelIconAttacherInfo[i].Apply(_lblLabel);
      }
    }
  }

	void Apply () 
  {
    // StartCoroutine needs an active, enabled component, so inactive objects are skipped.
    if (!isActiveAndEnabled)
    {
      return;
    }

    StartCoroutine(CoApply());
  }
  
  public void ApplyForce()
  {
    if (_lblLabel == null)
    {
      return;
    }
    
    for (int i = 0; i < _labelIconAttacherInfo.Length; ++i)
    {
      _labelIconAttacherInfo[i].Apply(_lblLabel);
    }
  }
}
