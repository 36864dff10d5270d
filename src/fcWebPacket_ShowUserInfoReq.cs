/*
 * Loads another player's profile data for display. Deserialize reads basic info and friend state
 * only when the profile scene is not current, but always reads score and gold lists. Update then
 * either updates the profile scene in place, opens the user info popup or refreshes it.
 */
using System;
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_ShowUserInfoReq : fcWebPacket_Game
{
    private ulong   _target_player_no;

    /// <summary>
    /// Parsed from the "friendstat" string; keeps its default enum value if the response has none.
    /// </summary>
    private fcFriendInfo.fcE_Friend_State   _friend_state;

    private fcUserInfo  _user_info = new fcUserInfo();

    public fcWebPacket_ShowUserInfoReq(ulong playerNo, ulong targetPlayerNo) : base(MethodType.POST, string.Format("/api/v1/player/view/select"))
    {
        _parameters.Add("playerno", playerNo);
        _parameters.Add("targetplayerno", targetPlayerNo);

        _target_player_no = targetPlayerNo;
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        // While the profile scene is current, only score and gold lists are read; basic info and
        // friend state are not parsed.
        if(fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() != fcUIBase.UIType.M_Scene_Profile)
        {
            GetDataUserDefaultInfo(data_info, ref _user_info);
            // The target number from the constructor is written over whatever player number the
            // parsed info holds.
            _user_info._player.p_player_no = _target_player_no;

            string friend_state = string.Empty;
            if(GetData(data_info, "friendstat", ref friend_state))
            {
                // Enum.Parse matches the string to a member name and throws ArgumentException for
                // a name that is not defined.
                _friend_state = (fcFriendInfo.fcE_Friend_State)Enum.Parse(typeof(fcFriendInfo.fcE_Friend_State), friend_state);
            }
        }

        GetDataUserScoreInfo(data_info, ref _user_info.user_score_info_list);
        GetDataUserGoldInfo(data_info, ref _user_info.user_gold_info_list);
    }

    public override void Update()
    {
        if(_user_info.user_score_info_list == new List<fcUserScoreInfo>() || _user_info.user_gold_info_list == new List<fcRankingData>())
        {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_NAK_WEB_CANNOT_CONNECT_SERVER"));
        }
        else
        {
            // Three-way choice: in the profile scene, its score and gold views are redrawn
            // directly; otherwise the popup is shown if IsCanShow allows it, else the already-open
            // popup is refreshed.
            if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Profile)
            {
                fcUIScene_Profile ui_profile = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Profile>(fcUIBase.UIType.M_Scene_Profile);
                ui_profile.SetData(null, _user_info);
                ui_profile.RenderBattleScore();
                ui_profile.RenderGoldInfo();
            }
            else if (fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_UserInfo>(fcUIBase.UIType.M_Popup_User_Info).IsCanShow())
            {
                // The friend state and user info become the popup's arguments, with the final flag
                // set to true.
                fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_User_Info, _friend_state, _user_info, true);
            }
            else
            {
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Popup_User_Info, _friend_state, _user_info);
            }
        }
    }

}
