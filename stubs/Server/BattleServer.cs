// Stand-in for the game's battle server: handshake, START_BATTLE_REQ (token XOR 5) checked, and the
// per-connection packet switch where the battle room (deal, states, turns, skills, attacks,
// result against a computer opponent) plugs in.
using System.Collections.Generic;

namespace Server
{
	public class BattleServer : TcpServer
	{
		protected override string Name { get { return "battle"; } }
		protected override int AuthorizeType { get { return 1; } }

		// players seated in a running room (filled by the battle room)
		static readonly HashSet<ulong> _seated = new HashSet<ulong>();
		public static bool IsInRoom(ulong player_no) { return _seated.Contains(player_no); }

		// token and client version of a START_MATCHING_REQ / START_BATTLE_REQ; null (after a NAK) when refused
		public static Player CheckLogin(Conn c, string token, ulong account_no, int client_version)
		{
			Account a;
			int nak = 0;
			if (client_version != 5) nak = Nak.ERROR_CLIENT_VERSION;
			else if (!World.Accounts.TryGetValue(account_no, out a) || a.PlayerNo == 0) nak = Nak.PACKET_ERROR_ACCOUNT_NO;
			else if (a.Token.Length == 0 || a.Token != token) nak = Nak.PACKET_ERROR_ACCESS_TOKEN;
			else
			{
				c.AccountNo = a.No;
				c.PlayerNo = a.PlayerNo;
				return World.Players[a.PlayerNo];
			}
			c.Send(NakAck(nak, 3));
			return null;
		}

		// 0 when the player may enter the mission (Mission sheet: EnterGold, EnterExp), else a NAK type
		public static int CanEnter(Player p, int mission_key, ulong target_no, bool is_observer)
		{
			var m = Data.Row("Mission", mission_key);
			if (m == null) return Nak.CANNOT_FOUND_BATTLEROOM;
			if (is_observer && !IsInRoom(target_no)) return Nak.CANNOT_FOUND_TARGET_BATTLEROOM;
			if (!is_observer && p.Gold < Data.Long(m, "EnterGold")) return Nak.NOT_ENOUGH_GOLD_ENTER_MISSION;
			if (!is_observer && p.Exp < Data.Long(m, "EnterExp")) return 2006;	// NOT_ENOUGH_EXP_ENTER_MISSION
			return 0;
		}

		protected override void OnPacket(Conn c, PacketReader r)
		{
			switch (r.Type)
			{
				case (int)fcE_PACKET_TYPE_BATTLE.START_BATTLE_REQ:
				{
					string token = r.Chars(1025, 5);
					ulong account_no = r.ULong();
					int client_version = r.Int();
					int data_version = r.Int();
					int mission_key = r.Int();
					ulong target_player_no = r.ULong();
					Player p = CheckLogin(c, token, account_no, client_version);
					if (p == null) return;
					int nak = CanEnter(p, mission_key, target_player_no, target_player_no != 0);
					if (nak != 0) { c.Send(NakAck(nak, 4)); return; }
					// the battle room starts here (START_BATTLE_ACK, PLAYER_LIST_ACK, START_BATTLE_INFO_END_ACK, ...);
					// until it exists the client is sent back to the lobby
					c.Send(NakAck(Nak.CANNOT_FOUND_BATTLEROOM, 4));
					break;
				}
				// room packets: BATTLE_CLIENT_STATE_REQ, BATTLE_STATE_CONFIRM_REQ, END_TURN_REQ, SELECT_SKILL_REQ,
				// FINISH_BATTLE_REQ, SEND_EMTICON_REQ, ACTIVE_OBSERVE_REQ, TUTORIAL_COMPLETE_REQ, ADMIN_COMMAND_REQ
			}
		}

		protected override void OnClose(Conn c)
		{
		}
	}
}
