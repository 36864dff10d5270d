/// <summary>
/// Shows a sender's emoticon on a player info panel. SetData stores the sender's player number and
/// the emoticon key. Update, only in BattleScene, finds the sender and shows the emoticon on panel
/// 01 if it is the P1 player, otherwise on panel 02.
/// </summary>
public class fcGM_Packet_SendEmoticonAck : fcGameMessage
{
    ulong _send_player_no;
    int _emoticon_key;

    public fcGM_Packet_SendEmoticonAck()
    {
    }

    public fcGM_Packet_SendEmoticonAck(ulong player_no, int emoticon_key)
    {
        _send_player_no = player_no;
        _emoticon_key = emoticon_key;
    }

    public override bool p_is_battle_message
    {
        get { return false; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_SendEmoticonAck pack = new fcPacket_SendEmoticonAck();
        pack.ByteToPacket(pData);

        _send_player_no = pack._player_no;
        _emoticon_key = pack._key;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_send_player_no);

        // Only a found sender whose player number equals P1's picks panel 01; a sender that is not
        // found also goes to panel 02.
        if (player != null && fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no == player.p_player_no)
        {
            fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattlePlayerInfo_P1>(fcUIBase.UIType.B_Static_PlayerInfo_01).ShowEmoticon(_emoticon_key);
        }
        else
        {
            fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattlePlayerInfo_P2>(fcUIBase.UIType.B_Static_PlayerInfo_02).ShowEmoticon(_emoticon_key);
        }
    }
}
