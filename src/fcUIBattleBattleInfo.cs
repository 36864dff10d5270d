/*
 * Shows the battle's turn-count label and starts a once-per-second RenderGamePlayTime repeat when
 * shown. RenderUI rebuilds the label text in a reused StringBuilder from a localized prefix and
 * the battle manager's turn count.
 */
using System.Text;
using UnityEngine;

public class fcUIBattleBattleInfo : fcUI
{
    private UILabel     _lbl_turn_count;

    private StringBuilder _sb = new StringBuilder();

    public fcUIBattleBattleInfo() { }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_BattleInfo;
    }

    public override void InitComponents()
    {
        base.InitComponents();
        _lbl_turn_count = GetLabel("Lbl_GameTurn");
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
        // Calls RenderGamePlayTime by name at once and then every second; the repeat runs until
        // CancelInvoke in OnDestroy.
        InvokeRepeating("RenderGamePlayTime", 0.0f, 1.0f);
    }
    
    public override void RenderUI()
    {
        base.RenderUI();

        // Clears the shared builder so text from the previous render is not appended to; for turn
        // 3 the label becomes the GT_TurnCount text, a space, then 3.
        string_Expension.Reset(_sb);
        _sb.Append(fcSingleton<fcGameText>.Instance.GetText("GT_TurnCount"));
        _sb.Append(" ");
        _sb.Append(fcSingleton<fcBattleManager>.Instance.GetTurnCount());
        _lbl_turn_count.text = _sb.ToString();   
        RenderGamePlayTime();
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }

    private void RenderGamePlayTime()
    {
    }
}
