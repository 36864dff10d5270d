/*
 * Requests support gold for a player. Deserialize stores the returned item list, and Update posts
 * that list as an item-list message when it is non-empty. It then shows a success message.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_SupportGoldReq : fcWebPacket_Game
{
    private List<fcNetItemInfo> _result_item_list = new List<fcNetItemInfo>();

    public fcWebPacket_SupportGoldReq(ulong playerNo) : base(MethodType.POST, string.Format("/api/v1/player/reward/indemnity"))
    {
        _parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetDataItemList(data_info, ref _result_item_list);
    }

    public override void Update()
    {
        // An empty list means nothing was granted, so no message or box appears.
        if(_result_item_list.Count != 0)
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(_result_item_list, fcUIBase.UIType.Not_Set));
            // The "{gold}" placeholder is filled with the PlayerGoldMinThreshold data value
            // formatted by NumberWithComma, not with the amount actually received.
            fcMsgBox.Show(
                fcMsgBox.MBType.OK_ONLY,
                fcSingleton<fcGameText>.Instance.GetText("GT_Lobby_Support_Gold_Success").Replace("{gold}", fcStringFormat.NumberWithComma(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.PlayerGoldMinThreshold)))
                );
        }
    }
}
