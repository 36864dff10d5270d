/// <summary>
/// Moves the client to the battle server chosen by matching. SetData stores the address and also
/// records the mission key and observe mode in the player's last connect info. Update closes any
/// battle connection and then connects to the stored address.
/// </summary>
public class fcGM_Packet_StartMatchingAck : fcGameMessage
{
    string _server_ip = string.Empty;
    int _server_port;

    public fcGM_Packet_StartMatchingAck()
    {
    }

    /// <summary>
    /// This constructor takes the address directly and leaves the last connect info unchanged.
    /// </summary>
    public fcGM_Packet_StartMatchingAck(string server_ip, int server_port)
    {
        _server_ip = server_ip;
        _server_port = server_port;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_StartMatchingAck pack = new fcPacket_StartMatchingAck();
        pack.ByteToPacket(pData);

        _server_ip = fcNetManager.ConvertString(pack.ip);
        _server_port = pack.port;
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._mission_key = pack.mission_key;

        // A positive target player number means observing that player. Otherwise the target number
        // is reset to 0 and observer mode is off.
        if (pack.taget_player_no > 0)
        {
            fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._matching_player_no = pack.taget_player_no;
            fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._is_observer = true;
        }
        else
        {
            fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._matching_player_no = 0;
            fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._is_observer = false;
        }
    }

    public override void Update()
    {
		fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle);
        fcSingleton<fcNetManager>.Instance.ConnectToGameServer(_server_ip, _server_port);
    }
}
