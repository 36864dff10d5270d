/*
 * Keeps the Country sheet's entries from the data manager, sorted by key, and the key picked in
 * the flag popup; Init fills the list and resets the pick to 0, SelectCountry moves it, and
 * ChangeCountry sends it.
 */
using System.Collections.Generic;

/// <summary>
/// 국가(Country 시트) 목록과 국기 선택 팝업에서 고른 국가.
/// </summary>
public class fcCountryInfo
{
	private List<fcDataInfoCountry>	_country_list	= new List<fcDataInfoCountry>();
	private int						_select_key;

	public int p_select_key
	{
		get { return _select_key; }
		set { _select_key = value; }
	}

	public void Init()
	{
		_country_list.Clear();
		foreach (fcDataInfoBase data in fcSingleton<fcDataManager>.Instance.GetDataInfoList(fcE_DATAINFO_TYPE.Country).Values)
		{
			// The cast throws if any Country entry is not an fcDataInfoCountry.
			_country_list.Add((fcDataInfoCountry)data);
		}
		// Ascending by key, e.g. keys 3, 1, 2 become 1, 2, 3.
		_country_list.Sort((x, y) => x.p_key.CompareTo(y.p_key));
		_select_key = 0;
	}

	// Init 없이도 쓴다 (fcUIPopup_UserInfo). 없는 키는 null.
	public fcDataInfoCountry GetCountry(int key)
	{
		return fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCountry>(key, fcE_DATAINFO_TYPE.Country);
	}

	public List<fcDataInfoCountry> GetCountryList()
	{
		return _country_list;
	}

	public bool IsSelectedCountry(int key)
	{
		return _select_key == key;
	}

	public void SelectCountry(int key)
	{
		_select_key = key;
	}

	// 고른 국가로 변경 요청 (player/nation/change)
	public void ChangeCountry()
	{
		// Sends the current pick as it stands, which is 0 after Init if nothing was selected.
		fcWebPacketHandler_System.WebPacket_ChangePlayerNationReq(_select_key);
	}
}
