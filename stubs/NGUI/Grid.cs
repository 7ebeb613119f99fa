// Stands in for NGUI 2.x UIGrid (lays its children out in cells) and the fake grid the scroll lists use
// (UIFakeGrid: a grid of pooled rows placed by the scroll bar's position).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	bool mStarted;

	protected virtual void Start()
	{
		mStarted = true;
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>The children that take a cell, in layout order.</summary>
	protected List<Transform> GetLayoutChildren()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child && TakesCell(child)) list.Add(child);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	protected virtual bool TakesCell(Transform child)
	{
		return !hideInactive || child.gameObject.activeSelf;
	}

	/// <summary>Places the children cell by cell: along a row (Horizontal) or a column (Vertical), maxPerLine to a line.</summary>
	public virtual void Reposition()
	{
		if (!mStarted && !gameObject.activeInHierarchy)
		{
			repositionNow = true;
			return;
		}
		int i = FirstCell;
		foreach (Transform t in GetLayoutChildren())
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			i++;
		}
	}

	/// <summary>Cell the first child takes.</summary>
	protected virtual int FirstCell
	{
		get { return 0; }
	}
}

public class UIFakeGrid : UIGrid
{
	/// <summary>Spacer whose local scale spans every row of the list (x when horizontal, y otherwise); it takes no cell.</summary>
	public Transform barSpace;

	UIScrollBar mScrollBar;
	int mTopIndex;

	/// <summary>Index of the row shown first, from the scroll bar's position.</summary>
	public int topIndex
	{
		get { return mTopIndex; }
	}

	public void SetScrollBar(UIScrollBar scrollBar)
	{
		mScrollBar = scrollBar;
	}

	protected override bool TakesCell(Transform child)
	{
		return child != barSpace && base.TakesCell(child);
	}

	/// <summary>Rows past the pooled ones: the rows the spacer spans less the pooled rows.</summary>
	int ScrollableRows()
	{
		float cell = (arrangement == Arrangement.Horizontal) ? cellWidth : cellHeight;
		int pool = GetLayoutChildren().Count;
		if (cell <= 0f || barSpace == null || !barSpace.gameObject.activeSelf) return 0;
		float span = (arrangement == Arrangement.Horizontal) ? barSpace.localScale.x : barSpace.localScale.y;
		return Mathf.Max(0, Mathf.RoundToInt(span / cell) - pool);
	}

	/// <summary>Step of one row on the scroll bar (0..1).</summary>
	public float CalculateBarSizeOnScroll()
	{
		int rows = ScrollableRows();
		return rows > 0 ? 1f / rows : 1f;
	}

	protected override int FirstCell
	{
		get { return mTopIndex * Mathf.Max(1, maxPerLine); }
	}

	/// <summary>Takes the top row from the scroll bar and places the pooled rows from there.</summary>
	public override void Reposition()
	{
		float value = mScrollBar != null ? mScrollBar.scrollValue : 0f;
		mTopIndex = Mathf.Max(0, Mathf.FloorToInt(value * ScrollableRows() + 0.0001f));
		base.Reposition();
	}
}
