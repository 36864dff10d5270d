using System.Collections.Generic;

using fcPacket.Data;


public class fcQuestInfo
{
	// 퀘스트 리스트가 보여질 때, 정렬 기준 값
	private static System.Comparison<fcQuest> order_sort = (x, y) =>
	{
		// 상태 -> 퀘스트수행률 -> 인덱스

		// 상태 기준 정렬
		if (x.GetState() == y.GetState())
		{
			// 퀘스트 진행률 기준
			if (x.GetQuestAchievementRate() == y.GetQuestAchievementRate())
			{
				// 인덱스 기준 (또는 퀘스트 유형)
				return x.p_data_quest.p_order.CompareTo(y.p_data_quest.p_order);
			}
			else
			{
				return x.GetQuestAchievementRate().CompareTo(y.GetQuestAchievementRate()) * -1;
			}
		}
		else
		{
			return (((int)x.GetState()).CompareTo((int)y.GetState()));
		}
	};

	private static System.Comparison<fcQuest> season_quest_order_sort = (x, y) =>
	{
		return x.p_data_quest.p_order.CompareTo(y.p_data_quest.p_order);
	};




	private Dictionary<int, fcQuest>	_quest_datas = new Dictionary<int, fcQuest>();

	public fcQuestInfo()
	{
	}

	/// <summary>
	/// 최초 요청 사항
	/// </summary>
	public void Init(List<fcNetQuestInfo> quest_list)
	{
		// Every quest is first added with level 0 and count 0, and the server data then overwrites
		// the known quests.
		_quest_datas.Clear();

		// 먼저 모든 퀘스트는 0으로 세팅 진행
		Dictionary<int, List<fcDataInfoQuest>> data_quest_list = fcSingleton<fcDataManager>.Instance.p_quest_list;

		foreach (var item in data_quest_list)
		{
			// 레벨은 기본 레벨
			AddQuest(item.Key, 0, 0);
		}

		// 서버로 부터 받은 퀘스트
		if (null != quest_list)
		{
			foreach (var item in quest_list)
			{
				// The argument order (reward_level, count) matches the signature of AddQuest.
				AddQuest(item.quest_key, item.reward_level, item.count);
			}
		}
	}


	/// <summary>
	/// 분류된 퀘스트 추가
	/// </summary>
	/// <param name="quest_key">퀘스트 키</param>
	/// <param name="reward_level">레벨</param>
	/// <param name="quest_count">카운트</param>
	public void AddQuest(int quest_key, int reward_level, long quest_count)
	{
		// Looks up the data for the next level, reward_level + 1. No data there means the quest is
		// skipped, and any quest entry already stored is left unchanged.
		fcDataInfoQuest quest_data = fcSingleton<fcDataManager>.Instance.GetDataQuest(quest_key, reward_level + 1); //목표치에 달성도카운트가 다다르면 다음 레벨의 퀘스트 데이터를 AddQuest로 추가한다.

		// 만료된 퀘스트면 진행하지 않음.
		if (null == quest_data)
		{
			return;
		}

		// 이미 보유한 퀘스트 라면 진행 사항만 갱신
		fcQuest	quest = null;

		if (!_quest_datas.TryGetValue(quest_key, out quest))
		{
			quest = new fcQuest();
			_quest_datas.Add(quest_key, quest);
		}

		quest.SetData(quest_data, quest_count, reward_level);
	}


	/// <summary>
	/// 퀘스트 목록
	/// </summary>
	/// <returns>퀘스트 목록</returns>
	public List<fcQuest> GetQuestList()
	{
		List<fcQuest> list = new List<fcQuest>();

		foreach(fcQuest quest in _quest_datas.Values)
		{
			if(quest.p_data_quest.p_quest_type != fcE_QUEST_TYPE.SeasonRank && quest.p_data_quest.p_quest_type != fcE_QUEST_TYPE.SeasonWin)
			{
				list.Add(quest);
			}
		}

		// 기본 정렬 순서
		list.Sort(order_sort);

		return list;
	}


	public List<fcQuest> GetSeasonQuestList(int season_no)
	{
		List<fcQuest> list = new List<fcQuest>();

		foreach(fcQuest quest in _quest_datas.Values)
		{
			if(quest.p_data_quest.p_quest_type == fcE_QUEST_TYPE.SeasonRank || quest.p_data_quest.p_quest_type == fcE_QUEST_TYPE.SeasonWin)
			{
				// p_param must hold an integer, otherwise int.Parse throws.
				if(int.Parse(quest.p_data_quest.p_param) == season_no)
				{
					list.Add(quest);
				}
			}
		}

		// 정렬 순서
		list.Sort(season_quest_order_sort);

		return list;
	}

	/// <summary>
	/// 퀘스트의 상태를 체크하여 아이콘에 상태를 표시해야 하는지 체크한다.
	/// </summary>
	/// <returns>true : 보상 수령 대기 중인 퀘스트 있음</returns>
	public bool IsNeedNotificationIcon()
	{
		// Season quests are excluded, because GetQuestList filters them out.
		List<fcQuest> list = GetQuestList();

		for(int i = 0 ; i < list.Count ; i++)
		{
			if(list[i].GetState() == fcQuest.QuestState.Achievement)
			{
				return true;
			}
		}

		return false;
	}

	// 아이템을 통해 퀘스트 찾기
	public string FindQuestDescForRewardItem(int item_key)
	{
		Dictionary<int , List<fcDataInfoQuest>> quest_list = fcSingleton<fcDataManager>.Instance.p_quest_list;

		// 각 퀘스트 목록
		foreach(var quest_item in quest_list.Values)
		{
			// 각 퀘스트 레벨
			foreach(var quest_data in quest_item)
			{
				// 보상 목록
				List<fcRewardData> rward_list = quest_data.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);

				if(rward_list != null)
				{
					foreach(var reward_data in rward_list)
					{
						// 보상 아이템 키 추출
						if(reward_data._data_item.p_key == item_key)
						{
							return quest_data.p_desc;
						}
					}
				}
			}
		}

		return string.Empty;
	}
}
