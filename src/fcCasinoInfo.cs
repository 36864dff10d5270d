using System.Collections.Generic;

/// <summary>
/// 카지노 타일 목록: fcE_Casino_Type 순서대로 하나씩 (빅휠, 준비중).
/// </summary>
public class fcCasinoInfo
{
	private List<fcCasino>	_casino_list	= new List<fcCasino>();

	public void Init()
	{
		_casino_list.Clear();
		for (fcE_Casino_Type type = fcE_Casino_Type.BigWheel; type < fcE_Casino_Type.Count; ++type)
		{
			_casino_list.Add(new fcCasino(type));
		}
	}

	public List<fcCasino> GetCasinoList()
	{
		return _casino_list;
	}
}
