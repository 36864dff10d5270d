/*
 * Wrappers for the big-wheel minigame: one turns a bet map into panel/count records before
 * sending, and the other requests the record list for the stored player.
 */
using System.Collections.Generic;
using UnityEngine;


public static class fcWebPacketHandler_MiniGame
{
	public static void WebPacket_BigWheelReq(Dictionary<int,long> bet_info, bool is_exchangegold = true, long cur_gold = 0, long cur_chip = 0)
	{
		// Each bet becomes a {panel, count} entry: {2:100, 5:50} gives two entries. A count
		// outside the int range makes ToInt32 throw before anything is sent.
		List<Dictionary<string, int>> betInfo = new List<Dictionary<string, int>>();

		foreach (var iter in bet_info)
		{
			Dictionary<string, int> dic = new Dictionary<string, int>();
			dic.Add("panel", iter.Key);
			dic.Add("count", System.Convert.ToInt32(iter.Value));
			betInfo.Add(dic);
		}

		fcWebPacket_BigWheel req = new fcWebPacket_BigWheel(betInfo, is_exchangegold, cur_gold, cur_chip);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================

	public static void WebPakcet_BigWheelRecordReq()
	{
		fcWebPacket_BigWheelRecord req = new fcWebPacket_BigWheelRecord(fcPlayerInfo.Instance.p_player_no);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}
}
