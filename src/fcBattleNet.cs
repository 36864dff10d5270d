/*
 * Plain data holders for the networking layer: connection details for joining a battle (server
 * endpoint, mission key, matched player number and an observer flag), a battle-entry status with
 * its current, start and end times, and the base addresses and endpoints of the login, user-data,
 * ranking, matching and community servers. No logic runs here; other code fills and reads the
 * fields.
 */
using UnityEngine;


public class fcBattleConnectInfo
{
    public string 	_server_ip = string.Empty;
    public int 		_server_port;
	public int		_mission_key;
	public ulong	_matching_player_no;
	public bool		_is_observer;
}

public class fcBattleEnterChangeInfo
{
    /// <summary>
    /// Values start at 1, so a field left at its default of 0 matches neither member.
    /// </summary>
    public enum fcE_Battle_Enter_Status
    {
        Possible = 1,
        Impossible = 2,
    }

    public fcE_Battle_Enter_Status _status;
    public long _current_time;
    public long _start_time;
    public long _end_time;
}

public class fcServerAddressInfo
{
    // - 로그인 인증 서버 - //

    private string _auth_base_address = "http://10.181.192.202:7000";

    // - 유저 데이타 관리 서버 - //

    private string _game_base_address = "http://10.181.192.202:7101";

    // - 랭킹 관리서버 - //
    
    private string _rank_base_address = "http://127.0.0.1:7301";

    // - 매치 서버 - //
    
    private string _matching_server_ip = string.Empty;

    private int _matching_server_port = 0;

    // - 커뮤니티 서버 - //
    private string _community_server_ip = string.Empty;
    /// <summary>
    /// Held as a string, unlike the matching port, which is an int.
    /// </summary>
    private string _community_server_port = string.Empty;

    // Auth
    public string p_auth_base_address { get { return _auth_base_address; } set { _auth_base_address = value; } }

    // Game
	public string p_game_base_address { get { return _game_base_address; } set { _game_base_address = value; } }

    // Rank
    public string p_rank_base_address { get { return _rank_base_address; } set { _rank_base_address = value; } }

	// Matching
    public string p_matching_server_ip { get { return _matching_server_ip; } set { _matching_server_ip = value; } }
    public int p_matching_server_port { get { return _matching_server_port; } set { _matching_server_port = value; } }

    //Community
    public string p_community_server_ip { get { return _community_server_ip; } set { _community_server_ip = value; } }
    public string p_community_server_port { get { return _community_server_port; } set { _community_server_port = value; } }
}
