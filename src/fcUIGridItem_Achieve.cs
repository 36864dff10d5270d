/*
 * Shows one quest as a row in the achievement list. SetData stores the fcQuest. RenderUI then
 * fills the name, description, progress text, icons and reward icons, and switches the gauge,
 * receive button and inactive overlay according to the quest state. Reward icons are taken from a
 * UI pool under the icon grid and kept in a list, so later renders can reuse them. The receive
 * button sends a reward request only while the quest is in the Achievement state. InitComponents
 * must run before RenderUI, because it looks up every widget that RenderUI writes to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIGridItem_Achieve : fcUISimpleBaseGridItem
{
	private fcQuest _quest_data;

	private UIGrid _grid_icon;

	private GameObject _receive_btn_obj;

	private UILabel _name_label;

	private UILabel _desc_label;

	private UILabel _achievementrate_label;

	private UILabel _receive_btn_desc_label;

	private UISprite _icon_bg_sprite;

	private UISprite _icon_sprite;

	private fcUISlider _gage_slider;

	private GameObject _inactive_obj;

	/// <summary>
	/// Icons taken from the pool so far, reused by index on later renders. The pool is asked for
	/// more only when a quest has more rewards than icons already held.
	/// </summary>
	private List<fcUI_ItemIcon> _reward_item_icon_list = new List<fcUI_ItemIcon>();

	private void OnDisable()
	{
		// After the list is emptied, the next SetRewardItem asks the pool for new icons instead of
		// reusing the earlier ones.
		this._reward_item_icon_list.Clear();
	}

	public override void InitComponents()
	{
		base.InitComponents();
		this._name_label = base.GetLabel("Lbl_QuestName");
		this._desc_label = base.GetLabel("Lbl_QuestDesc");
		this._achievementrate_label = base.GetLabel("Lbl_QuestAchievementRate");
		this._receive_btn_desc_label = base.GetLabel("Lbl_BtnReceiveDesc");
		this._icon_bg_sprite = base.GetSprite("Spr_Icon_Bg");
		this._icon_sprite = base.GetSprite("Spr_Icon");
		this._gage_slider = base.GetSlider("Gage");
		this._grid_icon = base.GetGameObject("Grid_Icon").GetComponent<UIGrid>();
		this._receive_btn_obj = base.SetButtonEvent("Btn_Receive", new EventDelegate.Callback(this.Handler_Btn_Receive)).gameObject;
		this._inactive_obj = base.GetGameObject("Spr_Inactive");
		fcUIStretcher component = this._inactive_obj.GetComponent<fcUIStretcher>();
		// Widens the row's click collider horizontally by as much as the inactive overlay's
		// stretcher grows for the current screen, so the clickable area keeps pace with the
		// stretched row.
		base.GetComponent<BoxCollider>().size += new Vector3(component.GetIncreaseScreenSizeForRootSize().x, 0f, 0f);
	}

	public override void SetData(Enum state = null, object data = null)
	{
		base.SetData(state, data);
		// Data that is not an fcQuest leaves _quest_data null, and RenderUI reads it with no
		// check, so a quest must be set before rendering.
		this._quest_data = (data as fcQuest);
	}

	public override void RenderUI()
	{
		base.RenderUI();
		this.SetIconSprite();
		// Puts the level in front of the name inside an NGUI colour tag that [-] closes; for
		// example, level 3 and name X give "[3FCAE8FF][Lv.3] [-]X".
		this._name_label.text = string.Concat(new object[]
		{
			"[3FCAE8FF][Lv.",
			this._quest_data.p_data_quest.p_level,
			"] [-]",
			this._quest_data.p_data_quest.p_name
		});
		this._desc_label.text = this._quest_data.p_data_quest.p_desc;
		this._achievementrate_label.text = this._quest_data.GetQuestAchievementRateText();
		this.SetRewardItem();
		// A state other than these three leaves the gauge, button and overlay as the previous
		// render set them.
		switch (this._quest_data.GetState())
		{
		case fcQuest.QuestState.Achievement:
			this._gage_slider.gameObject.SetActive(false);
			this._receive_btn_obj.SetActive(true);
			this._receive_btn_desc_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Quest_Receive", true).ToString();
			this._inactive_obj.SetActive(false);
			break;
		case fcQuest.QuestState.Progress:
			this._gage_slider.gameObject.SetActive(true);
			this._gage_slider.value = this._quest_data.GetQuestAchievementRate();
			this._receive_btn_obj.SetActive(false);
			this._inactive_obj.SetActive(false);
			break;
		case fcQuest.QuestState.ReceiveComplete:
			this._gage_slider.gameObject.SetActive(false);
			this._receive_btn_obj.SetActive(true);
			this._receive_btn_desc_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Quest_Complete", true).ToString();
			// A received quest keeps the button visible with the complete text while the overlay
			// covers the row; the click handler does nothing in this state.
			this._inactive_obj.SetActive(true);
			break;
		}
	}

	private void SetIconSprite()
	{
		// An empty sprite name hides the sprite by making it fully transparent rather than
		// deactivating it, and the earlier sprite name stays set.
		if (this._quest_data.p_data_quest.p_icon_bg.Equals(string.Empty))
		{
			this._icon_bg_sprite.color = new Color(0f, 0f, 0f, 0f);
		}
		else
		{
			this._icon_bg_sprite.color = Color.white;
			this._icon_bg_sprite.spriteName = this._quest_data.p_data_quest.p_icon_bg;
		}
		if (this._quest_data.p_data_quest.p_icon.Equals(string.Empty))
		{
			this._icon_sprite.color = new Color(0f, 0f, 0f, 0f);
		}
		else
		{
			this._icon_sprite.color = Color.white;
			this._icon_sprite.spriteName = this._quest_data.p_data_quest.p_icon;
		}
	}

	private void SetRewardItem()
	{
		// Hides every pooled icon first, so icons beyond this quest's reward count stay hidden.
		foreach (fcUI_ItemIcon current in this._reward_item_icon_list)
		{
			current.gameObject.SetActive(false);
		}
		// The reward list is chosen using the local player's current experience.
		List<fcRewardData> rewardList = this._quest_data.p_data_quest.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);
		int num = 0;
		// Walks the rewards from last to first, so slot 0 shows the last reward; for example,
		// rewards [A, B, C] fill slots 0, 1, 2 with C, B, A.
		for (int i = rewardList.Count - 1; i >= 0; i--)
		{
			if (this._reward_item_icon_list.Count <= num)
			{
				// Grows the list only when slot num does not exist yet.
				fcUI_ItemIcon ui = fcUIPool.GetInst().GetUI<fcUI_ItemIcon>(this._grid_icon.transform, 5);
				this._reward_item_icon_list.Add(ui);
			}
			this._reward_item_icon_list[num].Show(null, null, false);
			// Each reward is shown as an fcItem built from its item data, its count, and the
			// item's time value widened to long.
			this._reward_item_icon_list[num].SetRewardInfo(new fcItem(rewardList[i]._data_item, rewardList[i]._count, (long)rewardList[i]._data_item.p_time));
			num++;
		}
		// Lays the grid out again once the icons have changed.
		this._grid_icon.Reposition();
	}

	private void Handler_Btn_Receive()
	{
		if (this._quest_data.GetState() == fcQuest.QuestState.Achievement)
		{
			fcWebPacketHandler_System.WebPacket_QuestRewardReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._quest_data.p_data_quest);
		}
	}
}
