/*
 * Awake collects every UIPanel on this object and its descendants. AddDepth then shifts all their
 * depths by the same amount, which keeps their order. Panels added later are not included.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcUIDepthController : MonoBehaviour
{
	#region UI_DEPTH_CALLBACK_MEMBER
	readonly List<UIPanel> _panel_list = new List<UIPanel>();
	GameObject _top_parent = null;
	#endregion

	void Awake()
	{
		// 캐시
		if (_top_parent == null)
		{
			_top_parent = gameObject;
		}
		GetUIPanel(_top_parent.transform);
	}

	#region UI_DEPTH_CALLBACK

	// UIPanel Cache
	void GetUIPanel(Transform trans)
	{
		UIPanel pDt = trans.GetComponent<UIPanel>();
		if (pDt != null)
		{
			_panel_list.Add(pDt);
		}
		// Enumerating a Transform gives only its direct children; the recursion reaches deeper
		// levels.
		foreach (Transform child in trans)
		{
			GetUIPanel(child);
		}
	}

	/// <summary>
	/// UIPanel Depth
	/// </summary>
	/// <param name="add">Add.</param>
	public void AddDepth(int add)
	{
		foreach (UIPanel _panel in _panel_list)
		{
			_panel.depth += add;
		}
	}
	#endregion
}
