/*
 * Shared base for the auth-server requests. Each subclass becomes a request at the static
 * BaseUrlAddress plus its own path, sends the same four authorization headers and can read ban
 * details from a response. BaseUrlAddress is read whenever a request is built, so it must be set
 * before any of these requests is created.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract class fcWebPacket_Auth : fcWebPacket
{
    //공통 접속 경로
    public static string BaseUrlAddress { get; set; }

    protected fcWebPacket_Auth(fcWebPacket.MethodType method = fcWebPacket.MethodType.POST, string path = "")
        : base(method, BaseUrlAddress, path) { _check_community_connect = false; }

    public override Dictionary<string, object> CreateAuthorizeParameter()    // 패킷에 인증 헤더 추가
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        // The headers are built fresh on each call from the singletons, so they carry whatever
        // token and account number the latest login response stored.
        parameters.Add("x-access-token", fcSingleton<fcPlayerInfo>.Instance.p_account_access_token.ToString());
        parameters.Add("x-key", fcSingleton<fcPlayerInfo>.Instance.p_account_no);
        parameters.Add("x-version", fcSingleton<fcDataManager>.Instance._data_version);
        parameters.Add("x-access-key", fcSingleton<fcPlayerInfo>.Instance.p_account_next_access_token.ToString());

        return parameters;
    }

    public bool GetDataBan(Dictionary<string, object> data_info, ref fcBan ban_data)
    {
        // Reads stop at the first missing key and return false. ban_data has already been replaced
        // by then, so on failure the caller holds a partly filled fcBan.
        ban_data = new fcBan();

        if (!GetData(data_info, "currenttime", ref ban_data._current_time)) return false;
        if (!GetData(data_info, "starttime", ref ban_data._start_time)) return false;
        if (!GetData(data_info, "endtime", ref ban_data._end_time)) return false;
        if (!GetData(data_info, "reason", ref ban_data._reason)) return false;

        return true;
    }
}
