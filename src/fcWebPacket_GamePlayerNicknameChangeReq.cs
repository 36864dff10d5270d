/*
 * Requests a nickname change, passing a flag for a free change. The response's name and nickname
 * code are written directly onto the shared player object, each only when present. Any returned
 * item list is posted as an item-list message. Update logs the change, redraws the static and
 * profile UIs and closes the nickname change popup.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_GamePlayerNicknameChangeReq : fcWebPacket_Game
{
    public fcWebPacket_GamePlayerNicknameChangeReq(ulong playerNo, string new_nickname, bool is_free_buy) : base(MethodType.POST, string.Format("/api/v1/player/nickname/change"))
    {
        _parameters.Add("playerno", playerNo);
        _parameters.Add("nickname", new_nickname);
        // Sent as a boolean; how the server charges for the change is decided on its side.
        _parameters.Add("freebuy", is_free_buy);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string name = string.Empty;
        if (GetData(data_info, "nickname", ref name))
        {
            fcSingleton<fcPlayerInfo>.Instance.p_player.p_name = name;
        }

        int nick_code = 0;
        // The nickname code is stored separately from the name and updated independently.
        if (GetData(data_info, "nickcode", ref nick_code))
        {
            fcSingleton<fcPlayerInfo>.Instance.p_player.p_nickname_code = nick_code;
        }

        List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
        // An item list in the response is forwarded as a message rather than applied here.
        if (GetDataItemList(data_info, ref item_list))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.Not_Set));
        }
    }

    public override void Update()
    {
        // Update does no check of its own, so it still refreshes and closes the popup even if no
        // name came back.
        fcPluginLogManager.LogEvent("닉네임변경", string.Empty, string.Empty);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.new_M_Scene_Static);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Profile);
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.M_Popup_NicknameChange);
    }
}
