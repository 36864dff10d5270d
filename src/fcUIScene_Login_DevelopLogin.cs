using UnityEngine;

// ----------------------------------------------------------------------------------
// 게임 시작 씬 - 로그인
// ----------------------------------------------------------------------------------

public class fcUIScene_Login_DevelopLogin : fcUIScene
{
    /// <summary>
    /// Login scene that adds nothing beyond reporting L_Scene_DevelopLogin as its UI type.
    /// </summary>
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.L_Scene_DevelopLogin; }
}
