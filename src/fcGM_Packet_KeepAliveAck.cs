/*
 * Keep-alive reply whose parsing and handling both do nothing.
 */
using UnityEngine;

public class fcGM_Packet_KeepAliveAck : fcGameMessage
{	
	public fcGM_Packet_KeepAliveAck() { }

	public override void SetData(byte[] pData)
	{
	}

	public override void Update()
	{
	}
}
