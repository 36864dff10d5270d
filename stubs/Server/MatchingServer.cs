// Stand-in for the game's matching server: START_MATCHING_REQ (token XOR 5). A mission that
// matches (League, Friend) waits up to MATCH_WAIT seconds for another player of the same mission
// (MATCHING_TIME_ACK each second), then plays against the computer; an AI mission starts at once.
// START_MATCHING_ACK names the battle server, where the room is already open; CANCEL_MATCHING_REQ
// leaves the queue -> CANCEL_MATCHING_ACK. A player still seated in a running room goes back to it.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Server
{
	public class MatchingServer : TcpServer
	{
		const int MATCH_WAIT = 3;

		class Waiting
		{
			public Conn C;
			public Player P;
			public int Mission, Seconds;
			public ulong With;	// the one player it may be matched with (0: anyone)
		}

		static readonly List<Waiting> _queue = new List<Waiting>();
		static Timer _tick;

		protected override string Name { get { return "matching"; } }
		protected override int AuthorizeType { get { return 2; } }

		protected override void OnPacket(Conn c, PacketReader r)
		{
			switch (r.Type)
			{
				case (int)fcE_PACKET_TYPE_MATCHING.START_MATCHING_REQ:
				{
					string token = r.Chars(1025, 5);
					ulong account_no = r.ULong();
					int client_version = r.Int();
					r.Int();	// data version
					int mission_key = r.Int();
					ulong matching_player_no = r.ULong();
					bool is_observer = r.Bool();
					Player p = BattleServer.CheckLogin(c, token, account_no, client_version);
					if (p == null) return;
					if (BattleServer.IsInRoom(p.No)) { Matched(c, mission_key, 0); return; }
					int nak = BattleServer.CanEnter(p, mission_key, matching_player_no, is_observer);
					if (nak != 0) { c.Send(NakAck(nak, 4)); return; }
					if (is_observer) { Matched(c, mission_key, matching_player_no); return; }
					Player held;	// a friend the server plays comes at once (ApiSocial Mood)
					if (World.Players.TryGetValue(matching_player_no, out held) && held.Mood != Mood.None && !BattleServer.IsInRoom(held.No))
					{
						BattleServer.Open(mission_key, new List<Player> { p, held });
						Matched(c, mission_key, 0);
						return;
					}
					string type = Data.Str(Data.Row("Mission", mission_key), "BattleType");
					if (type != "League" && type != "Friend")
					{
						BattleServer.Open(mission_key, new List<Player> { p });
						Matched(c, mission_key, 0);
						return;
					}
					_queue.RemoveAll(w => w.P == p);
					Waiting other = _queue.FirstOrDefault(w => w.Mission == mission_key && (w.With == 0 || w.With == p.No) && (matching_player_no == 0 || matching_player_no == w.P.No));
					if (other != null)
					{
						_queue.Remove(other);
						BattleServer.Open(mission_key, new List<Player> { other.P, p });
						Matched(other.C, mission_key, 0);
						Matched(c, mission_key, 0);
						return;
					}
					_queue.Add(new Waiting { C = c, P = p, Mission = mission_key, With = matching_player_no });
					if (_tick == null) _tick = new Timer(_ => { lock (World.Lock) Tick(); }, null, 1000, 1000);
					break;
				}
				case (int)fcE_PACKET_TYPE_MATCHING.CANCEL_MATCHING_REQ:
					_queue.RemoveAll(w => w.C == c);
					c.Send(new PacketWriter(fcE_PACKET_TYPE_MATCHING.CANCEL_MATCHING_ACK));
					break;
			}
		}

		// each second: the waited time, then the computer opponent
		static void Tick()
		{
			foreach (Waiting w in _queue.ToList())
			{
				w.Seconds++;
				w.C.Send(new PacketWriter(fcE_PACKET_TYPE_MATCHING.MATCHING_TIME_ACK).Int(w.Seconds));
				if (w.Seconds < MATCH_WAIT) continue;
				_queue.Remove(w);
				BattleServer.Open(w.Mission, new List<Player> { w.P });
				Matched(w.C, w.Mission, 0);
			}
		}

		static void Matched(Conn c, int mission_key, ulong target_player_no)
		{
			c.Send(new PacketWriter(fcE_PACKET_TYPE_MATCHING.START_MATCHING_ACK).Int(0).Chars("127.0.0.1", 128).Int(Program.BattlePort).Int(mission_key).ULong(target_player_no));
		}

		protected override void OnClose(Conn c)
		{
			_queue.RemoveAll(w => w.C == c);
		}
	}
}
