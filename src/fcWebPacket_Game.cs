/*
 * Shared base for packets sent to the game server. The constructor passes the static
 * BaseUrlAddress to fcWebPacket. CreateAuthorizeParameter builds the access values from the player
 * and data singletons. Most of the other methods follow one pattern: replace the ref output with a
 * new empty container, look up a top-level key, cast each list element to a string-keyed
 * dictionary, read the required fields, and drop any entry that lacks one. They return whether the
 * top-level key was found. The friend and search parsers share _GetUseBaseInfo for profile fields,
 * and the message-group parser calls GetDataMessageMember for its nested member data.
 */
using System.Collections.Generic;


public abstract class fcWebPacket_Game : fcWebPacket
{
    /// <summary>
    /// BaseUrlAddress is read once, when a packet is constructed. It must be set before any packet
    /// is created, and changing it later does not affect packets that already exist.
    /// </summary>
    protected fcWebPacket_Game( MethodType method = MethodType.POST, string path = "" )
        : base( method, BaseUrlAddress, path )
    {
        
    }

    /// <summary>
    /// This static property is shared by every subclass of fcWebPacket_Game. It is separate from
    /// the property of the same name on fcWebPacket_Rank, so each base URL must be set on its own.
    /// </summary>
    public static string BaseUrlAddress
    {
        get; set;
    }

    /// <summary>
    /// A new dictionary is built on every call from the singletons' current values, so token
    /// changes show up on the next request. Both tokens are turned into strings, and
    /// "x-clientversion" is always the constant 5.
    /// </summary>
    public override Dictionary<string, object> CreateAuthorizeParameter()
    {
        Dictionary<string, object> authorizeParams = new Dictionary<string, object>();
        authorizeParams.Add( "x-access-token", fcSingleton<fcPlayerInfo>.Instance.p_account_access_token.ToString() );
        authorizeParams.Add( "x-key", fcSingleton<fcPlayerInfo>.Instance.p_account_no );
        authorizeParams.Add( "x-version", fcSingleton<fcDataManager>.Instance._data_version );
        authorizeParams.Add( "x-access-key", fcSingleton<fcPlayerInfo>.Instance.p_account_next_access_token.ToString() );
        authorizeParams.Add("x-clientversion", 5);
        return authorizeParams;
    }

    /// <summary>
    /// Each "items" entry must have itemno, itemkey, itemcount and expiretime, checked in that
    /// order. The first missing field skips the whole entry. The method returns true when "items"
    /// exists, even if every entry was skipped. When it returns false, item_list is an empty list
    /// rather than null.
    /// </summary>
    public bool GetDataItemList( Dictionary<string, object> data_info, ref List<fcNetItemInfo> item_list )
    {
        item_list = new List<fcNetItemInfo>();
        List<object> itemInfos = new List<object>();
        
        if( GetData( data_info, "items", ref itemInfos ) )
        {
            for( int i = 0; i < itemInfos.Count; i++ )
            {
                // The cast throws InvalidCastException if an element is not a Dictionary<string,
                // object>. Every list parser below makes the same cast.
                Dictionary<string, object> info = (Dictionary<string, object>)itemInfos[ i ];

                fcNetItemInfo itemInfo = new fcNetItemInfo();

                if( !GetData( info, "itemno", ref itemInfo.no ) )
                    continue;
                if( !GetData( info, "itemkey", ref itemInfo.key ) )
                    continue;
                if( !GetData( info, "itemcount", ref itemInfo.count ) )
                    continue;
                if( !GetData( info, "expiretime", ref itemInfo.expire_time ) )
                    continue;

                item_list.Add( itemInfo );
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Reads "additems" and requires only itemkey and itemcount. The no and expire_time fields keep
    /// whatever a new fcNetItemInfo holds.
    /// </summary>
    public bool GetDataReceiveItemList( Dictionary<string, object> data_info, ref List<fcNetItemInfo> item_list )
    {
        item_list = new List<fcNetItemInfo>();
        List<object> itemInfos = new List<object>();
        
        if( GetData( data_info, "additems", ref itemInfos ) )
        {
            for( int i = 0; i < itemInfos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)itemInfos[ i ];

                fcNetItemInfo itemInfo = new fcNetItemInfo();

                if( !GetData( info, "itemkey", ref itemInfo.key ) )
                    continue;
                if( !GetData( info, "itemcount", ref itemInfo.count ) )
                    continue;

                item_list.Add( itemInfo );
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each "quest" entry needs questkey, count and rewardlevel, or it is left out.
    /// </summary>
    public bool GetDataQuestList( Dictionary<string, object> data_info, ref List<fcNetQuestInfo> quest_list )
    {
        quest_list = new List<fcNetQuestInfo>();
        List<object> questInfos = new List<object>();

        if( GetData( data_info, "quest", ref questInfos ) )
        {
            for( int i = 0; i < questInfos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)questInfos[ i ];

                fcNetQuestInfo questInfo = new fcNetQuestInfo();
                if( !GetData( info, "questkey", ref questInfo.quest_key ) )
                    continue;
                if( !GetData( info, "count", ref questInfo.count ) )
                    continue;
                if( !GetData ( info, "rewardlevel", ref questInfo.reward_level ) )
                    continue;

                quest_list.Add( questInfo );
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// All six battle fields are required. An entry missing any of them, including battleendtime,
    /// is left out of the list.
    /// </summary>
    public bool GetDataBattleResultList(Dictionary<string, object> data_info, ref List<fcBattleResult> battle_result_list )
    {
        battle_result_list = new List<fcBattleResult>();
        List<object> battle_result_infos = new List<object>();

        if(GetData(data_info, "battleresult", ref battle_result_infos)) // 배틀 결과
        {
            for(int i = 0; i < battle_result_infos.Count; i++)
            {
                Dictionary<string, object> battle_result_info = (Dictionary<string, object>)battle_result_infos[i];

                fcBattleResult battle_result = new fcBattleResult();

                // 상대 플레이어 고유 번호.
                if(!GetData(battle_result_info, "opponentno", ref battle_result._opponent_no))
                    continue;
                // 상대 닉네임.
                if(!GetData(battle_result_info, "opponentnick", ref battle_result._opponent_nickname))
                    continue;
                // 상대 닉네임 코드.
                if(!GetData(battle_result_info, "opponentnickcode", ref battle_result._opponent_nickcode))
                    continue;
                // 승/패 전적 여부.
                if(!GetData(battle_result_info, "is_win", ref battle_result._is_win))
                    continue;
                // 이번 배틀의 결과로 보이는 골드의 양(만큼 계속 배틀시 누적됨.)
                if(!GetData(battle_result_info, "gold", ref battle_result._gold))
                    continue;
                
                
                // 배틀 종료 시간.
                if( !GetData( battle_result_info, "battleendtime", ref battle_result._battle_end_time ) )
                    continue;
                
                battle_result_list.Add( battle_result );
            }
            return true;
        }
        return false;
    }
    
    
    /// <summary>
    /// Unlike the list parsers, nothing here is required and nothing is returned. Missing profile
    /// keys leave the fcPlayerLoginInfo defaults, and the player number is not read at all.
    /// </summary>
    public void GetDataUserDefaultInfo( Dictionary<string, object> data_info, ref fcUserInfo user_info )
    {
        user_info = new fcUserInfo();
        
        fcPlayerLoginInfo login_info;
        login_info = new fcPlayerLoginInfo();

        _GetUseBaseInfo( data_info, ref login_info );

        user_info._player = new fcPlayer( login_info );
    }

    /// <summary>
    /// Copies six profile fields and ignores whether each one was found, so a missing key never
    /// causes a caller to skip an entry. Callers read any required keys, such as playerno,
    /// themselves.
    /// </summary>
    public void _GetUseBaseInfo( Dictionary<string, object> data_info, ref fcPlayerLoginInfo player_login_info )
    {
        GetData( data_info, "nickname", ref player_login_info._nick_name );
        GetData( data_info, "nickcode", ref player_login_info._nick_code );
        GetData( data_info, "exp", ref player_login_info._player_exp );
        GetData( data_info, "playericon", ref player_login_info._player_icon_key );
        GetData( data_info, "nation", ref player_login_info._player_nation );
        GetData( data_info, "seasongold", ref player_login_info._season_gold );
    }
    
    /// <summary>
    /// Each "score" entry needs gamemode, win and lose. The gamemode number is cast to
    /// fcE_BATTLE_TYPE without a range check, so an undefined value is kept as it is.
    /// </summary>
    public bool GetDataUserScoreInfo( Dictionary<string, object> data_info, ref List<fcUserScoreInfo> user_score_info_list)
    {
        user_score_info_list = new List<fcUserScoreInfo>();
        List<object> score_infos = new List<object>();
        
        if( GetData( data_info, "score", ref score_infos ) )
        {
            for( int i = 0; i < score_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)score_infos[i];
                fcUserScoreInfo user_score_info;
                user_score_info = new fcUserScoreInfo();

                int battle_type = 0;
                
                if( !GetData( info, "gamemode", ref battle_type ) )
                    continue;
                user_score_info._battle_Type = (fcE_BATTLE_TYPE)battle_type;

                if (!GetData(info, "win", ref user_score_info._win))
                    continue;
                if(!GetData(info, "lose", ref user_score_info._lose))
                    continue;
                
                user_score_info_list.Add( user_score_info );
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Reads "rankingscore" and keeps entries that have both ranktype and score. The ranktype
    /// integer is cast to fcE_RANKING_TYPE without a range check.
    /// </summary>
    public bool GetDataUserGoldInfo( Dictionary<string, object> data_info, ref List<fcRankingData> user_gold_info)
    {
        user_gold_info = new List<fcRankingData>();
        List<object> infos = new List<object>();

        if (GetData(data_info, "rankingscore", ref infos))
        {
            for (int i = 0; i < infos.Count; i++)
            {
                Dictionary<string, object> info = (Dictionary<string, object>) infos[i];

                fcRankingData user_gold;
                user_gold = new fcRankingData();

                int ranking_type = 0;
                if (!GetData(info, "ranktype", ref ranking_type))
                    continue;
                user_gold._rank_Type = (fcE_RANKING_TYPE)ranking_type;
                
                if (!GetData(info, "score", ref user_gold._score))
                    continue;

                user_gold_info.Add(user_gold);
            }
            return true;
        }
        return false;
    }
    
    
    
    
    /// <summary>
    /// Each "maillist" entry needs all six fields. Note that "attachvalue" is stored in _item_key.
    /// </summary>
    public bool GetDataMailBoxListInfo( Dictionary<string, object> data_info, ref List<fcMail> mail_list )
    {
        mail_list = new List<fcMail>();
        List<object> mail_infos = new List<object>();
        
        if( GetData( data_info, "maillist", ref mail_infos ) )
        {
            for( int i = 0; i < mail_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)mail_infos[ i ];

                fcMail mail = new fcMail();
                if( !GetData( info, "mailno", ref mail._mail_no ) )
                    continue;
                if( !GetData( info, "attachvalue", ref mail._item_key ) )
                    continue;
                if( !GetData( info, "attachcount", ref mail._item_count ) )
                    continue;
                if( !GetData( info, "messagekey", ref mail._message_key ) )
                    continue;
                if( !GetData( info, "message", ref mail._message_info ) )
                    continue;
                if( !GetData( info, "expiretime", ref mail._message_expire_time ) )
                    continue;

                mail_list.Add( mail );
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up exactly four keys, "slot1" to "slot4", in the "emoticon" dictionary. Missing slots
    /// are skipped rather than filled, so list positions can shift: if only slot1 and slot3 exist,
    /// the list is [key1, key3], and key3 sits at index 1.
    /// </summary>
    public bool GetDataEmoticonInfo( Dictionary<string, object> data_info, ref List<int> emoticon_dec )
    {
        emoticon_dec = new List<int>();
        Dictionary<string, object> emoticon_infos = new Dictionary<string, object>();
        
        if( GetData( data_info, "emoticon", ref emoticon_infos ) )
        {
            for(int i = 0; i < 4; i++)
            {
                int emoticon_key = 0;
                if(GetData(emoticon_infos, "slot"+(i+1), ref emoticon_key))
                {
                    emoticon_dec.Add(emoticon_key);
                }
            }
            return true;
        }
        return false;
    }
    
    
    
    
    
    /// <summary>
    /// 이곳은 친구 관련 쿼리 패킷 정보를 얻어올수 있습니다.
    /// </summary>
    public bool GetDataFriendsSearchData( Dictionary<string, object> data_info, ref List<fcPlayer> player_list )
    {
        // Only playerno is required for a search entry. The other profile fields are optional and
        // come from _GetUseBaseInfo.
        player_list = new List<fcPlayer>();
        List<object> search_infos = new List<object>();
        
        if( GetData( data_info, "searchlist", ref search_infos ) )
        {
            for( int i = 0; i < search_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)search_infos[ i ];
                
                fcPlayerLoginInfo login_info;
                login_info = new fcPlayerLoginInfo();

                if (!GetData(info, "playerno", ref login_info._player_no))
                    continue;
                _GetUseBaseInfo( info, ref login_info );
               
                player_list.Add( new fcPlayer( login_info ) );
            }
            return true;
        }
        return false;
    }
    
    
    /// <summary>
    /// 친구 리스트에 대한 정보입니다.
    /// </summary>
    public bool GetDataFriendsList( Dictionary<string, object> data_info, ref List<fcFriendData> friend_list )
    {
        // Besides playerno, each entry needs allowobserve, updatetime and stat. The observe flag
        // is written into login_info before the fcPlayer is built from it. The stat integer is
        // cast to fcE_Connect_State without a range check.
        friend_list = new List<fcFriendData>();
        List<object> friend_infos = new List<object>();
        
        if( GetData( data_info, "friendlist", ref friend_infos ) )
        {
            for( int i = 0; i < friend_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)friend_infos[ i ];

                fcFriendData friend_info = new fcFriendData();
                
                fcPlayerLoginInfo login_info;
                login_info = new fcPlayerLoginInfo();

                if ( !GetData( info, "playerno", ref login_info._player_no ) )
                    continue;
                _GetUseBaseInfo( info, ref login_info );


                if ( !GetData( info, "allowobserve", ref login_info._is_allow_abserve ) )
                    continue;
                
                
                if (!GetData(info, "updatetime", ref friend_info._update_time))
                    continue;

                int state = 0;
                if (!GetData(info, "stat", ref state))
                    continue;
                friend_info._connect_state = (fcFriendData.fcE_Connect_State)state;

                // 값을 다 채웠으니 안심하고 생성하자.
                friend_info._player = new fcPlayer( login_info );

                friend_list.Add( friend_info );
            }
            return true;
        }
        return false;
    }
    
    
    public bool GetDataRequestFriendList( Dictionary<string, object> data_info, ref List<fcFriendData> friend_list  )
    {
        // Reads "friendacklist". Entries need playerno and updatetime, and no connection state or
        // observe flag is read.
        friend_list = new List<fcFriendData>();
        List<object> friend_infos = new List<object>();
        
        if( GetData( data_info, "friendacklist", ref friend_infos ) )
        {
            for( int i = 0; i < friend_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)friend_infos[ i ];

                fcFriendData friend_info = new fcFriendData();
                
                fcPlayerLoginInfo login_info;
                login_info = new fcPlayerLoginInfo();

                if ( !GetData( info, "playerno", ref login_info._player_no ) )
                    continue;
                _GetUseBaseInfo( info, ref login_info );
                
                
                if (!GetData(info, "updatetime", ref friend_info._update_time))
                    continue;

                
                // 값을 다 채웠으니 안심하고 생성하자.
                friend_info._player = new fcPlayer( login_info );

                friend_list.Add( friend_info );
            }
            return true;
        }
        return false;
    }
    
    public bool GetDataRequestReceiveFriendList( Dictionary<string, object> data_info, ref List<fcFriendData> friend_list  )
    {
        // Works the same way as GetDataRequestFriendList, but reads the "friendreqlist" key.
        friend_list = new List<fcFriendData>();
        List<object> friend_infos = new List<object>();
        
        if( GetData( data_info, "friendreqlist", ref friend_infos ) )
        {
            for( int i = 0; i < friend_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)friend_infos[ i ];

                fcFriendData friend_info = new fcFriendData();
                
                fcPlayerLoginInfo login_info;
                login_info = new fcPlayerLoginInfo();

                if ( !GetData( info, "playerno", ref login_info._player_no ) )
                    continue;
                _GetUseBaseInfo( info, ref login_info );
                
                
                if (!GetData(info, "updatetime", ref friend_info._update_time))
                    continue;

                
                // 값을 다 채웠으니 안심하고 생성하자.
                friend_info._player = new fcPlayer( login_info );

                friend_list.Add( friend_info );
            }
            return true;
        }
        return false;
    }
    
    
    /// <summary>
    /// 쪽지/메세지 리스트
    /// </summary>
    public bool GetDataMessageGroupList( Dictionary<string, object> data_info, ref List<fcMessageGroup> message_group_list )
    {
        // Each "grouplist" entry needs five direct fields plus a nested "member" list, or it is
        // dropped.
        message_group_list = new List<fcMessageGroup>();
        List<object> group_infos = new List<object>();
        
        if( GetData( data_info, "grouplist", ref group_infos ) )
        {
            for( int i = 0; i < group_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)group_infos[ i ];

                fcMessageGroup group = new fcMessageGroup();
                if( !GetData( info, "messagegroupno", ref group._message_group_no ) )
                    continue;
                if( !GetData( info, "lastsenderno", ref group._last_send_player_no ) )
                    continue;
                if( !GetData( info, "lastmessage", ref group._last_message ) )
                    continue;
                string read_flag = string.Empty;
                if( !GetData( info, "readflag", ref read_flag ) )
                    continue;
                // readflag arrives as text. bool.Parse accepts "true" or "false" in any case, with
                // surrounding whitespace, and throws FormatException on anything else, ending the
                // whole parse.
                group._is_read = bool.Parse( read_flag );
                if( !GetData( info, "updatetime", ref group._update_time ) )
                    continue;

                // GetDataMessageMember replaces group._member. It fails only when the entry has no
                // "member" key.
                if( !GetDataMessageMember( info, ref group._member ) )
                    continue;
                
                message_group_list.Add( group );
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 메세지 멤버 리스트
    /// </summary>
    public bool GetDataMessageMember( Dictionary<string, object> data_info, ref fcMessageMember memeber )
    {
        // A new member object is created before the lookup. The method returns true whenever
        // "member" exists, even if that list is empty.
        memeber = new fcMessageMember();
        List<object> member_infos = new List<object>();
        
        // member
        if( GetData( data_info, "member", ref member_infos ) )
        {
            for( int i = 0; i < member_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)member_infos[ i ];

                if( !GetData( info, "playerno", ref memeber._player_no ) )
                    continue;
                if( !GetData( info, "nickname", ref memeber._nickname ) )
                    continue;
                if( !GetData( info, "nickcode", ref memeber._nickname_code ) )
                    continue;
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 메세지에 대한 정보를 가져옵니다.
    /// </summary>
    public bool GetDataMessage( Dictionary<string, object> data_info, ref List<fcMessage> message_list )
    {
        // The top-level "message" list holds entries that have their own "message" field. Each
        // entry also needs senderno and updatetime.
        message_list = new List<fcMessage>();
        List<object> message_infos = new List<object>();
        
        if( GetData( data_info, "message", ref message_infos ) )
        {
            for( int i = 0; i < message_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)message_infos[ i ];

                fcMessage message = new fcMessage();
                if( !GetData( info, "senderno", ref message._send_player_no ) )
                    continue;
                if( !GetData( info, "message", ref message._message ) )
                    continue;
                if( !GetData( info, "updatetime", ref message._send_time ) )
                    continue;

                message_list.Add( message );
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 상점 목록
    /// </summary>
    public bool GetDataShopProductList( Dictionary<string, object> data_info, ref List<fcShopProductBuyTimeData> product_list )
    {
        // Each "shop" entry needs shopkey, buycount, buylimittime and lastbuytime, or it is left
        // out.
        product_list = new List<fcShopProductBuyTimeData>();
        List<object> shop_infos = new List<object>();
        
        if( GetData( data_info, "shop", ref shop_infos ) )
        {
            for( int i = 0; i < shop_infos.Count; i++ )
            {
                Dictionary<string, object> info = (Dictionary<string, object>)shop_infos[ i ];

                fcShopProductBuyTimeData product = new fcShopProductBuyTimeData();
                if( !GetData( info, "shopkey", ref product._shop_key ) )
                    continue;
                if( !GetData( info, "buycount", ref product._buy_count ) )
                    continue;
                if( !GetData( info, "buylimittime", ref product._buy_limit_time ) )
                    continue;
                if( !GetData( info, "lastbuytime", ref product._last_buy_time ) )
                    continue;

                product_list.Add( product );
            }
            return true;
        }
        return false;
    }
    
    
        
}
