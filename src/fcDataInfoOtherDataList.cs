using UnityEngine;

// 기타 데이타 리스트 타입
#if DUPLICATE_ENUM // second copy of the enum in fcProtoDefine.cs, which the callers use; left out of the build
public enum fcE_OTHER_DATA_LIST_TYPE
{
	None,	// 아무것도 아님

	// start
	BettingChipInfo,
	BigWheelWinInfo,
	BigWheelPanelInfo,
	ShopIdentifierInfo,
    SeasonRankClassInfo,

	// end
	Max,
}
#endif

/// <summary>
/// 기타 리스트
/// - 여러 항목을 가진다.
/// </summary>
public class fcDataInfoOtherDataList : fcDataInfoBase
{
	public fcE_OTHER_DATA_LIST_TYPE	_type;
	public string					_param1;
	public string					_param2;
	public string					_param3;
	public string					_param4;
	public string					_param5;


	// ----- [public] 기본 override 함수 ----- //

	/// <summary>
	/// Data Sheet에서 데이타를 불러온다
	/// - Override 해서 사용
	/// </summary>
	public override bool Load(fcDataSheet dataSheet)
	{
		if(!base.Load(dataSheet))
			return false;

		string type = string.Empty;
		if(dataSheet.GetData("Type", ref type) == false)
			return false;
		// The false argument is passed to the conversion. An unknown type falls to the default
		// case and loads without being registered.
		_type = (fcE_OTHER_DATA_LIST_TYPE)fcDataEnumType<fcE_OTHER_DATA_LIST_TYPE>.Convert(type, false);

		// param
		if(dataSheet.GetData("Param1", ref _param1) == false)
			return false;
		if(dataSheet.GetData("Param2", ref _param2) == false)
			return false;
		if(dataSheet.GetData("Param3", ref _param3) == false)
			return false;
		if(dataSheet.GetData("Param4", ref _param4) == false)
			return false;
		if(dataSheet.GetData("Param5", ref _param5) == false)
			return false;

		// 추가
		switch(_type)
		{
		// 게임 매니져에 관련된 항목들
		case fcE_OTHER_DATA_LIST_TYPE.BettingChipInfo :
			return fcSingleton<fcDataManager>.Instance.p_other_data.AddBettingChipInfo(this);
		case fcE_OTHER_DATA_LIST_TYPE.BigWheelWinInfo :
			return fcSingleton<fcDataManager>.Instance.p_other_data.AddBigWheelWinInfo(this);
		case fcE_OTHER_DATA_LIST_TYPE.BigWheelPanelInfo:
			return fcSingleton<fcDataManager>.Instance.p_other_data.AddBigWheelPanelInfo(this);
		case fcE_OTHER_DATA_LIST_TYPE.ShopIdentifierInfo:
			return fcSingleton<fcDataManager>.Instance.p_other_data.AddShopIdentifierInfo(this);
        case fcE_OTHER_DATA_LIST_TYPE.SeasonRankClassInfo:
            return fcSingleton<fcDataManager>.Instance.p_other_data.AddSeasonRankClassInfo(this);
        }

		return true;
	}
}
