/*
 * Shows the game result when the battle room enters GameClear, then releases the input lock. A
 * nonzero _param is compared with the local P1 player's battle UID: a different UID means Win,
 * while a match or a missing player leaves Lose. When _param is 0 no result UI is shown, but the
 * lock is still released.
 */
using UnityEngine;

public class fcBattleGameClear : fcBaseState
{
    //---------------------------------------------------------
    public fcBattleGameClear()
    {
        //
    }

    //---------------------------------------------------------
    public override System.Enum GetStateType()
    {
        return fcE_BATTLEROOM_STATE.GameClear;
    }

    //---------------------------------------------------------
    public override void Enter()
    {
        base.Enter();

        // 게임 승리 처리 - 승패 표시
        fcUIScene_BattleWin.BattleWinState win_data = fcUIScene_BattleWin.BattleWinState.Lose;
        if(_param != 0)
        {
            fcPlayer my_data = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);
            if(my_data!=null)
            {
                if (_param != my_data.p_battle_uid)
                    win_data = fcUIScene_BattleWin.BattleWinState.Win;
            }     
            
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Scene_BattleWin, win_data);
        }

        //조작 Release
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();
    }
}
