/// <summary>
/// Passes a give-up into the battle state handler. Update, only in BattleScene, switches the room
/// to the GiveUp state with the battle uid taken from the packet or the constructor.
/// </summary>
public class fcGM_Packet_GiveUpAck : fcGameMessage
{
    int _battle_uid;

    public fcGM_Packet_GiveUpAck()
    {
    }

    public fcGM_Packet_GiveUpAck(int battle_uid)
    {
        _battle_uid = battle_uid;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_GiveUpAck pack = new fcPacket_GiveUpAck();
        pack.ByteToPacket(pData);

        _battle_uid = pack._battle_uid;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcBattleStateHandler.GetInst().ChangeState(fcE_BATTLEROOM_STATE.GiveUp, _battle_uid);
    }
}
