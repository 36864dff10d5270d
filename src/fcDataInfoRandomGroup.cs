/*
 * Holds one reward row of a random group: main group, sub group and the item entry, each with its
 * own rate and random type. Load reads the columns, scales fractional rates by 1000 when the
 * governing random type is RandomEach and otherwise truncates them to plain counts, and then adds
 * the row to the data manager's random group list. DoAfterLoad must run next, because it resolves
 * the item that GetRewardData copies into each reward. IsRate rolls a chance against
 * MAX_RANDOM_RATE_VALUE, using the scaled _rate.
 */
using UnityEngine;

/// <summary>
/// 랜덤 그룹 데이터 정보 클래스.
/// </summary>
public class fcDataInfoRandomGroup : fcDataInfoBase
{
	/// <summary>
	/// Turns a sheet rate into an integer, e.g. 12.5 becomes 12500. A sheet rate of 100 therefore
	/// becomes 100000, which IsRate treats as certain.
	/// </summary>
	public const float			RANDOM_RATE_VALUE		= 1000.0f;		//	랜덤 레이트.
	/// <summary>
	/// IsRate rolls in the range 0 to 99999, and a _rate at or above this value always passes.
	/// </summary>
	public const int			MAX_RANDOM_RATE_VALUE	= 100000;		//	최대 레이트.


	private int						_main_group_key	= 0;					//	메인 그룹 번호, 메인 그룹의 최대치(값)이 들어간다.
	/// <summary>
	/// Count is only a placeholder until Load converts the MainRandomType column.
	/// </summary>
	private fcE_RANDOM_GROUP_TYPE	_main_random_type		= fcE_RANDOM_GROUP_TYPE.Count;	//	메인 보상등장 방식.
	private int						_main_group_rate	= 0;	//	메인 보상 등장 비율
	private int						_sub_group_key	= 0;		//	보상 세부적인 그룹
	private fcE_RANDOM_GROUP_TYPE	_sub_random_type		= fcE_RANDOM_GROUP_TYPE.Count;	//	세부 등장방식
	private int						_sub_group_rate	= 0;	//	보상 그룹 비율
	private int						_rate			= 0;		//	보상 비율
	private fcE_RANDOM_GROUP_ITEM_TYPE		_item_type		= fcE_RANDOM_GROUP_ITEM_TYPE.Count;		//	아이템 등장방식
	private int						_item_key		= 0;		//	아이템 키
	private fcDataInfoItem			_data_item		= null;		//	아이템.
	private long					_count			= 0;		//	보상 수량.



	public int						p_main_group_key	{ get{ return _main_group_key; } }
	public int						p_main_group_rate	{ get{ return _main_group_rate; } }
	public fcE_RANDOM_GROUP_TYPE	p_main_random_type	{ get{ return _main_random_type; } }
	public int						p_sub_group_key		{ get{ return _sub_group_key; } }
	public int						p_sub_group_rate	{ get{ return _sub_group_rate; } }
	public fcE_RANDOM_GROUP_TYPE	p_sub_random_type	{ get{ return _sub_random_type; } }
	public int						p_rate				{ get{ return _rate; } }
	public fcE_RANDOM_GROUP_ITEM_TYPE		p_item_type			{ get{ return _item_type; } }
	public int						p_item_key			{ get{ return _item_key; } }
	public fcDataInfoItem			p_data_item			{ get{ return _data_item; } }
	public long						p_count				{ get{ return _count; } }


	#region Base Method
	//	로드.
	public override bool Load( fcDataSheet dataSheet )
	{
		if ( base.Load( dataSheet ) == false )			return false;

		//	---------------------------------------------------------------
		if ( dataSheet.GetData( "MainGroupKey", ref _main_group_key ) == false )		return false;

		float fGroupRate = 0.0f;
		if ( dataSheet.GetData( "MainGroupRate", ref fGroupRate ) == false )		return false;
		// The main rate is always scaled, whatever the random type, and the cast truncates: 0.0125
		// × 1000 = 12.5 becomes 12.
		_main_group_rate = (int)( fGroupRate * RANDOM_RATE_VALUE );		//	메인 보상 비율.

		string strTempsubRandomType = string.Empty;
		if ( dataSheet.GetData( "MainRandomType", ref strTempsubRandomType ) == false )		return false;
		_main_random_type = fcDataEnumType<fcE_RANDOM_GROUP_TYPE>.Convert( strTempsubRandomType );		//	메인 보상 등장 방식.


		//	---------------------------------------------------------------
		if ( dataSheet.GetData( "SubGroupKey", ref _sub_group_key ) == false )			return false;
		// fGroupRate is reused here. The main rate has already been stored, so overwriting it is
		// harmless.
		if ( dataSheet.GetData( "SubGroupRate", ref fGroupRate ) == false )			return false;


		//	보상 등장 방식에 따라..
		if(_main_random_type == fcE_RANDOM_GROUP_TYPE.RandomEach) {
			_sub_group_rate = (int)( fGroupRate * RANDOM_RATE_VALUE );	// 각각 보상은 레이트값을 사용한다.
		}
		else {
			_sub_group_rate = (int)fGroupRate;			// 조건이나 골드보상은 카운트를 사용한다.
		}

		if ( dataSheet.GetData( "SubRandomType", ref strTempsubRandomType ) == false )			return false;
		_sub_random_type = fcDataEnumType<fcE_RANDOM_GROUP_TYPE>.Convert( strTempsubRandomType );


		//	---------------------------------------------------------------
		if ( dataSheet.GetData( "Rate", ref fGroupRate ) == false )		return false;

		//	보상 등장 방식에 따라..
		if(_sub_random_type == fcE_RANDOM_GROUP_TYPE.RandomEach) {
			// Same rule as the sub rate, but governed by the sub random type read just above.
			_rate = (int)( fGroupRate * RANDOM_RATE_VALUE );	// 각각 보상은 레이트값을 사용한다.
		}
		else {
			_rate = (int)fGroupRate;			// 조건이나 골드보상은 카운트를 사용한다.
		}

		string strType = string.Empty;
		if ( dataSheet.GetData( "ItemType", ref strType ) == false )		return false;
		_item_type = fcDataEnumType<fcE_RANDOM_GROUP_ITEM_TYPE>.Convert( strType );


		if ( dataSheet.GetData( "ItemKey", ref _item_key ) == false )		return false;
		if ( dataSheet.GetData( "Count", ref _count ) == false )			return false;
		
		
		// The row joins the list before its item is checked. A later DoAfterLoad failure does not
		// take it out again.
		fcSingleton<fcDataManager>.Instance.AddRandomGroupList( this );
		return true;
	}


	//	로드 후 처리
	public override bool DoAfterLoad()
	{
		// Every row needs a resolvable item. Unlike the quest reward key, a zero key gets no
		// exemption here.
		_data_item = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>( _item_key, fcE_DATAINFO_TYPE.Item );
		if ( _data_item == null )
		{
			PrintError( "Can not find item key : " + _item_key );
			return false;
		}

		// Items flagged as default are rejected as rewards even when they exist.
		if ( _data_item.p_is_default == true )
		{
			PrintError( "Can not use [Default] Item : " + _item_key );
			return false;
		}

		return true;
	}
	#endregion


	/// <summary>
	/// 랜덤 조건이 성립되는지.
	/// </summary>
	/// <returns></returns>
	public bool IsRate()
	{
		//	rate가 정한 수치값 미만일 경우에 해당되고 아니면 성립되지 않는다.
		if ( _rate < MAX_RANDOM_RATE_VALUE && UnityEngine.Random.Range( 0, MAX_RANDOM_RATE_VALUE ) >= _rate )
			return false;

		// Reached when _rate is at least 100000 or the roll in [0, 100000) is below _rate. For
		// example, _rate 25000 passes on rolls 0 to 24999, which is 25%.
		return true;
	}

	/// <summary>
	/// Builds a new reward each call, with the item resolved by DoAfterLoad, so it is null if
	/// DoAfterLoad never succeeded.
	/// </summary>
	public fcRewardData GetRewardData( long player_exp )
	{
		fcRewardData reward_data = new fcRewardData();
		reward_data._data_item = _data_item;
		switch ( _item_type )
		{
		// Item rows give the fixed sheet count.
		case fcE_RANDOM_GROUP_ITEM_TYPE.Item: reward_data._count = _count; break;
		// ItemRate rows ask the data manager for a gold amount, passing the player's exp and
		// _count cast to int.
		case fcE_RANDOM_GROUP_ITEM_TYPE.ItemRate: reward_data._count = fcSingleton<fcDataManager>.Instance.GetRewardGold( player_exp, (int)_count ); break;
		}

		// For any other item type the count is not set here and keeps fcRewardData's own default.
		return reward_data;
	}
}
