/// <summary>
/// 빅휠 판넬(fcBigWheelManager.Rank 값) 하나의 배당.
/// </summary>
public class fcBigWheelWinInfo
{
	public int	_panel;
	public int	_win_rate;
}
