// Stand-in for the game's community server: START_COMMUNITY_REQ (plain token) -> START_COMMUNITY_ACK;
// keeps one connection per player so pushes (GOLD_ACK, MAIL_RECEIVE_ACK, FRIEND_REQUEST_ACK, ...)
// reach it later.
using System.Collections.Generic;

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
						if (_online.TryGetValue(p.No, out old) && old != c) old.Close();
						_online[p.No] = c;
						// a player still seated in a battle room goes back to it
						if (BattleServer.IsInRoom(p.No)) { ip = "127.0.0.1"; port = Program.BattlePort; }
					}
					c.Send(new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.START_COMMUNITY_ACK).Int(result).Chars(ip, 128).Int(port));
					if (result != 0) c.Close();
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
	}
}
