using UnityEngine;

/// <summary>
/// 기타 아이템
/// awake가 꼭 필요하지 않는 예시
/// </summary>
public class fcDataInfoOtherDataOne : fcDataInfoBase
{
    private string			_type; // 타입
    public int				_int_data1; // 임시
    public string			_string_data1; // 임시
    public float			_float_data1; // 임시

    // ----- [public] 기본 override 함수 ----- //

    /// <summary>
    /// Data Sheet에서 데이타를 불러온다
    /// - Override 해서 사용
    /// </summary>
    public override bool Load(fcDataSheet dataSheet)
    {
        if(!base.Load(dataSheet))
            return false;

        // 타입
        if(dataSheet.GetData("Type", ref _type) == false)
            return false;
        // param
        if(dataSheet.GetData("Int1", ref _int_data1) == false)
            return false;
        if(dataSheet.GetData("String1", ref _string_data1) == false)
            return false;
        if(dataSheet.GetData("Float1", ref _float_data1) == false)
            return false;

        // Every row goes to SetData_Language and is then stored under its Type string.
        fcSingleton<fcDataManager>.Instance.p_other_data.SetData_Language(this);
        fcSingleton<fcDataManager>.Instance.AddOtherDataOne(_type, this);
        return true;
    }
}
