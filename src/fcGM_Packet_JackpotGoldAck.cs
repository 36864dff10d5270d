/// <summary>
/// Keeps the accumulated jackpot gold current. Update stores the value in player info in every
/// scene, so it is kept even when no UI is refreshed. The jackpot gold UI is refreshed only in
/// MainScene while no loading screen is playing.
/// </summary>
public class fcGM_Packet_JackpotGoldAck : fcGameMessage
{
    ulong _gold;

    public fcGM_Packet_JackpotGoldAck()
    {
    }

    public fcGM_Packet_JackpotGoldAck(ulong gold)
    {
        _gold = gold;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_JackpotGoldAck pack = new fcPacket_JackpotGoldAck();
        pack.ByteToPacket(pData);

        _gold = pack.gold;
    }

    public override void Update()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_gold = _gold;

        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
        {
            if (fcLoadingScreen.GetInst().IsPlaying() == false)
            {
                //잭팟누적GOLD 엘리먼트를 재계산하기 위해
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_UI_Jackpot_Gold, null, null, false);
            }
        }
    }
}
