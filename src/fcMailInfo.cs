using fcPacket.Data;

using System;



/// <summary>
/// Keeps mailbox state in static fields shared by the whole program: the last check time and a
/// notification flag. Init resets both, with DateTime.MinValue as the unchecked time, and instances
/// carry no state of their own.
/// </summary>
public class fcMailInfo
{
	private static DateTime	_mail_box_check_time	= DateTime.MinValue;
	private static bool		_on_notification		= false;

	public fcMailInfo()
	{
	}


	public static void	Init()
	{
		_mail_box_check_time	= DateTime.MinValue;
		_on_notification		= false;
	}


	public static DateTime p_mail_box_check_time
	{
		get
		{
			return _mail_box_check_time;
		}

		set
		{
			_mail_box_check_time = value;
		}
	}


	public static bool p_on_notification
	{
		get
		{
			return _on_notification;
		}

		set
		{
			_on_notification	= value;
		}
	}
}
