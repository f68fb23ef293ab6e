// Stand-in of NGUI's UIGrid and UITable: Reposition() lays the active children out in rows or columns
// (the grid by cellWidth/cellHeight, the table by its children's widget sizes).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Cells per row (Horizontal) or per column (Vertical); 0: one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	/// <summary>Order of the children when sorting is Custom.</summary>
	public Comparison<Transform> onCustomSort;
	/// <summary>The studio's flag: the grid shows all its items at once, so it is not re-laid out on resize.</summary>
	public bool seeAllItemInViewSize;

	bool mReposition;

	/// <summary>Set to lay the grid out in the next Update.</summary>
	public bool repositionNow { get { return mReposition; } set { mReposition = value; } }

	void Start() { Reposition(); }

	void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>The children in layout order (inactive ones left out when hideInactive).</summary>
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		switch (sorting)
		{
			case Sorting.Alphabetic: list.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); break;
			case Sorting.Horizontal: list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x)); break;
			case Sorting.Vertical: list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y)); break;
			case Sorting.Custom: if (onCustomSort != null) list.Sort(onCustomSort); break;
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		var list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	/// <summary>Lays the grid out without the given child; false if it was not one of the grid's.</summary>
	public bool RemoveChild(Transform t)
	{
		var list = GetChildList();
		if (!list.Remove(t)) return false;
		Place(list);
		return true;
	}

	public void Reposition()
	{
		mReposition = false;
		Place(GetChildList());
	}

	void Place(List<Transform> list)
	{
		int line = maxPerLine > 0 ? maxPerLine : int.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			int along = i % line, across = i / line;
			var t = list[i];
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(along * cellWidth, -across * cellHeight, z)
				: new Vector3(across * cellWidth, -along * cellHeight, z);
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Cells per row; 0: one row.</summary>
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	bool mReposition;
	public bool repositionNow { get { return mReposition; } set { mReposition = value; } }

	void Start() { Reposition(); }
	void Update() { if (mReposition) Reposition(); }

	/// <summary>Lays the children out in rows, each cell as large as the child's widget.</summary>
	public void Reposition()
	{
		mReposition = false;
		var list = new List<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		int cols = columns > 0 ? columns : Math.Max(1, list.Count);
		var colWidth = new float[cols];
		var rowHeight = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			var size = Size(list[i]);
			colWidth[i % cols] = Math.Max(colWidth[i % cols], size.x);
			rowHeight[i / cols] = Math.Max(rowHeight[i / cols], size.y);
		}
		float y = 0f;
		for (int r = 0; r < rowHeight.Length; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				var t = list[r * cols + c];
				t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y -= rowHeight[r] + padding.y * 2f;
		}
	}

	static Vector2 Size(Transform t)
	{
		var w = t.gameObject.GetComponents<UIWidget>();
		return w.Length > 0 ? w[0].localSize : Vector2.zero;
	}
}
