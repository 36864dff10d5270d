/*
 * Static wrappers for friend and friend-battle requests: each builds one packet from the caller's
 * player number and any target, then sends it through WebApi.Request with the loading indicator
 * requested.
 */
using UnityEngine;

/// <summary>
/// Not declared static, unlike the other handler classes, but holds only static methods.
/// </summary>
public class fcWebPacketHandler_Friend
{
	/// <summary>
	/// Requests are not merged: calling any of these twice queues or sends two packets.
	/// </summary>
	public static void WebPacket_SerachFriend(ulong playerNo, string search_nick)
	{
		fcWebPacket_SearchFriendReq req = new fcWebPacket_SearchFriendReq(playerNo, search_nick);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	/// <summary>
	/// player_name travels with the request alongside both player numbers.
	/// </summary>
	public static void WebPacket_RequestFriend(ulong playerNo, ulong want_playerNo, string player_name)
	{
		fcWebPacket_RequestFriendReq req = new fcWebPacket_RequestFriendReq(playerNo, want_playerNo, player_name);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_RequestAcceptFriend(ulong playerNo, ulong want_playerNo)
	{
		fcWebPacket_RequestAcceptFriendReq req = new fcWebPacket_RequestAcceptFriendReq(playerNo, want_playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_RequestRejectFriend(ulong playerNo, ulong want_playerNo)
	{
		fcWebPacket_RequestRejectFriendReq req = new fcWebPacket_RequestRejectFriendReq(playerNo, want_playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_RequestCancelFriend(ulong playerNo, ulong want_playerNo)
	{
		fcWebPacket_RequestCancelFriendReq req = new fcWebPacket_RequestCancelFriendReq(playerNo, want_playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	/// <summary>
	/// This and the next two list calls take only playerNo and differ only in the packet type they
	/// send.
	/// </summary>
	public static void WebPacket_ShowFriendList(ulong playerNo)
	{
		fcWebPacket_FriendListReq req = new fcWebPacket_FriendListReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_RequestFriendList(ulong playerNo)
	{
		fcWebPacket_RequestFriendListReq req = new fcWebPacket_RequestFriendListReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_RequestReceiveFriendList(ulong playerNo)
	{
		fcWebPacket_RequestReceiveFriendListReq req = new fcWebPacket_RequestReceiveFriendListReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_DeleteFriend(ulong playerNo, ulong want_friendNo)
	{
		fcWebPacket_DeleteFriendReq req = new fcWebPacket_DeleteFriendReq(playerNo, want_friendNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_RequestBattleFriend(ulong playerNo, ulong want_friendNo)
	{
		fcWebPacket_RequestBattleFriendReq req = new fcWebPacket_RequestBattleFriendReq(playerNo, want_friendNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_AcceptBattleFriend(ulong playerNo, ulong want_friendNo)
	{
		fcWebPacket_AcceptBattleFriendReq req = new fcWebPacket_AcceptBattleFriendReq(playerNo, want_friendNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	/// <summary>
	/// Besides both player numbers, the cancel carries a reason value passed through unchanged.
	/// </summary>
	public static void WebPacket_CancelBattleFriend(ulong playerNo, ulong want_friendNo, fcE_Battle_Cancel_Reason_State reason_State)
	{
		fcWebPacket_CancelBattleFriendReq req = new fcWebPacket_CancelBattleFriendReq(playerNo, want_friendNo, reason_State);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

}
