using UnityEngine;

/// <summary>
/// 랭킹 기본 정보
/// </summary>
public class fcRankingData
{
    public fcE_RANKING_TYPE _rank_Type;                // 랭킹 타입
    public int _rank;                                  // 순위
    public long _score;                                // 스코어

    public fcRankingData() { }

    // 현재 랭킹 출력
    public string GetRankToString()
    {
        return GetRankToString(_rank);
    }

    // 특정 랭킹 출력용
    static string GetRankToString(int rank)
    {
        // A rank of 0 or below means unranked and is shown as "-".
        if (rank > 0)
        {
            // 00위
            return fcSingleton<fcGameText>.Instance.GetText("GT_Ranking_Label").Replace("{rank}", rank.ToString());
        }

        return "-";
    }

    // 현재 점수 출력
    public string GetScoreToString()
    {
        return GetScoreToString(_score, _rank);
    }

    static public string GetScoreToString(long score, int rank)
    {
        // 000,000 ( 00위 )
        return fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(score)) + " ( " + GetRankToString(rank) + " )";
    }

} // public class fcRankingData

/// <summary>
/// 유저 랭킹 정보 (유저 정보 포함)
/// </summary>
public class fcUserRankingData : fcRankingData
{
    /// <summary>
    /// Every getter below dereferences _player, so it must be set before any of them is called.
    /// </summary>
    public fcPlayer _player;                                   // 유저 정보

    public fcUserRankingData() : base() { }

    public virtual ulong GetPlayerNo()
    {
        return _player.p_player_no;
    }

    // 닉네임
    public string GetNickname()
    {
        return _player.p_name;
    }

    // 태그번호
    public string GetNickCode()
    {
        return fcStringFormat.NickCodeToString(_player.p_nickname_code);
    }

    // 대표 이모티콘 키
    public int GetIconKey()
    {
        return _player.p_icon_key;
    }

    // 경험치
    public long GetExp()
    {
        return _player.p_exp;
    }

    // 레벨
    public string GetLevelToString()
    {
        return _player.GetLevelToString();
    }

    // 국가
    public int GetNationKey()
    {
        return _player.p_nation_key;
    }
}


/// <summary>
/// 랭킹 시즌 정보
/// </summary>
public class fcRankingSeason
{
    public int _current_no = 1;                      // 현재 시즌 번호
    public int _last_no = 1;                         // 최종 시즌 번호

    public fcRankingSeason() { }
}

/// <summary>
/// 랭킹 페이지 정보
/// </summary>
public class fcRankingPage
{
    public int _current_no = 1;                      // 현재 페이지
    public int _last_no = 1;                         // 최종 페이지

    public fcRankingPage() { }
}

/// <summary>
/// 계급 정보
/// </summary>
public class fcSeasonRankClassInfo
{
    public int _key;                                 // 계급 키
    public string _rank_name = string.Empty;         // 텍스트 테이블 키(계급 이름)
    public string _image_name = string.Empty;        // 이미지 이름
    public Color _name_label_color = Color.white;    // 계급 이름 텍스트 색상
    public long _rank_score;                         // 계급 달성 보수
    public int _condition_rank1;                     // 계급 달성 랭크
    public int _condition_rank2;                     // 계급 달성 랭크(~까지일 경우)

    public fcSeasonRankClassInfo() { }

    // 계급 명
    public string GetRankName()
    {
        return fcSingleton<fcGameText>.Instance.GetText(_rank_name);
    }

    // 보수
    public string GetRankScoreDesc()
    {
        // 보수가 0일 경우 Desc 없음 
        if(_rank_score == 0)
            return string.Empty;

        // N 개의 시즌 골드를 획득합니다.
        return fcSingleton<fcGameText>.Instance.GetText("GT_Season_Rank_Info_Get_Gold").Replace("{value}", fcStringFormat.NumberWithComma(_rank_score));
    }

    // 달성 랭크
    public string GetRankNum()
    {
        // Equal bounds give a single rank, or an empty string when both are 0. Otherwise it
        // returns "4~10" for 4 and 10.
        if (_condition_rank1 == _condition_rank2)
        {
            // 0 일 경우 Desc 없음
            if(_condition_rank1 == 0)
                return string.Empty;

            // 0위
            return _condition_rank1.ToString();
        }
        else
        {
            // 00 ~ 00위
            return _condition_rank1 + "~" + _condition_rank2;
        }
    }

    // 달성도 / 보수
    public string GetCurrentRankScoreInfo(long score, long to_score)
    {
        // [골드값] / [골드값] ([달성도]%)
        return fcStringFormat.GetNumberOneDigitToString(score) + " / " + fcStringFormat.GetNumberOneDigitToString(to_score) + " (" + (int)(GetScorePercent_0To1(score, to_score) * 1000) / 10.0f + "%)";
    }

    // 달성도 계급 프로그래스바용(획득 / 보수)
    public float GetScorePercent_0To1(long score, long to_score)
    {
        // to_score must be nonzero for the result to be a 0 to 1 fraction.
        return (float)((double)score / (double)to_score);
    }
} // public class fcSeasonRankClassInfo

/// <summary>
/// 구매 상품 관리
/// </summary>
public class fcShopRandomProduct
{
    public int _shop_key;                            // 상점 키
    public bool _is_buy = false;                     // 구매 여부

    public fcShopRandomProduct() { }
}
