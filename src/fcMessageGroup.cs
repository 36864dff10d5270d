/// <summary>
/// Plain data holders for a message group summary (last sender, last text, read flag, update time)
/// and for one member's player number, nickname and nickname code.
/// </summary>
public class fcMessageGroup
{
	public ulong _message_group_no;
	public ulong _last_send_player_no;
	public string _last_message;
	public bool _is_read;
	public long _update_time;

	public fcMessageMember _member;

	public fcMessageGroup()
	{
	}
}

public class fcMessageMember
{
	public ulong _player_no;
	public string _nickname;
	public int _nickname_code;

	public fcMessageMember()
	{
	}
}
