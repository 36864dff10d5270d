/*
 * Holds one skill row: its type, target, integer and string parameters, card type, check keys,
 * selection rate, AI order and image. Load reads the columns. For RandomCardType skills the string
 * parameter must convert to a card type other than None, or loading fails. Load_Trans loads the
 * name and description and clears _desc_complete, so the p_desc getter fills the placeholders
 * once, on its first read after each translation load, and returns the cached text after that.
 * GetExcuteMaterialCardType and IsTargetSkill classify a skill from its type and target.
 */
using System.Collections.Generic;


/// <summary>
/// Skill 데이터 정보 클래스.
/// </summary>
public class fcDataInfoSkill : fcDataInfoBase
{

	private fcE_SKILL_TYPE				_skill_type;		//스킬 타입.
	private string						_desc				= string.Empty;			//스킬 설명.
	private string						_desc_key			= string.Empty;			//스킬 설명키.
	/// <summary>
	/// Guards the one-time placeholder fill in p_desc. Load_Trans resets it whenever a new
	/// description is loaded.
	/// </summary>
	private bool						_desc_complete		= false;		//	문장이 완성되었는지.
	private fcE_USE_TARGET_TYPE			_use_target_type;		//사용 대상(나 or 상대).
	private int							_param_int1			= 0;			//파라메터 1 Int.
	private int							_param_int2			= 0;			//파라메터 2 Int.
	private string						_param_string			= string.Empty;		//파라메터 String.
	/// <summary>
	/// Stays None unless the skill type is RandomCardType.
	/// </summary>
	private fcE_CARD_TYPE				_use_card_type		= fcE_CARD_TYPE.None;		//사용 카드타입.
	/// <summary>
	/// Load replaces it with the list parsed from the CheckKey column.
	/// </summary>
	private List<int>					_check_key_list		= new List<int>();		//확인 키.
	private bool						_is_new_player = false;		// 신규 플레이어
	/// <summary>
	/// Loaded from SelectRate, but SetSelectRate can change it afterwards.
	/// </summary>
	private float						_select_rate		= 0.0f; // 스킬 선택 확률
	private int							_ai_select_order = 0;		// AI 스킬 사용 우선순위
	private string						_image				= string.Empty;		// 스킬 이미지명


	public fcE_SKILL_TYPE				p_skill_type			{ get{ return _skill_type; } }
	public string						p_desc				{ get{ if ( _desc_complete == false )
																		{
																			// The flag is set before filling, so any later read
																			// returns the already-filled text without filling it
																			// again.
																			_desc_complete = true;
																			switch ( _skill_type )
																			{
																			case fcE_SKILL_TYPE.GetCard:
																			case fcE_SKILL_TYPE.ChangeMyCard:
																			case fcE_SKILL_TYPE.RemoveCard:
																			case fcE_SKILL_TYPE.ChangeSelectCard:
																			case fcE_SKILL_TYPE.ShowEnemyCard:
																				// Uses the absolute value, so a ParamInt1 of -2
																				// shows as "2".
																				_desc = _desc.Replace( "{param1}", UnityEngine.Mathf.Abs(_param_int1).ToString() );
																				break;
																			
																			case fcE_SKILL_TYPE.RandomCardType:
																				// The text key joins "GT_CardType_" with the enum
																				// value's name.
																				_desc = _desc.Replace( "{cardtype}", fcSingleton<fcGameText>.Instance.GetText( "GT_CardType_" + _use_card_type ) );
																				break;

																			case fcE_SKILL_TYPE.RandomCardNumber:
																			case fcE_SKILL_TYPE.SetAttackBuff:
																				// Both parameters are formatted with
																				// GetNumberString, not shown raw.
																				_desc = _desc.Replace( "{param1}", fcDataType.GetNumberString( _param_int1 ) );
																				_desc = _desc.Replace( "{param2}", fcDataType.GetNumberString( _param_int2 ) );
																				break;
																			}
																		}
							// Skill types not listed return the description with its placeholders
							// untouched.
							return _desc; } }
	public fcE_USE_TARGET_TYPE				p_use_target_type	{ get{ return _use_target_type; } }
	public int							p_param_int1			{ get{ return _param_int1; } }
	public int							p_param_int2			{ get{ return _param_int2; } }
	public string						p_param_string		{ get{ return _param_string; } }
	public fcE_CARD_TYPE				p_use_card_type		{ get{ return _use_card_type; } }
	public List<int>					p_check_key_list		{ get{ return _check_key_list; } }
	public bool							p_is_new_player		{ get { return _is_new_player; } }
	public float						p_select_rate			{ get { return _select_rate;} }
	/// <summary>
	/// The selection rate is the only value that can change after loading.
	/// </summary>
	public void							SetSelectRate(float rate) { _select_rate = rate; }
	public int							p_ai_select_order		{ get { return _ai_select_order; } }
	public string						p_image				{ get { return _image; } }


#region Base Method
	//	로드.
	public override bool Load( fcDataSheet dataSheet )
	{
		if ( base.Load( dataSheet ) == false )			return false;

		string strDataType = string.Empty;
		if ( dataSheet.GetData( "SkillType", ref strDataType ) == false )		return false;
		_skill_type = fcDataEnumType<fcE_SKILL_TYPE>.Convert( strDataType );

		if ( dataSheet.GetData( "UseTarget", ref strDataType ) == false )		return false;
		_use_target_type = fcDataEnumType<fcE_USE_TARGET_TYPE>.Convert( strDataType );

		if ( dataSheet.GetData( "ParamInt1", ref _param_int1 ) == false )			return false;
		if ( dataSheet.GetData( "ParamInt2", ref _param_int2 ) == false )			return false;
		if ( dataSheet.GetData( "ParamString", ref _param_string ) == false )		return false;

		if ( _skill_type == fcE_SKILL_TYPE.RandomCardType )
		{
			// A ParamString that converts to None fails the load without printing an error.
			_use_card_type = fcDataEnumType<fcE_CARD_TYPE>.Convert( _param_string );
			if ( _use_card_type == fcE_CARD_TYPE.None )
				return false;
		}

		if ( dataSheet.GetData( "SelectRate", ref _select_rate ) == false )			return false;
		if ( dataSheet.GetData( "AISelectOrder", ref _ai_select_order ) == false )  return false;
		if ( dataSheet.GetData( "CheckKey", ref strDataType ) == false )			return false;
		// The CheckKey text is turned into integers by GetSplitIntList.
		_check_key_list = strDataType.GetSplitIntList();


		if ( dataSheet.GetData( "IsNewPlayer", ref _is_new_player ) == false )			return false;
		if ( dataSheet.GetData( "Image", ref _image ) == false )			return false;
		
		return true;
	}

	//	로드.
	public override bool Load_Trans( fcDataSheet dataSheet, bool load_text = true )
	{
		Load_Trans_String( dataSheet, "Name", ref _name_key, ref _name, load_text );
		Load_Trans_String( dataSheet, "Desc", ref _desc_key, ref _desc, load_text );
		// The description was just reloaded, so the next p_desc read must fill its placeholders
		// again.
		_desc_complete = false;

		return true;
	}

	//	로드 후 처리
	public override bool DoAfterLoad()
	{
		return true;
	}
#endregion


	/// <summary>
	/// 스킬을 사용하기 위해 재료가 필요한지.
	/// </summary>
	/// <returns></returns>
	public fcE_SKILL_MATERIAL_CARD		GetExcuteMaterialCardType()
	{
		// ChangeMyCard needs a hand card only when it targets the caster. Otherwise it falls
		// through to None. The other three listed types always need one.
		switch ( p_skill_type )
		{
		case fcE_SKILL_TYPE.ChangeMyCard:
			if ( p_use_target_type == fcE_USE_TARGET_TYPE.Me )
			{
				return fcE_SKILL_MATERIAL_CARD.MyHandCard;
			}
			break;
		case fcE_SKILL_TYPE.ChangeSelectCard:
			return fcE_SKILL_MATERIAL_CARD.MyHandCard;
		case fcE_SKILL_TYPE.MoveToBank:
			return fcE_SKILL_MATERIAL_CARD.MyHandCard;
		case fcE_SKILL_TYPE.SetAttackBuff:
			return fcE_SKILL_MATERIAL_CARD.MyHandCard;
		}

		return fcE_SKILL_MATERIAL_CARD.None;
	}

	/// <summary>
	/// 공격권의 소유여부에 상관없이 스킬을 사용하는지
	/// </summary>
	/// <returns></returns>
	public bool IsTargetSkill()
	{
		// Any skill aimed at the enemy qualifies, and the four types below qualify whatever their
		// target.
		if ( _use_target_type == fcE_USE_TARGET_TYPE.Enemy )
			return true;

		if ( _skill_type == fcE_SKILL_TYPE.RemoveCard || _skill_type == fcE_SKILL_TYPE.ShowEnemyCard
			|| _skill_type == fcE_SKILL_TYPE.ChangeSelectCard || _skill_type == fcE_SKILL_TYPE.ChangeAllCard )
			return true;

		return false;
	}
}
