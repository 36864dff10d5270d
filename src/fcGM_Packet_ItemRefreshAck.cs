/*
 * Asks the server again for the local player's items on receipt.
 */
using UnityEngine;

public class fcGM_Packet_ItemRefreshAck : fcGameMessage
{
	public fcGM_Packet_ItemRefreshAck() { }
	
	public override void Update()
	{
		fcWebPacketHandler_System.WebPacket_PlayerItemRefreshReq( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
	}
}
