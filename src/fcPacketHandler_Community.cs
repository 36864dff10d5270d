/*
 * Maps incoming community-server packet types to new game-message objects. This handler only
 * decodes messages and sends no requests.
 */
using UnityEngine;

public class fcPacketHandler_Community : fcPacketHandler
{
	public fcPacketHandler_Community()
	{
	}

	/// <summary>
	/// Returns null for any type not listed. Only StartCommunityAck hides the indicator; every
	/// other message keeps the flag false.
	/// </summary>
	public override fcGameMessage FindPaketMessage(fcPacketType eType)
	{
		fcGameMessage message_type = null;
		bool hide_indicator = false;

		switch(eType)
		{
			case fcPacketType.Packet_JackpotGoldAck:
				message_type = new fcGM_Packet_JackpotGoldAck();
				break;
			case fcPacketType.Packet_StartCommunityAck:
				message_type = new fcGM_Packet_StartCommunityAck();
				hide_indicator = true;
				break;
			case fcPacketType.Packet_NoticeAck:
				message_type = new fcGM_Packet_NoticeAck();
				break;
			case fcPacketType.Packet_HeraldAck:
				message_type = new fcGM_Packet_HeraldAck();
				break;
			case fcPacketType.Packet_BattleRequestAck:
				message_type = new fcGM_Packet_BattleRequestAck();
				break;
			case fcPacketType.Packet_BattleAcceptAck:
				message_type = new fcGM_Packet_BattleAcceptAck();
				break;
			case fcPacketType.Packet_BattleCancelAck:
				message_type = new fcGM_Packet_BattleCancelAck();
				break;
			case fcPacketType.Packet_BillingResultAck:
				message_type = new fcGM_Packet_BillingResultAck();
				break;
			case fcPacketType.Packet_MailReceiveAck:
				message_type = new fcGM_Packet_MailReceiveAck();
				break;
			case fcPacketType.Packet_FriendRequestAck:
				message_type = new fcGM_Packet_FriendRequestAck();
				break;
			case fcPacketType.Packet_ItemRefreshAck:
				message_type = new fcGM_Packet_ItemRefreshAck();
				break;
			case fcPacketType.Packet_BattleEnterChangeAck:
				message_type = new fcGM_Packet_BattleEnterChangeAck();
				break;

		}

		// The flag is set only on a created message, so unknown types safely return null.
		if (message_type != null)
		{
			message_type._hide_indicator = hide_indicator;
		}
		
		return message_type;
	}
}
