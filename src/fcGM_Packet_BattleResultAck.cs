/// <summary>
/// Reports a battle's gold result: SetData copies start gold, end gold and a first flag, and
/// Update, only in BattleScene, passes end minus start to SetRewardGold. For example, start 1000
/// and end 1500 give 500, and a loss gives a negative amount.
/// </summary>
public class fcGM_Packet_BattleResultAck : fcGameMessage
{
    long _start_gold;
    long _end_gold;
    bool _first;

    public fcGM_Packet_BattleResultAck()
    {
    }

    /// <summary>
    /// Defaults of 0 give a reward of 0, and the first flag is false on this path.
    /// </summary>
    public fcGM_Packet_BattleResultAck(long start_gold = 0, long end_gold = 0)
    {
        _start_gold = start_gold;
        _end_gold = end_gold;
        _first = false;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_BattleResultAck pack = new fcPacket_BattleResultAck();
        pack.ByteToPacket(pData);

        _start_gold = pack.start_gold;
        _end_gold = pack.end_gold;
        _first = pack.first;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcSingleton<fcBattleManager>.Instance.SetRewardGold(_end_gold - _start_gold, _first);
    }
}
