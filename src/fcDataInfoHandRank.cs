using UnityEngine;
using System;

/// <summary>
/// 한게임 한판 턴의 등급 정보 구조체
/// </summary>
public class fcDataInfoHandRank : fcDataInfoBase 
{
	// ----- [private] 멤버 변수 ----- //
	private fcE_HAND_RANK_TYPE	_hand_rank_type;		// hand rank type
	private int					_attack;				// 어텍대미지
	private int					_jackpot_save_reward_rate;// 잭팟 저금이자
	private string				_desc		= string.Empty;		// 대사 value
	private string				_desc_key	= string.Empty;		// 대사 key
	private string				_icon		= string.Empty;		// 아이콘

	// ----- [public] 프로퍼티 셋팅 ----- //
	public fcE_HAND_RANK_TYPE p_hand_rank_type
	{
		get { return _hand_rank_type; }
	}
	public string p_desc
	{
		get { return _desc; }
	}
	public string p_icon
	{
		get { return _icon; }
	}
	public int p_attack
	{
		get { return _attack; }
	}
	public int p_jackpot_save_reward_rate
	{
		get { return _jackpot_save_reward_rate; }
	}

	// ----- [public] 기본 override 함수 ----- //

	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		// hand rank 타입
		string hand_rank_string = string.Empty;
		if(!dataSheet.GetData("Type", ref hand_rank_string))
			return false;
        _hand_rank_type = (fcE_HAND_RANK_TYPE)fcDataEnumType<fcE_HAND_RANK_TYPE>.Convert(hand_rank_string);

		// 공격력
		if(!dataSheet.GetData("Attack", ref _attack))
			return false;

		// 대사 key
		if(!dataSheet.GetData("Desc", ref _desc_key, true))
			return false;

		// jackpot save rate
		if(!dataSheet.GetData("JackpotSaveRewardRate", ref _jackpot_save_reward_rate))
			return false;

		// 아이콘
		if(!dataSheet.GetData("Icon", ref _icon))
			return false;

		return true;
	}
	public override bool Load_Trans(fcDataSheet dataSheet, bool load_text = true)
	{
		Load_Trans_String(dataSheet, "Name", ref _name_key, ref _name, load_text);
		// Both lookups ignore their results, so missing text leaves the names empty without
		// failing the load.
		Load_Trans_String(dataSheet, "Desc", ref _desc_key, ref _desc, load_text);
		return true;
	}
	// 내부 value 체크용
	// ex : 서버와 클라의 데이타시트 정보가 일치하는가
	public override bool DoAfterLoad()
	{
		return true;
	}
}
