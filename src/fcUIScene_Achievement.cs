/*
 * Achievement screen: Show sets the title of the shared static main UI, and RenderUI fills the
 * scroll view with the local player's quest list, one fcQuest per row.
 */
using System;
using UnityEngine;

public class fcUIScene_Achievement : fcUIScene
{
	private fcUISimpleScrollView _scroll;

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.M_Scene_Achievement;
	}

	public override void InitComponents()
	{
		base.InitComponents();
		this._scroll = base.GetScroll("ScrollviewAchievement");
	}

	public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);
		// The static main UI is looked up again on every Show.
		fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Achievement");
	}

	public override void RenderUI()
	{
		base.RenderUI();
		this._scroll.SetData<fcQuest>(fcSingleton<fcPlayerInfo>.Instance.p_quest_info.GetQuestList(), true, true);
	}
}
