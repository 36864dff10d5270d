/*
 * Locks input on entering GiveUp, passes _param to the give-up UI, and shows that UI with Release
 * as its callback, so the lock is lifted through the callback rather than here.
 */
using UnityEngine;

/// <summary>
/// 플레이어가 항복한 뒤 결과를 보여주는 화면
/// </summary>
public class fcBattleGiveUp : fcBaseState
{
    public fcBattleGiveUp()
    {
        //
    }

    public override System.Enum GetStateType()
    {
        return fcE_BATTLEROOM_STATE.GiveUp;
    }

    public override void Enter()
    {
        base.Enter();

        // 항복 진행 중 메시지 Block
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionLock();

        fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattleGiveUp>(fcUIBase.UIType.B_GiveUp).SetData(null, _param);
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_GiveUp, null, (System.Action)Release);
    }

    void Release()
    {
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();
    }

}
