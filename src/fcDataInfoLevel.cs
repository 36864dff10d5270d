using UnityEngine;

/// <summary>
/// 레벨 정보 구조체
/// </summary>
public class fcDataInfoLevel : fcDataInfoBase 
{
	// ----- [private] 멤버 변수 ----- //
	private long				_start_exp;				// 시작 경험치
	private long				_reward_gold;			// 보상 골드
	// ----- [public] 프로퍼티 셋팅 ----- //
	public long p_start_exp
	{
		get { return _start_exp; }
	}
	public long p_reward_gold
	{
		get { return _reward_gold; }
	}

	// ----- [public] 기본 override 함수 ----- //

	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		// 시작 exp
		if(!dataSheet.GetData("StartExp", ref _start_exp))
			return false;
		
		// 보상 골드
		if(!dataSheet.GetData("RewardGold", ref _reward_gold))
			return false;

		return true;
	}
	// 내부 value 체크용
	// ex : 서버와 클라의 데이타시트 정보가 일치하는가
	public override bool DoAfterLoad()
	{
		return true;
	}
}
