/*
 * Pairs one quest's current level data with its progress count and claimed reward level, and
 * derives its state from them. A count below max is Progress. At max, a reward level at or above
 * the data level is ReceiveComplete, and anything lower is Achievement.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


public class fcQuest
{
	/// <summary>
	/// The quest list comparer sorts by the numeric value of these states, so Achievement comes
	/// first, then Progress, then ReceiveComplete.
	/// </summary>
	public enum QuestState
	{
		Achievement,
		Progress,
		ReceiveComplete,
	}

	private fcDataInfoQuest	_data_quest;

	private long			_count;
	private int				_reward_level;

	public fcQuest()
	{
	}

	public void SetData(fcDataInfoQuest data_quest, long count, int reward_level)
	{ 
		_data_quest = data_quest;

		// The count is clamped to the quest's max, so 150 against a max of 100 stores 100 and a
		// negative count stores 0.
		_count = (long)Mathf.Clamp((float)count, 0.0f, (float)_data_quest.p_max_count);

		// 서버에서도 달성 퀘스트의 레벨이 최대 레벨로 치환 된 후 내려옴.
		_reward_level = reward_level;
	}

	public fcDataInfoQuest p_data_quest
	{
		get { return _data_quest; }
	}

	public long p_count
	{
		get { return _count; }
	}

	public int p_reward_level
	{
		get { return _reward_level; }
	}





	public QuestState GetState()
	{
		if (_count < _data_quest.p_max_count)
		{
			// 진행 중
			return QuestState.Progress;
		}
		else
		{
			if (_reward_level >= _data_quest.p_level)
			{
				// 수령 완료
				return QuestState.ReceiveComplete;
			}
			else
			{
				// 보상 수령 대기
				return QuestState.Achievement;
			}
		}
	}


	public float GetQuestAchievementRate()
	{
		// Needs a positive max count; with a max of 0 the clamped count is also 0, giving 0
		// divided by 0.
		float rate = (float)_count / (float)_data_quest.p_max_count;
		rate = (rate > 1.0f) ? 1.0f : rate;

		return rate;
	}


	public string GetQuestAchievementRateText()
	{
		fcGameText.Reset();
		
		// Resets the shared text buffer, then joins the count, a bracketed tag before the slash
		// and max count, and [-] after them.
		return fcGameText.Append
		(
			fcStringFormat.NumberWithComma(_count),
			"[333770FF]/",
			fcStringFormat.NumberWithComma(_data_quest.p_max_count),
			"[-]"
		);
	}
}
