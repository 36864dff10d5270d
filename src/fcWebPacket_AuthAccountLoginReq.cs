/*
 * Logs into the auth server with a site credential. Deserialize writes the access token and its
 * expiry straight into fcPlayerInfo, and keeps the account number and site code for Update to
 * publish before it starts the game-player login. The base class's authorization headers read
 * p_account_access_token and p_account_no, so this order gives later requests the new values.
 */
using System.Collections.Generic;

public class fcWebPacket_AuthAccountLoginReq : fcWebPacket_Auth
{
    private ulong _account_no = 0;

    public fcE_Site_code _site_code;

    public fcWebPacket_AuthAccountLoginReq(fcE_Site_code site_code, string auth_key, string param1, string param2, string param3, string param4, string param5)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/account/login"))
    {
        _parameters.Add("site_code", (int)site_code);
        _parameters.Add("auth_key", auth_key);

        if (!param1.Equals(string.Empty))
            _parameters.Add("param_1", param1);

        if (!param2.Equals(string.Empty))
            _parameters.Add("param_2", param2);

        if (!param3.Equals(string.Empty))
            _parameters.Add("param_3", param3);

        if (!param4.Equals(string.Empty))
            _parameters.Add("param_4", param4);

        if (!param5.Equals(string.Empty))
            _parameters.Add("param_5", param5);
    }

    public override void Deserialize(Dictionary<string, object> dataInfo)
    {
        string temp_string = string.Empty;

        if (GetData(dataInfo, "token", ref temp_string))
            fcSingleton<fcPlayerInfo>.Instance.p_account_access_token = temp_string;

        long account_expire_time = 0;

        if (GetData(dataInfo, "expires", ref account_expire_time))
            fcSingleton<fcPlayerInfo>.Instance.p_account_access_token_expires_time = account_expire_time;

        // _account_no stays 0 when "accountno" is missing.
        GetData(dataInfo, "accountno", ref _account_no);

        int site_code = 0;

        List<object> list_player_sites = new List<object>();

        // Each entry overwrites _site_code, and the loop stops at the first AP_GOOGLE or
        // AP_FACEBOOK entry. With entries A, AP_FACEBOOK, B the result is AP_FACEBOOK. With A, B
        // it is B. Without the list the field keeps its default value.
        if (GetData(dataInfo, "accountsite", ref list_player_sites))
        {
            for (int i = 0; i < list_player_sites.Count; ++i)
            {
                // This cast throws if an entry is not a string-keyed dictionary.
                Dictionary<string, object> player_site = (Dictionary<string, object>)list_player_sites[i];

                if (GetData(player_site, "site_code", ref site_code))
                {
                    _site_code = (fcE_Site_code)site_code;

                    if (_site_code == fcE_Site_code.AP_GOOGLE || _site_code == fcE_Site_code.AP_FACEBOOK)
                        break;
                }
            }
        }
    }

    public override void Update()
    {
        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "10. auth 서버 로그인", string.Empty);

        fcSingleton<fcUserConfig>.Instance.SaveLogin();
        // The account number must be stored before the player login request below, because that
        // request's x-key header reads it.
        fcSingleton<fcPlayerInfo>.Instance.p_account_no = _account_no;
        fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code = _site_code;

        fcWebPacketHandler_System.WebPacket_GamePlayerLoginReq();
    }

    public override bool ErrorResponse(int error_code)
    {
        fcPluginLogManager.LogEvent(true, "진행", "실패", "10. auth 서버 로그인 실패", error_code.ToString());

        // Every error code is logged under the same failure step and answered with true.
        return true;
    }
}
