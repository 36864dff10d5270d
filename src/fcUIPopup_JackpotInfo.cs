/*
 * Shows a popup listing the league missions that carry a jackpot. InitComponents wires the close
 * button and title texts, then collects each league mission with a positive jackpot reward rate
 * once. Each SetData hands that same list to the scroll view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIPopup_JackpotInfo : fcUIPopup {
    private fcUISimpleScrollView _scroll;

    private List<fcDataInfoMission> _mission_list = new List<fcDataInfoMission>();

    public override fcUIBase.UIType GetUIType() {
        return fcUIBase.UIType.M_Popup_JackpotInfo;
    }
    public override void InitComponents() {
        base.InitComponents();

        SetButtonEvent("Btn_Close", new EventDelegate.Callback(Handler_Btn_Close));

        SetLabelText("Lbl_Title", "GT_Jackpot_Info");
        SetLabelText("Lbl_Desc", "GT_Jackpot_Desc");

        _scroll = GetScroll("Scroll View_JackpotInfo");

        // The list is rebuilt here, so it reflects the mission data as loaded when the popup is
        // initialised.
        _mission_list = new List<fcDataInfoMission>();
        foreach (var _mission in fcSingleton<fcDataManager>.Instance.GetMissionDataList(fcE_BATTLE_TYPE.League)) {
            if(_mission.p_jackpot_reward_rate > 0) {
                _mission_list.Add(_mission);
            }
        }
    }

    public override void SetData(Enum state = null, object data = null) {
        base.SetData(state, data);
        _scroll.SetData(_mission_list);
    }
}
