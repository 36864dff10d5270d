/*
 * Holds at most one attack record for a battle. AddAttackInfo replaces whatever record was stored,
 * GetAttackInfo returns that same reference, and Init drops it back to null.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcBattleAttackData
{
	public class fcAttackInfo
	{
		public List<fcDataInfoCard> _attack_card_list;
		public List<int> _buff_list;
		public fcE_HAND_RANK_TYPE _attack_hand_rank_type;
		public fcPlayer _attacker_player;
		public fcPlayer _target_player;
		public int _damage;

		/// <summary>
		/// Clears every field except _buff_list, which keeps whatever list it held before.
		/// </summary>
		public void Init()
		{
			_attack_card_list = null;
            _attack_hand_rank_type = fcE_HAND_RANK_TYPE.None;
			_attacker_player = null;
			_target_player = null;
			_damage = 0;
		}
	}

	fcAttackInfo _attack_info;

	public fcBattleAttackData()
	{
		
	}

	public void Init()
	{
		_attack_info = null;
	}

	public void AddAttackInfo(fcAttackInfo attack_info)
	{
		_attack_info = attack_info;
	}

	public fcAttackInfo GetAttackInfo()
	{
		return _attack_info;
	}
}
