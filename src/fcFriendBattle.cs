// 친구 대전 신청 정보 (BATTLE_REQUEST_ACK)
public class fcFriendBattle
{
	public long _player_no;
	public string _nickname = string.Empty;
	public int _nickcode;
}
