/*
 * Handles game-server login. The parameterless constructor posts a player select request.
 * Deserialize fills a login info object from the response. Update starts the game timer from the
 * server time and then follows one of two paths. If a player number came back, it loads the player
 * data, resets the tutorial, shop, mail and alarms, queues any unclaimed jackpot gold, and
 * connects to the community server or moves to the main scene. Otherwise it shows the nickname
 * entry scene for a new player.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_GamePlayerLoginReq : fcWebPacket_Game
{
    /// <summary>
    /// Last time-reward time; read from "timerewardtime" and passed to SetPlayerData alongside the
    /// login info.
    /// </summary>
    private long                _last_reward_get_time;
    private ulong               _jackpot_gold;
    /// <summary>
    /// Starts as a fresh object so Deserialize can write into it; the second constructor replaces
    /// it with a caller-built one.
    /// </summary>
    private fcPlayerLoginInfo   _login_info = new fcPlayerLoginInfo();

    public fcWebPacket_GamePlayerLoginReq() : base(MethodType.POST, string.Format("/api/v1/player/select"))
    {
        _check_community_connect = false;
    }

    /// <summary>
    /// Takes an already-built login info and last reward time, uses an empty path, and leaves
    /// _check_community_connect at its base value.
    /// </summary>
    public fcWebPacket_GamePlayerLoginReq(fcPlayerLoginInfo login_info, long last_reward_get_time) : base(MethodType.POST, string.Empty)
    {
        _login_info               = login_info;
        _last_reward_get_time     = last_reward_get_time;
    }

    public override bool ErrorResponse(int error_code)
    {
        // A failed login is logged with the error code, and the community connection is closed.
        fcPluginLogManager.LogEvent(true, "진행", "실패", "11. 게임 서버 로그인 실패", error_code.ToString());
        fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.WebErrorResponse, fcE_NET_TYPE.Community);
        return true;
    }    

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetData(data_info, "playerno", ref _login_info._player_no);
        // A player number of 0 means no player exists yet. The rest is skipped, and Update takes
        // the nickname-entry path.
        if(_login_info._player_no > 0)
        {
            _GetUseBaseInfo(data_info, ref _login_info);
            GetData(data_info, "servertime", ref _login_info._server_time);
            GetData(data_info, "servertimezone", ref _login_info._server_time_zone_offset);
            GetData(data_info, "cardimage", ref _login_info._player_card_image_key);
            GetData(data_info, "allowobserve", ref _login_info._is_allow_abserve);
            GetData(data_info, "jackpotsave", ref _jackpot_gold);

            int tutorial = 0;
            GetData(data_info, "tutorial", ref tutorial);
            // Only a value of exactly 1 counts as done; for example, 0 or 2 both give false.
            _login_info._tutorial = tutorial == 1 ? true : false;

            GetDataItemList(data_info, ref _login_info._item_list);
            GetDataQuestList(data_info, ref _login_info._quest_list);
            GetData(data_info, "timerewardtime", ref _last_reward_get_time);
            GetData(data_info, "playergrade", ref _login_info._player_grade);

            Dictionary<string, object> community_info = new Dictionary<string, object>();
            // The community server address goes straight into the shared player info during
            // Deserialize. The ip and the port are each written only when present, and the port is
            // kept as a string.
            if(GetData(data_info, "communityServer", ref community_info))
            {
                string community_server_ip = string.Empty;
                if(GetData(community_info, "ip", ref community_server_ip))
                {
                    fcSingleton<fcPlayerInfo>.Instance.p_server_address_info.p_community_server_ip = community_server_ip;
                }
                string community_server_port = string.Empty;
                if (GetData(community_info, "port", ref community_server_port))
                {
                    fcSingleton<fcPlayerInfo>.Instance.p_server_address_info.p_community_server_port = community_server_port;
                }
            }

            Dictionary<string, object> jackpot_heroald_data = new Dictionary<string, object>();
            if (GetData(data_info, "jackpotherald", ref jackpot_heroald_data))
            {
                fcJackpotHeraldData jackpot_data = new fcJackpotHeraldData();
                GetData(jackpot_heroald_data, "nickname", ref jackpot_data._nickname);
                GetData(jackpot_heroald_data, "nickcode", ref jackpot_data._nickcode);
                GetData(jackpot_heroald_data, "jackpotreward", ref jackpot_data._jackpot_reward);
                long expire_time = 0;
                // Expire time is turned into a time value by MakeTime; without "expiretime" the
                // field keeps its default.
                if (GetData(jackpot_heroald_data, "expiretime", ref expire_time))
                {
                    jackpot_data._expire_time = fcSingleton<fcTimer>.Instance.MakeTime(expire_time, true);
                }
                // The herald data is attached only when the response has a "jackpotherald" object.
                _login_info._herald_data = jackpot_data;
            }
            GetData(data_info, "cscode", ref _login_info._cs_code);
            GetDataEmoticonInfo(data_info, ref _login_info._emoticon_dec);
        }
    }

    public override void Update()
    {
        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "11. 게임 서버 로그인", string.Empty);
        // Runs before the player number check, so the timer is synced on both the new-player and
        // existing-player paths.
        fcSingleton<fcTimer>.Instance.Init(_login_info._server_time, _login_info._server_time_zone_offset);

        if (_login_info._player_no > 0)
        {
            // Player data must be set first, because the resets below run against the newly loaded
            // player.
            fcSingleton<fcPlayerInfo>.Instance.SetPlayerData(_login_info, _last_reward_get_time);

            //튜토리얼.
            fcTutorialManager.GetInst().Reset();

            //상광정보 갱신.
            fcShopInfo.Instance.Init();

            //우편 초기화.
            fcMailInfo.Init();

            //알림 갱신.
            fcMessageAlarm.Instance.ClearAlarm();

            //잭팟 보상못받은 골드정보 우선팝업처리
            if (_jackpot_gold > 0)
            {
                fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_JackpotGoldAck(_jackpot_gold));
            }

            // 커뮤니티서버 연결.
            if (!fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Community))
            {
                // When not yet connected, only the connection is started. When already connected,
                // the scene changes to main unless it is already main or battle. For example,
                // being connected in the battle scene leaves the scene alone.
                fcSingleton<fcNetManager>.Instance.ConnectToCommunityServer();
            }
            else if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.MainScene &&
                        fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            {
                fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.MainScene);
            }
        }
        else
        {
            //처음 들어왔으면 닉네임 입력 팝업.
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.L_Scene_NickName, null, null, false);
        }
    }

}
