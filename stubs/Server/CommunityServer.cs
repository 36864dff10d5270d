// Stand-in for the game's community server: START_COMMUNITY_REQ (plain token) -> START_COMMUNITY_ACK;
// keeps one connection per player so pushes (GOLD_ACK, MAIL_RECEIVE_ACK, FRIEND_REQUEST_ACK, the friend
// battle's BATTLE_REQUEST/ACCEPT/CANCEL_ACK) reach it later; a player coming on meets the held players (Api.CameOn).
// The server's console (standard input) takes an operator's commands:
//   notice <text>               posts a board notice; online players see it as a banner (NOTICE_ACK)
//   jackpot <nick> <gold>       the player wins gold from the jackpot (HERALD_ACK, JACKPOT_GOLD_ACK)
//   gold|exp <nick> <n>         adds gold / exp (GOLD_ACK / EXP_ACK)
//   give|take <nick> <key> <n>  adds / takes items (ITEM_LIST_ACK with the row / ITEM_REFRESH_ACK)
//   quest <nick> <key> <count>  sets a quest's progress (QUEST_LIST_ACK)
//   kick <nick> [quit|login|lobby|box]  NAK_ACK PLAYER_KICK with that process type (default quit)
//   expire <nick>               the player's token expires (NAK_ACK AUTH_TOKEN_EXPIRED, to login)
//   clock <seconds>             the server's clock moves on (clients read it at login)
//   mail <nick> <key> <n>       sends a gift by mail (MAIL_RECEIVE_ACK)
//   tutorial <nick>             the player's tutorial counts as done (TUTORIAL_COMPLETE_ACK)
//   wheel <nick> <slot>         the player's next big wheel draw stops on that slot (1-24)
//   deal <nick> [foe] <card key>...  the next turn draws of the player (or its opponent) in its battle are
//                               these cards (those still in the deck)
//   offer <nick> [foe] <skill key>...  the skills offered to the player (or its opponent) from now on (none: random)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Server
{
	public class CommunityServer : TcpServer
	{
		static readonly Dictionary<ulong, Conn> _online = new Dictionary<ulong, Conn>();	// player -> connection

		protected override string Name { get { return "community"; } }
		protected override int AuthorizeType { get { return 3; } }

		public static bool IsOnline(ulong player_no) { return _online.ContainsKey(player_no); }

		// sends to the player if connected (call under World.Lock)
		public static void Push(ulong player_no, PacketWriter w)
		{
			Conn c;
			if (_online.TryGetValue(player_no, out c)) c.Send(w);
		}

		protected override void OnPacket(Conn c, PacketReader r)
		{
			switch (r.Type)
			{
				case (int)fcE_PACKET_TYPE_COMMUNITY.START_COMMUNITY_REQ:
				{
					string token = r.Chars(1025);
					ulong account_no = r.ULong();
					ushort language = r.UShort();
					Account a;
					int result = 0;
					if (!World.Accounts.TryGetValue(account_no, out a)) result = Nak.PACKET_ERROR_ACCOUNT_NO;
					else if (a.Token.Length == 0 || a.Token != token) result = Nak.PACKET_ERROR_ACCESS_TOKEN;
					else if (a.PlayerNo == 0) result = Nak.PACKET_ERROR_ACCOUNT_NO;
					string ip = string.Empty;
					int port = 0;
					if (result == 0)
					{
						Player p = World.Players[a.PlayerNo];
						p.Language = language;
						c.AccountNo = a.No;
						c.PlayerNo = p.No;
						Conn old;
						if (_online.TryGetValue(p.No, out old) && old != c) old.Send(NakAck(Nak.DUPLICATED_LOGIN, 3));
						_online[p.No] = c;
						// a player still seated in a battle room goes back to it
						if (BattleServer.IsInRoom(p.No)) { ip = "127.0.0.1"; port = Program.BattlePort; }
					}
					c.Send(new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.START_COMMUNITY_ACK).Int(result).Chars(ip, 128).Int(port));
					if (result != 0) c.Close();
					else
					{
						c.Send(new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.JACKPOT_GOLD_ACK).ULong((ulong)World.Jackpot));
						Api.CameOn(World.Players[c.PlayerNo]);
					}
					break;
				}
			}
		}

		protected override void OnClose(Conn c)
		{
			Conn cur;
			if (c.PlayerNo != 0 && _online.TryGetValue(c.PlayerNo, out cur) && cur == c)
				_online.Remove(c.PlayerNo);
		}

		static Timer _token_timer;

		public static void ReadConsole()
		{
			_token_timer = new Timer(_ => { lock (World.Lock) CheckTokens(); }, null, 1000, 1000);
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (w.Length > 0)
						lock (World.Lock) Program.Log("console " + line.Trim() + ": " + Command(w, line.Trim()));
				}
			}) { IsBackground = true }.Start();
		}

		// an online player whose token has expired is sent back to the login
		static void CheckTokens()
		{
			long now = World.Now();
			foreach (var kv in _online.ToList())
			{
				Account a;
				if (World.Accounts.TryGetValue(kv.Value.AccountNo, out a) && now > a.Expires)
				{
					kv.Value.Send(NakAck(Nak.AUTH_TOKEN_EXPIRED, 3));
					_online.Remove(kv.Key);
				}
			}
		}

		static void PushAll(PacketWriter w)
		{
			foreach (Conn c in _online.Values) c.Send(w);
		}

		static string Command(string[] w, string line)
		{
			if (w[0] == "clock" && w.Length > 1 && long.TryParse(w[1], out long sec))
			{
				World.ClockOffset += sec * 1000;
				return "clock +" + World.ClockOffset / 1000 + " s";
			}
			if (w[0] == "notice")
			{
				World.NoticeText = line.Substring(6).Trim();
				World.NoticeNo++;
				PushAll(new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.NOTICE_ACK).Chars(World.NoticeText, 129));
				return "notice " + World.NoticeNo + " posted";
			}
			Player p = w.Length > 1 ? World.Players.Values.FirstOrDefault(x => x.Nick == w[1]) : null;
			if (p == null) return "no such player";
			long[] n = new long[2];
			for (int i = 0; i < 2 && i + 2 < w.Length; i++) long.TryParse(w[i + 2], out n[i]);
			switch (w[0])
			{
				case "deal":
				case "offer":
				{
					BattleRoom room = BattleServer.RoomOf(p.No);
					if (room == null) return "not in a battle";
					Seat seat = room.SeatOf(p.No);
					bool foe = w.Length > 2 && w[2] == "foe";
					if (foe) seat = room.Seats.First(x => x != seat);
					var keys = w.Skip(foe ? 3 : 2).Select(x => int.TryParse(x, out int k) ? k : 0).ToList();
					if (w[0] == "deal") room.Deal(seat, keys);
					else seat.Offer = keys;
					return w[0] + (foe ? " foe " : " ") + string.Join(" ", w[0] == "deal" ? seat.Next : seat.Offer);
				}
				case "jackpot":
				{
					long win = Math.Min(Math.Max(0, n[0]), World.Jackpot);
					World.Jackpot -= win;
					World.AddItem(p, World.GOLD, win, null);
					PushAll(new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.HERALD_ACK).Chars(p.Nick, 13).Int(p.NickCode).Long(win).Long(World.Jackpot));
					PushAll(new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.JACKPOT_GOLD_ACK).ULong((ulong)World.Jackpot));
					Push(p.No, new PacketWriter(fcE_PACKET_TYPE_INVENTORY.GOLD_ACK).Long(p.Gold));
					return "jackpot now " + World.Jackpot;
				}
				case "gold":
					World.AddItem(p, World.GOLD, Math.Max(n[0], -p.Gold), null);
					Push(p.No, new PacketWriter(fcE_PACKET_TYPE_INVENTORY.GOLD_ACK).Long(p.Gold));
					return "gold " + p.Gold;
				case "exp":
					p.Exp = Math.Max(0, p.Exp + n[0]);
					Push(p.No, new PacketWriter(fcE_PACKET_TYPE_INVENTORY.EXP_ACK).ULong(p.No).Long(p.Exp));
					return "exp " + p.Exp;
				case "give":
				case "take":
				{
					if (Data.Row("Item", (int)n[0]) == null) return "no such item";
					long count = w[0] == "give" ? Math.Max(0, n[1]) : -Math.Min(Math.Max(0, n[1]), p.Count((int)n[0]));
					World.AddItem(p, (int)n[0], count, null);
					Item it = p.Items.FirstOrDefault(i => i.Key == (int)n[0]);
					if (w[0] == "give" && it != null)
						Push(p.No, new PacketWriter(fcE_PACKET_TYPE_INVENTORY.ITEM_LIST_ACK).Int(1).ULong(it.No).Int(it.Key).Long(it.Count).Long(it.Expire));
					else
						Push(p.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.ITEM_REFRESH_ACK));
					return "item " + n[0] + " count " + p.Count((int)n[0]);
				}
				case "quest":
				{
					long[] q;
					if (!p.Quests.TryGetValue((int)n[0], out q)) p.Quests[(int)n[0]] = q = new long[2];
					q[0] = Math.Max(0, n[1]);
					Push(p.No, new PacketWriter(fcE_PACKET_TYPE_INVENTORY.QUEST_LIST_ACK).Int(1).Int((int)n[0]).Long(q[0]).Int((int)q[1]));
					return "quest " + n[0] + " count " + q[0];
				}
				case "kick":
				{
					int process = Array.IndexOf(new[] { "box", "quit", "login", "lobby" }, w.Length > 2 ? w[2] : "quit") + 1;
					if (process == 0) return "kick: quit, login, lobby or box";
					Push(p.No, NakAck(1006, process, process == 2 ? 1 : 0));	// PLAYER_KICK
					return IsOnline(p.No) ? "kicked" : "not online";
				}
				case "wheel":
					Api.WheelSlot[p.No] = (int)n[0];
					return "next wheel slot " + n[0];
				case "expire":
					World.Accounts[p.AccountNo].Expires = World.Now() - 1;
					return "token expired";
				case "mail":
					if (Data.Row("Item", (int)n[0]) == null) return "no such item";
					World.SendMail(p, (int)n[0], Math.Max(1, n[1]), 2, "from the team", 30);
					return "mails " + p.Mails.Count;
				case "tutorial":
					p.Tutorial = true;
					Push(p.No, new PacketWriter(fcE_PACKET_TYPE_BATTLE.TUTORIAL_COMPLETE_ACK).Bool(true));
					return "tutorial done";
			}
			return "unknown command";
		}
	}
}
