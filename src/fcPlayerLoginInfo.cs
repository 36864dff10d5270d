/*
 * Holds one player's login or profile data as plain fields, with each collection created up front
 * so it is never null before filling.
 */
using System.Collections.Generic;

// 로그인(player/select) 및 다른 유저 기본 정보: fcWebPacket.GetData 로 채운다
public class fcPlayerLoginInfo
{
	public ulong _player_no;
	public string _nick_name = string.Empty;
	public int _nick_code;
	public long _player_exp;
	public int _player_icon_key;
	public int _player_nation;
	public int _player_card_image_key;
	public long _season_gold;
	public bool _is_allow_abserve;
	public bool _tutorial;
	public int _player_grade;
	public long _server_time;
	public int _server_time_zone_offset;
	public string _cs_code = string.Empty;
	public List<fcNetItemInfo> _item_list = new List<fcNetItemInfo>();
	public List<fcNetQuestInfo> _quest_list = new List<fcNetQuestInfo>();
	/// <summary>
	/// Starts with four zero entries, so indexes 0 to 3 can be read even before data arrives.
	/// </summary>
	public List<int> _emoticon_dec = new List<int>() { 0, 0, 0, 0 };
	public fcJackpotHeraldData _herald_data;
}
