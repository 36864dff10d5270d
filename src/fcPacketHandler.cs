/*
 * Base packet handler: each instance, including subclasses, registers itself with fcNetManager
 * when constructed.
 */
using UnityEngine;

public class fcPacketHandler
{
	public fcPacketHandler()
	{
		fcNetManager.AddHandler(this);
	}

	public virtual fcGameMessage FindPaketMessage(fcPacketType eType)
	{
		return null;
	}
}
