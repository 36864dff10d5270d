/*
 * Fills the game-information part of the option screen with localized labels, the app version, a
 * row of customer-service entries, and buttons that open the access-terms page or a mail draft.
 * InitComponents caches the service grid before CreateServiceObj clones one entry per configured
 * string into it. SetData, given the background UIWidget, lays the three sections out in thirds
 * across that widget and lifts them by half of the stretcher's extra height.
 */
using UnityEngine;

/// <summary>
/// 게임 정보 part
/// </summary>
public class fcUIPart_GameInfo : fcUIPart
{
    private fcUIInput _coupon_lnput;
    private GameObject _service_parent_obj;
    [SerializeField] private fcUI_GameInfo_Service _origin_item;
    //------------------------------------------------------------------------------
    // base method

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Part_GameInfo; }

    public override void InitComponents()
    {
        base.InitComponents();

        this.SetLabelText("Lbl_GameInfo_Service", "GT_Option_GameInfo_Service");
        this.SetLabelText("Lbl_GameInfo", "GT_Option_Tab_GameInfo");
        // The version label is built from the localized template by replacing {value} with
        // Application.version, so the version appears only if the template contains that
        // placeholder.
        this.SetLabelText("Lbl_Version", fcSingleton<fcGameText>.Instance.GetText("GT_Option_GameInfo_Version").Replace("{value}", Application.version), false);

        
        this.GetGameObject("Coupon").SetActive(false);

        // Cached before CreateServiceObj runs below, because that method parents each cloned entry
        // under this object.
        _service_parent_obj = GetGameObject("Grid_GameInfo_Service");

        // 하단
        this.SetLabelText("Lbl_Condition", "GT_Option_GameInfo_AccessTerms");
        this.SetLabelText("Lbl_Service", "GT_Option_GameInfo_CostomerService");
        this.SetLabelText("Lbl_MailAddress", "(" + fcVersionInfo.s_customer_service_mail +")", false);
        this.SetButtonEvent("Btn_Condition", new EventDelegate.Callback(this.Handler_Btn_Access_Terms));
        this.SetButtonEvent("Btn_Service", new EventDelegate.Callback(this.Handler_Btn_Customer_Service));

        CreateServiceObj();

    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if(data is UIWidget)
        {
            UIWidget widget = data as UIWidget;
            // This is half of the extra height the stretcher reports, so an extra 100 units moves
            // every section up by 50.
            float increace_add_y_value = widget.GetComponent<fcUIStretcher>().GetIncreaseScreenSizeForRootSize().y * 0.5f;

            // Integer division splits the width into thirds: with a width of 1200 the sections sit
            // at x = -400, 0 and 400.
            this.GetGameObject("GameInfo_Service").transform.localPosition = new Vector3((widget.width / -3), increace_add_y_value, 0);
            this.GetGameObject("GameInfo").transform.localPosition = new Vector3(0, increace_add_y_value, 0);
            this.GetGameObject("Version").transform.localPosition = new Vector3((widget.width / 3), increace_add_y_value, 0);
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// 고객센터
    /// </summary>
    private void CreateServiceObj()
    {
        var lists = fcVersionInfo.s_gameinfo_service_active_list;

        foreach (var value in lists)
        {
            // Each string in the active list yields one clone of the serialized template item, and
            // an empty list adds none.
            var service_obj = Object.Instantiate<fcUI_GameInfo_Service>(_origin_item, _service_parent_obj.transform);
            service_obj.InitComponents();
            service_obj.SetData(null, value);
        }

    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// 클릭시
    /// </summary>
    private void Handler_Btn_Coupon()
    {
        if (_coupon_lnput.value.Equals(string.Empty))
        {
            return;
        }
    }

    private void Handler_Btn_Access_Terms()
    {
        Application.OpenURL(fcVersionInfo.s_access_terms_url);
    }

    private void Handler_Btn_Customer_Service()
    {
        string mail_address = fcVersionInfo.s_customer_service_mail;
        string subject = string.Empty;
        // The body starts with blank lines and then places the device model and OS between
        // underscore rules, so the mail carries the sender's device details.
        string body = "\n\n\n\n________Device Model : " + SystemInfo.deviceModel + "\n\nDevice OS : " + SystemInfo.operatingSystem + "\n\n________";
        // Subject and body are percent-encoded before being placed in the mailto link.
        Application.OpenURL($"mailto:{mail_address}?subject={System.Uri.EscapeDataString(subject)}&body={System.Uri.EscapeDataString(body)}");
    }
}
