using UnityEngine;

using WebCommon;

/// <summary>
/// Session-wide store for the signed-in account, its tokens and per-player game info; one shared
/// instance lives for the whole app run.
/// </summary>
public class fcPlayerInfo : fcSingleton<fcPlayerInfo>
{
    /////////////////////////////////
    // 계정 정보
    /////////////////////////////////
    protected ulong _account_no ;
    /// <summary>
    /// Starts at this site code until login assigns the real one.
    /// </summary>
    protected fcE_Site_code _connect_site_code = fcE_Site_code.AP_VALRELIO;

    /////////////////////////////////
    // 계정 토큰
    /////////////////////////////////
    protected string _account_access_token = string.Empty;
    /// <summary>
    /// Kept next to the current token so the next one can take over when the current one expires.
    /// </summary>
    protected string _account_next_access_token = string.Empty;
    protected long _account_access_token_expires_time;

    /////////////////////////////////
    // 유저 정보
    /////////////////////////////////
    protected ulong _player_no;

    // 타인 프로필을 보고 있을 상황을 위한 변수. [0차 코드]
    protected ulong _target_player_no;

    // 랭크
    protected int _player_grade;

    // 랭킹 = 리그 랭킹
    protected int _player_ranking ;

    // 랭킹 = 리그 점수
    protected long _player_grade_score ;

    // [2차 코드]
    protected bool _is_allow_observe;

    /////////////////////////////////
    // 게임 도중 (Battle) 정보
    /////////////////////////////////
    // 이전경기 Connection Address 정보
    fcBattleConnectInfo _last_connect_info = new fcBattleConnectInfo();

    // 관전 플레이어 및 블라인드 변경 정보.
    fcBattleEnterChangeInfo _battle_enter_change_info = new fcBattleEnterChangeInfo();

    // 서버 리스트
    fcServerAddressInfo _server_address_info = new fcServerAddressInfo();

    // 유저 정보
    private fcPlayer _player;

    // 광고 보상 정보
    fcAdRewardInfo _ad_reward_info = new fcAdRewardInfo();

    // 퀘스트 정보
    fcQuestInfo _quest_info = new fcQuestInfo();

    // 리그 정보
    fcLeagueInfo _league_info = new fcLeagueInfo();

    // 카지노 컬러보드
    fcCasinoInfo _casino_info = new fcCasinoInfo();

    // 프로필 사진 및 배경 정보
    protected fcPortraitInfo _portrait_info = new fcPortraitInfo();

    // 국가 정보
    protected fcCountryInfo _country_info = new fcCountryInfo();

    // 잭팟 불 정보
    fcJackpotInfo _jackpot_info = new fcJackpotInfo();

    // 랭킹 정보
    fcRankingInfo _ranking_info = new fcRankingInfo();

    // 튜토리얼 완료 여부
    private bool _tutorial_complete;

    // 전광판 광고 있는지 여부
    private bool _is_exist_watch_interstitial_ad;

    // 공지 자동 확인 여부
    private bool _is_auto_notice_check; // 게임 시작하면 공지사항 자동으로 없는지 체크

    // 마지막으로 확인한 공지사항 번호
    private int _last_check_notice_no;  // 마지막으로 확인한 공지사항 번호

    // 유저 이름
    public string p_name { get { return _player.p_name; } }

    // 로컬 저장용 키
    public string p_save_option_key { get { return _account_no.ToString(); } }

    // 계정 번호
    public ulong p_account_no
    {
        get
        {
            return _account_no;
        }

        set
        {
            _account_no = value;
        }
    }

    // 사이트 코드
    public fcE_Site_code p_connect_site_code
    {
        get
        {
            return _connect_site_code;
        }

        set
        {
            _connect_site_code = value;
        }
    }

    // 유저 번호
    public ulong p_player_no
    {
        get
        {
            return _player_no;
        }

        set
        {
            _player_no = value;
        }
    }

    // 타겟 유저 번호
    public ulong p_target_player_no
    {
        get
        {
            return _target_player_no;
        }

        set
        {
            _target_player_no = value;
        }
    }

    // 로그인 유저/ 타 유저 판단
    public bool p_is_observer
    {
        get
        {
            // True whenever the shown profile is not the logged-in player's; it stays true until
            // the target number is set to the player's own number.
            return _target_player_no == _player_no ? false : true;
        }
    }

    // 계정 인증용 토큰
    public string p_account_access_token
    {
        get
        {
            return _account_access_token;
        }

        set
        {
            _account_access_token = value;
        }
    }

    // 계정 다음 인증용 토큰
    public string p_account_next_access_token
    {
        get
        {
            return _account_next_access_token;
        }

        set
        {
            _account_next_access_token = value;
        }
    }

    // 계정 인증용 토큰 만료 시간
    public long p_account_access_token_expires_time
    {
        get
        {
            return _account_access_token_expires_time;
        }

        set
        {
            _account_access_token_expires_time = value;
        }
    }

    // 등급
    public int p_player_grade
    {
        get
        {
            return _player_grade;
        }

        set
        {
            _player_grade = value;
        }
    }

    // 랭킹 = 리그 랭킹
    public int p_player_ranking
    {
        get
        {
            return _player_ranking;
        }

        set
        {
            _player_ranking = value;
        }
    }

    // 랭킹 = 리그 점수
    public long p_player_greade_scroe
    {
        get
        {
            return _player_grade_score;
        }

        set
        {
            _player_grade_score = value;
        }
    }

    // 관전 가능 여부
    public bool p_is_allow_observe
    {
        get
        {
            return _is_allow_observe;
        }

        set
        {
            _is_allow_observe = value;
        }
    }

    // 최종 연결 정보
    public fcBattleConnectInfo p_last_connect_info
    {
        get
        {
            return _last_connect_info;
        }
    }

    // 관전 변경 정보
    public fcBattleEnterChangeInfo p_battle_enter_change_info
    {
        get
        {
            return _battle_enter_change_info;
        }

        set
        {
            _battle_enter_change_info = value;
        }
    }

    // 서버 리스트.
    public fcServerAddressInfo p_server_address_info
    {
        get
        {
            return _server_address_info;
        }
    }

    // 유저 정보
    public fcPlayer p_player
    {
        get
        {
            return _player;
        }
    }

    // 광고 보상 정보
    public fcAdRewardInfo p_ad_reward_info
    {
        get
        {
            return _ad_reward_info;
        }

        set
        {
            _ad_reward_info = value;
        }
    }

    // 퀘스트 정보
    public fcQuestInfo p_quest_info
    {
        get
        {
            return _quest_info;
        }
    }

    // 리그 정보
    public fcLeagueInfo p_league_info
    {
        get
        {
            return _league_info;
        }
    }

    // 카지노 컬러보드
    public fcCasinoInfo p_casino_info
    {
        get
        {
            return _casino_info;
        }
    }

    // 프로필 사진, 배경 정보
    public fcPortraitInfo p_portrait_info
    {
        get
        {
            return _portrait_info;
        }
    }

    // 국가 정보
    public fcCountryInfo p_country_info
    {
        get
        {
            return _country_info;
        }
    }

    // 잭팟 불
    public fcJackpotInfo p_jackpot_info
    {
        get
        {
            return _jackpot_info;
        }
    }

    // 랭킹 정보
    public fcRankingInfo p_ranking_info
    {
        get
        {
            return _ranking_info;
        }
    }

    // 이모티콘 그룹 이름
    public static string GetEmoticonGruopName(fcE_EMOTICON_TYPE emoticon_type)
    {
        switch (emoticon_type)
        {
            // Unknown emoticon types fall through to an empty string, so callers must allow a
            // blank group name.
            case fcE_EMOTICON_TYPE.Greeting: return fcGameText.Instance.GetText("GT_Emoticon_Group_Greeting");
            case fcE_EMOTICON_TYPE.Angry: return fcGameText.Instance.GetText("GT_Emoticon_Group_Angry");
            case fcE_EMOTICON_TYPE.Taunt: return fcGameText.Instance.GetText("GT_Emoticon_Group_Taunt");
            case fcE_EMOTICON_TYPE.Sad: return fcGameText.Instance.GetText("GT_Emoticon_Group_Sad");
        }
        return string.Empty;
    }

    // 튜토리얼 완료 여부
    public bool p_tutorial_complete
    {
        get
        {
            return _tutorial_complete;
        }

        set
        {
            _tutorial_complete = value;
        }
    }

    // 전광판 광고 있는지 여부
    public bool p_is_exist_watch_interstitial_ad
    {
        get
        {
            return _is_exist_watch_interstitial_ad;
        }

        set
        {
            _is_exist_watch_interstitial_ad = value;
        }
    }

    // 공지 자동 확인 여부
    public bool p_is_auto_notice_check
    {
        get
        {
            return _is_auto_notice_check;
        }

        set
        {
            _is_auto_notice_check = value;
        }
    }

    // 마지막으로 확인한 공지사항 번호
    public int p_last_check_notice_no
    {
        get
        {
            return _last_check_notice_no;
        }

        set
        {
            _last_check_notice_no = value;
        }
    }

    // 유저 정보 초기화
    public void InitUserData()
    {
    }

    // 로그인 정보
    public void SetPlayerData(fcPlayerLoginInfo login_Info,  long last_reward_get_time)
    {
        // The player number must be set first because the ranking request at the end uses it.
        p_player_no = login_Info._player_no;

        // 튜토리얼 완료 여부
        _tutorial_complete = login_Info._tutorial;

        // 등급
        _player_grade = login_Info._player_grade;

        // 유저 정보
        _player = new fcPlayer(login_Info);
        // whether others may watch this player's games (the observer list's toggle reads it)
        _is_allow_observe = login_Info._is_allow_abserve;

        // 퀘스트 정보
        _quest_info.Init(login_Info._quest_list) ;

        // 리그 정보
        _league_info.Init();

        // 카지노 컬러보드
        _casino_info.Init();

        // 잭팟 불
        _jackpot_info.Init(login_Info._herald_data) ;

        // 프로필 사진 및 배경 정보
        _portrait_info.Init();

        // 국가 정보
        _country_info.Init();

        // 광고 정보
        _ad_reward_info.Init(last_reward_get_time);

        // 유저 랭킹 정보
        _ranking_info.Init();

        /// Process Tapjoy UserID Setting
        fcTapjoy.Instance.SetUserID(_account_no.ToString());

        // Process Set Tapjoy User level
        int player_level = fcSingleton<fcDataManager>.Instance.GetPlayerLevel(_player.p_exp) / 10;

        // Tapjoy gets the level rounded down to a multiple of ten, with a minimum of 1.
        fcTapjoy.Instance.SetUserLevel ( player_level == 0 ? 1 :  player_level * 10 ) ;

        // 공지 자동 확인 여부
        _is_auto_notice_check = false;

        // 유저 랭킹 정보 요청
        fcWebPacketHandler_Rank.WebPacket_ReceiveUserRankingInfo(p_player_no, p_player_no, fcUIBase.UIType.new_M_Scene_Static);
    }

    // 초기화
    public void Clear()
    {
        // Only the timer is reset here; account, token and player fields keep their values.
        fcSingleton<fcTimer>.Instance.Clear();
    }

    // 배틀 초기화
    public void BattleInit()
    {
    }

    // 보유 골드 검사
    public bool IsEnoughGold(long need_gold, bool is_show_not_enough_gold_msgbox = true)
    {
        // Throws if called before SetPlayerData, since the player object is only created there.
        // Spending exactly the held gold is allowed.
        if (need_gold > this.p_player.p_gold)
        {
            if (is_show_not_enough_gold_msgbox)
            {
                // 골드가 부족합니다.
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.Instance.GetText("GT_NAK_NOT_ENOUGH_GOLD_ENTER_MISSION") );
            }
            return false;
        }

        return true;
    }
}
