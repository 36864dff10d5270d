/*
 * Handles battle traffic in two directions. Incoming battle packet types are mapped to new
 * game-message objects, and outgoing battle requests are built and sent through the fcNetManager
 * singleton. Most senders return early for observers, so a spectating client sends no gameplay
 * actions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class fcPacketHandler_Battle : fcPacketHandler
{
	public fcPacketHandler_Battle()
	{
	}

	/// <summary>
	/// Creates a fresh message for each recognised type and returns null for any type not listed
	/// here. Types that set hide_indicator mark their message so the flag is copied onto it below.
	/// Any case that does not set it leaves the message's flag false.
	/// </summary>
	public override fcGameMessage FindPaketMessage(fcPacketType eType)
	{
		fcGameMessage message_type = null;
		bool hide_indicator = false;

		switch(eType)
		{
			case fcPacketType.Packet_StartBattleAck:
				message_type = new fcGM_Packet_StartBattleAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_FinishBattleAck:
				message_type = new fcGM_Packet_FinishBattleAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_BattleRoomStateAck:
				message_type = new fcGM_Packet_BattleRoomStateAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_BattleRunAck:
				message_type = new fcGM_Packet_BattleRunAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_StartBattleInfoEndAck:
				message_type = new fcGM_Packet_StartBattleInfoEndAck();
				break;

			case fcPacketType.Packet_PlayerStatusAck:
				message_type = new fcGM_Packet_PlayerStatusAck();
				break;

			case fcPacketType.Packet_PlayerListAck:
				message_type = new fcGM_Packet_PlayerListAck();
				break;

			case fcPacketType.Packet_AddCardAck:
				message_type = new fcGM_Packet_AddCardAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_RemoveCardAck:
				message_type = new fcGM_Packet_RemoveCardAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_RemoveCardAllAck:
				message_type = new fcGM_Packet_RemoveCardAllAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_AttackAck:
				message_type = new fcGM_Packet_AttackAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_TurnChangeAck:
				message_type = new fcGM_Packet_TurnChangeAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_ChangeStatAck:
				message_type = new fcGM_Packet_ChangeStatAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_TurnSkillListAck:
				message_type = new fcGM_Packet_TurnSkillListAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_BattleResultAck:
				message_type = new fcGM_Packet_BattleResultAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_JackpotRewardAck:
				message_type = new fcGM_Packet_JackpotRewardAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_StartMatchingAck:
				message_type = new fcGM_Packet_StartMatchingAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_MatchingTimeAck:
				message_type = new fcGM_Packet_MatchingTimeAck();
				break;

			case fcPacketType.Packet_CancelMatchingAck:
				message_type = new fcGM_Packet_CancelMatchingAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_BattleGoldAck:
				message_type = new fcGM_Packet_BattleGoldAck();
				break;

			case fcPacketType.Packet_CurrentBettingGoldAck:
				message_type = new fcGM_Packet_CurrentBettingGoldAck();
				break;

			case fcPacketType.Packet_BattleLogListAck:
				message_type = new fcGM_Packet_BattleLogListAck();
				break;

			case fcPacketType.Packet_GameGoldAck:
				message_type = new fcGM_Packet_GameGoldAck();
				break;

			case fcPacketType.Packet_TutorialCompleteAck:
			{
				message_type = new fcGM_Packet_TutorialCompleteAck();
			} break;

			case fcPacketType.Packet_SendEmoticonAck:
			{
				message_type = new fcGM_Packet_SendEmoticonAck();
			} break;

			case fcPacketType.Packet_GiveUpAck:
			{
				message_type = new fcGM_Packet_GiveUpAck();
			} break;

			case fcPacketType.Packet_SetFirstPlayerAck:
			{
				message_type = new fcGM_Packet_SetFirstPlayerAck();
			} break;

			case fcPacketType.Packet_ActiveObserveAck:
			{
				message_type = new fcGM_Packet_ActiveObserveAck();
			} break;
		}

		// The flag is applied only when a message was created, which avoids a null dereference for
		// unknown types.
		if (message_type != null)
		{
			message_type._hide_indicator = hide_indicator;
		}

		return message_type;
	}

	public void Packet_FinishBattleReq(bool exit=false)
	{
		// When the battle connection is down, no request is sent. Instead a local FinishBattleAck
		// carrying the same exit flag is queued, so the finish flow still runs as if the server
		// had answered.
		if (fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Battle) == true)
		{
			fcPacket_FinishBattleReq req = new fcPacket_FinishBattleReq();
			req.exit = exit;
			fcSingleton<fcNetManager>.Instance.Send(req, true, 5);
		}
		else
		{
			fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_FinishBattleAck(exit));
		}
	}

	/// <summary>
	/// Unlike the turn, skill and emoticon senders, this one has no observer check and is sent for
	/// observers too.
	/// </summary>
	public void Packet_BattleClientStateReq(fcE_BATTLE_CLIENT_STATE state)
	{
		fcPacket_BattleClientStateReq req = new fcPacket_BattleClientStateReq();

		req.state = (int)state;

		fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
	}

	public void Packet_EndTurnReq(fcE_CHANGE_TURN_TYPE turn_type, int param1=0, int param2=0)
	{
		if (fcSingleton<fcPlayerInfo>.Instance.p_is_observer == true)
		{
			return;
		}

		fcPacket_EndTurnReq req = new fcPacket_EndTurnReq();

		req.turn_type = (int)turn_type;
		req.param1 = param1;
		req.param2 = param2;

		fcSingleton<fcNetManager>.Instance.Send(req, true, 5);
	}

	public void Packet_SelectSkillReq(int key, List<int> param_list=null)
	{
		if (fcSingleton<fcPlayerInfo>.Instance.p_is_observer == true)
		{
			return;
		}

		fcPacket_SelectSkillReq req = new fcPacket_SelectSkillReq();

		req.key = key;
		req.info_count = 0;
		if (param_list != null)
		{
			// Only the first seven parameters are copied. For example, a list of 10 gives
			// info_count 7, and a null list leaves info_count at 0 with key alone sent.
			int info_count = Mathf.Min(param_list.Count, 7);
			for (int i=0; i<info_count; i++)
			{
				req.info_list[i] = param_list[i];
				++req.info_count;
			}
		}

		fcSingleton<fcNetManager>.Instance.Send(req, true, 5);

		// The battle time-limit UI is hidden right after the skill choice is sent.
		fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_TimeLimit);
	}

	public void Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE state)
	{
		if (fcSingleton<fcPlayerInfo>.Instance.p_is_observer == true)
		{
			return;
		}

		fcPacket_BattleStateConfirmReq req = new fcPacket_BattleStateConfirmReq();

		req.state = (int)state;

		fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
	}

	public void Packet_AgainBattleReq()
	{
		// If a battle connection is still open, the current battle is finished first. This goes
		// through the handler held by fcNetManager rather than this instance.
		if (fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Battle) == true)
		{
			fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_FinishBattleReq();
		}

		fcAction_Start_Battle action = new fcAction_Start_Battle();
		// Starts a new battle with the current mission and the matching player number saved from
		// the last connection.
		action.SetParam(fcSingleton<fcBattleManager>.Instance.p_data_mission, false, fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._matching_player_no, false);
		action.Excute();
	}

	public void Packet_TutorialCompleteReq()
	{
		fcPacket_TutorialCompleteReq req = new fcPacket_TutorialCompleteReq();

		fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
	}

	public void Packet_SendEmoticonReq(int key)
	{
		if (fcSingleton<fcPlayerInfo>.Instance.p_is_observer == true)
		{
			return;
		}

		fcPacket_SendEmoticonReq req = new fcPacket_SendEmoticonReq(key);

		fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
	}

	/// <summary>
	/// No observer check here, so observers can toggle this too.
	/// </summary>
	public void Packet_ActiveObserveReq(bool is_active)
	{
		fcPacket_ActiveObserveReq req = new fcPacket_ActiveObserveReq();

		req._is_active = is_active;

		fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
	}
}
