/*
 * Popup listing recent match results as history cells. SetData accepts only a list of battle
 * results, trims it to the configured maximum and hands it to the scroll. RenderUI redraws the
 * cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIPopup_History : fcUIPopup
{
    fcUISimpleScrollView _scroll = null;

    public override fcUIBase.UIType GetUIType()
    {
        return UIType.M_Popup_History;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        SetLabelText("Lbl_Title", "GT_Score_Matching");
        SetLabelText("Lbl_PlayerName", "GT_History_Opponent");
        SetLabelText("Lbl_Time", "GT_History_Play_Time");
        SetLabelText("Lbl_Outcome", "GT_History_Result");

        SetButtonEvent("Btn_Close", Handler_Btn_Close);

        _scroll = GetScroll("ScrollviewHistory");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (data is List<fcBattleResult>)
        {
            int max_count = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.MaxDisplayRecentGameResult);

            List<fcBattleResult> battle_results = data as List<fcBattleResult>;

            // RemoveRange changes the caller's own list. For example, 25 results with a maximum of
            // 20 removes indexes 20 to 24.
            if(battle_results.Count > max_count)
                battle_results.RemoveRange(max_count, battle_results.Count - max_count);

            _scroll.SetData(data as List<fcBattleResult>);
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        _scroll.RenderUI_GridItems();
    }
}
