using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid that reuses its items. For a list of any length it makes (from _Prefab) only as many items as the
/// clipping of its scroll view shows at once plus one line, lays them out in the grid's cells, and, as the scroll
/// view moves, hands each item the data index it now stands for: the callback given to Initialize fills it in.
/// Lines run along the scroll (rows for a vertical scroll view, columns for a horizontal one), each holding the
/// grid's maxPerLine items (one when it is 0). Positions along the scroll are counted from where the scroll view
/// stood at Initialize.
/// </summary>
public class UIGridReuse : MonoBehaviour
{
	public enum LINE_PIVOT
	{
		TOP,
		CENTER,
		BOTTOM,
	}

	public delegate void OnItemActive(int index, GameObject go);

	UIScrollView _scrollView;
	UIPanel _panel;
	List<GameObject> _lstItem = new List<GameObject>();
	OnItemActive _onItemActive;
	float _itemScale = 1f;
	bool _initialized;
	bool _vertical = true;
	float _cellWidth = 100f;
	float _cellHeight = 100f;
	int _itemCount;
	int _firstLine = -1;

	protected UIGrid _grid;
	protected int _gridMaxPerLine = 1;
	protected float _cellLength = 100f;
	protected float _clippingLength = 100f;
	protected int _maxLineIndex;
	protected float _originScrollViewPos;
	protected float _curScrollViewPos;
	protected bool _targetScrollViewPosEnabled;

	/// <summary>The item made for each cell shown.</summary>
	public GameObject _Prefab { get; set; }
	public UIScrollView _ScrollView { get { return _scrollView; } }
	public UIPanel _Panel { get { return _panel; } }
	/// <summary>The items made so far (shown or waiting).</summary>
	public List<GameObject> _LstItem { get { return _lstItem; } }

	/// <summary>Takes the callback that fills an item for a data index, and the scale of the items made.</summary>
	public void Initialize(OnItemActive onItemActive, float itemScale = 1f)
	{
		_onItemActive = onItemActive;
		_itemScale = itemScale;
		if (_initialized)
			return;
		_initialized = true;

		_grid = GetComponent<UIGrid>();
		if (_grid != null)
		{
			_grid.enabled = false;	// the items are placed here, not by the grid
			_gridMaxPerLine = Mathf.Max(1, _grid.maxPerLine);
			_cellWidth = _grid.cellWidth;
			_cellHeight = _grid.cellHeight;
		}

		_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (_scrollView == null && transform.parent != null)
			_scrollView = transform.parent.GetComponent<UIScrollView>();
		if (_scrollView != null)
		{
			_vertical = _scrollView.movement != UIScrollView.Movement.Horizontal;
			_panel = _scrollView.panel;
		}
		if (_panel == null)
			_panel = NGUITools.FindInParents<UIPanel>(gameObject);

		_cellLength = _vertical ? _cellHeight : _cellWidth;
		if (_cellLength <= 0f)
			_cellLength = 1f;
		_clippingLength = _cellLength;
		if (_panel != null)
		{
			Vector4 clip = _panel.baseClipRegion;
			_clippingLength = _vertical ? clip.w : clip.z;
		}

		_originScrollViewPos = ReadScrollViewPos();
		_curScrollViewPos = _originScrollViewPos;
	}

	/// <summary>Shows count items from the first one.</summary>
	public void ResetPosition(int count)
	{
		SetCount(count);
		StopScrollViewMoves();
		PlaceScrollView(0f);
		UpdateItems(true);
	}

	/// <summary>Shows count items from the last one.</summary>
	public void ResetPositionBottom(int count, Action onFinished)
	{
		SetCount(count);
		StopScrollViewMoves();
		PlaceScrollView(MaxMoveAmount());
		UpdateItems(true);
		if (onFinished != null)
			onFinished();
	}

	/// <summary>Fills the shown items again for count items, keeping the scroll where it is (as far as it can stay).</summary>
	public void Refresh(int count)
	{
		SetCount(count);
		PlaceScrollView(Mathf.Clamp(_curScrollViewPos - _originScrollViewPos, 0f, MaxMoveAmount()));
		UpdateItems(true);
	}

	/// <summary>Scrolls at once so that the line is the first one shown.</summary>
	public void MoveToLineImmediately(int lineIndex)
	{
		lineIndex = Mathf.Clamp(lineIndex, 0, _maxLineIndex);
		StopScrollViewMoves();
		PlaceScrollView(Mathf.Clamp(lineIndex * _cellLength, 0f, MaxMoveAmount()));
		UpdateItems(false);
	}

	/// <summary>Scrolls to moveAmount past the first line and shows the items there.</summary>
	protected void MoveScrollView(float moveAmount)
	{
		PlaceScrollView(moveAmount);
		UpdateItems(false);
	}

	void Update()
	{
		if (!_initialized)
			return;

		if (_targetScrollViewPosEnabled && _scrollView != null)
		{
			SpringVal spring = _scrollView.gameObject.GetComponent<SpringVal>();
			if (spring != null)
			{
				MoveScrollView(spring._CurVal);
				return;
			}
		}

		float pos = ReadScrollViewPos();
		if (pos != _curScrollViewPos)
		{
			_curScrollViewPos = pos;
			UpdateItems(false);
		}
	}

	void SetCount(int count)
	{
		_itemCount = Mathf.Max(0, count);
		int lineCount = (_itemCount + _gridMaxPerLine - 1) / _gridMaxPerLine;
		_maxLineIndex = Mathf.Max(0, lineCount - 1);
	}

	float MaxMoveAmount()
	{
		int lineCount = (_itemCount + _gridMaxPerLine - 1) / _gridMaxPerLine;
		return Mathf.Max(0f, lineCount * _cellLength - _clippingLength);
	}

	int VisibleLineCount()
	{
		return Mathf.Max(1, Mathf.CeilToInt(_clippingLength / _cellLength) + 1);
	}

	void StopScrollViewMoves()
	{
		_targetScrollViewPosEnabled = false;
		if (_scrollView == null)
			return;
		_scrollView.currentMomentum = Vector3.zero;
		foreach (SpringPanel spring in _scrollView.gameObject.GetComponents<SpringPanel>())
			spring.enabled = false;
	}

	/// <summary>The scroll view's position along the scroll, growing as the view scrolls on.</summary>
	float ReadScrollViewPos()
	{
		if (_scrollView == null)
			return _curScrollViewPos;
		Vector3 pos = _scrollView.transform.localPosition;
		return _vertical ? pos.y : -pos.x;
	}

	/// <summary>Puts the scroll view moveAmount past the first line: its transform one way, its clipping the other.</summary>
	void PlaceScrollView(float moveAmount)
	{
		_curScrollViewPos = _originScrollViewPos + moveAmount;
		if (_scrollView == null)
			return;
		Vector3 pos = _scrollView.transform.localPosition;
		Vector3 target = _vertical ? new Vector3(pos.x, _curScrollViewPos, pos.z) : new Vector3(-_curScrollViewPos, pos.y, pos.z);
		Vector3 offset = target - pos;
		_scrollView.transform.localPosition = target;
		if (_panel != null && _panel.gameObject == _scrollView.gameObject)
			_panel.clipOffset = _panel.clipOffset - new Vector2(offset.x, offset.y);
	}

	/// <summary>Makes items up to the number shown at once; true when new ones were made.</summary>
	bool MakeItems(int needed)
	{
		bool made = false;
		while (_lstItem.Count < needed && _Prefab != null)
		{
			GameObject go = NGUITools.AddChild(gameObject, _Prefab);
			go.name = string.Format("{0}_{1}", _Prefab.name, _lstItem.Count);
			go.transform.localScale = Vector3.one * _itemScale;
			UIGridReuseItem item = go.GetComponent<UIGridReuseItem>();
			if (item == null)
				item = go.AddComponent<UIGridReuseItem>();
			item._Index = -1;
			_lstItem.Add(go);
			made = true;
		}
		return made;
	}

	/// <summary>
	/// Gives the items the data indexes of the lines now in view: data index d goes to item d % (item count), so a
	/// scroll by one line refills only one line's items. forced: every shown item is filled again.
	/// </summary>
	void UpdateItems(bool forced)
	{
		if (!_initialized)
			return;

		int lineCount = (_itemCount + _gridMaxPerLine - 1) / _gridMaxPerLine;
		int visibleLines = VisibleLineCount();
		if (MakeItems(Mathf.Min(_itemCount, visibleLines * _gridMaxPerLine)))
			forced = true;

		float moveAmount = _curScrollViewPos - _originScrollViewPos;
		int firstLine = Mathf.Clamp(Mathf.FloorToInt(moveAmount / _cellLength), 0, Mathf.Max(0, lineCount - visibleLines));
		if (!forced && firstLine == _firstLine)
			return;
		_firstLine = firstLine;

		int poolCount = _lstItem.Count;
		if (poolCount == 0)
			return;
		int start = firstLine * _gridMaxPerLine;
		for (int index = start; index < start + poolCount; index++)
		{
			GameObject go = _lstItem[index % poolCount];
			UIGridReuseItem item = go.GetComponent<UIGridReuseItem>();
			if (index >= _itemCount)
			{
				item._Index = -1;
				go.SetActive(false);
				continue;
			}

			int line = index / _gridMaxPerLine;
			int along = index % _gridMaxPerLine;
			go.transform.localPosition = _vertical
				? new Vector3(along * _cellWidth, -line * _cellHeight, 0f)
				: new Vector3(line * _cellWidth, -along * _cellHeight, 0f);
			if (!go.activeSelf)
				go.SetActive(true);

			if (forced || item._Index != index)
			{
				item._Index = index;
				if (_onItemActive != null)
					_onItemActive(index, go);
			}
		}
	}
}
