using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 미션 정보 구조체
/// </summary>
public class fcDataInfoMission : fcDataInfoBase 
{
	// ----- [private] 멤버 변수 ----- //
	private fcE_BATTLE_TYPE		_battle_type;			// 배틀타입
	private long				_base_gold;				// 베이스 금액
	private long				_enter_gold;			// 입장 금액
	private long				_exp;					// 경험치
	private long				_enter_exp;				// 입장 경험치
	private bool				_easy_mode;				// 게임 플레이
	private int					_sort;					// 정렬
	private int					_jackpot_reward_rate;	// 잭팟 비율
	private int					_reward_group_key;		// 보상 리스트
	private fcRandomGroup		_reward_group;			// 보상 리스트

	private int					_default_image_rate;	// 디폴트 이미지 확률
	private bool				_is_matching;			// 매칭이 도입되었는가
	private string				_image							= string.Empty;		// 이미지
	private string				_background_scene_name			= string.Empty;		// 배경 이미지
	private string				_color							= string.Empty;		// 텍스트 색상
	private string				_bgm							= string.Empty;		// 배경 음악
	// ----- [public] 프로퍼티 셋팅 ----- //
	public fcE_BATTLE_TYPE p_battle_type
	{
		get { return _battle_type; }
	}
	public long p_base_gold
	{
		get { return _base_gold; }
	}
	public long p_enter_gold
	{
		get { return _enter_gold; }
	}
	public long p_exp
	{
		get { return _exp; }
	}
	public long p_enter_exp
	{
		get { return _enter_exp; }
	}
	public bool p_easy_mode
	{
		get { return _easy_mode; }
	}
	public long p_sort
	{
		get { return _sort; }
	}
	// new 유정인가?
	public bool p_is_new_player_mode
	{
		// A League mission with an entry exp of 0 counts as new-player mode.
		get { return p_battle_type == fcE_BATTLE_TYPE.League && _enter_exp == 0; }
	}
	public int p_jackpot_reward_rate
	{
		get { return _jackpot_reward_rate; }
	}
	public int p_reward_group_key
	{
		get { return _reward_group_key; }
	}
	public int p_default_image_rate
	{
		get { return _default_image_rate; }
	}
	public string p_image
	{
		get { return _image; }
	}
	public string p_background_scene_name
	{
		get { return _background_scene_name; }
	}
	public bool p_is_matching
	{
		get { return _is_matching; }
	}
	public string p_color
	{
		get { return _color; }
	}
	public string p_bgm
	{
		get { return _bgm;  }
	}
	// ----- [public] 기본 override 함수 ----- //
	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		// 배틀 타입
		string battle_type_string = string.Empty;
		if(!dataSheet.GetData("BattleType", ref battle_type_string))
			return false;
		_battle_type = (fcE_BATTLE_TYPE)fcDataEnumType<fcE_BATTLE_TYPE>.Convert(battle_type_string);

		// 베이스 금액
		if(!dataSheet.GetData("BaseGold", ref _base_gold))
			return false;
		// 입장 금액
		if(!dataSheet.GetData("EnterGold", ref _enter_gold))
			return false;
		//경험치
		if(!dataSheet.GetData("Exp", ref _exp))
			return false;
		//쉬운 모드
		if(!dataSheet.GetData("EasyMode", ref _easy_mode))
			return false;
		//입장 경험치
		if(!dataSheet.GetData("EnterExp", ref _enter_exp))
			return false;
		//정렬
		if(!dataSheet.GetData("Sort", ref _sort))
			return false;
		// 잭팟 확률
		if(!dataSheet.GetData("JackpotRewardRate", ref _jackpot_reward_rate))
			return false;
		//보상 그룹 key
		if(!dataSheet.GetData("RewardGroupKey", ref _reward_group_key))
			return false;
		// 이미지 for default
		if(!dataSheet.GetData("DefaultImageRate", ref _default_image_rate))
			return false;
		// 이미지
		if(!dataSheet.GetData("Image", ref _image))
			return false;
		// 배경 이미지 for default
		if(!dataSheet.GetData("BackgroundSceneName", ref _background_scene_name))
			return false;
		// 텍스트 색상
		if(!dataSheet.GetData("Color", ref _color))
			return false;
		// 배경 음악
		if(!dataSheet.GetData("BGM", ref _bgm))
			return false;

		// 서버 검증을 위해 추가함
		fcSingleton<fcDataManager>.Instance.AddMIssionList(this);

		return true;
	}
	public override bool Load_Trans(fcDataSheet dataSheet, bool load_text = true)
	{
		Load_Trans_String(dataSheet, "Name", ref _name_key, ref _name, load_text);
		return true;
	}
	// 내부 value 체크용
	// ex : 서버와 클라의 데이타시트 정보가 일치하는가
	public override bool DoAfterLoad()
	{
		// r mission
		// - 보상 설정
		if(_reward_group_key > 0)
		{
			_reward_group = fcSingleton<fcDataManager>.Instance.GetRandomGroup(_reward_group_key);
			if(_reward_group == null)
			{
				PrintError("Can not find RewardGroupKey - " + _reward_group_key);
				return false;
			}
		}

		// 전투 타입 체크
		switch(p_battle_type)
		{
		case fcE_BATTLE_TYPE.Friend :
		case fcE_BATTLE_TYPE.League :
			_is_matching = true;
			break;
		}

		return true;
	}

	public List<fcRewardData> GetRewardList(long player_exp)
	{
		if(_reward_group == null)
			return null;
		
		return _reward_group.GetRewardList(player_exp);
	}
	public fcRandomGroup GetRewardGroup()
	{
		return _reward_group;
	}

	public bool CheckEnterGold(long player_gold)
	{
		// 플레이어가 보유한 골드가 입장 금액을 넘어야 한다
		if(_battle_type != fcE_BATTLE_TYPE.League)
			return true;

		if((_enter_gold > 0) && (_enter_gold > player_gold))
			return false;

		return true;
	}
	public bool CheckEnterExp(long player_exp)
	{
		// 플레이어 경험치가 미션의 입장 경험치를 넘어야 한다
		return _enter_exp <= player_exp;
	}
}
