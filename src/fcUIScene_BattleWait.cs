/*
 * Shows the battle wait scene and, on each show, sets its wait label to localized start-wait text
 * while the battle manager's mission data reports matching, or to an empty string otherwise.
 */
using puFramework.Lib;

// 전투 대기 UI
// 램덤 매치 시에만 보입니다

public class fcUIScene_BattleWait : fcUIScene
{
    //-----------------------------------------------
    public fcUIScene_BattleWait()
    {

    }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Scene_BattleWait;
    }

    public override void InitComponents()
    {
        base.InitComponents();
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // 램덤 매칭 중일 때
        string desc = string.Empty;
        if (fcSingleton<fcBattleManager>.Instance.p_data_mission.p_is_matching)     // 매칭 중이라면
        {
            desc = fcSingleton<fcGameText>.Instance.GetText("GT_GameStartWait", true);
        }

        // Because desc starts empty, this clears text left from an earlier show whenever matching
        // has ended.
        GetLabel("Lbl_WaitDesc").text = desc;
    }

}
