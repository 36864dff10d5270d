// Stand-in for the game's battle server: handshake, START_BATTLE_REQ (token XOR 5) checked, the
// player seated in its battle room (the one matching opened, the running one it dropped out of, or
// a new one against the computer), and the room packets passed to the room.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public class BattleServer : TcpServer
	{
		protected override string Name { get { return "battle"; } }
		protected override int AuthorizeType { get { return 1; } }

		static readonly List<BattleRoom> _rooms = new List<BattleRoom>();

		// the room a player is seated in and that has not ended
		public static BattleRoom RoomOf(ulong player_no) { return _rooms.FirstOrDefault(r => !r.Over && r.SeatOf(player_no) != null); }
		public static bool IsInRoom(ulong player_no) { return RoomOf(player_no) != null; }
		public static bool IsWatching(ulong player_no) { return _rooms.Any(r => r.Watchers.Any(s => s.No == player_no)); }

		public static BattleRoom Open(int mission_key, List<Player> humans)
		{
			BattleRoom r = new BattleRoom(mission_key, humans);
			_rooms.Add(r);
			return r;
		}
		public static void Remove(BattleRoom r) { _rooms.Remove(r); }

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

		// 0 when the player may enter the mission (Mission sheet: EnterGold for leagues, EnterExp), else a NAK type
		public static int CanEnter(Player p, int mission_key, ulong target_no, bool is_observer)
		{
			var m = Data.Row("Mission", mission_key);
			if (m == null) return Nak.CANNOT_FOUND_BATTLEROOM;
			if (is_observer && !IsInRoom(target_no)) return Nak.CANNOT_FOUND_TARGET_BATTLEROOM;
			if (!is_observer && Data.Str(m, "BattleType") == "League" && p.Gold < Data.Long(m, "EnterGold")) return Nak.NOT_ENOUGH_GOLD_ENTER_MISSION;
			if (!is_observer && p.Exp < Data.Long(m, "EnterExp")) return 2006;	// NOT_ENOUGH_EXP_ENTER_MISSION
			return 0;
		}

		protected override void OnPacket(Conn c, PacketReader r)
		{
			if (r.Type == (int)fcE_PACKET_TYPE_BATTLE.START_BATTLE_REQ)
			{
				string token = r.Chars(1025, 5);
				ulong account_no = r.ULong();
				int client_version = r.Int();
				r.Int();	// data version
				int mission_key = r.Int();
				ulong target_player_no = r.ULong();
				Player p = CheckLogin(c, token, account_no, client_version);
				if (p == null) return;
				if (target_player_no != 0)
				{
					// an observer: the target must be in a game that allows it and has room (ObserverCount)
					BattleRoom watched = RoomOf(target_player_no);
					if (watched == null) { c.Send(NakAck(Nak.CANNOT_FOUND_TARGET_BATTLEROOM, 4)); return; }
					if (!World.Players[target_player_no].AllowObserve || watched.Watchers.Count >= Data.OtherInt("ObserverCount", 40, 5)) { c.Send(NakAck(2005, 4)); return; }	// CANNOT_OBSERVE_BATTLEROOM
					watched.Watch(c, p, watched.SeatOf(target_player_no));
					return;
				}
				BattleRoom room = RoomOf(p.No);
				if (room == null)
				{
					int nak = CanEnter(p, mission_key, 0, false);
					if (nak != 0) { c.Send(NakAck(nak, 4)); return; }
					room = Open(mission_key, new List<Player> { p });
				}
				room.Join(room.SeatOf(p.No), c);
				return;
			}
			Seat s = c.Tag as Seat;
			if (s == null)
			{
				// a connection that has left its room still gets its answer
				if (r.Type == (int)fcE_PACKET_TYPE_BATTLE.FINISH_BATTLE_REQ) c.Send(new PacketWriter(fcE_PACKET_TYPE_BATTLE.FINISH_BATTLE_ACK).Bool(r.Bool()));
				return;
			}
			BattleRoom b = s.Room;
			switch (r.Type)
			{
				case (int)fcE_PACKET_TYPE_BATTLE.BATTLE_CLIENT_STATE_REQ:
					if (r.Int() == 3) b.Loaded(s);	// LoadComplete
					break;
				case (int)fcE_PACKET_TYPE_BATTLE.BATTLE_STATE_CONFIRM_REQ:
					b.Confirm(s, r.Int());
					break;
				case (int)fcE_PACKET_TYPE_BATTLE.END_TURN_REQ:
					b.OnEndTurn(s, r.Int(), r.Int(), r.Int());
					break;
				case (int)fcE_PACKET_TYPE_BATTLE.SELECT_SKILL_REQ:
				{
					int key = r.Int(), n = r.Int();
					var args = new List<int>();
					for (int i = 0; i < n && i < 7; i++) args.Add(r.Int());
					b.OnSelectSkill(s, key, args);
					break;
				}
				case (int)fcE_PACKET_TYPE_BATTLE.FINISH_BATTLE_REQ:
					b.Finish(s, r.Bool());
					break;
				case (int)fcE_PACKET_TYPE_BATTLE.SEND_EMTICON_REQ:
					b.Emoticon(s, r.Int());
					break;
				case (int)fcE_PACKET_TYPE_BATTLE.ACTIVE_OBSERVE_REQ:
					s.P.AllowObserve = r.Bool();
					c.Send(new PacketWriter(fcE_PACKET_TYPE_BATTLE.ACTIVE_OBSERVE_ACK).Bool(s.P.AllowObserve));
					break;
				case (int)fcE_PACKET_TYPE_BATTLE.TUTORIAL_COMPLETE_REQ:
					s.P.Tutorial = true;
					c.Send(new PacketWriter(fcE_PACKET_TYPE_BATTLE.TUTORIAL_COMPLETE_ACK).Bool(true));
					break;
			}
		}

		protected override void OnClose(Conn c)
		{
			Seat s = c.Tag as Seat;
			if (s != null) s.Room.Leave(s, c);
		}
	}
}
