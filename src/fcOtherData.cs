/*
 * Each Add method parses one OtherDataList row's string params and stores it. It returns false
 * when a number or enum fails to parse or the key is already held, so the first row for a key
 * wins. SetData_Language reads only the row keyed USABLE_LANGUAGE_KEY. DoAfterLoad has to run
 * after every AddSeasonRankClassInfo call, because both rank lookups count on the list being in
 * ascending score order. The getters hand out the stored collections themselves, so callers share
 * the same instances.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// OtherDataList 행(타입별 목록)과 OtherDataOne의 사용 가능 언어 행을 모아 둔다.
/// OtherDataList Param: BettingChipInfo(가격, 칩 프리팹), BigWheelWinInfo(판넬, 배당), BigWheelPanelInfo(슬롯, 판넬),
/// ShopIdentifierInfo(호출 이름, fcE_Shop_Identifier), SeasonRankClassInfo(이름 키, 이미지, 색 RRGGBB, 점수, "랭크1,랭크2").
/// </summary>
public class fcOtherData
{
	// OtherDataOne에서 사용 가능 언어 목록(String1, 쉼표 구분)을 가진 행의 키
	public const int USABLE_LANGUAGE_KEY = 100;

	private Dictionary<int, string>				_betting_chip_info		= new Dictionary<int, string>();
	private Dictionary<int, fcBigWheelWinInfo>	_big_wheel_win_info		= new Dictionary<int, fcBigWheelWinInfo>();
	private Dictionary<int, int>				_big_wheel_panel_info	= new Dictionary<int, int>();
	private Dictionary<string, fcE_Shop_Identifier>	_shop_identifier_info	= new Dictionary<string, fcE_Shop_Identifier>();
	private List<fcSeasonRankClassInfo>			_season_rank_class_list	= new List<fcSeasonRankClassInfo>();
	private List<fcE_LANGUAGE_TYPE>				_usable_langauge_list	= new List<fcE_LANGUAGE_TYPE>();

	public List<fcE_LANGUAGE_TYPE> p_usable_langauge_list
	{
		get { return _usable_langauge_list; }
	}

	// ----- 로드 ----- //
	public bool AddBettingChipInfo(fcDataInfoOtherDataList data)
	{
		int price;
		// The parsed price is the key, so a second row with the same price is rejected rather than
		// overwriting the first.
		if (int.TryParse(data._param1, out price) == false || _betting_chip_info.ContainsKey(price))
			return false;

		_betting_chip_info.Add(price, data._param2);
		return true;
	}

	public bool AddBigWheelWinInfo(fcDataInfoOtherDataList data)
	{
		fcBigWheelWinInfo info = new fcBigWheelWinInfo();
		// TryParse writes straight into the info fields, and the parsed panel also serves as the
		// dictionary key.
		if (int.TryParse(data._param1, out info._panel) == false || int.TryParse(data._param2, out info._win_rate) == false || _big_wheel_win_info.ContainsKey(info._panel))
			return false;

		_big_wheel_win_info.Add(info._panel, info);
		return true;
	}

	public bool AddBigWheelPanelInfo(fcDataInfoOtherDataList data)
	{
		int slot, panel;
		if (int.TryParse(data._param1, out slot) == false || int.TryParse(data._param2, out panel) == false || _big_wheel_panel_info.ContainsKey(slot))
			return false;

		_big_wheel_panel_info.Add(slot, panel);
		return true;
	}

	public bool AddShopIdentifierInfo(fcDataInfoOtherDataList data)
	{
		fcE_Shop_Identifier identifier;
		if (Enum.TryParse(data._param2, out identifier) == false || _shop_identifier_info.ContainsKey(data._param1))
			return false;

		_shop_identifier_info.Add(data._param1, identifier);
		return true;
	}

	public bool AddSeasonRankClassInfo(fcDataInfoOtherDataList data)
	{
		fcSeasonRankClassInfo info = new fcSeasonRankClassInfo();
		info._key = data._key;
		info._rank_name = data._param1;
		info._image_name = data._param2;
		info._name_label_color = fcSingleton<fcGameText>.Instance.GetColor(data._param3);
		// A row whose score does not parse is dropped before it reaches the list.
		if (long.TryParse(data._param4, out info._rank_score) == false)
			return false;

		// A single value sets both bounds. "5" gives 5..5 and "1,3" gives 1..3; anything after the
		// second field is ignored. "0" leaves both bounds at 0, which GetSeasonRankClassInfo
		// treats as no rank condition.
		string[] ranks = data._param5.Split(',');
		if (int.TryParse(ranks[0], out info._condition_rank1) == false)
			return false;
		info._condition_rank2 = info._condition_rank1;
		if (ranks.Length > 1 && int.TryParse(ranks[1], out info._condition_rank2) == false)
			return false;

		_season_rank_class_list.Add(info);
		return true;
	}

	public void SetData_Language(fcDataInfoOtherDataOne data_one)
	{
		if (data_one._key != USABLE_LANGUAGE_KEY)
			return;

		// The list is cleared so it holds only the latest language row. Each name is trimmed, and
		// unknown names and repeats are skipped, so "KOR, JPN, KOR" gives KOR, JPN.
		_usable_langauge_list.Clear();
		foreach (string name in data_one._string_data1.Split(','))
		{
			fcE_LANGUAGE_TYPE type;
			if (Enum.TryParse(name.Trim(), out type) && _usable_langauge_list.Contains(type) == false)
				_usable_langauge_list.Add(type);
		}
	}

	// 계급은 점수 오름차순: 다음 계급은 목록의 다음 것
	public bool DoAfterLoad()
	{
		_season_rank_class_list.Sort((x, y) => x._rank_score.CompareTo(y._rank_score));
		return true;
	}

	// ----- 조회 ----- //
	public Dictionary<int, string> GetBettingChipInfo()
	{
		return _betting_chip_info;
	}

	public fcBigWheelWinInfo GetBigWheelWinInfo(int panel)
	{
		fcBigWheelWinInfo info = null;
		_big_wheel_win_info.TryGetValue(panel, out info);
		return info;
	}

	// 슬롯(1~24)의 판넬, 없으면 0
	public int GetBigWheelPanelInfo(int slot)
	{
		int panel = 0;
		_big_wheel_panel_info.TryGetValue(slot, out panel);
		return panel;
	}

	// 없는 이름은 None (상점 첫 탭)
	public fcE_Shop_Identifier GetShopIdentifierInfo(string name)
	{
		fcE_Shop_Identifier identifier = fcE_Shop_Identifier.None;
		_shop_identifier_info.TryGetValue(name, out identifier);
		return identifier;
	}

	public List<fcSeasonRankClassInfo> GetSeasonRankClassInfo()
	{
		return _season_rank_class_list;
	}

	/// <summary>
	/// 점수가 닿는 가장 높은 계급. 랭크 조건(_condition_rank1~2)이 있는 계급은 그 순위 안이어야 한다. 없으면 가장 낮은 계급.
	/// </summary>
	public fcSeasonRankClassInfo GetSeasonRankClassInfo(long score, int rank)
	{
		// The walk starts from the lowest class. Because the list is ascending, the last class
		// that passes is the highest one reached. With classes at 0, 1000 and 5000, where 5000
		// needs rank 1..3, a score of 6000 at rank 10 skips 5000 and returns 1000. A rank of 0 or
		// less never meets a rank condition.
		fcSeasonRankClassInfo result = _season_rank_class_list.Count > 0 ? _season_rank_class_list[0] : null;
		foreach (fcSeasonRankClassInfo info in _season_rank_class_list)
		{
			if (score < info._rank_score)
				continue;
			if ((info._condition_rank1 > 0 || info._condition_rank2 > 0) && (rank < info._condition_rank1 || rank > info._condition_rank2 || rank <= 0))
				continue;
			result = info;
		}
		return result;
	}

	// 다음(한 단계 위) 계급, 최고 계급이면 null
	public fcSeasonRankClassInfo GetNextSeasonRankClassInfo(int key)
	{
		// An unknown key also gives null.
		int index = _season_rank_class_list.FindIndex(x => x._key == key);
		if (index < 0 || index + 1 >= _season_rank_class_list.Count)
			return null;
		return _season_rank_class_list[index + 1];
	}

	public bool IsUsableLanguage(fcE_LANGUAGE_TYPE type)
	{
		return _usable_langauge_list.Contains(type);
	}
}
