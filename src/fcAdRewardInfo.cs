using System;

/// <summary>
/// 시간 보상(슬롯머신) 상태. 마지막 수령 시각(timerewardtime, unix ms)에서 TimeRewardTime초가 지나면 받을 수 있다.
/// </summary>
public class fcAdRewardInfo
{
	public enum fcE_Type
	{
		Time_reward,	// 시간 보상 대기
		RefreshTime,	// 보상 광고를 본 뒤 다음 보상까지 대기
	}

	private long		_last_reward_get_time;
	private fcE_Type	_type = fcE_Type.Time_reward;

	public void Init(long last_reward_get_time)
	{
		_last_reward_get_time = last_reward_get_time;
		_type = fcE_Type.Time_reward;
	}

	// object.GetType을 가린다: 호출부가 fcE_Type과 비교한다.
	public new fcE_Type GetType()
	{
		return _type;
	}

	public bool IsCanGetReward()
	{
		return GetRemainTimeToNextReward() <= 0;
	}

	// 다음 보상까지 남은 초 (0 이상)
	public int GetRemainTimeToNextReward()
	{
		if (_last_reward_get_time <= 0)
			return 0;

		DateTime next_time = fcSingleton<fcTimer>.Instance.MakeTime(_last_reward_get_time).AddSeconds(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.TimeRewardTime));
		double remain = (next_time - fcSingleton<fcTimer>.Instance.Now()).TotalSeconds;
		return remain > 0 ? (int)Math.Ceiling(remain) : 0;
	}

	// 광고 쿨타임이 끝날 때까지 남은 초: 다음 보상 시각과 같다.
	public int GetEndTimeForRewardAdCooldown()
	{
		return GetRemainTimeToNextReward();
	}

	public string GetNextRewardInfo()
	{
		if (IsCanGetReward())
			return fcSingleton<fcGameText>.Instance.GetText("GT_Reward_Get");

		return fcSingleton<fcGameText>.Instance.GetText("GT_Remain_Time").Replace("{time}", fcSingleton<fcTimer>.Instance.GetTimeString2(GetRemainTimeToNextReward()));
	}

	// 보상 광고가 열렸다.
	public void ShowRewardAd()
	{
		_type = fcE_Type.RefreshTime;
	}
}
