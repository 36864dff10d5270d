/*
 * Requests the player's full item list and posts it as an item-list message. The message is only
 * posted when the response contains a list.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_PlayerItemRefreshReq : fcWebPacket_Game
{
    public fcWebPacket_PlayerItemRefreshReq(ulong playerNo) : base(MethodType.POST, string.Format("/api/v1/player/item/list"))
    {
        _parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
        if (GetDataItemList(data_info, ref item_list))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.Not_Set));
        }
    }
}
