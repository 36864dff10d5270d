/*
 * Adds a site login to an account. Deserialize turns the "result" text into a success flag, and
 * Update acts on it: it records the connected site and then either restarts the session or reports
 * success, depending on is_linked and the current scene. Update reads what Deserialize stored, so
 * it relies on Deserialize having run first.
 */
using System.Collections.Generic;

public class fcWebPacket_AuthAccountLoginAddReq : fcWebPacket_Auth
{
    private bool _is_success = false;
    private bool _is_linked;
    private fcE_Site_code _site_code;

    public fcWebPacket_AuthAccountLoginAddReq(ulong account_no, fcE_Site_code site_code, string auth_key, string param1, string param2, string param3, string param4, string param5, bool is_linked)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/account/auth/add"))
    {
        _parameters.Add("accountno", account_no);
        _parameters.Add("site_code", (int)site_code);
        _parameters.Add("auth_key", auth_key);

        // Each param must be non-null, because Equals is called on it. Empty strings are left out,
        // so the server only receives keys that carry a value.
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

        _is_linked = is_linked;
        _site_code = site_code;
    }

    public override void Deserialize(Dictionary<string, object> dataInfo)
    {
        string result = string.Empty;
        if (GetData(dataInfo, "result", ref result))
            _is_success = bool.Parse(result);
    }

    public override void Update()
    {
        if (_is_success)
        {
            fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code = _site_code;


            // When is_linked is true, the session restarts under the account that was already
            // linked, with the quest request flag set first.
            if (_is_linked)
            {
                fcSingleton<fcGameManager>.Instance._is_need_account_connect_quest_request = true;
                fcSingleton<fcGameManager>.Instance.LogoutAndRestart();
            }
            else
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Account_Success_Connect"));

                // In the login scene only the flag is set. In the main scene the link reward is
                // requested and the account UI is refreshed at once. Any other scene gets only the
                // message.
                if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.LoginScene)
                {
                    fcSingleton<fcGameManager>.Instance._is_need_account_connect_quest_request = true;
                }
                else if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
                {
                    fcWebPacketHandler_System.WebPacket_AccountLinkRewardReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                    fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Part_Account, null, null, false);
                }
            }
        }
    }
}
