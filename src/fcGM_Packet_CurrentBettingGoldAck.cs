/// <summary>
/// Updates the battle's current betting amount and betting level. Update, only in BattleScene,
/// writes both into the battle manager before refreshing the bet money info UI, so the refresh sees
/// the new values.
/// </summary>
public class fcGM_Packet_CurrentBettingGoldAck : fcGameMessage
{
    long _current_betting_gold;
    int _betting_level;

    public fcGM_Packet_CurrentBettingGoldAck()
    {
    }

    public fcGM_Packet_CurrentBettingGoldAck(long gold, int level)
    {
        _current_betting_gold = gold;
        _betting_level = level;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_CurrentBettingGoldAck pack = new fcPacket_CurrentBettingGoldAck();
        pack.ByteToPacket(pData);

        _current_betting_gold = pack.betting_gold;
        _betting_level = pack.betting_level;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcSingleton<fcBattleManager>.Instance.SetCurrentBettingGold(_current_betting_gold);
        // The betting level is passed to the battle manager as its betting rate.
        fcSingleton<fcBattleManager>.Instance.SetCurrentBettingRate(_betting_level);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_BetMoneyInfo, null, null, false);
    }
}
