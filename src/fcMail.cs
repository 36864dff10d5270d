/// <summary>
/// Plain data holder for one mailbox entry: attached item key and count, message key and text,
/// receive flag and expiry time.
/// </summary>
public class fcMail
{
	public bool _is_receive;

	public int _mail_no;
	public int _item_key;
	public int _item_count;
	public int _message_key;

	public string _message_info;
	public long _message_expire_time;

	public fcMail()
	{
	}
}
