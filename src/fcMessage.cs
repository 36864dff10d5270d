/// <summary>
/// Plain data holder for one chat message: sender player number, text and send time.
/// </summary>
public class fcMessage
{
	public ulong _send_player_no;
	public string _message;
	public long _send_time;

	public fcMessage()
	{
	}
}
