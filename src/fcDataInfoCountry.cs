using UnityEngine;

/// <summary>
/// 국가 정보 구조체
/// </summary>
public class fcDataInfoCountry : fcDataInfoBase 
{
	// ----- [private] 멤버 변수 ----- //
	private string			_country_name		= string.Empty;		// Trans key
    private string			_icon				= string.Empty;		// 이미지
	// ----- [public] 프로퍼티 셋팅 ----- //
	public string p_country_name
	{
		get { return _country_name; }
	}
	public string p_icon
	{
		get { return _icon; }
	}
	// ----- [public] 기본 override 함수 ----- //
	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		// Trans key
		if(!dataSheet.GetData("CountryName", ref _country_name))
			return false;

		// 이미지
		if(!dataSheet.GetData("Icon", ref _icon))
			return false;

		return true;
	}
	// Load_Trans가 호출되지 않는다
	// - mission이나 item name에서 사용하기 위해서
	public override bool Load_Trans(fcDataSheet dataSheet, bool load_text = true)
	{
		return true;
	}
}
