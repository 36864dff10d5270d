/*
 * Sends an item-use request with the loading indicator requested; want_upate_ui is passed to the
 * packet unchanged.
 */
using UnityEngine;

//==================================================================================================

public static class fcWebPacketHandler_Item
{
	//===============================================================================
	//	아이템 사용 요청

	public static void WebPacket_UseItemReq(ulong item_no, fcUIBase.UIType want_upate_ui)
	{
		fcWebPacket_UseItemReq req = new fcWebPacket_UseItemReq(item_no, want_upate_ui);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

}
