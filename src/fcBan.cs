// 계정 차단 정보 (account/baninfo)
public class fcBan
{
	public long _current_time;
	public long _start_time;
	public long _end_time;
	public string _reason = string.Empty;
}
