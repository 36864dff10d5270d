// Stand-in for NGUI's UIGrid and UITable: Reposition lays out the active children, a grid in cells of
// cellWidth x cellHeight along one line from its pivot, a table as a column of their widget bounds with padding.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool repositionNow;

	protected void Start() { Reposition(); }

	protected void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = NGUITools.ActiveChildren(transform);
		bool horizontal = arrangement == Arrangement.Horizontal;
		float span = list.Count > 0 ? (list.Count - 1) * (horizontal ? cellWidth : cellHeight) : 0f;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		for (int i = 0; i < list.Count; ++i)
		{
			Vector3 pos = list[i].localPosition;
			if (horizontal) { pos.x = i * cellWidth - po.x * span; pos.y = 0f; }
			else { pos.x = 0f; pos.y = -i * cellHeight + (1f - po.y) * span; }
			list[i].localPosition = pos;
		}
	}
}

public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	protected void Start() { Reposition(); }

	protected void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Top to bottom: each child's top edge sits padding.y below the previous child's bottom edge, its left edge at padding.x.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform t in NGUITools.ActiveChildren(transform))
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 pos = t.localPosition;
			pos.x = padding.x - b.min.x;
			pos.y = y - padding.y - b.max.y;
			t.localPosition = pos;
			y = pos.y + b.min.y - padding.y;
		}
	}
}
