using UnityEngine;

/// <summary>
/// Alert badge taken from fcUIPool and placed on a button or tab.
/// </summary>
public class fcUI_Notification : fcUI
{
	public void SetLocalPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	/// <summary>
	/// Puts the badge's widgets just above the widget it sits on, keeping their order.
	/// </summary>
	public void SetWidgetDepth(UIWidget parent_widget)
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
			return;

		int min_depth = widgets[0].depth;
		for (int index = 1; index < widgets.Length; index++)
			min_depth = Mathf.Min(min_depth, widgets[index].depth);

		AddDepth(parent_widget.depth + 1 - min_depth);
	}
}
