/*
 * Help popup for the big wheel. Tapping the background hides it, and each of the four children
 * named "1" to "4" gets its Lbl_Info text from help keys 01 to 04.
 */
using UnityEngine;


[fcComponent]
public class fcUIPopup_BWHelp : fcUIPopup
{
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.BW_Popup_Help; }

    public override void InitComponents()
    {
        base.InitComponents();

        GetButton("Spr_BG").SetEventHandler(Hide);
        GetButton("Spr_BG").OffScaleEffect();


        // Find returns null when a child is missing, so a renamed child or label makes the
        // following GetComponent call throw.
        var go = GetGameObject("1");
        go.transform.Find("Lbl_Info").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Bigwheel_Help01");

        go = GetGameObject("2");
        go.transform.Find("Lbl_Info").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Bigwheel_Help02");

        go = GetGameObject("3");
        go.transform.Find("Lbl_Info").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Bigwheel_Help03");

        go = GetGameObject("4");
        go.transform.Find("Lbl_Info").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Bigwheel_Help04");
    }


}
