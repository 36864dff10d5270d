/*
 * Reads one mail. On a successful response it collects the received items and posts the updated
 * inventory as a message. Update then runs the caller's callback, refreshes the mail scene and
 * shows the receive popup.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_MailBoxReadReq : fcWebPacket_Game
{
    public fcWebPacket_MailBoxReadReq(ulong playerNo, int mail_no, System.Action handler_receive) : base(MethodType.POST, string.Format("/api/v1/player/mailbox/read"))
    {
        _parameters.Add("playerno", playerNo);	
        _parameters.Add("mailno", mail_no);

        // The callback is only invoked from Update when items were received, and it must be
        // non-null by then.
        _handler_receive = handler_receive;
    }

    System.Action _handler_receive;
    List<fcNetItemInfo> _receive_item_list = new List<fcNetItemInfo>();

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string result = string.Empty;
        // Success requires the exact string "True"; any other value, or no "result", skips all
        // parsing and leaves the received list empty.
        if (GetData(data_info, "result", ref result) && result.Equals("True"))
        {
            GetDataReceiveItemList(data_info, ref _receive_item_list);

            //아이템 보관함.
            List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
            if (GetDataItemList(data_info, ref item_list))
            {
                fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.Not_Set));
            }
        }
    }

    public override void Update()
    {
        // With no received items, Update does nothing, so the callback is not run.
        if (_receive_item_list.Count > 0)
        {
            _handler_receive();

            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Mail);
            // The receive popup opens with the mail scene as its second argument and the received
            // items as data.
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Receive, fcUIBase.UIType.M_Scene_Mail, _receive_item_list);
        }
    }

}
