using System.Collections.Generic;

// 친구 관련 공용 정보
public class fcFriendInfo
{
	// player/view/select 의 friendstat (이름으로 온다)
	public enum fcE_Friend_State
	{
		No_Friend = 0,
		Send_Request,
		Accept_Waiting,
		Friend,
	}

	// 친구 요청 도착 알림 (FRIEND_REQUEST_ACK)
	public static bool p_on_notification = false;

	// 최근 갱신 순
	public static List<fcFriendData> Sort_For_UpdateTime(ref List<fcFriendData> friend_list)
	{
		friend_list.Sort((x, y) => y._update_time.CompareTo(x._update_time));
		return friend_list;
	}
}
