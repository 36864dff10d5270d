/*
 * Shows a popup that lists received items as icons appearing one by one. SetData picks a title
 * from the calling scene and stores the item list. RenderUI starts a coroutine that expands a
 * single received item into the rewards it holds, and otherwise shows the items themselves. Each
 * icon is taken from the UI pool under the icon grid and is followed by a pause and a sound.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 수령 팝업
/// </summary>
public class fcUIPopup_Receive : fcUIPopup
{
    private UILabel _title_label;

    private UIGrid _grid_icon;
    private fcUI_ItemIcon2[] _reward_item_icons;
    private List<fcNetItemInfo> _reward_item_list = new List<fcNetItemInfo>();

    private UIWidget _ok_btn_widget; // 탭으로 끌 때 탭하면 다른 기능 안하도록 하기 위해서 작성함.
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Popup_Receive; }

    public override void InitComponents()
    {
        base.InitComponents();

        this.UnUseScaleEffectWhenShow();

        _title_label = this.GetLabel("Lbl_Title");
        // 예
        this.SetLabelText("Lbl_BtnYesDesc", "GT_OK");
        _grid_icon = this.GetGameObject("Grid_Icon").GetComponent<UIGrid>();

        this.SetButtonEvent("Btn_OK", new EventDelegate.Callback(this.Handler_Btn_Close));
        _ok_btn_widget = GetButton("Btn_OK").GetComponent<UIWidget>();
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
        _ok_btn_widget.alpha = 0;
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (state is fcUIBase.UIType)
        {
            // Only achievement and mail callers set a title, and any other state keeps the label's
            // current text.
            if ((fcUIBase.UIType)state == fcUIBase.UIType.M_Scene_Achievement)
            {
                _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Quest_Reward");
            }
            else if ((fcUIBase.UIType)state == fcUIBase.UIType.M_Scene_Mail)
            {
                _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Mail_Receive");
            }
        }

        if (data is List<fcNetItemInfo>)
        {
            // Data that is not a list leaves the previously stored list in place, and that list
            // starts empty.
            _reward_item_list = data as List<fcNetItemInfo>;
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();
        // Each RenderUI call starts a new coroutine, which adds its own set of icons.
        StartCoroutine(ShowRewardItem());
    }

    IEnumerator ShowRewardItem()
    {
        List<fcItem> item_list = new List<fcItem>();

        // 1개면 해당 아이템의 보상 리스트를 받아와서 보여준다
        List<fcRewardData> reward_data_list = null;
        if (_reward_item_list.Count == 1)
        {
            fcDataInfoItem item_data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(_reward_item_list[0].key, fcE_DATAINFO_TYPE.Item);
            if (item_data.p_item_type == fcE_ITEM_TYPE.Box)
            {
                // Box items draw their rewards from the random group found through p_param1, using
                // the player's exp.
                reward_data_list = fcSingleton<fcDataManager>.Instance.GetRandomGroup(item_data.p_param1).GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp, false); // 수령은 고정이므로 false
            }
            else
            {
                reward_data_list = item_data.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);
            }

        }


        // 상자가 열렸을 경우.
        if (reward_data_list != null)
        {
            // When a reward list was found, one icon is made per reward entry, and every entry
            // takes the expire time of the single received item.
            _reward_item_icons = new fcUI_ItemIcon2[reward_data_list.Count];

            for (int i = 0; i < reward_data_list.Count; i++)
            {
                item_list.Add(new fcItem(reward_data_list[i]._data_item.p_key, reward_data_list[i]._count, _reward_item_list[0].expire_time));
            }
        }
        // 아요템 수령일 경우.
        else
        {
            // With zero or several items, or a null reward lookup, one icon is made per received
            // item, and an empty list makes none.
            _reward_item_icons = new fcUI_ItemIcon2[_reward_item_list.Count];
            for (int i = 0; i < _reward_item_list.Count; i++)
            {
                item_list.Add(new fcItem(_reward_item_list[i].key, _reward_item_list[i].count, _reward_item_list[i].expire_time));
            }
        }

        for (int i = 0; i < _reward_item_icons.Length; i++)
        {
            _reward_item_icons[i] = fcUIPool.GetInst().GetUI<fcUI_ItemIcon2>(_grid_icon.transform, 5); // View
            _grid_icon.Reposition();
            _reward_item_icons[i].Show();
            _reward_item_icons[i].SetRewardInfo(item_list[i]);
            // The pause comes before the sound: with three items, the icons appear at 0, 0.75 and
            // 1.5 seconds and the sounds play at 0.75, 1.5 and 2.25.
            yield return new WaitForSeconds(0.75f);
            fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Accomplish_Reward_1);
        }
    }
}
