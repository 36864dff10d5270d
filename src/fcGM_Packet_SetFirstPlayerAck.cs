/// <summary>
/// Marks which battle player goes first. Update, only in BattleScene, sets the first-player flag on
/// the player found by battle uid. It then logs an event with the current mission key when that
/// player is P1 or has a player number of 0 or below.
/// </summary>
public class fcGM_Packet_SetFirstPlayerAck : fcGameMessage
{
    int _battle_uid;

    public fcGM_Packet_SetFirstPlayerAck()
    {
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_SetFirstPlayerAck pack = new fcPacket_SetFirstPlayerAck();
        pack.ByteToPacket(pData);

        _battle_uid = pack._battle_uid;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);

        if (player != null)
        {
            player.p_first_player = true;

            // Log
            if (player.p_battle_uid == fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_battle_uid ||
                player.p_player_no <= 0)
            {
                fcPluginLogManager.LogEvent("리그", "경기수", fcSingleton<fcBattleManager>.Instance.p_data_mission.p_key.ToString());
            }
        }
    }
}
