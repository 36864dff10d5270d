/*
 * Asks the server to pick a battle room for the current player. It reads back a server address and
 * port and posts a start-matching message so the client can connect there.
 */
using System.Collections.Generic;
using fcFirecracker;


public class fcWebPacket_GamePlayerBattleServerInfoReq : fcWebPacket_Game
{


    public fcWebPacket_GamePlayerBattleServerInfoReq() : base(MethodType.POST, string.Format("/api/v1/player/battleroom/select"))
    {
        _parameters.Add("playerno", fcSingleton<fcPlayerInfo>.Instance.p_player_no);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string serverip = string.Empty;
        GetData(data_info, "server_ip", ref serverip);

        int port = 0;
        GetData(data_info, "server_port", ref port);

        // An empty address means no room was given, so no message is posted. The port stays 0 when
        // "server_port" is absent.
        if (serverip.Length>0)
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_StartMatchingAck(serverip, port));
    }

}
