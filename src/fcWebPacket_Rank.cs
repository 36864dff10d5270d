/*
 * Base for packets sent to the ranking server. It has its own static BaseUrlAddress, which the
 * constructor passes on, so ranking requests can use a different server from game requests. Its
 * parsers read a player's own rankings, a page of ranked players with optional profile data, and
 * the current and previous season and page numbers. Each parser replaces its ref output before
 * reading and returns whether its top-level key was found.
 */
using System.Collections.Generic;

/// <summary>
/// 기본적으로 모든 패킷에 사용되는 내용이 들어 있습니다.
/// </summary>
public abstract class fcWebPacket_Rank : fcWebPacket
{
    /// <summary>
    /// This reads fcWebPacket_Rank.BaseUrlAddress, not the game packet's property, and reads it
    /// once at construction.
    /// </summary>
    protected fcWebPacket_Rank( MethodType method = MethodType.POST, string path = "" )
        : base( method, BaseUrlAddress, path )
    {
    }

    public static string BaseUrlAddress
    {
        get; set;
    }

    /// <summary>
    /// Each "ranking" entry needs ranktype, rank and score. The ranktype number is cast to
    /// fcE_RANKING_TYPE without a range check.
    /// </summary>
    public bool GetDataMyRankingInfo( Dictionary<string, object> data_info, ref List<fcRankingData> my_ranking_data_list )
    {
        my_ranking_data_list = new List<fcRankingData>();
        List<object> ranks_info = new List<object>();
        
        if( GetData( data_info, "ranking", ref ranks_info ) )
        {
            for( int i = 0; i < ranks_info.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)ranks_info[ i ];

                fcRankingData rankingData = new fcRankingData();
                int rank_type = 0;

                if( !GetData( info, "ranktype", ref rank_type ) )
                    continue;
                rankingData._rank_Type = (fcE_RANKING_TYPE)rank_type;

                if (!GetData(info, "rank", ref rankingData._rank))
                    continue;

                if( !GetData( info, "score", ref rankingData._score ) )
                    continue;

                my_ranking_data_list.Add( rankingData );
            }
            return true;
        }
        return false;
    }
    
    public bool GetDataRankingList( Dictionary<string, object> data_info, ref List<fcUserRankingData> ranking_data_list )
    {
        ranking_data_list = new List<fcUserRankingData>();
        List<object> rankings_list = new List<object>();

        // rank and score are required. "extdata" is optional: without it, the entry is kept with a
        // player built from a default fcPlayerLoginInfo. With it, playerno and all five profile
        // fields are required, and any missing one drops the entry.
        if( GetData( data_info, "rankinglist", ref rankings_list ) )
        {
            for( int i = 0; i < rankings_list.Count; i++ )
            {
                Dictionary<string, object> rankings_data = (Dictionary<string, object>)rankings_list[ i ];

                fcUserRankingData userRankingData = new fcUserRankingData();

                if( !GetData( rankings_data, "rank", ref userRankingData._rank ) )
                    continue;
                if( !GetData( rankings_data, "score", ref userRankingData._score ) )
                    continue;
                
                
                
                
                //랭킹 데이터에 대한 정보 기술
                Dictionary<string, object> ranking_extension_data_infos = new Dictionary<string, object>();
                fcPlayerLoginInfo player_login_info;
                player_login_info = new fcPlayerLoginInfo();
                
                if( GetData( rankings_data, "extdata", ref ranking_extension_data_infos ) )
                {
                    // playerno is taken from the outer ranking entry, while the profile fields
                    // come from the nested "extdata" dictionary.
                    if( !GetData( rankings_data, "playerno", ref player_login_info._player_no ) )
                        continue;
                    
                    if( !GetData( ranking_extension_data_infos, "nickname", ref player_login_info._nick_name ) )
                        continue;
                    if( !GetData( ranking_extension_data_infos, "nickcode", ref player_login_info._nick_code) )
                        continue;
                    if( !GetData( ranking_extension_data_infos, "playericon", ref player_login_info._player_icon_key ) )
                        continue;
                    if( !GetData( ranking_extension_data_infos, "exp", ref player_login_info._player_exp ) )
                        continue;
                    if( !GetData( ranking_extension_data_infos, "nation", ref player_login_info._player_nation ) )
                        continue;
                }
                userRankingData._player = new fcPlayer(player_login_info);

                ranking_data_list.Add( userRankingData );
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// 이 데이터는 현재 시즌과 이전 시즌에 대한 정보를 가지고 있습니다.
    /// </summary>
    public bool GetDataRankingSeason( Dictionary<string, object> data_info, ref fcRankingSeason ranking_season_data )
    {
        ranking_season_data = new fcRankingSeason();
        Dictionary<string, object> season_info = new Dictionary<string, object>();
        
        // current and last are optional. The method returns true whenever "season" exists, even if
        // both are missing and the fcRankingSeason defaults remain.
        if( GetData( data_info, "season", ref season_info ) )
        {
            GetData( season_info, "current", ref ranking_season_data._current_no );
            GetData( season_info, "last", ref ranking_season_data._last_no );
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 이 시스템은 페이지별 정보를 ID로 동기화 하는곳에 사용됩니다.
    /// </summary>
    public bool GetDataRankingPage( Dictionary<string, object> data_info, ref fcRankingPage page_data )
    {
        page_data = new fcRankingPage();
        Dictionary<string, object> page_info = new Dictionary<string, object>();
        
        // Works like the season reader: page numbers are optional once the "page" key exists.
        if( GetData( data_info, "page", ref page_info ) )
        {
            GetData( page_info, "current", ref page_data._current_no );
            GetData( page_info, "last", ref page_data._last_no );
            return true;
        }
        return false;
    }
}
