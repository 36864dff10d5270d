/*
 * Sends an admin command to the server, with a target player number and two string parameters.
 * Deserialize switches on the command kept from the constructor and mirrors the server's result
 * locally. Item and gold commands post an item-list message. Delete commands edit the local
 * inventory. Experience, time-reward, quest and random-shop commands update their own systems.
 * Several commands need no local change. The class has no Update override, so all local effects
 * happen during Deserialize.
 */
using System;
using System.Collections.Generic;
using fcFirecracker;


public class fcWebPacket_GameAdminReq : fcWebPacket_Game
{
    /// <summary>
    /// Only used by the exp case, where it is passed along with the new experience value.
    /// </summary>
    private ulong   _player_no;
    private fcE_WEB_ADMIN_COMMAND _admin_type;
    /// <summary>
    /// Set only for delitem; it is the item id to remove locally once the server answers.
    /// </summary>
    private ulong   _param1;

    public fcWebPacket_GameAdminReq(ulong playerNo, fcE_WEB_ADMIN_COMMAND admin_type, string param1, string param2) : base(MethodType.POST, string.Format("/api/v1/admin"))
    {
        _parameters.Add("playerno", playerNo);	
        _parameters.Add("admintype", (int)admin_type);
        _parameters.Add("param1", param1);
        _parameters.Add("param2", param2);

        _admin_type     = admin_type;
        _player_no      = playerNo;

        // Parsing happens at construction, so for delitem a param1 that is not a valid unsigned
        // number throws a FormatException before anything is sent.
        if(admin_type == fcE_WEB_ADMIN_COMMAND.delitem)
        {
            _param1 = ulong.Parse(param1);
        }
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        switch(_admin_type)
        {
            // Gold and item grants both come back as a full item list, posted with UI type
            // Not_Set.
            case fcE_WEB_ADMIN_COMMAND.gold:
            case fcE_WEB_ADMIN_COMMAND.item:
                List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
                if (GetDataItemList(data_info, ref item_list))
                {
                    fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.Not_Set));
                }
                break;
            case fcE_WEB_ADMIN_COMMAND.delallitem:
                {
                    fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.RemoveAllItem(false);
                }
                break;
            case fcE_WEB_ADMIN_COMMAND.delitem:
                {
                    fcPlayerInventory playerInventory = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory;
                    // Uses the id parsed from param1 in the constructor, not anything read from
                    // the response.
                    playerInventory.RemoveItem(_param1);
                }
                break;
            case fcE_WEB_ADMIN_COMMAND.exp:
                // Experience is only forwarded when the response actually contains an "exp" entry.
                long exp = 0;
                if(GetData(data_info, "exp", ref exp))
                {
                    fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ExpAck(_player_no, exp));
                }
                break;
            case fcE_WEB_ADMIN_COMMAND.timerewardset:
                {
                    // Posts a time-reward acknowledgement whose last reward time is MakeUnixTime
                    // of the Unix epoch.
                    fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ReceiveTimeRewardAck(fcSingleton<fcTimer>.Instance.MakeUnixTime(new DateTime(1970, 1, 1))));
                }               
                break;
            case fcE_WEB_ADMIN_COMMAND.qcount:
            case fcE_WEB_ADMIN_COMMAND.qlevel:
                {
                    List<fcNetQuestInfo> quest_data = new List<fcNetQuestInfo>();
                    if (GetDataQuestList(data_info, ref quest_data))
                    {
                        fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_QuestListAck(quest_data));
                    }
                }
                break;
            // These commands take no local action on their response.
            case fcE_WEB_ADMIN_COMMAND.samplemail:
                break;
            case fcE_WEB_ADMIN_COMMAND.tutorialset:
                break;
            case fcE_WEB_ADMIN_COMMAND.sendnotice:
                break;
            case fcE_WEB_ADMIN_COMMAND.sendall:
                break;
            case fcE_WEB_ADMIN_COMMAND.sendjackpotherald:
                break;
            case fcE_WEB_ADMIN_COMMAND.randomshoprefresh:
                {
                    Dictionary<string, object> random_shop_info = new Dictionary<string, object>();
                    // The whole refresh is skipped if the response has no "randomshop" object.
                    if(GetData(data_info, "randomshop", ref random_shop_info))
                    {
                        List<fcShopRandomProduct> random_shop_list = new List<fcShopRandomProduct>();
                        // Builds exactly three products from keys "shopkey1" to "shopkey3": loop 0
                        // reads "shopkey1" and loop 2 reads "shopkey3". A product is added even
                        // when its key is missing.
                        for(int loop = 0; loop < 3; ++loop)
                        {
                            fcShopRandomProduct random_shop = new fcShopRandomProduct();
                            GetData(random_shop_info, "shopkey" + (loop + 1), ref random_shop._shop_key);
                            
                            random_shop_list.Add(random_shop);
                        }

                        // Replaces the shop's random product list wholesale, before the refresh
                        // time is looked at.
                        fcShopInfo.Instance.p_random_product_list = random_shop_list;

                        long last_time = 0L;
                        // The last refresh time is changed only when "refreshtime" is present;
                        // otherwise the old value stays.
                        if (GetData(random_shop_info, "refreshtime", ref last_time))
                        {
                            fcShopInfo.Instance.p_random_product_last_refresh_time = last_time;
                        }
                    }
                }
                break;
        }
    }
}
