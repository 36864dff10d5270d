/*
 * Turns an authorization reply into the next connection request: SetData keeps a server type read
 * from the packet, and Update uses it to pick which start request to send with the stored account
 * token, account number and last connect info.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

public class fcGM_Packet_AuthorizeReq : fcGameMessage
{
    private int _server_type;

    public fcGM_Packet_AuthorizeReq ()
    {

    }

    public override void SetData (byte[] pData)
    {
        fcPacket_AuthorizeReq packet = new fcPacket_AuthorizeReq();
        packet.ByteToPacket(pData);

        // Only tmp1 is read from the packet; its other fields are ignored.
        _server_type = packet.tmp1;
    }

    public override void Update ()
    {
        // Types 1 and 2 also hide or show the loading indicator, type 3 sends no connect info, and
        // any other value sends nothing.
        if (_server_type == 1)
        {
            fcUI_Loading_Indicator.GetInst().Hide();

            fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_StartBattleReq(fcSingleton<fcPlayerInfo>.Instance.p_account_access_token, fcSingleton<fcPlayerInfo>.Instance.p_account_no, fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info);
        }
        else if (_server_type == 2)
        {
            fcUI_Loading_Indicator.GetInst().Show(0, false);

            fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_StartMatchingReq(fcSingleton<fcPlayerInfo>.Instance.p_account_access_token, fcSingleton<fcPlayerInfo>.Instance.p_account_no, fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info);
        }
        else if (_server_type == 3)
        {
            fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_StartCommunityReq(fcSingleton<fcPlayerInfo>.Instance.p_account_access_token, fcSingleton<fcPlayerInfo>.Instance.p_account_no);
        }
    }
}
