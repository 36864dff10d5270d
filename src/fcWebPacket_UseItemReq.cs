/*
 * Sends a request to use one item. Deserialize posts the updated inventory, the quest list and any
 * time reward as game messages straight away. It keeps the items received, for example from a
 * package, for Update. Update then refreshes the UI chosen by the caller, and the shop scene as
 * well when that UI is the slot machine popup.
 */
using System.Collections.Generic;


public class fcWebPacket_UseItemReq : fcWebPacket_Game
{
    fcUIBase.UIType _want_update_ui;
    List<fcNetItemInfo> _recieve_item_list = new List<fcNetItemInfo>();
    
    public fcWebPacket_UseItemReq( ulong item_no, fcUIBase.UIType want_update_ui)
        : base( MethodType.POST, string.Format( "/api/v1/player/item/use" ) )
    {
        _parameters.Add( "playerno", fcSingleton<fcPlayerInfo>.Instance.p_player_no );
        _parameters.Add( "itemno", item_no );

        _want_update_ui = want_update_ui;
    }
    
    public override void Deserialize( Dictionary<string, object> data_info )
    {
        // 사용한 itemList
        List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
        if( GetDataItemList( data_info, ref item_list ) )
            fcSingleton<fcGameMessageManager>.Instance.AddMessage( new fcGM_Packet_ItemListAck( item_list, fcUIBase.UIType.M_Popup_SlotMachine ) );
        
        // 획득한 아이템List (패키지 등 획득시 사용)
        _recieve_item_list = new List<fcNetItemInfo>();
        GetDataReceiveItemList( data_info, ref _recieve_item_list );
        
        List<fcNetQuestInfo> quest_list = new List<fcNetQuestInfo>();
        if( GetDataQuestList( data_info, ref quest_list ) )
            fcSingleton<fcGameMessageManager>.Instance.AddMessage( new fcGM_Packet_QuestListAck( quest_list ) );
        
        // 시간 보상 시간.
        long time_reward = 0;
        // The time-reward message is posted only when the response has "rewardtime".
        if( GetData( data_info, "rewardtime", ref time_reward ) )
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ReceiveTimeRewardAck(time_reward));
    }

    public override void Update()
    {
        // Nothing is refreshed when the response had no "additems" entries. For the slot machine
        // popup, the shop scene is also refreshed with the Default identifier.
        if (_recieve_item_list.Count > 0)
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(_want_update_ui, null, _recieve_item_list);
            if (_want_update_ui == fcUIBase.UIType.M_Popup_SlotMachine)
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default);
        }
    }
}
