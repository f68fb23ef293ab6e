/*
 * Drags a copy of an NGUI card after a press-and-hold while the original stays in place, and
 * decides what a drop means from the card type of the widget it lands on. Initialize sets the type
 * and slot, makes sure widget and spring components exist, and switches on cloning. When dragging
 * starts, the dragged object points _originItem at the source object, so the accepted drop types
 * and the finish callback come from the original. On release, an empty surface, the origin itself
 * or an unregistered type sends the copy springing back; a registered type goes to
 * ProcessOnDragDropRelease and the copy is destroyed. After a spring-back the coroutine calls the
 * origin's OnFinishMoveSpring and destroys the copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class GUIGodDragDropItem : UIDragDropItem
{
  public enum Type
  {
    /// <summary>
    /// INVAILD is set to -1, so the real card kinds count up from 0.
    /// </summary>
    INVAILD = -1,
    SKILL_SMALL_EQUIP,
    SKILL_SMALL_MIX,
    SKILL_LARGE,
    
    CHARACTER_SMALL_ALL,
    CHARACTER_SMALL_MIX,
    CHARACTER_SMALL_SELL,

    CHARACTER_LARGE_SELL,
    CHARACTER_LARGE,
    SKILL_SMALL_INVEN,                   // a small skill card of the inventory list (the skill equip screen swaps it with an equipped one)
  }

  [SerializeField] private Type _type;
  [SerializeField] private int _slotIndex;

  GUIGodDragDropItem _originItem;
  /// <summary>
  /// Types this item accepts as drop targets, read from the origin during a release; when empty,
  /// only the origin itself is a valid surface and every drop springs back.
  /// </summary>
  List<Type> _lstDropPossibleType = new List<Type>();

  [SerializeField] private SpringPosition _springPosition;
  [SerializeField] protected UIWidget _uiWidget;

  public Type _Type { get { return _type; } }
  public int _SlotIndex { get { return _slotIndex; } }
  public GUIGodDragDropItem _OriginItem { get { return _originItem; } }
  public List<Type> _LstDropPossibleType { get { return _lstDropPossibleType; } }

  public virtual void InitComponent()
  {
  }

  public virtual void Initialize(Type type, int slotIndex)
  {
    _type = type;
    _slotIndex = slotIndex;

    // Starts out pointing at itself; OnDragDropStart repoints it at the source object.
    _originItem = this;

    if (_uiWidget == null)
    {
      _uiWidget = this.gameObject.AddComponent<UIWidget>();
    }

    if (_springPosition == null)
    {
      _springPosition = this.gameObject.AddComponent<SpringPosition>();
      _springPosition.worldSpace = true;
      _springPosition.strength = 20.0f;
      _springPosition.enabled = false;
    }

    // The drag begins only after a 0.45 s press-and-hold, and a clone moves while this object
    // stays in its list.
    cloneOnDrag = true;
    restriction = Restriction.PressAndHold;
    pressAndHoldDelay = 0.45f;
  }

  public void ClearDropPossibleType()
  {
    _lstDropPossibleType.Clear();
  }

  public void RegisterDropPossibleType(Type type)
  {
    _lstDropPossibleType.Add(type);
  }

  protected virtual void OnFinishMoveSpring()
  {
  }

  protected virtual void MoveSpring(Vector3 from, Vector3 to)
  {
    // Moving under the drag root detaches the object from list layout, and with worldSpace set the
    // world-position target still holds across parents.
    this.transform.parent = UIDragDropRoot.root;
    this.transform.position = from;

    NGUITools.MarkParentAsChanged(this.gameObject);

    _springPosition.target = to;
    _springPosition.enabled = true;
    // Restarting by name keeps repeated calls from running two waits that would each call the
    // finish callback and destroy the object.
    StopCoroutine("CoWaitSpringMoveAndCallFinishReceiver");
    StartCoroutine("CoWaitSpringMoveAndCallFinishReceiver");
  } 

  IEnumerator CoWaitSpringMoveAndCallFinishReceiver()
  {
    // Ends when the spring has been disabled or when the object is within 0.002 world units of the
    // target.
    while (true)
    {

      if(_springPosition.enabled == false)
      {
        break;
      }

      float dist = Vector3.Distance(this.transform.position, _springPosition.target);
      if (dist < 0.002f)
      {
        break;
      }

      yield return null;
    }

    // The callback runs on the origin, not on this moving copy, which is destroyed right after.
    _originItem.OnFinishMoveSpring();

    NGUITools.DestroyImmediate(this.gameObject);
  }

  protected override void OnDragDropStart(GameObject goOrigin)
  {
    // InitComponent runs first so subclasses can fetch their children before the drag state is set
    // up.
    InitComponent();

    if (goOrigin != null)
    {
      GUIGodDragDropItem originItem = goOrigin.GetComponent<GUIGodDragDropItem>();
      if (originItem != null)
      {
        _originItem = originItem;
      }
    }

    // The dragged object must not scroll its list or take clicks while it follows the pointer.
    if (mDragScrollView != null)
      mDragScrollView.enabled = false;

    if (mButton != null)
    {
      mButton.isEnabled = false;
    }
    else if (mCollider != null)
    {
      mCollider.enabled = false;
    }

    // Parent, root, grid and table are cached before reparenting to the drag root, which would
    // otherwise hide them.
    mParent = mTrans.parent;
    mRoot = NGUITools.FindInParents<UIRoot>(mParent);
    mGrid = NGUITools.FindInParents<UIGrid>(mParent);
    mTable = NGUITools.FindInParents<UITable>(mParent);

    if (UIDragDropRoot.root != null)
      mTrans.parent = UIDragDropRoot.root;

    // Setting z to 0 keeps the dragged object on the UI plane under the drag root.
    Vector3 pos = mTrans.localPosition;
    pos.z = 0f;
    mTrans.localPosition = pos;

    // A running tween or spring would fight the pointer for the position, so both are stopped.
    TweenPosition tp = GetComponent<TweenPosition>();
    if (tp != null)
    {
      tp.enabled = false;
    }

    SpringPosition sp = GetComponent<SpringPosition>();
    if (sp != null)
    {
      sp.enabled = false;
    }

    NGUITools.MarkParentAsChanged(this.gameObject);
  }

  protected virtual void ProcessOnDragDropRelease(GUIGodDragDropItem targetItem)
  {
    if (targetItem == null)
    {
      MoveSpring(this.transform.position, _originItem.transform.position);
    }
    else
    {
      // A drop back on the origin springs home; a different target does nothing here and is left
      // to overrides, and the caller then destroys the copy.
      if (_originItem.gameObject.GetHashCode() == targetItem.gameObject.GetHashCode())
      {
        MoveSpring(this.transform.position, _originItem.transform.position);
      }
    }
  }

  protected override void OnDragDropRelease(GameObject surface)
  {
    if (surface == null)
    {
      ProcessOnDragDropRelease(null);
      return;
    }

    // Dropping onto the origin object itself counts as cancelling the drag.
    if (_originItem.gameObject.GetHashCode() == surface.GetHashCode())
    {
      ProcessOnDragDropRelease(_OriginItem);
      return;
    }

    // For example, if the origin registered only SKILL_SMALL_EQUIP, a drop on a SKILL_SMALL_INVEN
    // card matches nothing and falls through to the spring-back.
    for (int i = 0; i < _OriginItem._LstDropPossibleType.Count; ++i)
    {
      Type possibleType = _OriginItem._LstDropPossibleType[i];
      GUIGodDragDropItem target = surface.GetComponent<GUIGodDragDropItem>();
      if (target != null && target._Type == possibleType)
      {
        ProcessOnDragDropRelease(target);
        NGUITools.Destroy(this.gameObject);
        return;
      }
    }

    ProcessOnDragDropRelease(null);
  }
}
