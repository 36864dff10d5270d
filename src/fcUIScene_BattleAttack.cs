/// <summary>
/// Attack result screen: Show calls RenderUI right after the base show, and RenderUI fills the
/// hand-rank description and damage labels from the battle manager's attack info. When that info is
/// null, both labels keep whatever text they had.
/// </summary>
public class fcUIScene_BattleAttack : fcUIScene
{
	public fcUIScene_BattleAttack() { }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Scene_BattleAttack;
    }

    public override void InitComponents()
    {
        base.InitComponents();
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        RenderUI();
    }
    
    public override void RenderUI()
    {
        base.RenderUI();

        var attack_data = fcSingleton<fcBattleManager>.Instance.GetAttackInfo();

        if (attack_data != null)
        {
            SetLabelText("Lbl_ConfirmDesc", fcAttackManager.GetHandRankInfoString(attack_data._attack_hand_rank_type), false);
            SetLabelText("Lbl_Damage", attack_data._damage.ToString(), false);
        }
    }
}
