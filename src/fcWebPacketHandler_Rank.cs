/*
 * Wrappers for ranking requests; unlike most handlers, two of them control whether the loading
 * indicator appears.
 */
using UnityEngine;

//==================================================================================================

public static class fcWebPacketHandler_Rank
{
	//===============================================================================
	// 유저 랭킹 정보 요청

	public static void WebPacket_ReceiveUserRankingInfo(ulong playerNo, ulong targetPlayerNo, fcUIBase.UIType want_ui)
	{
		fcWebPacket_UserRankingDataReq req = new fcWebPacket_UserRankingDataReq(playerNo, targetPlayerNo, want_ui);
		// The indicator is requested for every target UI except M_Scene_Lobby.
		fcSingleton<WebApi>.Instance.Request(req, want_ui != fcUIBase.UIType.M_Scene_Lobby ? true : false);
	}


	// 랭킹 리스트 정보 요청
	public static void WebPacket_ReceiveRankingDataList(fcE_RANKING_TYPE type, int season_no, int page)
	{
		// Reads the player number from fcPlayerInfo rather than taking it as an argument.
		fcWebPacket_RankingDataListReq req = new fcWebPacket_RankingDataListReq(fcPlayerInfo.Instance.p_player_no, type, season_no, page);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 웹에서 실시간으로 받아오는 타인 프로필 

	public static void WebPacket_RankingSelectRealtimeReq(ulong player_no, ulong target_player_no, int rank_type, System.Action<int, long> end_cb = null)
	{
		fcWebPacket_RankingSelectRealtimeReq req = new fcWebPacket_RankingSelectRealtimeReq(player_no, target_player_no, rank_type, end_cb);
		// Sent without the indicator; end_cb may be null and is only handed to the packet.
		fcSingleton<WebApi>.Instance.Request(req, false);
	}

}
