/*
 * Classifies a set of cards into a poker hand rank, and also holds static rules for damage, skill
 * use, rank labels, the turn-based attack bonus and betting amounts. GetCardAttackType rebuilds
 * the shared instance fields on every call: cards grouped by number and by type, a copy sorted
 * from high to low number, one bucket of candidate groups per rank, and the index run of the best
 * straight. The rank is then found by checking the buckets from strongest to weakest and returning
 * at the first hit. GetSameCardTypeCount and both IsNumberStraightCount overloads only read those
 * fields, so they reflect the most recent GetCardAttackType call.
 */
using DalmeTo;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class fcAttackManager : fcSingleton<fcAttackManager>
{
	/// <summary>
	/// Cards grouped by p_number; groups of two, three or four become OnePair, ThreeOfAKind and
	/// FourOfAKind candidates.
	/// </summary>
	private Dictionary<int, List<fcDataInfoCard>> _attack_same_number_list = new Dictionary<int, List<fcDataInfoCard>>();
	/// <summary>
	/// Cards grouped by p_card_type; a group of five or more becomes a Flush candidate.
	/// </summary>
	private Dictionary<fcE_CARD_TYPE, List<fcDataInfoCard>> _attack_same_card_type_list = new Dictionary<fcE_CARD_TYPE, List<fcDataInfoCard>>();
	private List<fcDataInfoCard> _attack_number_sort_list = new List<fcDataInfoCard>(); // 내가 낸 카드 숫자 순 정렬 리스트 (높은 숫자가 Index 0으로 정렬됨)
	/// <summary>
	/// One bucket per hand rank, indexed by the rank's enum value; each bucket holds candidate card
	/// groups, and _GetBestHandRankList picks the group whose first card has the highest number.
	/// </summary>
	private List<List<fcDataInfoCard>>[] _attack_hand_rank_list = new List<List<fcDataInfoCard>>[(int)fcE_HAND_RANK_TYPE.RankEnd];
	private List<int> _attack_straight_index = new List<int>(); // _attack_number_sort_list에 Straight 판정이 된 카드 index 리스트
	private int _attack_straight_start_number = -1; // Straight를 시작하는 숫자

	/// <summary>
	/// Fills every slot below RankEnd with an empty list, so the buckets can be indexed and cleared
	/// without null checks.
	/// </summary>
	public fcAttackManager()
	{
		for (int i = 0; i < (int)fcE_HAND_RANK_TYPE.RankEnd; ++i)
		{
			_attack_hand_rank_list[i] = new List<List<fcDataInfoCard>>();
		}
	}

	/// <summary>
	/// Finds the largest type group from the last classification; on a tie the group met first is
	/// kept, because only a strictly larger count replaces it. When use_card_list is given it is
	/// cleared and refilled with each new largest group, so it holds that group even when the
	/// result is None because the group is smaller than count. With no classified cards the result
	/// is None.
	/// </summary>
	public fcE_CARD_TYPE GetSameCardTypeCount( int count, List<fcDataInfoCard> use_card_list = null )
	{
		fcE_CARD_TYPE ret_card_type = fcE_CARD_TYPE.None;
		int count_num = 0;
		foreach (List<fcDataInfoCard> list in _attack_same_card_type_list.Values)
		{
			if (list.Count > count_num)
			{
				count_num = list.Count;
				ret_card_type = list[0].p_card_type;

				if (use_card_list != null)
				{
					use_card_list.Clear();
					use_card_list.AddRange(list);
				}
			}
		}
		if (count_num >= count)
		{
			return ret_card_type;
		}
		else
		{
			return fcE_CARD_TYPE.None;
		}
	}

	/// <summary>
	/// True when the last straight scan kept at least count indices. A run one short also passes
	/// when it starts at number count and the highest sorted card is 14, used as the low end: for
	/// count 5, a run 5,4,3,2 plus an ace passes.
	/// </summary>
	public bool IsNumberStraightCount( int count )
	{
		if( _attack_straight_index.Count > 0 )
		{
			if( _attack_straight_index.Count >= count )
			{
				return true;
			}
			else if( _attack_straight_index.Count == (count - 1) && _attack_number_sort_list[_attack_straight_index[0]].p_number == count && _attack_number_sort_list[0].p_number == 14 )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same test as the overload above, but fills card_list with the run's cards from high to low,
	/// adding the first sorted card (the 14) last in the ace-low case; card_list is cleared first
	/// and stays empty when the result is false.
	/// </summary>
	public bool IsNumberStraightCount( int count, List<fcDataInfoCard> card_list )
	{
		card_list.Clear();
		if( _attack_straight_index.Count > 0 )
		{
			if( _attack_straight_index.Count >= count )
			{
				for (int i = 0; i < _attack_straight_index.Count; ++i)
				{
					card_list.Add(_attack_number_sort_list[_attack_straight_index[i]]);
				}
				return true;
			}
			else if( _attack_straight_index.Count == (count - 1) && _attack_number_sort_list[_attack_straight_index[0]].p_number == count && _attack_number_sort_list[0].p_number == 14 )
			{
				for (int i = 0; i < _attack_straight_index.Count; ++i)
				{
					card_list.Add(_attack_number_sort_list[_attack_straight_index[i]]);
				}
				card_list.Add(_attack_number_sort_list[0]);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// All shared state is reset first, so groups and runs from an earlier call never leak into
	/// this one.
	/// </summary>
	public fcE_HAND_RANK_TYPE GetCardAttackType(List<fcDataInfoCard> player_card_list, out List<fcDataInfoCard> attack_card_list)
	{
		_attack_same_number_list.Clear();
		_attack_same_card_type_list.Clear();
		_attack_number_sort_list.Clear();
		for (int i = 0; i < (int)fcE_HAND_RANK_TYPE.RankEnd; ++i)
		{
			_attack_hand_rank_list[i].Clear();
		}
		_attack_straight_index.Clear();
		_attack_straight_start_number = -1;

		// Fewer than two cards form no hand; the caller's own list is handed back, not a copy.
		if (player_card_list.Count < 2)
		{
			attack_card_list = player_card_list;
			return fcE_HAND_RANK_TYPE.None;
		}

		// 같은 숫자별 리스트와 종류별 리스트를 만들어 놓는다
		foreach (fcDataInfoCard data in player_card_list)
		{
			List<fcDataInfoCard> temp_list = null;
			if (_attack_same_number_list.TryGetValue(data.p_number, out temp_list) == false)
			{
				temp_list = new List<fcDataInfoCard>();
				_attack_same_number_list.Add(data.p_number, temp_list);
			}
			temp_list.Add(data);
			if (_attack_same_card_type_list.TryGetValue(data.p_card_type, out temp_list) == false)
			{
				temp_list = new List<fcDataInfoCard>();
				_attack_same_card_type_list.Add(data.p_card_type, temp_list);
			}
			temp_list.Add(data);
		}

		// 같은 숫자 리스트가 있으면 List에 추가
		if (_attack_same_number_list.Count > 0)
		{
			foreach (List<fcDataInfoCard> list in _attack_same_number_list.Values)
			{
				if (list.Count > 1)
				{
					fcE_HAND_RANK_TYPE temp_type = fcE_HAND_RANK_TYPE.None;
					// A number group of five or more matches no case and stays None, so it is
					// added to no bucket.
					switch (list.Count)
					{
						case 4: // fcE_HAND_RANK_TYPE.FourOfAKind
							temp_type = fcE_HAND_RANK_TYPE.FourOfAKind;
							break;
						case 3: // fcE_HAND_RANK_TYPE.ThreeOfAKind
							temp_type = fcE_HAND_RANK_TYPE.ThreeOfAKind;
							break;
						case 2: // fcE_HAND_RANK_TYPE.OnePair
							temp_type = fcE_HAND_RANK_TYPE.OnePair;
							break;
					}
					if (temp_type != fcE_HAND_RANK_TYPE.None)
					{
						_attack_hand_rank_list[(int)temp_type].Add(list);
					}
				}
			}
		}

		//같은 카드 타입이 5개 있는지 검사
		{
			_attack_number_sort_list.AddRange(player_card_list);
			// List.Sort is unstable, so cards of equal number may come out in any order.
			_attack_number_sort_list.Sort((x, y) => { if (x.p_number > y.p_number) { return -1; } return x.p_number < y.p_number ? 1 : 0; });
		}
		fcE_CARD_TYPE check_card_type = fcE_CARD_TYPE.None;
		foreach (List<fcDataInfoCard> list in _attack_same_card_type_list.Values)
		{
			if (list.Count >= 5)
			{
				list.Sort((x, y) => { if (x.p_number > y.p_number) { return -1; } return x.p_number < y.p_number ? 1 : 0; });
				var list5 = new List<fcDataInfoCard>();
				for (int i = 0; i < 5; ++i)
				{
					list5.Add(list[i]);
				}
				_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Flush].Add(list5);

				// Only the five highest cards of the type are kept; with several qualifying types,
				// check_card_type ends up as the last one visited, and it stays None when no type
				// has five cards.
				check_card_type = list5[0].p_card_type;
			}
		}

		//Straight 검사
		_CheckStraight1(ref _attack_straight_index, ref _attack_straight_start_number, check_card_type);
		// The first scan is limited to check_card_type, so once a flush exists the run is sought
		// only among that type's cards; _CheckStraight2 then turns a five-card run, or the ace-low
		// run, into a Straight candidate.
		_CheckStraight2(ref _attack_straight_index, ref _attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight]);

		// Straight Flush 2차 검사
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight].Count > 0 && _attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Flush].Count > 0)
		{
			// Rescans with the type of the first Flush candidate; a five-card run replaces both
			// the stored run indices and the whole Straight bucket, so later straight queries see
			// this run.
			fcE_CARD_TYPE temp_card_type = _attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Flush][0][0].p_card_type;
			List<int> temp_attack_straight_index = new List<int>();
			int temp_attack_straight_start_number = -1;
			_CheckStraight1(ref temp_attack_straight_index, ref temp_attack_straight_start_number, temp_card_type);
			if (temp_attack_straight_index.Count >= 5)
			{
				_attack_straight_index = temp_attack_straight_index;
				_attack_straight_start_number = temp_attack_straight_start_number;
				var temp2_list = new List<List<fcDataInfoCard>>();
				if (_CheckStraight2(ref _attack_straight_index, ref temp2_list))
				{
					_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight] = temp2_list;
				}
			}
		}

		// Straight Flush, Royal Flush 판별
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight].Count > 0)
		{
			// The best straight counts as a flush only if its five cards share one type; the loop
			// takes the type of the first card and stops at the first mismatch.
			List<fcDataInfoCard> max_rank = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight]);
			// 5장이 모두 같은 종류인지 체크
			bool is_check = true;
			fcE_CARD_TYPE check_card_type2 = fcE_CARD_TYPE.None;
			for (int i = 0; i < 5; ++i)
			{
				if (check_card_type2 == fcE_CARD_TYPE.None)
				{
					check_card_type2 = max_rank[i].p_card_type;
					continue;
				}
				if (check_card_type2 != max_rank[i].p_card_type)
				{
					is_check = false;
					break;
				}
			}
			if (is_check == true)
			{
				// An ace-high run is RoyalFlush; the ace-low run starts with 5 because its ace is
				// added last, so it counts as StraightFlush.
				if (max_rank[0].p_number == 14)
				{
					attack_card_list = max_rank;
					return fcE_HAND_RANK_TYPE.RoyalFlush;
				}
				else
				{
					attack_card_list = max_rank;
					return fcE_HAND_RANK_TYPE.StraightFlush;
				}
			}
		}

		//Four of a Kind 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.FourOfAKind].Count > 0)
		{
			attack_card_list = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.FourOfAKind]);
			return fcE_HAND_RANK_TYPE.FourOfAKind;
		}

		//Full House 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind].Count > 0 && _attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.OnePair].Count > 0)
		{
			// Combines the highest triple with the highest pair.
			List<fcDataInfoCard> max_3 = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind]);
			List<fcDataInfoCard> max_2 = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.OnePair]);
			attack_card_list = new List<fcDataInfoCard>();
			attack_card_list.AddRange(max_3);
			attack_card_list.AddRange(max_2);
			return fcE_HAND_RANK_TYPE.FullHouse;
		}

		//Full House 판별 2
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind].Count > 1)
		{
			// With two triples and no pair, the higher triple is joined by the first two cards of
			// another triple; when more than two triples exist, the last one with a different
			// number is used.
			List<fcDataInfoCard> max_3 = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind]);
			List<fcDataInfoCard> second_3 = null;
			foreach (List<fcDataInfoCard> temp_3 in _attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind])
			{
				if (max_3[0].p_number != temp_3[0].p_number)
				{
					second_3 = temp_3;
				}
			}
			attack_card_list = new List<fcDataInfoCard>();
			attack_card_list.AddRange(max_3);
			for (int i = 0; i < 2; ++i)
			{
				attack_card_list.Add(second_3[i]);
			}
			return fcE_HAND_RANK_TYPE.FullHouse;
		}

		//Flush 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Flush].Count > 0)
		{
			attack_card_list = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Flush]);
			return fcE_HAND_RANK_TYPE.Flush;
		}

		//Straight 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight].Count > 0)
		{
			attack_card_list = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.Straight]);
			return fcE_HAND_RANK_TYPE.Straight;
		}

		//Three of a Kind 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind].Count > 0)
		{
			attack_card_list = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.ThreeOfAKind]);
			return fcE_HAND_RANK_TYPE.ThreeOfAKind;
		}

		//Two Pair 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.OnePair].Count > 1)
		{
			List<List<fcDataInfoCard>> temp_list = _attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.OnePair];
			// Sorts the OnePair bucket in place by number, high first, and takes the top two:
			// pairs of 3, 9 and 12 give 12 and 9.
			temp_list.Sort((x, y) => { if (x[0].p_number > y[0].p_number) { return -1; } return x[0].p_number < y[0].p_number ? 1 : 0; });
			attack_card_list = new List<fcDataInfoCard>();
			attack_card_list.AddRange(temp_list[0]);
			attack_card_list.AddRange(temp_list[1]);
			return fcE_HAND_RANK_TYPE.TwoPair;
		}

		//One Pair 판별 
		if (_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.OnePair].Count > 0)
		{
			attack_card_list = _GetBestHandRankList(_attack_hand_rank_list[(int)fcE_HAND_RANK_TYPE.OnePair]);
			return fcE_HAND_RANK_TYPE.OnePair;
		}

		//High Card 판별 
		if (player_card_list.Count >= 7)
		{
			// HighCard is reported only for seven or more cards, returning all of them from high
			// to low; smaller sets with no combination fall through to None with the caller's own
			// list.
			attack_card_list = new List<fcDataInfoCard>();
			attack_card_list.AddRange(player_card_list);
			attack_card_list.Sort((x, y) => { if (x.p_number > y.p_number) { return -1; } return x.p_number < y.p_number ? 1 : 0; });
			return fcE_HAND_RANK_TYPE.HighCard;
		}
		attack_card_list = player_card_list;
		return fcE_HAND_RANK_TYPE.None;
	}

	/// <summary>
	/// Walks the high-to-low sorted list and keeps the latest run of consecutive numbers,
	/// restarting on a gap and stopping once five indices are held. A card equal to the number
	/// added last is skipped, so duplicates do not break a run, and with a type filter other types
	/// are ignored. Numbers 13,12,12,11,10,9 give indices 0,1,3,4,5 and start number 13. The index
	/// list must come in empty, since the first-card branch only runs on an empty list.
	/// </summary>
	private void _CheckStraight1(ref List<int> temp_attack_straight_index, ref int temp_attack_straight_start_number, fcE_CARD_TYPE check_card_type = fcE_CARD_TYPE.None)
	{
		int start_number = -1;
		for (int i = 0; i < _attack_number_sort_list.Count; ++i)
		{
			if (temp_attack_straight_index.Count <= 0)
			{
				if (check_card_type == fcE_CARD_TYPE.None || check_card_type == _attack_number_sort_list[i].p_card_type)
				{
					start_number = _attack_number_sort_list[i].p_number;
					temp_attack_straight_index.Add(i);
					temp_attack_straight_start_number = start_number;
				}
			}
			else if (_attack_number_sort_list[i].p_number == (start_number - 1))
			{
				if (check_card_type == fcE_CARD_TYPE.None || check_card_type == _attack_number_sort_list[i].p_card_type)
				{
					start_number = _attack_number_sort_list[i].p_number;
					temp_attack_straight_index.Add(i);
					if (temp_attack_straight_index.Count >= 5)
					{
						break;
					}
				}
			}
			else if (_attack_number_sort_list[i].p_number != start_number)
			{
				if (check_card_type == fcE_CARD_TYPE.None || check_card_type == _attack_number_sort_list[i].p_card_type)
				{
					temp_attack_straight_index.Clear();
					start_number = _attack_number_sort_list[i].p_number;
					temp_attack_straight_index.Add(i);
					temp_attack_straight_start_number = start_number;
				}
			}
		}
	}

	/// <summary>
	/// Drops entries whose _card_uid was already seen, logging each duplicate, then classifies the
	/// remaining card data.
	/// </summary>
	public fcE_HAND_RANK_TYPE GetCardAttackType(List<fcCardInfo> input_card_list, out List<fcDataInfoCard> attack_card_list)
	{
		List<int> temp_uid_list = new List<int>();
		List<fcDataInfoCard> check_playing_card_list = new List<fcDataInfoCard>();
		foreach (fcCardInfo card_info in input_card_list)
		{
			if (temp_uid_list.Contains(card_info._card_uid) == false)
			{
				check_playing_card_list.Add(card_info._data_card);
				temp_uid_list.Add(card_info._card_uid);
			}
			else
			{
				DEBUG.LogError("[GetCardAttackType]fcCardInfo Error - " + card_info._card_uid);
			}
		}
		return GetCardAttackType(check_playing_card_list, out attack_card_list);
	}

	/// <summary>
	/// Same as the fcCardInfo overload, deduplicating by p_card_uid.
	/// </summary>
	public fcE_HAND_RANK_TYPE GetCardAttackType(List<fcPlayingCard> input_card_list, out List<fcDataInfoCard> attack_card_list)
	{
		List<int> temp_uid_list = new List<int>();
		List<fcDataInfoCard> check_playing_card_list = new List<fcDataInfoCard>();
		foreach (fcPlayingCard playing_card in input_card_list)
		{
			if (temp_uid_list.Contains(playing_card.p_card_uid) == false)
			{
				check_playing_card_list.Add(playing_card.p_card_info);
				temp_uid_list.Add(playing_card.p_card_uid);
			}
			else
			{
				DEBUG.LogError("[GetCardAttackType]fcPlayingCard Error - " + playing_card.p_card_info);
			}
		}
		return GetCardAttackType(check_playing_card_list, out attack_card_list);
	}


	/// <summary>
	/// Five indices give their cards directly. Four indices whose first card is 5, with 14 as the
	/// highest sorted card, give the ace-low straight with that first sorted card added last, e.g.
	/// 5,4,3,2 then 14. Returns whether a candidate was added.
	/// </summary>
	private bool _CheckStraight2(ref List<int> attack_straight_index, ref List<List<fcDataInfoCard>> straight_card_list)
	{
		if (attack_straight_index.Count >= 5)
		{
			var list = new List<fcDataInfoCard>();
			for (int i = 0; i < attack_straight_index.Count; ++i)
			{
				list.Add(_attack_number_sort_list[attack_straight_index[i]]);
			}
			straight_card_list.Add(list);
			return true;
		}
		else if (attack_straight_index.Count == 4 && _attack_number_sort_list[attack_straight_index[0]].p_number == 5 && _attack_number_sort_list[0].p_number == 14)
		{
			var list = new List<fcDataInfoCard>();
			for (int i = 0; i < attack_straight_index.Count; ++i)
			{
				list.Add(_attack_number_sort_list[attack_straight_index[i]]);
			}
			list.Add(_attack_number_sort_list[0]);
			straight_card_list.Add(list);
			return true;
		}

		return false;
	}

	/// <summary>
	/// On equal first numbers the earlier group wins; an empty bucket gives null.
	/// </summary>
	private List<fcDataInfoCard> _GetBestHandRankList(List<List<fcDataInfoCard>> rank_list)
	{
		List<fcDataInfoCard> max_rank = null;
		foreach (List<fcDataInfoCard> rank in rank_list)
		{
			if (max_rank == null || rank[0].p_number > max_rank[0].p_number)
			{
				max_rank = rank;
			}
		}

		return max_rank;
	}

	/// <summary>
	/// Applies the buff percentage and then the turn percentage to the rank's base attack, each
	/// rounded up and compounding: base 100, buff 10 and turn 5 give 110, then 110 + ceil(5.5) =
	/// 116. Rates of zero or below are ignored, and a rank without data gives 0.
	/// </summary>
	static public int ComputeDamage(fcE_HAND_RANK_TYPE attack_type, int buff_rate, int turn_rate)
	{
		fcDataInfoHandRank data = fcDataManager.Instance.GetDataHandRank(attack_type);
		if (data != null)
		{
			int damage = data.p_attack;
			if (buff_rate > 0)
			{
				damage += Mathf.CeilToInt(damage * buff_rate * 0.01f);
			}
			if (turn_rate > 0)
			{
				damage += Mathf.CeilToInt(damage * turn_rate * 0.01f);
			}

			return damage;
		}
		return 0;
	}

	/// <summary>
	/// 현재 대상을 대상으로 스킬을 사용 가능한지 판단한다
	/// </summary>
	/// <param name="data_skill"></param>
	/// <param name="my"></param>
	/// <param name="target"></param>
	/// <returns></returns>
	static public bool IsUseSkill(fcDataInfoSkill data_skill, fcPlayer my, fcPlayer target)
	{
		// The same reference on both sides is refused, which also refuses two null players.
		if (my == target)
		{
			return false;
		}

		if (data_skill == null)
		{
			return false;
		}

		// GetCard, RandomCardType, RandomCardNumber and SelectCardType are refused at seven or
		// more held cards; ChangeMyCard checks the caller's cards when its target type is Me and
		// the target's otherwise; ChangeAllCard needs cards on both sides; RemoveCard and
		// ChangeSelectCard need target cards; ChangeMyAllCard and MoveToBank need the caller's
		// cards; ShowEnemyCard needs a target card with _is_show false; SetAttackBuff needs an own
		// card whose _attack_buff is zero or below. Types not listed are allowed.
		switch (data_skill.p_skill_type)
		{
			case fcE_SKILL_TYPE.GetCard:
			case fcE_SKILL_TYPE.RandomCardType:
			case fcE_SKILL_TYPE.RandomCardNumber:
			case fcE_SKILL_TYPE.SelectCardType:
				if (my.GetHaveCardCount() >= 7)
				{
					return false;
				}
				break;
			case fcE_SKILL_TYPE.ChangeMyCard:
				{
					if (data_skill.p_use_target_type == fcE_USE_TARGET_TYPE.Me)
					{
						if (my.GetHaveCardCount() <= 0)
						{
							return false;
						}
					}
					else
					{
						if (target == null)
						{
							return false;
						}
						if (target.GetHaveCardCount() <= 0)
						{
							return false;
						}
					}
				}
				break;
			case fcE_SKILL_TYPE.ChangeMyAllCard:
				{
					if (my.GetHaveCardCount() <= 0)
					{
						return false;
					}
				}
				break;
			case fcE_SKILL_TYPE.ChangeAllCard:
				{
					if (target == null)
					{
						return false;
					}
					if (my.GetHaveCardCount() <= 0 || target.GetHaveCardCount() <= 0)
					{
						return false;
					}
				}
				break;
			case fcE_SKILL_TYPE.RemoveCard:
				{
					if (target == null || target.GetHaveCardCount() <= 0)
					{
						return false;
					}
				}
				break;
			case fcE_SKILL_TYPE.ChangeSelectCard:
				{
					if (target == null)
					{
						return false;
					}
					if (target.GetHaveCardCount() <= 0)
					{
						return false;
					}
				}
				break;
			case fcE_SKILL_TYPE.MoveToBank:
				{
					if (my.GetHaveCardCount() <= 0)
					{
						return false;
					}
				}
				break;
			case fcE_SKILL_TYPE.ShowEnemyCard:
				{
					if (target == null)
					{
						return false;
					}

					int count = 0;
					List<fcCardInfo> card_list = target.p_card_list;
					foreach (fcCardInfo card in card_list)
					{
						if (card._is_show == false)
						{
							++count;
						}
					}

					if (count <= 0)
					{
						return false;
					}
				}
				break;
			case fcE_SKILL_TYPE.SetAttackBuff:
				{
					List<fcCardInfo> card_list = my.p_card_list;
					foreach (fcCardInfo card in card_list)
					{
						if (card._attack_buff <= 0)
						{
							return true;
						}
					}
				}
				return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the rank's display name, or an empty string when the rank has no data.
	/// </summary>
	static public string GetHandRankInfoString(fcE_HAND_RANK_TYPE rank_type)
	{
		fcDataInfoHandRank data = fcDataManager.Instance.GetDataHandRank(rank_type);
		if (data == null)
		{
			return string.Empty;
		}

		return data.p_name;
	}

	/// <summary>
	/// The label is the first card's number string and a space, then the rank name; RoyalFlush
	/// leaves out the number. With positive damage the GT_Damage text is appended and every
	/// {damage} in the builder is replaced by the value. The first card is read without a count
	/// check, so attack_card_list must hold a card unless the rank is RoyalFlush.
	/// </summary>
	static public string GetHandRankInfoString(fcE_HAND_RANK_TYPE attack_type, List<fcDataInfoCard> attack_card_list, int damage = 0)
	{
		StringBuilder sb = new StringBuilder();
		fcDataInfoHandRank data = fcDataManager.Instance.GetDataHandRank(attack_type);
		if (data != null)
		{
			sb.Reset();
			if (data.p_hand_rank_type != fcE_HAND_RANK_TYPE.RoyalFlush)
			{
				sb.Append(attack_card_list[0].p_number_string); sb.Append(" ");
			}
			sb.Append(data.p_name);
			if (damage > 0)
			{
				sb.AppendColor(" => [00ff00]", fcGameText.Instance.GetText("GT_Damage"));
				sb.Replace("{damage}", damage.ToString());
			}
			return sb.ToString();
		}
		return string.Empty;
	}

	//계산식 : (최종턴 - DataInt1값 => 계산했을 때 0이상인 값) / DataInt2(턴값) + 1 => 레벨 계산(계산했을 때 1이상인 값이 되야 함)	 => DataInt3(공격력 증가율) X (레벨계산값) => 턴 보정 공격력
	static public int ComputeTurnPlusAttackRate(int turn_count)
	{
		// Turns before the start turn give 0. The offset is capped at MaxTurnAttackUpLevel minus
		// 1, divided by the step value and raised by one to give a level, then multiplied by the
		// rate: start 10, step 5, cap 20, rate 3 and turn 22 give offset 12, level 3, result 9.
		// The step value must be non-zero, since integer division by zero throws.
		int calcTurnValue = turn_count - fcDataManager.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.TurnAttackUpStartTurnValue);
		if( calcTurnValue >= 0 )
		{
			if( calcTurnValue >= fcDataManager.Instance.GetDataInt1( fcE_OTHER_DATA_ONE_TYPE.MaxTurnAttackUpLevel ) - 1 )
			{
				calcTurnValue = fcDataManager.Instance.GetDataInt1( fcE_OTHER_DATA_ONE_TYPE.MaxTurnAttackUpLevel ) - 1;
			}
			int calcUpLevel = (calcTurnValue / fcDataManager.Instance.GetDataInt1( fcE_OTHER_DATA_ONE_TYPE.TurnAttackUpStepTurnValue )) + 1;

			return fcDataManager.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.TurnAttackUpAttackRate) * calcUpLevel;
		}

		return 0;
	}

	// 베팅금 계산 방법 -> 현재 베팅한 금액 / 10^(숫자 갯수 - 2) = 다음 베팅 가능한 숫자
	// 100 => 1~2~9, 10^(3-2) = 10 => 다음 베팅 가능한 숫자는 11
	// 1000 => 10~11~99, 10^(4-2) = 100 => 다음 베팅 가능한 숫자는 110
	static public long GetNextBettingGold(long current_betting_gold, int level = 1)
	{
		// The configured percentage is multiplied by level, so level 2 doubles the raise.
		int plus_rate = fcDataManager.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.BettingGoldPlusRate) * level;
		return _ComputeNextAttackBettingGold(current_betting_gold, plus_rate);
	}

	// 공격측 베팅
	static private long _ComputeNextAttackBettingGold(long current_betting_gold, long betting_rate)
	{
		/*
		 * 비율할 때 소숫점 표현을 하지 않고 계산하는 방법으로 하다보니 ((a / b ) * c = (a * c / b) 이다 단, b가 0이면 안됨)
			1.1 은 100분의 110 이다
			1.11 은 100분의 111 이다
			2.11 은 100분의 211 이다
		 */
		long nextGold = current_betting_gold + (current_betting_gold * betting_rate / 100);

		// 숫자 몇자리인지 계산하기
		int count = 0;
		// Counts decimal digits; zero or a negative amount gives a count of 0.
		long currentNum = nextGold;
		while (currentNum > 0)
		{
			currentNum /= 10;
			++count;
		}

		// 2의 경우 최하 시작 레벨이기 때문에 제곱 0 => 즉 소숫점을 제거하고 끝내버리면 되서 이후 작업을 할 필요가 없음
		long calcPlus = count - 2;
		if (calcPlus < 0)
		{
			calcPlus = 0;
		}
		// The divisor is 10 to the power of digits minus 2, at least 1, so the amount is rounded
		// half up to two leading digits: 1234 at rate 10 becomes 1357, divisor 100, then (1357 +
		// 50) / 100 * 100 = 1400. Amounts under 100 use divisor 1 and stay unchanged, since 5 * 1
		// / 10 is 0.
		currentNum = (long)(Mathf.Pow(10.0f, calcPlus));
		nextGold = ((nextGold + (5 * currentNum / 10)) / currentNum) * currentNum; // 반올림 처리, 10의 제곱값이라서 10으로 나누고 5를 더해주는것으로 100의 자리수에서 5라고 간주해서 반올림 해주면 됨

		return nextGold;
	}

	/// <summary>
	/// Returns 0 when the player has no gold. The first player starts from current_betting_gold and
	/// the other from last_betting_gold; the amount is capped by the player's gold and, for the
	/// first player only, by the target's gold, giving 0 when the target has none. A first player
	/// with 500, a target with 300 and current 1000 give 300.
	/// </summary>
	static public long GetCalculateCurrentBettingGold( fcPlayer player, fcPlayer target_player, long current_betting_gold, long last_betting_gold)
	{
		if (player.p_game_gold <= 0)
		{
			return 0;
		}

		long calc_gold = current_betting_gold;
		if (player.p_first_player == false)
		{
			calc_gold = last_betting_gold;
		}
		
		if (calc_gold > player.p_game_gold)
		{
			calc_gold = player.p_game_gold;
		}

		//공격측은 상대의 금액도 체크해 줘야 한다.
		if (player.p_first_player == true)
		{
			if (target_player.p_game_gold <= 0)
			{
				return 0;
			}
			if (calc_gold > target_player.p_game_gold)
			{
				calc_gold = target_player.p_game_gold;
			}
		}

		return calc_gold;
	}

	/// <summary>
	/// 다음 베팅 금액 계산
	/// </summary>
	/// <param name="player"></param>
	/// <param name="target_player"></param>
	/// <param name="current_betting_gold"></param>
	/// <param name="next_betting_gold"></param>
	/// <returns></returns>
	static public long GetCalculateNextBettingGold(fcPlayer player, fcPlayer target_player, long current_betting_gold, long next_betting_gold)
	{
		if (player == null || target_player == null)
		{
			return 0;
		}

		if (target_player.p_game_gold <= 0)
		{
			return 0;
		}
		
		// Returns 0 when the player can afford neither the requested amount nor the minimum raise
		// that GetNextBettingGold derives from current_betting_gold.
		if( player.p_game_gold < next_betting_gold && player.p_game_gold < GetNextBettingGold(current_betting_gold) )
		{
			return 0;
		}

		// Capped by the player's gold; the first player is further capped by the target's gold.
		long calc_gold = next_betting_gold;
		
		if (calc_gold > player.p_game_gold)
		{
			calc_gold = player.p_game_gold;
		}

		//공격측은 상대의 금액도 체크해 줘야 한다.
		if (player.p_first_player == true)
		{
			if (calc_gold > target_player.p_game_gold)
			{
				calc_gold = target_player.p_game_gold;
			}
		}
		else
		{
			//방어측에서 이긴 경우 다음 금액을 넘어가는지 체크해 줘야 한다
			//상대 금액이 부족한 경우엔 상대 소지금액으로 변경되어서 보내지니까 반대로 체크해서..
			long add_gold = calc_gold - current_betting_gold;
			// Only the raise above current_betting_gold is capped by the target's gold: current
			// 1000, next 1500 and target gold 300 give a raise of 500 cut to 300, so the result is
			// 1300.
			if ( add_gold > target_player.p_game_gold)
			{
				add_gold = target_player.p_game_gold;			
			}
			calc_gold = current_betting_gold + add_gold;
		}

		return calc_gold;
	}

}
