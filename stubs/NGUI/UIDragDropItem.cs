// Stand-in of NGUI's UIDragDropItem: the base of draggable items. Nothing is dragged by touch here;
// StartDragging / StopDragging run the drag's start and release steps (OnDragDropStart / OnDragDropRelease).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, Horizontal, Vertical, PressAndHold }

	public Restriction restriction = Restriction.None;
	/// <summary>Drag a copy and leave the original in place.</summary>
	public bool cloneOnDrag;
	public float pressAndHoldDelay = 1f;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected UIButton mButton;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected UIDragScrollView mDragScrollView;

	protected virtual void Awake()
	{
		mTrans = transform;
		var cols = gameObject.GetComponents<Collider>();
		mCollider = cols.Length > 0 ? cols[0] : null;
		var btns = gameObject.GetComponents<UIButton>();
		mButton = btns.Length > 0 ? btns[0] : null;
		var drags = gameObject.GetComponents<UIDragScrollView>();
		mDragScrollView = drags.Length > 0 ? drags[0] : null;
	}

	/// <summary>Starts a drag: of a copy under the same parent when cloneOnDrag, else of this item. Returns the dragged item.</summary>
	public UIDragDropItem StartDragging()
	{
		if (!cloneOnDrag)
		{
			OnDragDropStart(null);
			return this;
		}
		var clone = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : null, gameObject);
		clone.transform.localPosition = transform.localPosition;
		var item = clone.GetComponent<UIDragDropItem>();
		item.cloneOnDrag = false;
		item.OnDragDropStart(gameObject);
		return item;
	}

	/// <summary>Ends the drag over the given object (null: over nothing).</summary>
	public void StopDragging(GameObject surface) { OnDragDropRelease(surface); }

	/// <summary>The drag begins; origin is the item the copy was made from (null when not a copy).</summary>
	protected virtual void OnDragDropStart(GameObject origin)
	{
		if (mDragScrollView != null) mDragScrollView.enabled = false;
		if (mButton != null) mButton.isEnabled = false;
		else if (mCollider != null) mCollider.enabled = false;
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
	}

	/// <summary>The item is dropped on the surface: it goes back under its parent and the layout is redone.</summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mButton != null) mButton.isEnabled = true;
		else if (mCollider != null) mCollider.enabled = true;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
		if (mParent != null) mTrans.parent = mParent;
		if (mGrid != null) mGrid.repositionNow = true;
		if (mTable != null) mTable.repositionNow = true;
	}
}
