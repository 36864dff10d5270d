using System;
using UnityEngine;

/// <summary>
/// NGUI toggle used for tabs: a label and a background sprite that show whether the tab is the
/// selected one.
/// </summary>
public class fcUIToggle : UIToggle
{
	private static readonly Color SELECTED_LABEL_COLOR = NGUIMath.HexToColor(0xFFFFFFFF);
	private static readonly Color UNSELECTED_LABEL_COLOR = NGUIMath.HexToColor(0x919191FF);

	private UILabel _lbl_tab = null;
	private UISprite _spr_bg = null;

	/// <summary>
	/// Replaces every earlier change handler.
	/// </summary>
	public fcUIToggle SetEventHandler(EventDelegate.Callback action)
	{
		onChange.Clear();
		onChange.Add(new EventDelegate(action));

		return this;
	}

	/// <summary>
	/// Adds a change handler and keeps those already set.
	/// </summary>
	public fcUIToggle SetEventHandler_NonClear(Action action)
	{
		onChange.Add(new EventDelegate(new EventDelegate.Callback(action)));

		return this;
	}

	/// <summary>
	/// Finds the tab label and background; called once after the tab is made.
	/// </summary>
	public void InitComponent()
	{
		_lbl_tab = GetComponentInChildren<UILabel>(true);
		_spr_bg = GetComponent<UISprite>();
		if (_spr_bg == null)
			_spr_bg = GetComponentInChildren<UISprite>(true);
	}

	public void SetLabelText(string text)
	{
		if (_lbl_tab != null)
			_lbl_tab.text = text;
	}

	public void SetLabelColorForSelectedTab(bool is_selected)
	{
		if (_lbl_tab != null)
			_lbl_tab.color = is_selected ? SELECTED_LABEL_COLOR : UNSELECTED_LABEL_COLOR;
	}

	public void SetBgSpriteForSelectedTab(bool is_selected)
	{
		if (_spr_bg != null)
			_spr_bg.color = is_selected ? Color.white : Color.gray;
	}
}
