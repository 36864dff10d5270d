/*
 * Sets a player's game gold by player number and refreshes that player's info panel, in any scene.
 * If no player matches, Update does nothing. Otherwise it writes the gold and refreshes panel 01
 * when the player's battle uid is the local one, else panel 02.
 */
using System;

public class fcGM_Packet_GameGoldAck : fcGameMessage
{
    UInt64 _player_no;
    long _gold;

    public fcGM_Packet_GameGoldAck()
    {
    }

    public fcGM_Packet_GameGoldAck(UInt64 player_no, long gold)
    {
        _player_no = player_no;
        _gold = gold;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_GameGoldAck pack = new fcPacket_GameGoldAck();
        pack.ByteToPacket(pData);

        _player_no = pack.player_no;
        _gold = pack.gold;
    }

    public override void Update()
    {
        // The lookup uses the 64-bit player number rather than a battle uid.
        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_player_no);

        if (player != null)
        {
            player.p_game_gold = _gold;

            if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(player.p_battle_uid))
            {
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_01, null, null, false);
            }
            else
            {
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_02, null, null, false);
            }
        }
    }
}
