using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 아이템 정보 구조체
/// </summary>
public class fcDataInfoItem : fcDataInfoBase 
{
	// ----- [private] 멤버 변수 ----- //
	private fcE_ITEM_TYPE		_item_type;				// 아이템 타입
	private fcE_ITEM_COUNT_TYPE	_count_type;			// 계산 타입

	private int					_main_key;				// 자신 key
	private int					_param1;				// 아이템 타입에 따른 매개변수
	private fcRandomGroup		_reward_group;			// 만약 랜덤이라면 참조할 random group
	private int					_time;					// 아이템 사용 시간
	private bool				_is_default;			// 지급 기본 여부

	private bool				_is_active = true;		// 활성도
	private int					_max_count;				// 갯수 제한
	private int					_sort;					// 정렬
	private string				_image		= string.Empty;		// 이미지
	private string				_desc		= string.Empty;		// 아이템 설명 trans key
	private string				_emoticon_rsc_name		= string.Empty;		// 구매시 이모티콘

	// ----- [public] 프로퍼티 셋팅 ----- //
	public fcE_ITEM_TYPE p_item_type
	{
		get { return _item_type; }
	}
	public fcE_ITEM_COUNT_TYPE p_count_type
	{
		get { return _count_type; }
	}
	public int p_param1
	{
		get { return _param1; }
	}
	public int p_time
	{
		get { return _time; }
	}
	public bool p_is_default
	{
		get { return _is_default; }
	}
	public bool p_is_active
	{
		get { return _is_active; }
	}
	public int p_max_count
	{
		get { return _max_count; }
	}
	public int p_sort
	{
		get { return _sort; }
	}
	public string p_image
	{
		get { return _image; }
	}
	public string p_desc
	{
		get { return _desc; }
	}
	public string p_emoticon_rsc_name
	{
		get { return _emoticon_rsc_name; }
	}

	// ----- [public] 기본 override 함수 ----- //

	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		// huge type
		string type_string = string.Empty;
		if(!dataSheet.GetData("ItemType", ref type_string))
			return false;
		_item_type = (fcE_ITEM_TYPE)fcDataEnumType<fcE_ITEM_TYPE>.Convert(type_string);

		// type_string is reused here; the value it held for ItemType has already been consumed
		// above.
		if(!dataSheet.GetData("CountType", ref type_string))
			return false;
		_count_type = (fcE_ITEM_COUNT_TYPE)fcDataEnumType<fcE_ITEM_COUNT_TYPE>.Convert(type_string);

		if(!dataSheet.GetData("MainKey", ref _main_key))
			return false;

		// par
		if(!dataSheet.GetData("Param1", ref _param1))
			return false;

		// 시간
		if(!dataSheet.GetData("Time", ref _time))
			return false;
		// default
		if(!dataSheet.GetData("Default", ref _is_default))
			return false;

		// 활성도
		if(!dataSheet.GetData("Active", ref _is_active))
			return false;
		// 최대 갯수
		if(!dataSheet.GetData("MaxCount", ref _max_count))
			return false;
		// 정렬
		if(!dataSheet.GetData("Sort", ref _sort))
			return false;
		// 이미지
		if(!dataSheet.GetData("Image", ref _image))
			return false;
		// 대사
		if(!dataSheet.GetData("Desc", ref _desc))
			return false;

		// 구매시 이모티콘
		if(!dataSheet.GetData("Emoticon", ref _emoticon_rsc_name))
			return false;

		// 아이템은 한 종류 밖에 없으므로 여기에 그냥 추가한다
        fcSingleton<fcDataManager>.Instance.SetItemKeyInfo(this);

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
		// 펜션 -> 랜덤 그룹
		if(_item_type == fcE_ITEM_TYPE.Pension)
		{
			// For Pension, Param1 is an item key, and the reward group comes from that item's own
			// Param1. A missing item throws here instead of being reported.
			_reward_group = fcSingleton<fcDataManager>.Instance.GetRandomGroup(fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(_param1, fcE_DATAINFO_TYPE.Item).p_param1);
			if(_reward_group == null)
			{
				PrintError("Can not find RewardGroup[Param1] - " + _param1);
				return false;
			}
		}
		else if(_item_type == fcE_ITEM_TYPE.Use)
		{
			// For a Use item, Param1 is itself the reward group key.
			_reward_group = fcSingleton<fcDataManager>.Instance.GetRandomGroup(p_param1);
			if(_reward_group == null)
			{
				PrintError("Can not find RewardGroup[Param1] - " + _param1);
				return false;
			}
		}
		return true;
	}

	// 보상 리스트
	public List<fcRewardData> GetRewardList(long player_exp)
	{
		// Items other than Pension and Use have no reward group, so this returns null.
		if(_reward_group == null)
			return null;
		
		return _reward_group.GetRewardList(player_exp);
	}
	// 펜션 그룹 아이템 보상 값
	public long GetRewardGoldValue(long player_exp)
	{
		List<fcRewardData> reward_list = GetRewardList(player_exp);
		if(reward_list == null)
			return 0;
		
		// Only the first Gold entry is returned; 0 is returned when there is no Gold entry or no
		// group.
		foreach(fcRewardData it in reward_list)
		{
			if(it._data_item.p_item_type == fcE_ITEM_TYPE.Gold)
				return it._count;
		}
		
		return 0; // 없음
	}
}
