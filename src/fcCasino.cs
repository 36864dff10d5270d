/// <summary>
/// 로비 카지노 탭의 타일 하나.
/// </summary>
public class fcCasino
{
	public fcE_Casino_Type	_type;

	public fcCasino(fcE_Casino_Type type)
	{
		_type = type;
	}
}
