/*
 * Removes a site login from an account. If the server reports success, Update closes the option
 * screen and restarts the session.
 */
using System.Collections.Generic;

public class fcWebPacket_AuthAccountLoginRemoveReq : fcWebPacket_Auth
{
    private bool _is_success = false;

    public fcWebPacket_AuthAccountLoginRemoveReq(ulong account_no, fcE_Site_code site_code, string auth_key, string param1, string param2, string param3, string param4, string param5)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/account/auth/remove"))
    {
        _parameters.Add("accountno", account_no);
        _parameters.Add("site_code", (int)site_code);
        _parameters.Add("auth_key", auth_key);

        // Empty params are left out of the request. A null param would throw on Equals.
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
        string result = string.Empty;
        // _is_success only ever moves from false to true. Text other than true or false in
        // "result" makes bool.Parse throw.
        if (GetData(dataInfo, "result", ref result))
            if (bool.Parse(result))
                _is_success = bool.Parse(result);
    }

    public override void Update()
    {
        if (_is_success)
        {
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.M_Scene_Option);
            fcSingleton<fcGameManager>.Instance.LogoutAndRestart();
        }
    }
}
