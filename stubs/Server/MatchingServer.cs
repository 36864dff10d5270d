// Stand-in for the game's matching server: START_MATCHING_REQ (token XOR 5) -> MATCHING_TIME_ACK and
// START_MATCHING_ACK naming the battle server; CANCEL_MATCHING_REQ -> CANCEL_MATCHING_ACK.
namespace Server
{
	public class MatchingServer : TcpServer
	{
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
					int data_version = r.Int();
					int mission_key = r.Int();
					ulong matching_player_no = r.ULong();
					bool is_observer = r.Bool();
					Player p = BattleServer.CheckLogin(c, token, account_no, client_version);
					if (p == null) return;
					// result 0 success, 1 fail, 2 empty battle server
					int result = BattleServer.CanEnter(p, mission_key, matching_player_no, is_observer);
					if (result != 0)
					{
						c.Send(NakAck(result, 4));
						return;
					}
					c.Send(new PacketWriter(fcE_PACKET_TYPE_MATCHING.MATCHING_TIME_ACK).Int(0));
					c.Send(new PacketWriter(fcE_PACKET_TYPE_MATCHING.START_MATCHING_ACK).Int(0).Chars("127.0.0.1", 128).Int(Program.BattlePort).Int(mission_key).ULong(matching_player_no));
					break;
				}
				case (int)fcE_PACKET_TYPE_MATCHING.CANCEL_MATCHING_REQ:
					c.Send(new PacketWriter(fcE_PACKET_TYPE_MATCHING.CANCEL_MATCHING_ACK));
					break;
			}
		}
	}
}
