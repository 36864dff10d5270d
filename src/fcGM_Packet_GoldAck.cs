/*
 * Overwrites the local player's gold with the value from the packet or constructor.
 */
using UnityEngine;

public class fcGM_Packet_GoldAck : fcGameMessage
{
	long _gold = 0;

	public fcGM_Packet_GoldAck() { }
	public fcGM_Packet_GoldAck( long gold )
	{
		_gold = gold;
	}
	
	public override void SetData(byte[] pData)
	{
		fcPacket_GoldAck rPacket = new fcPacket_GoldAck();
		rPacket.ByteToPacket( pData );
		
		_gold = rPacket.gold;
	}
	
	public override void Update()
	{
		// The value replaces the total rather than adding to it.
		fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold = _gold;
	}
}
