/*
 * Requests one page of the ranking list for a ranking type and season. Deserialize parses the
 * season numbers, page numbers and ranked players. Update then passes each of them to the ranking
 * scene through RefreshUI.
 */
using System.Collections.Generic;

public class fcWebPacket_RankingDataListReq : fcWebPacket_Rank
{
    fcRankingSeason     _ranking_season_data;
    fcRankingPage       _ranking_page_data;
    List<fcUserRankingData> _ranking_data;

    public fcWebPacket_RankingDataListReq( ulong playerNo, fcE_RANKING_TYPE rankType, int seasonNo, int page )
        : base( MethodType.POST, string.Format( "/api/v1/player/ranking/list" ) )
    {
        _parameters.Add( "playerno", playerNo );
        // The ranking type is sent as its integer value.
        _parameters.Add( "ranktype", (int)rankType );
        _parameters.Add( "seasonno", seasonNo );
        _parameters.Add( "page", page );
    }
    
    public override void Deserialize( Dictionary<string, object> data_info )
    {
        GetDataRankingSeason( data_info, ref _ranking_season_data );
        GetDataRankingPage( data_info, ref _ranking_page_data );
        GetDataRankingList( data_info, ref _ranking_data );
    }
    
    public override void Update()
    {
        // The season and page parsers always assign new objects, so these null checks only fail if
        // Deserialize never ran. The refreshes go in order: season, page, then the player list,
        // and the list is sent only when it has at least one entry.
        if( _ranking_season_data != null ) 
            fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Ranking, null, _ranking_season_data );
        
        if( _ranking_page_data != null )
            fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Ranking, null, _ranking_page_data );

        if( _ranking_data != null && _ranking_data.Count > 0 ) 
            fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Ranking, null, _ranking_data );
    }
}
