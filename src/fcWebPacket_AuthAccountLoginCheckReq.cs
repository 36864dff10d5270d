/*
 * Checks whether a site login is already tied to an account, then decides how to link it. A linked
 * login asks the player whether to load the existing data. An unlinked one either reports that no
 * data exists or adds the login directly, depending on the scene. In every case Update ends by
 * signing out of the AP_GOOGLE or AP_FACEBOOK provider.
 */
using System.Collections.Generic;

public class fcWebPacket_AuthAccountLoginCheckReq : fcWebPacket_Auth
{
    private bool _is_linked = false;

    private ulong _account_no;
    private fcE_Site_code _site_code;
    private string _auth_key;
    private string[] _params;

    public fcWebPacket_AuthAccountLoginCheckReq(ulong account_no, fcE_Site_code site_code, string auth_key, string param1, string param2, string param3, string param4, string param5)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/account/auth/check"))
    {
        _parameters.Add("accountno", account_no);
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

        // The constructor arguments are kept so that Update can resend the same login through
        // fcWebPacketHandler_Auth.WebPacket_AuthAccountLoginAddReq.
        _account_no = account_no;
        _site_code = site_code;
        _auth_key = auth_key;
        // The order of param1 to param5 is kept, so _params[0] to _params[4] map back to the same
        // positions.
        _params = new string[] { param1, param2, param3, param4, param5 };
    }

    public override void Deserialize(Dictionary<string, object> dataInfo)
    {
        string is_linked = string.Empty;
        if (GetData(dataInfo, "islinked", ref is_linked))
        {
            // Only a true value changes _is_linked. A false or missing value leaves it false. Text
            // other than true or false makes bool.Parse throw.
            if (bool.Parse(is_linked))
                _is_linked = bool.Parse(is_linked);
        }
    }

    public override void Update()
    {
        if (_is_linked)
        {
            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Account_Already_Exist_And_Load"), (fcMsgBox.MBResult result) =>
            {
                // Answering YES sends the add request with is_linked set to true, and that
                // request's Update then restarts the session.
                if (result == fcMsgBox.MBResult.YES)
                    fcWebPacketHandler_Auth.WebPacket_AuthAccountLoginAddReq(_account_no, _site_code, _auth_key, _params[0], _params[1], _params[2], _params[3], _params[4], true);
            });
        }
        else
        {
            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.LoginScene)
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Login_Account_Not_Exist_Data"));
            else if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
                fcWebPacketHandler_Auth.WebPacket_AuthAccountLoginAddReq(_account_no, _site_code, _auth_key, _params[0], _params[1], _params[2], _params[3], _params[4], false);
        }

        // This sign-out runs on every Update, after whichever branch above was taken.
        if (_site_code == fcE_Site_code.AP_GOOGLE)
            fcGoogleSignIn.Instance.DoSignOut();
        else if (_site_code == fcE_Site_code.AP_FACEBOOK)
            fcFacebook.p_facebook.Logout();
    }
}
