// 전적 한 줄 (player/battle/result)
public class fcBattleResult
{
	public ulong _opponent_no;
	public string _opponent_nickname = string.Empty;
	public int _opponent_nickcode;
	public string _is_win = string.Empty;	// "True" / "False"
	public long _gold;
	public long _battle_end_time;			// unix ms

	public string GetGold()
	{
		return fcStringFormat.GetGoldString(_gold);
	}

	// 몇 분/시간/일 전
	public string GetTime()
	{
		fcTimer timer = fcSingleton<fcTimer>.Instance;
		// MakeTime is called with its second argument set to true here; a negative span, from an
		// end time later than Now, is clamped to zero before it is formatted.
		System.TimeSpan span = timer.Now() - timer.MakeTime(_battle_end_time, true);
		if (span.TotalSeconds < 0)
			span = System.TimeSpan.Zero;
		return timer.GetTimeString(span, true);
	}
}
