/*
 * Asks the server to reset the player's battle record, with a flag for a free reset. Deserialize
 * keeps the returned score list in a field and posts any item list as a message. Update then
 * either shows a cannot-connect message or hands the scores to the profile scene and redraws its
 * battle score. It closes the nickname change popup in either case.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_GameRecordResetReq : fcWebPacket_Game
{
    public fcWebPacket_GameRecordResetReq(ulong playerNo, bool is_free_buy) : base(MethodType.POST, string.Format("/api/v1/player/score/reset"))
    {
        _parameters.Add("playerno", playerNo);
        _parameters.Add("freebuy", is_free_buy);
    }
    /// <summary>
    /// Filled by Deserialize and read by Update.
    /// </summary>
    List<fcUserScoreInfo>   _user_score_info_list = new List<fcUserScoreInfo>();

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetDataUserScoreInfo(data_info, ref _user_score_info_list);

        List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
        if (GetDataItemList(data_info, ref item_list))
        {
            // Item changes from the reset travel as a message with UI type Not_Set.
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.Not_Set));
        }
    }

    public override void Update()
    {
        fcPluginLogManager.LogEvent("전적초기화", string.Empty, string.Empty);

        if (_user_score_info_list == new List<fcUserScoreInfo>())
        {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_NAK_WEB_CANNOT_CONNECT_SERVER"));
        }
        else
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.new_M_Scene_Static);
            
            // The profile scene object is fetched by type. SetData gets null as its first argument
            // and the score list as its second, and RenderBattleScore then redraws from it.
            fcUIScene_Profile ui_profile = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Profile>(fcUIBase.UIType.M_Scene_Profile);
            ui_profile.SetData(null, _user_score_info_list);
            ui_profile.RenderBattleScore();
        }

        // Runs after either branch, so the nickname change popup is closed whatever happened
        // above.
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.M_Popup_NicknameChange);
    }

}
