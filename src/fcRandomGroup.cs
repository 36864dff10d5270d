using System.Collections.Generic;

/// <summary>
/// 같은 MainGroupKey를 가진 RandomGroup 행들.
/// </summary>
public class fcRandomGroup
{
	private List<fcDataInfoRandomGroup>	_list	= new List<fcDataInfoRandomGroup>();

	public void Add(fcDataInfoRandomGroup data_group)
	{
		_list.Add(data_group);
	}

	/// <summary>
	/// is_random이면 RandomEach 행은 확률(IsRate)을 통과한 것만 넣는다. 나머지 행은 모두 넣는다.
	/// </summary>
	public List<fcRewardData> GetRewardList(long player_exp, bool is_random = true)
	{
		List<fcRewardData> reward_list = new List<fcRewardData>();
		foreach (fcDataInfoRandomGroup data_group in _list)
		{
			if (is_random && data_group.p_sub_random_type == fcE_RANDOM_GROUP_TYPE.RandomEach && data_group.IsRate() == false)
				continue;

			reward_list.Add(data_group.GetRewardData(player_exp));
		}
		return reward_list;
	}
}
