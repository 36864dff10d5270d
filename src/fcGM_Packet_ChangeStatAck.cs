/// <summary>
/// Applies one stat change to a battle player. Update runs only in BattleScene and only when the
/// player is found. For Hp it sets the value and the maximum. For FullCardTurnCount it stores the
/// count and re-renders the turn limit display for that player's side. Any other stat type is
/// ignored.
/// </summary>
public class fcGM_Packet_ChangeStatAck : fcGameMessage
{
    int _battle_uid;
    fcE_STAT_TYPE _stat_type;
    int _value;
    int _max_value;

    public fcGM_Packet_ChangeStatAck()
    {
    }

    /// <summary>
    /// max_value defaults to 0 and is read only for the Hp case.
    /// </summary>
    public fcGM_Packet_ChangeStatAck(int battle_uid, fcE_STAT_TYPE stat_type, int value, int max_value = 0)
    {
        _battle_uid = battle_uid;
        _stat_type = stat_type;
        _value = value;
        _max_value = max_value;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_ChangeStatAck pack = new fcPacket_ChangeStatAck();
        pack.ByteToPacket(pData);

        _battle_uid = pack.battle_uid;
        _stat_type = (fcE_STAT_TYPE)pack.stat_type;
        _value = pack.value;
        _max_value = pack.max_value;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);

        if (player != null)
        {
            switch (_stat_type)
            {
                case fcE_STAT_TYPE.Hp:
                    player.SetHp(_value, _max_value);
                    break;

                case fcE_STAT_TYPE.FullCardTurnCount:
                    player.p_full_card_turn_count = _value;

                    // The display is chosen by side: _turn_limit_p1 for the local player's battle
                    // uid and _turn_limit_p2 otherwise.
                    if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(_battle_uid))
                    {
                        fcBattleObjectMgr.GetInst()._turn_limit_p1.Render();
                    }
                    else
                    {
                        fcBattleObjectMgr.GetInst()._turn_limit_p2.Render();
                    }
                    break;
            }
        }
    }
}
