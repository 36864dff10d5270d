/*
 * Account scene of the login flow. It hides its login-button animation and immediately sends a
 * guest login request, so no button press is needed.
 */
using UnityEngine;

public class fcUIScene_Login_Account : fcUIScene
{
    private GameObject _login_btn_animation_obj;
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.L_Scene_Account; }

    public override void InitComponents()
    {
        base.InitComponents();

        // The first Animation below the scene is taken as the login button animation, and its
        // object is hidden.
        _login_btn_animation_obj = this.GetComponentInChildren<Animation>().gameObject;
        _login_btn_animation_obj.SetActive(false);

        // Guest login runs straight from InitComponents, with an Android site code, the device
        // UUID and five empty strings.
        Handler_Btn_Guest();
    }
    
    private void Handler_Btn_Guest()
    {
        fcWebPacketHandler_Auth.WebPacket_AuthAccountLoginReq( fcE_Site_code.AP_ANDROID
                                                               , fcGetPhoneStatus.GetUUID()
                                                               , string.Empty
                                                               , string.Empty
                                                               , string.Empty
                                                               , string.Empty
                                                               , string.Empty
                                                               );
    }

}
