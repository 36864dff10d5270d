/*
 * Maps system packet types to game messages and sends session-level requests: keep-alive, battle
 * entry, matching, community login and admin commands. Battle, matching and community requests
 * carry the access token and account number given by the caller. Admin commands are checked per
 * command and silently dropped when a check fails. Battle admin commands go over the socket, while
 * web admin commands are sent as WebApi requests.
 */
using UnityEngine;

public class fcPacketHandler_System : fcPacketHandler
{
	public fcPacketHandler_System()
	{
	}

	/// <summary>
	/// Returns null for unlisted types. Only NakAck hides the indicator.
	/// </summary>
	public override fcGameMessage FindPaketMessage(fcPacketType eType)
	{
		fcGameMessage message_type = null;
		bool hide_indicator = false;

		switch(eType)
		{
			case fcPacketType.Packet_NakAck:
				message_type = new fcGM_Packet_NakAck();
				hide_indicator = true;
				break;

			case fcPacketType.Packet_GoldAck:
				message_type = new fcGM_Packet_GoldAck();
				break;

			case fcPacketType.Packet_ExpAck:
				message_type = new fcGM_Packet_ExpAck();
				break;

			case fcPacketType.Packet_QuestListAck:
				message_type = new fcGM_Packet_QuestListAck();
				break;

			case fcPacketType.Packet_ItemListAck:
				message_type = new fcGM_Packet_ItemListAck();
				break;

			case fcPacketType.Packet_SpecialShopAck:
				message_type = new fcGM_Packet_SpecialShopAck();
				break;

			case fcPacketType.Packet_AuthorizeReq:
				message_type = new fcGM_Packet_AuthorizeReq();
				break;
			case fcPacketType.Packet_KeepAliveAck:
				message_type = new fcGM_Packet_KeepAliveAck();
				break;
		}
		
		if (message_type != null)
		{
			message_type._hide_indicator = hide_indicator;
		}
		
		return message_type;
	}

	public void Packet_KeepAliveReq()
	{
		fcPacket_KeepAliveReq req = new fcPacket_KeepAliveReq();

		fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
	}

	public void Packet_StartBattleReq(string accessToken, ulong account_no, fcBattleConnectInfo connect_info)
	{
		fcPacket_StartBattleReq req = new fcPacket_StartBattleReq();

		// The token is written into the fixed access_token field through fcNetManager.EncodeString
		// with a limit of 1024.
		fcNetManager.EncodeString(ref req.access_token, accessToken, 1024);
		req.account_no = account_no;
		req.client_version = 5;
		req.data_version = fcSingleton<fcDataManager>.Instance._data_version;
		req.mission_key = connect_info._mission_key;
		// The target player stays 0 for a normal battle. Only an observer names the matching
		// player to watch.
		req.taget_player_no = 0;
		if (connect_info._is_observer == true)
		{
			req.taget_player_no = connect_info._matching_player_no;
		}

		fcSingleton<fcNetManager>.Instance.Send(req, true, 5);
	}

	public void Packet_StartMatchingReq(string accessToken, ulong account_no, fcBattleConnectInfo connect_info)
	{
		fcPacket_StartMatchingReq req = new fcPacket_StartMatchingReq();

		fcNetManager.EncodeString(ref req.access_token, accessToken, 1024);
		req.account_no = account_no;
		req.client_version = 5;
		req.data_version = fcSingleton<fcDataManager>.Instance._data_version;
		req.mission_key = connect_info._mission_key;
		req.matching_player_no = connect_info._matching_player_no;
		req.is_observer = connect_info._is_observer;

		// This is the only send in this handler whose third argument is 0 and that passes a fourth
		// argument.
		fcSingleton<fcNetManager>.Instance.Send(req, true, 0, false);
	}
	
	public void Packet_CancelMatchingReq()
	{
		fcPacket_CancelMatchingReq req = new fcPacket_CancelMatchingReq();

		fcSingleton<fcNetManager>.Instance.Send(req, true, 5);
	}

	public void Packet_StartCommunityReq(string accessToken, ulong account_no)
	{
		fcPacket_StartCommunityReq req = new fcPacket_StartCommunityReq();

		// The token is padded with NUL characters to 1025 characters. PadRight never truncates, so
		// a longer token produces a longer array.
		req.access_token = accessToken.PadRight(1025, '\0').ToCharArray();
		req.account_no = account_no;
		req.language = (ushort)fcGameServiceType.LANGUAGE_TYPE;

		// Sent with SendCommunity instead of Send, because this request goes to the community
		// connection.
		fcSingleton<fcNetManager>.Instance.SendCommunity(req, true, 5, false);
	}

	public void Packet_BattleAdminReq(fcE_ADMIN_COMMAND admin_type, int param1=0, int param2=0)
	{
		// Only commands that set pass are sent. Any command not listed in the switch, or any
		// scene-bound command used outside BattleScene, is dropped without notice.
		bool pass = false;

		fcPacket_AdminCommandReq req = new fcPacket_AdminCommandReq();

		req.admin_type = (int)admin_type;

		switch (admin_type)
		{
			// These commands need BattleScene and carry param1 only.
			case fcE_ADMIN_COMMAND.damage:
			case fcE_ADMIN_COMMAND.stop:
			case fcE_ADMIN_COMMAND.card:
				{
					if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene)
					{
						req.param1 = param1;
						pass = true;
					}
				} break;
			// Skill needs BattleScene and carries both parameters.
			case fcE_ADMIN_COMMAND.skill:
				{
					if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene)
					{
						req.param1 = param1;
						req.param2 = param2;
						pass = true;
					}
				} break;
			// These commands are sent in any scene and carry no parameters.
			case fcE_ADMIN_COMMAND.auto:
			case fcE_ADMIN_COMMAND.attack:
			case fcE_ADMIN_COMMAND.good:
			case fcE_ADMIN_COMMAND.show:
			case fcE_ADMIN_COMMAND.giveup:
				pass = true;
				break;
			// Jackpot and win carry param1 and are sent in any scene.
			case fcE_ADMIN_COMMAND.jackpot:
			case fcE_ADMIN_COMMAND.win:
				{
					req.param1 = param1;
					pass = true;
					break;
				}
		}

		if (pass == true)
		{
			fcSingleton<fcNetManager>.Instance.Send(req, false, 5);
		}
	}

	public void Packet_WebAdminReq(fcE_WEB_ADMIN_COMMAND admin_type, int param1, int param2, string str_param1, string str_param2)
	{
		// Each case checks its inputs and returns silently when they are invalid. A case may also
		// rewrite the string parameters that are actually sent, or change the command itself. The
		// default case drops any command that is not listed.
		switch (admin_type)
		{
			case fcE_WEB_ADMIN_COMMAND.gold:
			{
				if (param1 == 0)
				{
					return;
				}
			} break;
			case fcE_WEB_ADMIN_COMMAND.item:
			{
				if (param1 <= 0)
				{
					return;
				}

				// param1 must be the key of an existing item definition, and param2 the count,
				// which must not be zero.
				fcDataInfoItem item_data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(param1, fcE_DATAINFO_TYPE.Item);
				if (item_data == null)
				{
					return;
				}
				if (param2 == 0)
				{
					return;
				}
				// Item types that do not stack are forced to a count of 1. For example, a request
				// for 5 of a Unique item sends "1".
				if (item_data.p_count_type == fcE_ITEM_COUNT_TYPE.NoneStack || item_data.p_count_type == fcE_ITEM_COUNT_TYPE.Unique)
				{
					param2 = 1;
				}
				str_param2 = param2.ToString();
			} break;
			case fcE_WEB_ADMIN_COMMAND.delitem:
			{
				// param1 selects an item in the player's inventory. The inventory item's p_no
				// replaces str_param1, and items whose count type is NotDelete are refused.
				fcItem item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(param1);
				if (item == null)
				{
					return;
				}
				if (item.p_data_item.p_count_type == fcE_ITEM_COUNT_TYPE.NotDelete)
				{
					return;
				}
				str_param1 = item.p_no.ToString();
			} break;
			case fcE_WEB_ADMIN_COMMAND.exp:
			{
				if (param1 == 0)
				{
					return;
				}
			} break;
			case fcE_WEB_ADMIN_COMMAND.level:
			{
				if (param1 == 0)
				{
					return;
				}
				long target_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(param1);
				admin_type = fcE_WEB_ADMIN_COMMAND.exp;
				// A level request becomes an exp request carrying the difference target minus
				// current exp. For example, current exp 500 and a target level starting at 1200
				// sends "700"; a lower target gives a negative value.
				str_param1 = (-(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp - target_exp)).ToString();
			} break;
			case fcE_WEB_ADMIN_COMMAND.qcount:
			case fcE_WEB_ADMIN_COMMAND.qlevel:
			{
				// param1 must be a quest key present in the data manager's quest list.
				if (fcSingleton<fcDataManager>.Instance.p_quest_list.ContainsKey(param1) == false)
				{
					return;
				}
			} break;
			case fcE_WEB_ADMIN_COMMAND.samplemail:
			{
				if (param1 == 0)
				{
					return;
				}
			} break;
			case fcE_WEB_ADMIN_COMMAND.sendjackpotherald:
			{
				if (param1 == 0)
				{
					return;
				}
			} break;
			case fcE_WEB_ADMIN_COMMAND.delallitem:
			case fcE_WEB_ADMIN_COMMAND.timerewardset:
			case fcE_WEB_ADMIN_COMMAND.tutorialset:
			case fcE_WEB_ADMIN_COMMAND.sendnotice:
			case fcE_WEB_ADMIN_COMMAND.sendall:
			case fcE_WEB_ADMIN_COMMAND.randomshoprefresh:
			case fcE_WEB_ADMIN_COMMAND.banabs:
			case fcE_WEB_ADMIN_COMMAND.banrel:
			case fcE_WEB_ADMIN_COMMAND.unban:
				break;
			default:
			{
				return;
			}
		}

		// The command's numeric value picks the route. Values 1000 to 1999 go as an account-level
		// request keyed by account number, and values 2000 to 2999 go as a game request keyed by
		// player number. A converted level command follows the exp command's range, and any value
		// outside both ranges is not sent.
		if ((int)admin_type >= 1000 && (int)admin_type < 2000)
		{
			fcWebPacket_AuthAdminReq auth = new fcWebPacket_AuthAdminReq(fcSingleton<fcPlayerInfo>.Instance.p_account_no, admin_type, str_param1, str_param2);
			fcSingleton<WebApi>.Instance.Request(auth, false);
		}
		else if ((int)admin_type >= 2000 && (int)admin_type < 3000)
		{
			fcWebPacket_GameAdminReq game_admin = new fcWebPacket_GameAdminReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, admin_type, str_param1, str_param2);
			fcSingleton<WebApi>.Instance.Request(game_admin, false);
		}
	}
}
