/// <summary>
/// Stores the observe permission flag from the packet in player info first, so it is kept in every
/// scene. The observer list UI is then re-rendered only when the current scene is BattleScene.
/// </summary>
public class fcGM_Packet_ActiveObserveAck : fcGameMessage
{
    bool _is_active;

    public fcGM_Packet_ActiveObserveAck()
    {
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_ActiveObserveAck pack = new fcPacket_ActiveObserveAck();
        pack.ByteToPacket(pData);

        _is_active = pack._is_active;
    }

    public override void Update()
    {
        // 관전 가능 설정 정보
        fcSingleton<fcPlayerInfo>.Instance.p_is_allow_observe = _is_active;

        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        // 관전자 리스트 업데이트
        fcUI_ObserverList observerList = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_ObserverList>(fcUIBase.UIType.B_Static_ObserverList);
        observerList.RenderUI();
    }
}
