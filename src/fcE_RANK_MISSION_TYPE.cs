/// <summary>
/// 실시간 랭킹 요청의 ranktype (fcE_RANKING_TYPE 값). 리그 대전 순위는 시즌 골드 랭킹이다.
/// </summary>
public enum fcE_RANK_MISSION_TYPE
{
	None = 0,
	Batle = (int)fcE_RANKING_TYPE.SeasonGold,
}
