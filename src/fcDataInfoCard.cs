using UnityEngine;
using System;

/// <summary>
/// 카드 정보 구조체
/// 
/// - FM영역에서 실행된다.
/// - Data Inch 클래스는 FM영역에서만 구현된다.
/// 
/// [History]
/// - 18.11.07 생성
/// </summary>
[System.Serializable]
public class fcDataInfoCard : fcDataInfoBase 
{
	// ----- [Serializable 멤버 변수] -----
	[SerializeField]
	private fcE_CARD_TYPE	_card_type;				// 카드 타입
	[SerializeField]
	private int				_number;				// 숫자
	[SerializeField]
	private string			_number_string		= string.Empty;		// 숫자 문자열

	// ----- [public] 프로퍼티 셋팅 ----- //
	public fcE_CARD_TYPE p_card_type
	{
		get { return _card_type; }
	}
	public int p_number
	{
		get { return _number; }
	}
	public string p_number_string
	{
		get 
		{
			// The number string is built lazily on first read and then cached.
			if(_number_string.Length <= 0)
				_number_string = fcDataType.GetNumberString(_number);
			
			return _number_string;
		}
	}

	// ----- [public] 기본 override 함수 ----- //

	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		string card_type_str = string.Empty;
		if(!dataSheet.GetData("CardType", ref card_type_str))
			return false;
		// The card type is read from the sheet as text and converted to the enum.
		_card_type = (fcE_CARD_TYPE)fcDataEnumType<fcE_CARD_TYPE>.Convert(card_type_str);

		if(!dataSheet.GetData("Number", ref _number))
			return false;

		return true;
	}
	public override bool Load_Trans(fcDataSheet dataSheet, bool load_text = true)
	{
		// The result of the name lookup is ignored, so a missing translation does not stop
		// loading.
		Load_Trans_String(dataSheet, "Name", ref _name_key, ref _name, load_text);
		return true;
	}

	// 내부 value 체크용
	// ex : 서버와 클라의 데이타시트 정보가 일치하는가
	public override bool DoAfterLoad()
	{
		return true;
	}
}
