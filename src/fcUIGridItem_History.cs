/*
 * Grid cell for one recent match. It shows the opponent's name passed through the dummy name
 * manager, the play time, and a coloured win or lose line with the gold amount. The result is
 * stored as text and compared against exactly True and False. Any other value leaves the result
 * label as it was, which can show stale content because cells are reused.
 */
using UnityEngine;

public class fcUIGridItem_History : fcUISimpleBaseGridItem
{
    fcBattleResult _battle_result = null;

    UILabel _player_info_label = null;
    UILabel _time_label = null;
    UILabel _result_label = null;

    public override void InitComponents()
    {
        base.InitComponents();

        _player_info_label = GetLabel("Lbl_PlayerName");
        _time_label = GetLabel("Lbl_Time");
        _result_label = GetLabel("Lbl_Outcome");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        _battle_result = data as fcBattleResult;
    }

    public override void RenderUI()
    {
        base.RenderUI();

        _player_info_label.text = fcSingleton<fcDummyNameManager>.Instance.GetDummyName(_battle_result._opponent_nickname);
        _time_label.text = _battle_result.GetTime();
        
        if(_battle_result._is_win.Equals("True"))
        {
            _result_label.color = NGUIMath.HexToColor(0x4a5feeff);
            _result_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Win") + " " + _battle_result.GetGold();
        }
        else if(_battle_result._is_win.Equals("False"))
        {
            _result_label.color = NGUIMath.HexToColor(0x9e2020ff);
            _result_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Lose") + " " + _battle_result.GetGold();
        }
            
    }
}
