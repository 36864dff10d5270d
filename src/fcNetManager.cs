/*
 * Owns two network clients, created for fcE_NET_TYPE values 0 and 1, and drives them from Update
 * each frame. Update runs the Battle keep-alive timers, resets the reconnect counters of connected
 * clients, lets each client dispatch its received packets, then calls _CheckNetError. That method
 * polls each client's recorded close type, tidies the UI, and either schedules a delayed automatic
 * reconnect or shows an error with a reconnect prompt whose answer goes to _ReconnectGame. Static
 * helpers find the message for a packet type among registered handlers and copy or XOR
 * fixed-length char arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
//------------------------------------------------------
//
// * fcNetManager 클래스
//
//------------------------------------------------------
public class fcNetManager : fcSingleton<fcNetManager>
{
    //--------------------------------------------------
    //--------------------------------------------------
    public static List<fcPacketHandler> m_HandlerList= new List<fcPacketHandler>();

    /// <summary>
    /// Set when the last Battle close came from a failed connect rather than a drop; on a declined
    /// prompt with internet available, _ReconnectGame then goes to MainScene instead of logging
    /// out.
    /// </summary>
    private bool _is_connect_faild = false;

    /// <summary>
    /// Delay between noticing a close and running the automatic reconnect.
    /// </summary>
    private const float RECONNECT_FUNCTION_WAIT_TIME = 0.5f;
    /// <summary>
    /// Seconds since the last keep-alive request; reaching 10 sends another.
    /// </summary>
    private float _send_keep_alive_time = 0f;
    /// <summary>
    /// Seconds spent connected with no keep-alive outstanding; reaching 3 sends one.
    /// </summary>
    private float _send_keep_alive_time2 = 0f;
    /// <summary>
    /// True while a keep-alive has been sent and no Battle packet has arrived since.
    /// </summary>
    private bool _is_send_keep_alive = false;
    /// <summary>
    /// Seconds spent waiting since the last keep-alive was sent; reaching 15 closes the Battle
    /// connection.
    /// </summary>
    private float _receive_keep_alive_time = 0f;

    /// <summary>
    /// Reconnect action scheduled by _CheckNetError; it runs once when _reconnect_function_time
    /// runs out.
    /// </summary>
    private Action _reconnect_function = null;
    private float _reconnect_function_time;

    // 네트워크 변수
    private fcNetClient[] _net_client_list = new fcNetClient[2];

    // fcNetManager클래스에 패킷 핸들러 선언
    public fcPacketHandler_Battle         m_PacketHandler_Battle   = new fcPacketHandler_Battle();
    public fcPacketHandler_System         m_PacketHandler_System   = new fcPacketHandler_System();
    public fcPacketHandler_Community      m_PacketHandler_Community = new fcPacketHandler_Community();

    //------------------------------------------------------
    // Reconnect
    fcE_NET_TYPE _reconnect_net_type = fcE_NET_TYPE.Count;
    /// <summary>
    /// Closes counted per client since it was last seen connected; the values 1 and 2 allow an
    /// automatic reconnect, and a third close prompts the player.
    /// </summary>
    int[] _reconnect_time = new int[2];
    //------------------------------------------------------
    //
    // * fcNetManager 생성자
    //
    //------------------------------------------------------
    public fcNetManager()
    {
        // Index i holds the client built for (fcE_NET_TYPE)i, so the array can be indexed by
        // casting a net type.
        for(int i = 0 ; i < 2; ++i)
            _net_client_list[i] = new fcNetClient((fcE_NET_TYPE)i);
    }
    //------------------------------------------------------
    //
    // * 받는 패킷 기다리는 딜레이 종료.
    //
    //------------------------------------------------------
    public void ResetReceiveKeepAliveTime()
    {
        // Called when Battle packets arrive (from fcNetClient.Dispatch) and on reset; clearing the
        // flag ends the 15-second wait and restarts the 3-second idle count.
        _is_send_keep_alive = false;
        _receive_keep_alive_time = 0;
        _send_keep_alive_time2 = 0;
    }
    //------------------------------------------------------
    //
    // * 패킷 핸들러 추가
    //
    //------------------------------------------------------
    public static void AddHandler(fcPacketHandler handler)
    {
        // Handlers are searched in the order they were added.
        m_HandlerList.Add(handler);
    }
    //------------------------------------------------------
    //
    // * 포트 번호 정보
    //
    //------------------------------------------------------
    public int GetPort(fcE_NET_TYPE net_type = fcE_NET_TYPE.Battle)
    {
        return _net_client_list[(int)net_type].p_port;
    }
    //------------------------------------------------------
    //
    // * 연결 상태 확인
    //
    //------------------------------------------------------
    public bool IsConnected(fcE_NET_TYPE net_type = fcE_NET_TYPE.Battle)
    {
        return _net_client_list[(int)net_type].p_is_connected;
    }
    //------------------------------------------------------
    public bool IsConnecting(fcE_NET_TYPE net_type = fcE_NET_TYPE.Battle)
    {
        return _net_client_list[(int)net_type].p_is_connecting;
    }
    //------------------------------------------------------
    //
    // * 서버 연결
    //
    //------------------------------------------------------
    public bool Connect(string strIP, int iPort, fcE_NET_TYPE net_type = fcE_NET_TYPE.Battle)
    {
        // Open returns false only when DNS fails, and its close type is then replaced with
        // NetConnectError; a true result means the connect has only started.
        if(_net_client_list[(int)net_type].Open(strIP, iPort) == false)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetConnectError, net_type);
            return false;
        }

        // A successful start cancels any pending automatic reconnect.
        _reconnect_function = null;
        _reconnect_function_time = 0f;

        return true;
    }
    //------------------------------------------------------
    public void Update()
    {
        if (IsConnected(fcE_NET_TYPE.Battle) == true)
        {
            // 입력 대기시간 체크
            if (Application.platform != RuntimePlatform.OSXEditor && _is_send_keep_alive == true)
            {
                _receive_keep_alive_time += fcGlobalObject.p_GlobalObject.p_delta_time;
                if (_receive_keep_alive_time >= 15f)
                {
                    NetClose(fcE_NET_CLOSE_TYPE.ReceiveKeepAliveError, fcE_NET_TYPE.Battle);
                }
            }

            _send_keep_alive_time += fcGlobalObject.p_GlobalObject.p_delta_time;
            // Ten seconds after the last keep-alive request, another is sent whether or not a
            // reply came; it restarts both send counters and the 15-second wait.
            if (_send_keep_alive_time >= 10f)
            {
                _send_keep_alive_time = 0f;
                _send_keep_alive_time2 = 0f;
                fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_KeepAliveReq();
                _receive_keep_alive_time = 0f;
                _is_send_keep_alive = true;
            }

            if (Application.platform != RuntimePlatform.OSXEditor && _is_send_keep_alive == false)
            {
                _send_keep_alive_time2 += fcGlobalObject.p_GlobalObject.p_delta_time;
                // Example: after a reply clears the flag, at 60 frames per second a new request is
                // sent about 180 frames later and the wait starts again.
                if (_send_keep_alive_time2 >= 3f)
                {
                    _send_keep_alive_time = 0f;
                    _send_keep_alive_time2 = 0f;
                    fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_KeepAliveReq();
                    _receive_keep_alive_time = 0f;
                    _is_send_keep_alive = true;
                }
            }


            // Once the client is connected again, its reconnect count starts over, so a later drop
            // gets two fresh automatic attempts.
            if (_reconnect_time[(int)fcE_NET_TYPE.Battle] > 0)
                _reconnect_time[(int)fcE_NET_TYPE.Battle] = 0;
        }

        if (IsConnected(fcE_NET_TYPE.Community) == true)
        {
            if (_reconnect_time[(int)fcE_NET_TYPE.Community] > 0)
                _reconnect_time[(int)fcE_NET_TYPE.Community] = 0;
        }

        // Dispatch runs for both clients before _CheckNetError, so a connect timeout found in this
        // frame is handled in the same frame.
        foreach (fcNetClient client in _net_client_list)
        {
            client.Dispatch();
        }

        _CheckNetError();
    }
    //------------------------------------------------------
    //
    // * 서버 연결 종료
    //
    //------------------------------------------------------
    public void NetClose(fcE_NET_CLOSE_TYPE net_close_type = fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE net_type = fcE_NET_TYPE.Battle)
    {
        // A Community close also calls Clear on the WebApi singleton.
        if (net_type == fcE_NET_TYPE.Community)
            fcSingleton<WebApi>.Instance.Clear();

        _net_client_list[(int)net_type].NetClose(net_close_type, string.Empty);
    }
    //------------------------------------------------------
    //
    // * 패킷 전송
    //
    //------------------------------------------------------
    public void Send(fcPacketBase packet, bool indicator = false, float update_time = 5f, bool close_connection = true)
    {
        // The indicator is shown before sending; the client's Send hides it again if the client is
        // not connected.
        if (indicator == true)
            fcUI_Loading_Indicator.GetInst().Show(update_time, close_connection);

        // PacketToByte's array goes to the Battle client, whose Send writes the header fields into
        // it and XORs its body.
        _net_client_list[(int)fcE_NET_TYPE.Battle].Send(packet.PacketToByte());
    }
    /// <summary>
    /// Same as Send but for the Community client, with close_connection defaulting to false.
    /// </summary>
    public void SendCommunity(fcPacketBase packet, bool indicator = false, float update_time = 5f, bool close_connection = false)
    {
        if (indicator == true)
            fcUI_Loading_Indicator.GetInst().Show(update_time, close_connection);

        _net_client_list[(int)fcE_NET_TYPE.Community].Send(packet.PacketToByte());
    }
    //------------------------------------------------------
    void _ResetBattleNet()
    {
        // Clears the stored mission key and all keep-alive state, so a new Battle connection
        // starts with fresh timers.
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._mission_key = 0;
        _send_keep_alive_time = 0f;
        _send_keep_alive_time2 = 0f;
        ResetReceiveKeepAliveTime();
        // Cleared here because both branches of _CheckNetError call this before deciding whether
        // the new close was a connect failure.
        _is_connect_faild = false;
    }
    //------------------------------------------------------
    void _CheckNetError()
    {
        // While a reconnect is pending, nothing else is checked; the action runs once when the
        // delay reaches zero, and close types recorded meanwhile wait for a later frame.
        if(_reconnect_function_time > 0f && _reconnect_function != null)
        {
            _reconnect_function_time -= fcGlobalObject.p_GlobalObject.p_delta_time;
            if (_reconnect_function_time <= 0f)
            {
                _reconnect_function();
                _reconnect_function = null;
            }
            return;
        }

        // A Community close takes priority over Battle. It also closes Battle, and because that
        // close records None, any Battle close type pending in the same frame is cleared and not
        // reported.
        if (_net_client_list[(int)fcE_NET_TYPE.Community].p_net_close_type > fcE_NET_CLOSE_TYPE.None)
        {
            fcSingleton<WebApi>.Instance.Clear();
            NetClose(fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle);
            _ResetBattleNet();

            fcE_NET_CLOSE_TYPE net_close_type = _net_client_list[(int)fcE_NET_TYPE.Community].p_net_close_type;
            // Resetting to None makes each close get handled only once.
            _net_client_list[(int)fcE_NET_TYPE.Community].p_net_close_type = fcE_NET_CLOSE_TYPE.None;

            fcUI_Loading_Indicator.GetInst().Hide();
            fcMsgBox.AllClose(false);
            fcSingleton<fcUIManager>.Instance.AllPopupHide();

            // In scenes ordered after LoginScene, the first two closes retry on their own after
            // RECONNECT_FUNCTION_WAIT_TIME.
            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene > fcE_GAMESCENE_TYPE.LoginScene)
            {
                _reconnect_time[(int)fcE_NET_TYPE.Community]++;
                // Example: the first drop makes the count 1 and schedules
                // _ReConnectToCommunityServer; a second drop before any successful connect makes
                // it 2 and retries again; a third makes it 3 and falls through to the message
                // below.
                if (_reconnect_time[(int)fcE_NET_TYPE.Community] <= 2)
                {
                    _reconnect_function = _ReConnectToCommunityServer;
                    _reconnect_function_time = RECONNECT_FUNCTION_WAIT_TIME;
                    return;
                }
            }

            // Failures to connect get the not-connected text and set _is_connect_faild; other
            // closes get the disconnected text.
            if (net_close_type == fcE_NET_CLOSE_TYPE.NetConnectCallbackError || net_close_type == fcE_NET_CLOSE_TYPE.ConnectToCommunityServerError)
            {
                fcGameText.SetText("GT_NetError_NotConnect");
                _is_connect_faild = true;
            }
            else
            {
                fcGameText.SetText("GT_NetError_DisConnect");
            }

            // The numeric close type fills the text's {value} placeholder.
            fcGameText.Replace("{value}", ((int)net_close_type).ToString());

            if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene > fcE_GAMESCENE_TYPE.LoginScene)
            {
                // After login the player is asked whether to reconnect; before login only an OK
                // box is shown.
                SetReconnectMessage(fcE_NET_TYPE.Community);
            }
            else
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.p_temp_text, null, 0, fcMsgBox.fcE_Close_Type.Auto);
            }
        }
        else if (_net_client_list[0].p_net_close_type > fcE_NET_CLOSE_TYPE.None)
        {
            // The client at index 0 is handled with the Battle counters, texts and reconnect path,
            // and it only auto-retries in BattleScene.
            _ResetBattleNet();
            
            fcE_NET_CLOSE_TYPE net_close_type = _net_client_list[0].p_net_close_type;
            _net_client_list[0].p_net_close_type = fcE_NET_CLOSE_TYPE.None;

            fcUI_Loading_Indicator.GetInst().Hide();
            fcMsgBox.AllClose(false);

            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene)
            {
                _reconnect_time[(int)fcE_NET_TYPE.Battle]++;
                if (_reconnect_time[(int)fcE_NET_TYPE.Battle] <= 2)
                {
                    _reconnect_function = _ReConnectToGameServer;
                    _reconnect_function_time = RECONNECT_FUNCTION_WAIT_TIME;
                    return;
                }
            }

            // ConnectToGameServerError is the type ConnectToGameServer records when the connect
            // cannot start, so it counts here as a connect failure.
            if (net_close_type == fcE_NET_CLOSE_TYPE.NetConnectCallbackError || net_close_type == fcE_NET_CLOSE_TYPE.ConnectToGameServerError || net_close_type == fcE_NET_CLOSE_TYPE.WebErrorResponse)
            {
                fcGameText.SetText("GT_NetError_NotConnect_Battle");
                _is_connect_faild = true;
            }
            else
            {
                fcGameText.SetText("GT_NetError_DisConnect_Battle");
            }

            fcGameText.Replace("{value}", ((int)net_close_type).ToString());

            // From LoginScene, a Battle failure moves on to MainScene without a prompt.
            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.LoginScene)
            {
                fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.MainScene, null);
            }
            else
            {
                SetReconnectMessage(fcE_NET_TYPE.Battle);
            }
        }
    }
    //------------------------------------------------------
    void _ReConnectToGameServer()
    {
        // Reuses the address that ConnectToGameServer saved last time.
        fcSingleton<fcNetManager>.Instance.ConnectToGameServer(fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._server_ip, fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._server_port);
    }
    //------------------------------------------------------
    void _ReConnectToCommunityServer()
    {
        // A Community reconnect goes through the login web request rather than a direct socket
        // connect.
        fcWebPacketHandler_System.WebPacket_GamePlayerLoginReq();
    }
    //------------------------------------------------------
    void _ReconnectGame(fcMsgBox.MBResult result)
    {
        // YES retries the type chosen in SetReconnectMessage. Any other answer logs the player
        // out, except after a failed Battle connect with internet available, which returns to
        // MainScene.
        if (result == fcMsgBox.MBResult.YES)
        {
            if (_reconnect_net_type == fcE_NET_TYPE.Battle)
            {
                _ReConnectToGameServer();
            }
            else
                _ReConnectToCommunityServer();
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            fcSingleton<fcGameManager>.Instance.Logout();
        }
        else if(_is_connect_faild && _reconnect_net_type == fcE_NET_TYPE.Battle)
        {
            if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.MainScene)
                fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.MainScene, null);
        }
        else
        {
            fcSingleton<fcGameManager>.Instance.Logout();
        }
    }
    //------------------------------------------------------
    public void ConnectToGameServer(string server_ip, int server_port)
    {
        fcUI_Loading_Indicator.GetInst().Show(0, false);
        // Saved before connecting, so automatic and prompted retries use the same address.
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._server_ip = server_ip;
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._server_port = server_port;
        if (fcSingleton<fcNetManager>.Instance.Connect(server_ip, server_port,fcE_NET_TYPE.Battle) == false)
        {
            // Overwrites NetConnectError with this type, so _CheckNetError treats the close as a
            // connect failure.
            NetClose(fcE_NET_CLOSE_TYPE.ConnectToGameServerError, fcE_NET_TYPE.Battle);
            return;
        }
    }
    //------------------------------------------------------
    public void ConnectToCommunityServer()
    {
        if (fcSingleton<fcNetManager>.Instance.Connect(fcSingleton<fcPlayerInfo>.Instance.p_server_address_info.p_community_server_ip, Convert.ToInt32(fcSingleton<fcPlayerInfo>.Instance.p_server_address_info.p_community_server_port), fcE_NET_TYPE.Community) == false)
        {
            NetClose(fcE_NET_CLOSE_TYPE.ConnectToCommunityServerError, fcE_NET_TYPE.Community);
            return;
        }
    }
    //------------------------------------------------------
    public void SetReconnectMessage(fcE_NET_TYPE net_type)
    {
        // No prompt is shown when the client is already connected again.
        if (IsConnected(net_type) == true)
            return;

        // Remembered for _ReconnectGame, the callback of the YES_NO box.
        _reconnect_net_type = net_type;
        // Appends the reconnect question to the error text set by the caller.
        fcGameText.Append(fcSingleton<fcGameText>.Instance.GetText("GT_NetError_ReConnect", true));
        fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcGameText.p_temp_text, _ReconnectGame, 0, fcMsgBox.fcE_Close_Type.Auto);
    }
    //------------------------------------------------------
    //
    // * 핸들러에 등록된 패킷메세지 찾기
    //
    //------------------------------------------------------
    public static fcGameMessage FindPaketMessage(fcPacketType eType)
    {
        // The first handler in m_HandlerList that knows the type wins; the result is null when
        // none does or the list is empty.
        fcGameMessage message = null;
        foreach (fcPacketHandler handler in m_HandlerList)
        {
            message = handler.FindPaketMessage(eType);
            if (message != null)
                return message;
        }
        return message;
    }
    //------------------------------------------------------
    //
    // * 문자열 암호화
    //
    //------------------------------------------------------
    public static void EncodeString(ref char[] strText, string text, int iLenth)
    {
        // Padding to iLenth + 1 with '\0' lets the loop read every position below iLenth even for
        // a short text; a longer text is cut at iLenth or at the length of strText.
        char[] strBuffer = text.PadRight(iLenth + 1, '\0').ToCharArray();
        for (int i = 0; i < iLenth && i < strText.Length; i++)
        {
            strText[i] = (char)(strBuffer[i] ^ 5);
        }
    }
    //------------------------------------------------------
    //
    // * 문자열 암호화
    //
    //------------------------------------------------------
    public static void EncodeString(ref char[] strText, char[] text, int iLenth)
    {
        // No padding or bounds check here: text and strText must both hold at least iLenth chars.
        for (int i = 0; i < iLenth; i++)
        {
            strText[i] = (char)(text[i] ^ 5);
        }
    }
    //------------------------------------------------------
    //
    // * 문자열 변환
    //
    //------------------------------------------------------
    public static void ConvertString(ref char[] strText, string text, int iLenth)
    {
        // Same padding without XOR: "abc" with iLenth 5 fills 'a', 'b', 'c', '\0', '\0', and
        // strText must hold iLenth chars.
        char[] strBuffer = text.PadRight(iLenth + 1, '\0').ToCharArray();
        for (int i = 0; i < iLenth; i++)
        {
            strText[i] = strBuffer[i];
        }
    }
    //------------------------------------------------------
    //
    // * 기본문자열로 변환
    //
    //------------------------------------------------------
    public static string ConvertString(char[] strString)
    {
        string strBuffer = new string(strString);
        // The text ends at the first '\0', so padding from the other overload is dropped:
        // ['h','i','\0','x'] gives "hi".
        int iNullCharIndex = strBuffer.IndexOf('\0');
        if (iNullCharIndex >= 0)
            return strBuffer.Substring(0, iNullCharIndex);
        else
            return strBuffer;
    }
}
