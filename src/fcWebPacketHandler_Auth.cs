/*
 * Static entry points for account requests. Each builds the matching packet from its arguments and
 * passes it to WebApi.Request with the loading indicator requested, so it is sent at once or waits
 * in WebApi's queue. The login, link, unlink and check calls take a site code, an auth key and up
 * to five optional strings, all defaulting to empty.
 */
using UnityEngine;

//==================================================================================================

public static class fcWebPacketHandler_Auth
{
	//===============================================================================
	// 로그인 요청 

	public static void WebPacket_AuthAccountLoginReq(fcE_Site_code site_code, string auth_key, string param1 = "", string param2 = "", string param3 = "", string param4 = "", string param5 = "")
	{
		// If this packet requires the community connection and that connection is down, WebApi
		// drops it without any notice.
		fcWebPacket_AuthAccountLoginReq req = new fcWebPacket_AuthAccountLoginReq(site_code, auth_key, param1, param2, param3, param4, param5);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 해당 auth_key 기기 밴 정보 요청

	public static void WebPacket_AuthBanInfoReq(fcE_Site_code site_code, string id)
	{
		fcWebPacket_AuthAccountBanInfoReq req = new fcWebPacket_AuthAccountBanInfoReq(site_code, id);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	//	계정과 연결된 다른 로그인 수단 추가

	public static void WebPacket_AuthAccountLoginAddReq(ulong account_no, fcE_Site_code site_code, string auth_key, string param1 = "", string param2 = "", string param3 = "", string param4 = "", string param5 = "", bool is_linked = false)
	{
		// is_linked defaults to false and, like account_no, is passed to the packet unchanged.
		fcWebPacket_AuthAccountLoginAddReq req = new fcWebPacket_AuthAccountLoginAddReq(account_no, site_code, auth_key, param1, param2, param3, param4, param5, is_linked);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 계정과 연결된 다른 로그인 수단 제거

	public static void WebPacket_AuthAccountLoginRemoveReq(ulong account_no, fcE_Site_code site_code, string auth_key, string param1 = "", string param2 = "", string param3 = "", string param4 = "", string param5 = "")
	{
		fcWebPacket_AuthAccountLoginRemoveReq req = new fcWebPacket_AuthAccountLoginRemoveReq(account_no, site_code, auth_key, param1, param2, param3, param4, param5);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================

	public static void WebPacket_AuthAccountLoginCheckReq(ulong account_no, fcE_Site_code site_code, string auth_key, string param1 = "", string param2 = "", string param3 = "", string param4 = "", string param5 = "")
	{
		// Takes the same arguments as the remove call and sends a separate packet type.
		fcWebPacket_AuthAccountLoginCheckReq req = new fcWebPacket_AuthAccountLoginCheckReq(account_no, site_code, auth_key, param1, param2, param3, param4, param5);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	public static void WebPacket_MaintainanceInfoReq(System.Action<bool> end_cb = null)
	{
		// end_cb may be null; it is only handed to the packet, which decides whether and when to
		// call it.
		fcWebPacket_MaintainanceInfoReq req = new fcWebPacket_MaintainanceInfoReq(end_cb);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

}
