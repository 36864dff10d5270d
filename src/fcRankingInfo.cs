using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 랭킹 정보 관리. 
/// 획득 시 메모리에 저장해서 관리하고 
/// 갱신 주기가 지나면 다시 획득 함.
/// 전체 유저 랭킹 정보 및 본인 랭킹 정보 모두 포함.
/// </summary>
public class fcRankingInfo
{
    // 지난 시즌 랭킹 페이지 정보
    class fcRankingSaveData
    {
        public fcRankingSaveData()
        {
            Init();
        }

        private System.DateTime _last_update_time = System.DateTime.MinValue;                     // 마지막 갱신 시간
        public System.DateTime p_last_update_time
        {
            get { return _last_update_time; }
        }

        private fcRankingPage _page = new fcRankingPage();                          // 랭킹 페이지
        public fcRankingPage p_page
        {
            get { return _page; }
            set { _page = value; }
        }

        private Dictionary<int, List<fcUserRankingData>> _page_and_ranking_data_dic = new Dictionary<int, List<fcUserRankingData>>();     // 랭킹 페이지 - 랭킹 정보

        public void Init()
        {
            _last_update_time = System.DateTime.MinValue;
            _page = new fcRankingPage();
            _page_and_ranking_data_dic.Clear();
        }

        // 업데이트 되었을 경우 정보 갱신
        public void Update(int page, List<fcUserRankingData> data)
        {
            _last_update_time = fcSingleton<fcTimer>.Instance.Now();

            // A repeated page replaces its list, so each page number holds at most one list.
            if (_page_and_ranking_data_dic.ContainsKey(page) == true)
                _page_and_ranking_data_dic[page] = data;
            else
                _page_and_ranking_data_dic.Add(page, data);
        }

        // 랭킹 정보(특정 페이지) 얻기
        public List<fcUserRankingData> GetRankingDataList(int page)
        {
            if (_page_and_ranking_data_dic.ContainsKey(page) == true)
                return _page_and_ranking_data_dic[page];

            // Null means the page was never cached. Callers should check
            // IsNeedUpdateLastSeasonRankingData first.
            return null;
        }

    } // class fcRankingSaveData
    private Dictionary<fcE_RANKING_TYPE, fcRankingSaveData> _last_season_ranking_save_data_dic = new Dictionary<fcE_RANKING_TYPE, fcRankingSaveData>();   // 타입 - 랭킹 페이지 정보

    private List<fcRankingData> _player_last_season_ranking_info_list;    // 랭킹 리스트
    private System.DateTime _player_last_season_ranking_last_update_time = System.DateTime.MinValue; // 마지막 갱신 시간
    private int _update_time = 30;                                         // 갱신 주기

    public fcRankingInfo() { }

    // 정보 초기화
    public void Init()
    {
        // 마지막 갱신 시간 초기화
        _player_last_season_ranking_last_update_time = System.DateTime.MinValue;
        // 랭킹 리스트 초기화
        _player_last_season_ranking_info_list = null;
        // 랭킹 페이지 정보 초기화
        _last_season_ranking_save_data_dic.Clear();
        // Only types from Level through SeasonWin get an entry, so the enum values in that range must be
        // contiguous. Any other type, or any call before Init, makes the indexers throw
        // KeyNotFoundException.
        for (fcE_RANKING_TYPE rank_type = fcE_RANKING_TYPE.Level; rank_type <= fcE_RANKING_TYPE.SeasonWin; rank_type++)
        {
            _last_season_ranking_save_data_dic.Add(rank_type, new fcRankingSaveData());
        }
    }

    // 지난 시즌 유저 랭킹 페이지 데이터 갱신
    public void UpdateLastSeasonRankingPageData(fcE_RANKING_TYPE type, fcRankingPage data)
    {
        // Replaces the stored page object for this category. Its _last_no is the limit
        // IsNeedUpdateLastSeasonRankingData checks requested pages against.
        _last_season_ranking_save_data_dic[type].p_page = data;
    }
    // 지난 시즌 유저 랭킹 페이지 데이터 얻기
    public fcRankingPage GetLastSeasonRankingPageData(fcE_RANKING_TYPE type)
    {
        // 1페이지 정보만 반환하게 함
        _last_season_ranking_save_data_dic[type].p_page._current_no = 1;
        return _last_season_ranking_save_data_dic[type].p_page;
    }

    // 지난 시즌 유저 랭킹 정보 업데이트 필요 여부
    public bool IsNeedUpdateLastSeasonRankingData(fcE_RANKING_TYPE type, int page)
    {
        // 지난 시즌 최종 페이지보다 높은 정보 요청 시
        if (page > _last_season_ranking_save_data_dic[type].p_page._last_no)
            return true;

        // 갱신 시간이 초기화 되어 있을 경우
        if (_last_season_ranking_save_data_dic[type].p_last_update_time == System.DateTime.MinValue)
            return true;

        if (_last_season_ranking_save_data_dic[type].GetRankingDataList(page) == null)
            return true;

        // A category has one update time shared by all its pages. Caching any page marks every
        // cached page of that category as fresh.
        System.TimeSpan time_span = fcSingleton<fcTimer>.Instance.Now() - _last_season_ranking_save_data_dic[type].p_last_update_time;

        // 갱신 주기가 지났을 경우
        if (time_span.TotalSeconds > _update_time)
            return true;

        return false;
    }

    // 지난 시즌 유저 랭킹 데이터 갱신
    public void UpdateLastSeasonRankingData(fcE_RANKING_TYPE type, int page, List<fcUserRankingData> data)
    {
        _last_season_ranking_save_data_dic[type].Update(page, data);
    }

    // 지난 시즌 유저 랭킹 데이터 얻기
    public List<fcUserRankingData> GetLastSeasonRankingData(fcE_RANKING_TYPE type, int page)
    {
        return _last_season_ranking_save_data_dic[type].GetRankingDataList(page);
    }

    // 지난 시즌 플레이어 랭킹 데이터 업데이트 필요 여부
    public bool IsNeedUpdateLastSeasonPlayerRankingData()
    {
        // 갱신 시간이 초기화 되어 있을 경우
        if (_player_last_season_ranking_last_update_time == System.DateTime.MinValue)
            return true;

        System.TimeSpan time_span = fcSingleton<fcTimer>.Instance.Now() - _player_last_season_ranking_last_update_time;

        // 갱신 주기가 지났을 경우
        if (time_span.TotalSeconds > _update_time)
            return true;

        return false;
    }

    public List<fcRankingData> p_player_last_season_ranking_data_list
    {
        get { return _player_last_season_ranking_info_list; }
        // Any assignment, including null, restarts the player refresh interval.
        set
        {
            // 갱신 시간 업데이트
            _player_last_season_ranking_last_update_time = fcSingleton<fcTimer>.Instance.Now();
            _player_last_season_ranking_info_list = value;
        }
    }

    // 지난 시즌 플레이어 랭킹 정보 갱신(랭크, 점수)
    public void UpdatePlayerRankingData(fcE_RANKING_TYPE _rank_type, int rank, long score)
    {
        // Season gold takes the score only for SeasonGold. Without a list,
        // nothing else changes.
        if (_rank_type == fcE_RANKING_TYPE.SeasonGold)
            fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold = score;

        if (_player_last_season_ranking_info_list != null)
        {
            // 랭킹 업데이트
            foreach (fcRankingData ranking in _player_last_season_ranking_info_list)
            {
                if (_rank_type == ranking._rank_Type)
                {
                    ranking._rank = rank;
                    ranking._score = score;
                    // Only the first entry of the matching type is updated.
                    break;
                }
            }
        }
    }

    public fcSeasonRankClassInfo GetMyRankClassInfo()
    {
        // 획득한 랭킹 정보가 없을 경우(처음 시작 시나 랭킹 0일 경우)
        if (_player_last_season_ranking_info_list == null)
            return fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, 0);

        foreach (fcRankingData ranking in _player_last_season_ranking_info_list)
        {
            if (ranking._rank_Type == fcE_RANKING_TYPE.SeasonGold)
            {
                return fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, ranking._rank);
            }
        }

        // A list with no SeasonGold entry counts as rank 0, as with no list.
        return fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, 0);
    }





    public static fcRankingSeason GetCurrentSeasonInfo()
    {
        fcRankingSeason season_info = new fcRankingSeason();

        foreach (fcDataInfoRanking ranking_data in fcSingleton<fcDataManager>.Instance.GetDataList(fcE_DATAINFO_TYPE.Ranking).Values)
        {
            // Both bounds are strict: at exactly the start or end time the season does not match.
            // The first matching row wins. The table holds seconds; MakeTime takes milliseconds.
            if (ranking_data.p_ranking_type == fcE_RANKING_TYPE.SeasonGold && 
                fcSingleton<fcTimer>.Instance.GetUTCTime() > fcSingleton<fcTimer>.Instance.MakeTime(ranking_data.p_start_time * 1000L, false) &&
                fcSingleton<fcTimer>.Instance.GetUTCTime() < fcSingleton<fcTimer>.Instance.MakeTime(ranking_data.p_end_time * 1000L, false))
            {
                season_info._last_no = ranking_data.p_season_no;
                break;
            }
        }

        // If no season is active, both numbers keep their default of 1.
        return season_info;
    }
} // public class fcRankingInfo
