/// <summary>
/// 랭킹 하나의 정보 클래스.
/// </summary>
public class fcDataInfoRanking : fcDataInfoBase
{
	//	보상 개수
	private const int REWARD_COUNT	= 3;

	private int						_season_no				= 0;	//	시즌 번호.
	private long					_start_time				= 0;	//	시작 시간.
	private long					_end_time				= 0;	//	종료 시간.
	private fcE_RANKING_TYPE		_ranking_type;	//	랭킹 타입.
	private fcE_RANKING_SCORE_TYPE	_ranking_score_type;	//	스코어 타입.
	/// <summary>
	/// Both arrays hold REWARD_COUNT slots. Slot i pairs with the column "Reward_" + (i + 1), so
	/// slot 0 reads Reward_1.
	/// </summary>
	private int[]					_reward_key				= new int[REWARD_COUNT];		//	아이템 키.
	private fcDataInfoItem[]		_reward_item_datas		= new fcDataInfoItem[ REWARD_COUNT ];	//	아이템 데이터.


	public int						p_season_no			{ get{ return _season_no; } }
	public long						p_start_time		{ get{ return _start_time; } }
	public long						p_end_time			{ get{ return _end_time; } }
	public fcE_RANKING_TYPE			p_ranking_type		{ get{ return _ranking_type; } }
	public fcE_RANKING_SCORE_TYPE	p_ranking_score_type	{ get{ return _ranking_score_type; } }
	public fcDataInfoItem[]			p_reward_item_datas	{ get{ return _reward_item_datas; } }



	#region Base Method
	//	로드.
	public override bool Load( fcDataSheet dataSheet )
	{
		if ( base.Load( dataSheet ) == false )			return false;
		if ( dataSheet.GetData( "SeasonNo", ref _season_no ) == false )			return false;
		if ( dataSheet.GetData( "StartTime", ref _start_time ) == false )			return false;
		if ( dataSheet.GetData( "EndTime", ref _end_time ) == false )			return false;
		
		string strDataType = string.Empty;
		if ( dataSheet.GetData( "RankType", ref strDataType ) == false )		return false;
		// strDataType is reused for the score type column below.
		_ranking_type = fcDataEnumType<fcE_RANKING_TYPE>.Convert( strDataType );

		if ( dataSheet.GetData( "ScoreType", ref strDataType ) == false )		return false;
		_ranking_score_type = fcDataEnumType<fcE_RANKING_SCORE_TYPE>.Convert( strDataType );
		
		for ( int i = 0; i < REWARD_COUNT; i++ )
		{
			// A missing or mistyped Reward_1 to Reward_3 column aborts the load.
			if ( dataSheet.GetData( "Reward_" + (i + 1), ref _reward_key[ i ] ) == false )		return false;
			// Item data is cleared so that only DoAfterLoad sets it.
			_reward_item_datas[ i ] = null;
		}


		return true;
	}
	
	//	로드.
	public override bool Load_Trans( fcDataSheet dataSheet, bool load_text = true )
	{
		// Reads no translated columns and always succeeds.
		return true;
	}

	//	로드 후 처리
	public override bool DoAfterLoad()
	{
		for ( int i = 0; i < REWARD_COUNT; i++ )
		{
			// A key of 0 or less marks an empty slot, whose item stays null. Any positive key must
			// resolve to an item.
			if ( _reward_key[ i ] > 0 )
			{
				_reward_item_datas[ i ] = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>( _reward_key[ i ], fcE_DATAINFO_TYPE.Item );
				if ( _reward_item_datas[ i ] == null )
				{
					PrintError( "Can not find RewardItem[Reward_" + (i + 1) + "] - " +  _reward_key[ i ] );
					return false;
				}
			}
		}

		return true;
	}
	#endregion
}
