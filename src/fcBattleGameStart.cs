/*
 * Enter resets the coin count, hides the bonus damage UI and refreshes the rank detail UI for a
 * new game. Update then polls every frame until the loading screen stops playing, sends the
 * GameStart confirmation once, and sets _is_start so later frames skip it. Each Enter clears
 * _is_start, so re-entering sends the confirmation again.
 */
using UnityEngine;

public class fcBattleGameStart : fcBaseState
{
    //------------------------------------------------
    bool _is_start;

    //------------------------------------------------
    public fcBattleGameStart()
    {
        //
    }

    //------------------------------------------------
    public override System.Enum GetStateType()
    {
        return fcE_BATTLEROOM_STATE.GameStart;
    }


    //------------------------------------------------
    public override void Enter()
    {
        base.Enter();

        _is_start = false;

        // 게임 스타트 후 코인 숫자는 0으로 초기화한다.
        fcBattleObjectMgr.GetInst().ResetCoin();

        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_BonusDamage);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_RankDetailInfo);

    }

    //------------------------------------------------
    void Update()
    {
        if (_is_start)
            return;

        //scene 로딩이 완료되었는지 체크
        if (fcLoadingScreen.GetInst().IsPlaying())
            return;

        fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.GameStart);
        
        _is_start = true;
    }



}
