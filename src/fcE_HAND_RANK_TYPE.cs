/// <summary>
/// 족보 (HandRank 시트의 Type 이름). 강한 순서로 1부터: fcUI_PokerHandsInfo는 (int)type - 1로 10칸을 쓰고,
/// 카메라 흔들림은 11 - rank를 쓴다. Count(11)는 '한 턴' 연출 키로도 쓰인다.
/// </summary>
public enum fcE_HAND_RANK_TYPE
{
	None = 0,
	RoyalFlush = 1,
	StraightFlush,
	FourOfAKind,
	FullHouse,
	Flush,
	Straight,
	ThreeOfAKind,
	TwoPair,
	OnePair,
	HighCard = 10,

	Count = 11,
	KINGS_RECURRENCE = Count,	// 이보다 약한 족보는 없다: 버프는 그 아래 족보 모두에 붙는다
	RankEnd = Count,			// 족보별 리스트 배열 크기
}
