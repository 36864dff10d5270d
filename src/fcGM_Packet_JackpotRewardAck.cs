/// <summary>
/// Passes a jackpot reward amount to the battle manager, only while in BattleScene. SetData reads
/// only the reward gold from its packet.
/// </summary>
public class fcGM_Packet_JackpotRewardAck : fcGameMessage
{
    long _reward_gold;

    public fcGM_Packet_JackpotRewardAck()
    {
    }

    public fcGM_Packet_JackpotRewardAck(int battle_uid, long reward_gold, fcE_HAND_RANK_TYPE handrank_type)
    {
        _reward_gold = reward_gold;
    }

    /// <summary>
    /// This message reports false here, unlike the battle messages such as attacks and turn
    /// changes.
    /// </summary>
    public override bool p_is_battle_message
    {
        get { return false; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_JackpotRewardAck pack = new fcPacket_JackpotRewardAck();
        pack.ByteToPacket(pData);

        _reward_gold = pack.reward_gold;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcSingleton<fcBattleManager>.Instance.SetJackpotGold(_reward_gold);
    }
}
