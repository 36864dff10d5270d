/*
 * Asks the ranking server for one player's rankings and sends them to the UI that requested them.
 * When the target is the requesting player, Deserialize also stores the list in fcPlayerInfo.
 * Update then chooses by _want_ui: it draws the main-screen rank icon, shows or refreshes the user
 * info popup, or fills the ranking scene. If no list exists, it shows a connection message box.
 */
using System.Collections.Generic;

public class fcWebPacket_UserRankingDataReq : fcWebPacket_Rank
{
    bool                _is_my_info;
    List<fcRankingData> _user_ranking_data;
    fcUIBase.UIType     _want_ui;

    public fcWebPacket_UserRankingDataReq( ulong playerNo, ulong targetPlayerNo, fcUIBase.UIType want_ui )
        : base( MethodType.POST, string.Format( "/api/v1/player/ranking/select" ) )
    {
        _parameters.Add( "playerno", playerNo );
        _parameters.Add( "targetplayerno", targetPlayerNo );

        // The request counts as the player's own info only when both numbers match.
        _is_my_info = playerNo == targetPlayerNo;
        _want_ui = want_ui;
    }
    
    public override void Deserialize( Dictionary<string, object> data_info )
    {
        // The list is stored only when "ranking" was found and the target is the player. The same
        // list object is then used again by Update.
        if( GetDataMyRankingInfo( data_info, ref _user_ranking_data ) && _is_my_info )
            fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.p_player_last_season_ranking_data_list = _user_ranking_data;
    }
    
    public override void Update()
    {
        // GetDataMyRankingInfo always assigns a list, so null here means Deserialize never ran. UI
        // types other than the three below do nothing.
        if( _user_ranking_data != null )
        {
            if( _want_ui == fcUIBase.UIType.new_M_Scene_Static )
            {
                fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>( _want_ui ).RenderRankIcon();
            }
            else if( _want_ui == fcUIBase.UIType.M_Popup_User_Info )
            {
                // IsCanShow decides between opening the popup with the data and only refreshing
                // it.
                if( fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_UserInfo>( _want_ui ).IsCanShow() )
                    fcSingleton<fcUIManager>.Instance.Show( _want_ui, null, _user_ranking_data, true );
                else
                    fcSingleton<fcUIManager>.Instance.RefreshUI( _want_ui, null, _user_ranking_data );
            }
            else if( _want_ui == fcUIBase.UIType.M_Scene_Ranking )
            {
                fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Rank>( _want_ui ).SetPlayerRankingData( _user_ranking_data, fcSingleton<fcPlayerInfo>.Instance.p_player );
            }
        }
        else
        {
            fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY
                , fcSingleton<fcGameText>.Instance.GetText( "GT_NAK_WEB_CANNOT_CONNECT_SERVER", true ) );
        }
    }
}
