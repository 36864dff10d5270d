using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 데이타 인포 베이스
/// - 일단 상속받게만 할 뿐 아무런 것도 움직임이 없음
/// - 필요할때마다 Game trunk에 올려서...
/// </summary>
public class fcDataInfoBase
{
	// ----- [public] 멤버 변수 ----- //
	public int				_key;					// 키 값
	public string			_name			= string.Empty;		// 이름 value
	public string			_name_key		= string.Empty;		// 이름 key
	// ----- [public] 프로퍼티 ----- //
	public int p_key
	{
		get { return _key; }
	}
	public string p_name
	{
		get { return _name; }
	}
	// ----- [public] 기본 override 함수 ----- //
	/// <summary>
	/// Data Sheet에서 데이타를 불러온다
	/// - Override 해서 사용
	/// </summary>
	public virtual bool Load(fcDataSheet dataSheet)
	{
		// Key value 체크
		if (dataSheet.GetData("Key", ref _key) == false)
			return false;

		return true;
	}
	/// <summary>
	/// Data Sheet에서 Name string을 불러온다
	/// - 컴포넌트 초기에 불리는 함수
	/// </summary>
	public virtual bool Load_Trans(fcDataSheet dataSheet, bool load_text = true)
	{
		return true;
	}
	/// <summary>
	/// Data Sheet에서 Trans을 불러오기 위한 함수
	/// </summary>
	public virtual bool Load_Trans_String(fcDataSheet dataSheet, string name, ref string key_name, ref string name_value, bool load_text = true)
	{
		// kind 체크
        if (dataSheet != null && dataSheet.GetData(name, ref key_name, true) == false)
            return false;

		// When load_text is false, only the key is read and no text lookup happens.
		if (load_text == false) 
			return true;
        // An empty key is allowed and leaves name_value unchanged.
        if (key_name == string.Empty) 
			return true;
		
		name_value = fcSingleton<fcGameText>.Instance.GetText(key_name);
        // A key that is set but resolves to empty text counts as a load failure.
        if (name_value == string.Empty)
        {
            PrintError("Can not find key string : " + key_name + " (field : " + name + ")");
            return false;
        }

		return true;
	}

	/// <summary>
	/// data sheet으로부터 index 정보를 넣는다.
	/// </summary>
	public bool LoadGroupIndex(fcDataSheet dataSheet, string name, ref List<int> index_list, bool check_empty = true)
	{
		string index_string = string.Empty;
		// 가져오기
		if(dataSheet.GetData<string>(name, ref index_string) == false)
		{
			// 없으면 실패
			return false;
		}
		// An empty cell fails only when check_empty is true; otherwise index_list is left
		// untouched.
		if(index_string.Length <= 0)
		{
			if(check_empty)
			{
				// 있어야 하는데 없으면 실패
				PrintError("[" + name + "] value is error");
				return false;
			}
			else
			{
				// 잇어도 그만 없어도 그만
				return true;
			}
		}

		// Any exception thrown while parsing is turned into a false return with an error message.
		try
		{

			// 리스트로 바꾸자
			index_list = index_string.GetSplitIntList();
		}
		catch
		{
			// string 실패임
			PrintError("[" + name + "] value is error");
			return false;
		}

		return true;
	}

	/// <summary>
	/// 로드 후에 참조하는 데이타를 함께 셋팅
	/// - error 발생시 throw exception
	/// </summary>
	public virtual bool DoAfterLoad()
	{
		// nothing
		return true;
	}
	/// <summary>
	/// 로드 후에 elements 데이타 끼리 연산
	/// - Main key list 참조하는 것을 방지 -> DoAfterLoad 순서에 의존적이다...
	/// - error 발생시 throw exception
	/// </summary>
	public virtual bool DoSubAfterLoad()
	{
		// nothing
		return true;
	}

	public virtual void PrintError(string strError, bool print_name = true)
	{
	}
}
