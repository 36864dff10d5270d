/*
 * Claims the timed reward. Deserialize posts the new last-reward time, the updated inventory
 * (targeted at the slot machine popup) and the quest list as messages, and keeps the received
 * items. Update feeds those items to the slot machine popup and refreshes the shop scene.
 */
using System.Collections.Generic;

public class fcWebPacket_ReceiveTimeRewardReq : fcWebPacket_Game
{
    private List<fcNetItemInfo>  _recieve_item_list = new List<fcNetItemInfo>();

    public fcWebPacket_ReceiveTimeRewardReq(ulong playerNo) : base(MethodType.POST, string.Format("/api/v1/player/timereward/receive"))
    {
        _parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        long last_time = 0;
        if(GetData(data_info, "timerewardtime", ref last_time))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ReceiveTimeRewardAck(last_time));
        }

        List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
        if(GetDataItemList(data_info, ref item_list))
        {
            // Unlike most item-list posts, this one names the slot machine popup as its UI target.
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.M_Popup_SlotMachine));
        }

        // Replaced with a fresh list before parsing, so only this response's items are kept.
        _recieve_item_list = new List<fcNetItemInfo>();
        GetDataReceiveItemList(data_info, ref _recieve_item_list);

        List<fcNetQuestInfo> quest_data = new List<fcNetQuestInfo>();
        if(GetDataQuestList(data_info, ref quest_data))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_QuestListAck(quest_data));
        }
    }

    public override void Update()
    {
        if(_recieve_item_list.Count > 0)
        {
            // The slot machine popup receives the items through SetData with a null first
            // argument; the shop scene is then refreshed with the Default identifier.
            fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_SlotMachine>(fcUIBase.UIType.M_Popup_SlotMachine).SetData(null, _recieve_item_list);
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default);
        }
    }
}
