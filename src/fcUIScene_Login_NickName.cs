/*
 * Nickname scene that sets up the name input and wires a create button plus Google and Facebook
 * sign-in buttons. Create sends a player-creation request with the typed name and the current
 * language number, but only when the name passes the text manager's nickname check.
 */
using UnityEngine;

public class fcUIScene_Login_NickName : fcUIScene
{
    private fcUIInput _input;

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.L_Scene_NickName; }

    // UI 초기화
    public override void InitComponents()
    {
        base.InitComponents();

        this._input = this.GetInput("Ipt_NickName");
        this._input.defaultText = fcSingleton<fcGameText>.Instance.GetText("GT_Input_Nickname");

        SetLabelText("Lbl_BtnCreateDesc",   "GT_Create");
        SetButtonEvent( "Btn_Create"    , this.Handler_Btn_Create   );
        SetButtonEvent( "Btn_Google+"   , this.Handler_Btn_GooglePlus );
        SetButtonEvent( "Btn_Facebook"   , this.Handler_Btn_Facebook );

        SetLabelText("Lbl_GG",              "Google+", false );
        SetLabelText("Lbl_FB",              "Facebook", false);
        SetLabelText("Lbl_Desc",            "GT_Login_Account_Connect_Desc");
    }

    #region 핸들러

    // 닉네임 생성.
    private void Handler_Btn_Create()
    {
        
        string new_name = this._input.value;
        // A name that fails the check sends nothing; the cast passes the language enum's numeric
        // value.
        if ( fcSingleton<fcGameText>.Instance.IsCanUseName(new_name, "nickname") == true )
        {
            fcWebPacketHandler_System.WebPacket_CreatePlayerReq(new_name, (int)fcGameServiceType.LANGUAGE_TYPE);
        }
    }

    // google+ 계정 연동
    private void Handler_Btn_GooglePlus()
    {
        fcGoogleSignIn.Instance.SignIn();
    }

    private void Handler_Btn_Facebook()
    {
        fcFacebook.p_facebook.Login_Auth();
    }
    #endregion
}
