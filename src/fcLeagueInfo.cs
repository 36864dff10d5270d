/*
 * Builds and serves the ordered list of leagues the player can pick. Init loads AI and League
 * missions into a dictionary keyed by mission key and records an entry-exp limit. GetLeagues fills
 * a cached list on first use, hiding new-player leagues from players at or above that limit, and
 * sorts it by p_sort. The gold and last-entered helpers index into that cached list, so they
 * depend on GetLeagues having filled it since the last Init cleared it.
 */
using System.Collections.Generic;

using fcPacket.Data;


public class fcLeagueInfo
{
	private Dictionary<int, fcLeague>	_league_datas		= new Dictionary<int, fcLeague>();
	private List<fcLeague>				_league_list		= new List<fcLeague>();

	private bool						_is_need_check_support_gold;						// 시작 금화 미만 체크가 필요한지 여부
	private bool						_is_need_show_last_enter_league;					// 마지막으로 입장했던 리그에 Move 처리를 할지 여부
	private bool						_is_open_upper_league = true;
	private long						_limit_enter_exp;

	public fcLeagueInfo()
	{
	}

	public bool p_is_need_check_support_gold
	{
		get { return _is_need_check_support_gold; }
		set { _is_need_check_support_gold = value; }
	}

	public bool p_is_need_show_last_enter_league
	{
		get { return _is_need_show_last_enter_league; }
		set { _is_need_show_last_enter_league = value; }
	}

	public bool p_is_open_upper_league
	{
		get { return _is_open_upper_league; }
		set { _is_open_upper_league = value; }
	}

	public long p_limit_league_enter_exp
	{
		get { return _limit_enter_exp; }
		set { _limit_enter_exp = value; }
	}


	public void Init()
	{
		// Clear
		_league_datas.Clear();
		_league_list.Clear();

		// Set Flags
		_is_need_check_support_gold = false;
		_is_need_show_last_enter_league = false;

		// Set AI Mission
		List<fcDataInfoMission> ai_league_list = fcSingleton<fcDataManager>.Instance.GetMissionDataList(fcE_BATTLE_TYPE.AI);

		for (int i = 0 ; i < ai_league_list.Count ; ++ i)
		{
			fcLeague league = new fcLeague(ai_league_list[i]);
			// Dictionary.Add throws if an AI mission and a league mission share the same key.
			_league_datas.Add(league.p_raw_mission.p_key, league);
		}

		// Set League Mission
		List<fcDataInfoMission> league_mode_mission = fcSingleton<fcDataManager>.Instance.GetMissionDataList(fcE_BATTLE_TYPE.League);
		
		for (int i = 0 ; i < league_mode_mission.Count ; ++ i)
		{
			fcLeague league = new fcLeague(league_mode_mission[i]);
			_league_datas.Add(league.p_raw_mission.p_key, league);

			// Only the first non-new-player league with a positive entry exp sets the limit.
			// Because Init never resets it, a later Init keeps the earlier value.
			if (_limit_enter_exp == 0 && league.p_raw_mission.p_is_new_player_mode == false)
			{
				if (league.p_raw_mission.p_enter_exp > 0)
				{
					_limit_enter_exp = league.p_raw_mission.p_enter_exp;
				}
			}
		}
	}


	public List<fcLeague> GetLeagues()
	{
		if (_league_list.Count == 0)
		{
			_league_list = new List<fcLeague>();

			foreach (var value in _league_datas.Values) 
			{
				// With a limit of 100, a player at 150 exp never sees new-player leagues. With a
				// limit of 0, any player with non-negative exp is at or above it, so those leagues
				// are hidden.
				if (value.p_raw_mission.p_is_new_player_mode && fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp >= _limit_enter_exp)
				{
					continue;
				}

				_league_list.Add(value);
			}

			SortLeagueList(_league_list);
		}
		else
		{
			// 유저가 리그 입장 제한 경험치 이상 획득시, 리스트에서 뉴비 리그 제거
			foreach (var value in _league_datas.Values) 
			{
				// Removes at most one new-player league per call once the player's exp reaches the
				// limit, then sorts again.
				if (value.p_raw_mission.p_is_new_player_mode && _league_list.Contains(value) && fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp >= _limit_enter_exp)
				{
					_league_list.Remove(value);
					SortLeagueList(_league_list);
					break;
				}
			}
		}
		
		return _league_list;
	}


	public void SortLeagueList(List<fcLeague> league_list)
	{
		league_list.Sort(
			(x, y) => {
						// Orders leagues by ascending p_sort, with equal values treated as equal.
						if (x.p_raw_mission.p_sort == y.p_raw_mission.p_sort)
						{
							return 0;
						}
						else
						{
							return x.p_raw_mission.p_sort < y.p_raw_mission.p_sort? -1 : 1;
						}
					}
			);
	}


	public bool IsHasGoldSmallerThanLeagueEntryGold()
	{
		// Compares against the first league after sorting, the one with the lowest p_sort; returns
		// false while the list is empty.
		if (_league_list.Count == 0)
		{
			return false;
		}
		else
		{
			return fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold < _league_list[0].p_raw_mission.p_enter_gold;
		}
	}


	/// <summary>
	/// Returns the last list index whose entry gold the player can pay, or 0 when none qualifies.
	/// For 5000 gold and entry golds 1000, 3000 and 10000, it gives 1.
	/// </summary>
	public int GetBestLeagueIndexForHasGold()
	{
		int index = 0;

		for (int i = 0 ; i < _league_list.Count ; ++i)
		{
			if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold >= _league_list[i].p_raw_mission.p_enter_gold)
			{
				index = i;
			}
		}

		return index;
	}



	public int GetLastEnterLeagueIndex()
	{
		if (null != fcSingleton<fcBattleManager>.Instance.p_data_mission)
		{
			for (int i = 0 ; i < _league_list.Count ; ++i)
			{
				if (_league_list[i].p_raw_mission.p_key == fcSingleton<fcBattleManager>.Instance.p_data_mission.p_key)
				{
					return i;
				}
			}
		}

		// 못 찾았다면, 골드와 경험치 조건에 따른 최대 리그 인덱스 준다.
		int index = 0;

		// Falls back to the highest index, up to the gold limit, whose entry exp the player meets.
		// With an empty list this still reads _league_list[0] and throws, so it needs a filled
		// list.
		for (int i = 0 ; i <= GetBestLeagueIndexForHasGold() ; ++i)
		{
			if (_league_list[i].p_raw_mission.p_enter_exp <= fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp)
			{
				index = i;
			}
		}

		return index;
	}
}
