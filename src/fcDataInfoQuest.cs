/*
 * Holds one quest row from a data sheet and turns it into display text and a reward lookup. Load
 * reads the quest columns in a fixed order, stops with false at the first column that cannot be
 * read, and only then adds itself to the data manager's quest list. Load_Trans fills the
 * translated name and description, then fills their placeholders from _param or _max_count
 * depending on the quest type. For SeasonRank quests it also checks _max_count against the season
 * rank table. DoAfterLoad resolves the reward group key, and GetRewardList only returns rewards
 * once that has succeeded.
 */
using System.Collections.Generic;

/// <summary>
/// 퀘스트 데이터 정보 클래스.
/// </summary>
public class fcDataInfoQuest : fcDataInfoBase
{

	private fcE_QUEST_TYPE	_quest_type;		//	퀘스트 타입.
	private int				_quest_key		= 0;		//	퀘스트 키
	private int				_level			= 0;		//	단계
	private long			_max_count		= 0;		//	최대 진행값
	private string			_param			= string.Empty;		//	매개 변수.
	private int				_reward_group_key	= 0;	//	퀘스트 보상 그룹
	/// <summary>
	/// Stays null until DoAfterLoad finds a group for a positive _reward_group_key, and stays null
	/// for a key of 0 or less.
	/// </summary>
	private fcRandomGroup	_reward_group		= null;	//	보상 그룹 데이터.
	private int				_order			= 0;		//	순서
	private string			_desc_key		= string.Empty;	//	설명.
	private string			_desc			= string.Empty;	//	설명.
	private string			_icon			= string.Empty;		//	아이콘.
	private string			_icon_bg		= string.Empty;		//	배경 아이콘.


	public fcE_QUEST_TYPE p_quest_type { get { return _quest_type; } }
	public int p_quest_key { get { return _quest_key; } }
	public int p_level { get { return _level; } }
	public long p_max_count { get { return _max_count; } }
	public string p_param { get { return _param; } }
	public int p_order { get { return _order; } }
	public string p_desc { get { return _desc; } }
	public string p_icon { get { return _icon; } }
	public string p_icon_bg { get { return _icon_bg; } }


	#region Base Method
	//	로드.
	public override bool Load( fcDataSheet dataSheet )
	{
		if ( base.Load( dataSheet ) == false )			return false;
		if ( dataSheet.GetData( "Level", ref _level ) == false)				return false;
		if ( dataSheet.GetData( "QuestKey", ref _quest_key ) == false )		return false;

		string strTemp = string.Empty;
		if ( dataSheet.GetData( "QuestType", ref strTemp ) == false )		return false;
		_quest_type = fcDataEnumType<fcE_QUEST_TYPE>.Convert( strTemp );
		
		if ( dataSheet.GetData( "MaxCount", ref _max_count ) == false )							return false;
		if ( dataSheet.GetData( "Param", ref _param ) == false )			return false;
		if ( dataSheet.GetData( "RewardGroupKey", ref _reward_group_key ) == false)		return false;
		if ( dataSheet.GetData( "Order", ref _order ) == false )							return false;
		if ( dataSheet.GetData( "Icon", ref _icon ) == false )							return false;
		if ( dataSheet.GetData( "IconBg", ref _icon_bg ) == false )						return false;

		// Passing true makes GetData accept only a STRINGTRANS column. A row with no entry in that
		// column still succeeds and yields an empty key.
		if ( dataSheet.GetData( "Desc", ref _desc_key, true ) == false )				return false;
		
		
		// Reached only after every column above was read, so a row that fails partway is never put
		// in the quest list.
		fcSingleton<fcDataManager>.Instance.AddQuestList( this );
		return true;
	}
	
	//	로드.
	public override bool Load_Trans( fcDataSheet dataSheet, bool load_text = true )
	{
		Load_Trans_String( dataSheet, "Name", ref _name_key, ref _name, load_text );
		Load_Trans_String( dataSheet, "Desc", ref _desc_key, ref _desc, load_text );

		// With load_text false no placeholder is filled and the SeasonRank check is skipped, so
		// this method then always returns true.
		if(load_text == true)
		{
			if(_quest_type == fcE_QUEST_TYPE.AttackHandRank)
			{
				// The text key is built from the parameter, e.g. _param "3" gives "GT_HandRank_3".
				// The result replaces {name} in both name and description.
				var localization = fcSingleton<fcGameText>.Instance.GetText("GT_HandRank_" + _param);
				_name = _name.Replace("{name}", localization);
				_desc = _desc.Replace("{name}", localization);
			}
			else if(_quest_type == fcE_QUEST_TYPE.WinHpOver || _quest_type == fcE_QUEST_TYPE.WinHpBelow)
			{
				_name = _name.Replace("{hp}", _param);
				_desc = _desc.Replace("{hp}", _param);
			}
			else if(_quest_type == fcE_QUEST_TYPE.WinLeague && _param.Equals(string.Empty).Equals(false))
			{
				var all_mission = fcSingleton<fcDataManager>.Instance.GetMissionDataList(fcE_BATTLE_TYPE.League);
				foreach (var mission in all_mission)
				{
					// Matches when the mission key's string and _param have equal hash codes, e.g.
					// mission key 12 against _param "12". The first match found stops the search.
					if(mission.p_key.ToString().GetHashCode() == _param.GetHashCode()) 
					{
						_name = _name.Replace("{name}", mission.p_name);
						_desc = _desc.Replace("{name}", mission.p_name);
						break;
					}
				}
			}
			else if(p_quest_type == fcE_QUEST_TYPE.SeasonRank)
			{
				// For SeasonRank the translated description itself is the rank name, and it goes
				// into {rank} in the name.
				_name = _name.Replace("{rank}", _desc);

				var rank_list = fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo();
				foreach(var rank_info in rank_list)
				{
					// Only rank entries whose name equals the description are checked. For
					// example, a matching rank with score 1500 against MaxCount 1000 fails the
					// whole text load.
					if(_desc.Equals(rank_info.GetRankName()).Equals(true) && _max_count != rank_info._rank_score)
					{
						PrintError(string.Format("The {{max count}} of the [SeasonRank] quest does not match the {{count}} of the [rank Info]. quest key - {0}", _key));
						return false;
					}
				}
			}

			// Runs for every quest type reached here, filling {value} with _max_count as formatted
			// by NumberWithComma.
			_desc = _desc.Replace("{value}", fcStringFormat.NumberWithComma(_max_count));
		}
		
		return true;
	}
	
	//	로드 후 처리
	public override bool DoAfterLoad()
	{

		//	퀘스트 보상 그룹.
		if ( _reward_group_key > 0 )
		{
			// A key of 0 or less means no reward group and is allowed. A positive key that the
			// data manager cannot resolve fails the post-load step.
			_reward_group = fcSingleton<fcDataManager>.Instance.GetRandomGroup( _reward_group_key );
			if ( _reward_group == null )
			{
				PrintError( "Can not find RewardGroupKey - " +  _reward_group_key );
				return false;
			}
		}

		return true;
	}
	#endregion

	/// <summary>
	/// 퀘스트 보상 리스트 가져오기.
	/// </summary>
	/// <param name="player_exp"></param>
	/// <returns></returns>
	public List<fcRewardData> GetRewardList( long player_exp )
	{
		// Returns null when no group was resolved, so callers must handle a null list.
		if( _reward_group != null )
		return _reward_group.GetRewardList( player_exp );

		return null;
	}
}
