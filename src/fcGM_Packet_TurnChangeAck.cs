/// <summary>
/// Moves the battle to a new turn. The turn count and the battle uid whose turn it is come from
/// SetData or the constructor. Update, only in BattleScene, passes both to SetTurnData and then
/// refreshes the battle info UI so it shows the new turn.
/// </summary>
public class fcGM_Packet_TurnChangeAck : fcGameMessage
{
    int _turn_count;
    int _turn_battle_uid;

    public fcGM_Packet_TurnChangeAck()
    {
    }

    public fcGM_Packet_TurnChangeAck(int turn_count, int turn_battle_uid)
    {
        _turn_count = turn_count;
        _turn_battle_uid = turn_battle_uid;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_TurnChangeAck pack = new fcPacket_TurnChangeAck();
        pack.ByteToPacket(pData);

        _turn_count = pack.turn_count;
        _turn_battle_uid = pack.turn_battle_uid;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcSingleton<fcBattleManager>.Instance.SetTurnData(_turn_count, _turn_battle_uid);

        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_BattleInfo, null, null, false);
    }
}
