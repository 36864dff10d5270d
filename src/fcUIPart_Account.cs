/*
 * Account-link panel that wires Google and Facebook sign-in buttons and a disconnect button. It
 * lays out its three groups relative to a parent widget passed in as data. RenderUI reflects the
 * player's linked site: a linked Google or Facebook account disables its own button, hides the
 * other one and shows the disconnect group. Otherwise both read as not connected and disconnect is
 * hidden. Disconnect asks first, then sends an account-login-remove request with an Android site
 * code and the device UUID.
 */
using UnityEngine;

// 계정 연동
public class fcUIPart_Account : fcUIPart
{
    // 컴포넌트
    private UIGrid                      _account_btn_grid;
    private fcUIButton                  _google_btn;
    private UILabel                     _google_state_label;
    private fcUIButton                  _facebook_btn;
    private UILabel                     _facebook_state_label;
    private GameObject                  _disconnect_obj;
    private UILabel                     _cs_code_label;

    // 오버라이드
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Part_Account; }

    public override void InitComponents()
    {
        base.InitComponents();

        // The first UIGrid below this object holds the sign-in buttons and is repositioned after a
        // button is hidden.
        this._account_btn_grid = this.GetComponentInChildren<UIGrid>();

        SetLabelText("Lbl_Title","GT_Option_Tab_Account");
                             // 구글
        this._google_btn          = this.SetButtonEvent( "Btn_Google+", this.Handler_Btn_GooglePlus );
        // Passed with false and a literal name, while the other label calls pass GT_ text keys.
        SetLabelText("Lbl_GG", "Google+", false);
        this._google_state_label  = this.GetLabel("Lbl_GG_Desc");

        // 페이스북
        this._facebook_btn        = this.SetButtonEvent( "Btn_Facebook", this.Handler_Btn_Facebook );
        SetLabelText("Lbl_FB", "Facebook", false);
        this._facebook_state_label = this.GetLabel("Lbl_FB_Desc");

        SetLabelText( "Label_Account_Desc", "GT_Account_Desc" );

        // 연결 해제
        this._disconnect_obj    = this.GetGameObject("Disconnect");
        this.SetButtonEvent( "Btn_Disconnet", this.Handler_Btn_Disconnect );
        SetLabelText("Lbl_Disconnect", "GT_Account_Disconnect");
        SetLabelText("Label_Disconnect_Desc",   "GT_Disconnect_Desc"        );

        // C/S코드
        this._cs_code_label         = this.GetLabel("Label_CScode_Info");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData( state, data );

        if(data is UIWidget)
        {
            UIWidget parent_widget = data as UIWidget;

            // half_height is half the extra screen height reported by the parent's stretcher; all
            // three groups use it as their y.
            float half_height = parent_widget.GetComponent<fcUIStretcher>().GetIncreaseScreenSizeForRootSize().y*0.5f;

            // x spreads the groups across the parent with integer division: width 900 puts Account
            // at -300, Disconnect at 0 and CScode at 300.
            this.GetGameObject( "Account" ).transform.localPosition = new Vector3( parent_widget.width / -3, half_height, 0 );
            this.GetGameObject( "Disconnect" ).transform.localPosition = new Vector3( 0, half_height, 0 );
            this.GetGameObject( "CScode" ).transform.localPosition = new Vector3( parent_widget.width / 3, half_height, 0 );
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        // 연결 정보 상태로 버튼 활성화 상태 설정
        if ( fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code == fcE_Site_code.AP_GOOGLE )
        {
            this._google_btn.enabled = false;
            this._google_state_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Option_Account_Connect");

            this._facebook_btn.gameObject.SetActive(false);

            this._disconnect_obj.SetActive(true);
        }
        else if(fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code == fcE_Site_code.AP_FACEBOOK)
        {
            this._facebook_btn.enabled = false;
            this._facebook_state_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Option_Account_Connect");

            this._google_btn.gameObject.SetActive(false);

            this._disconnect_obj.SetActive(true);
        }
        else
        {
            // No site linked: both labels say not connected and the disconnect group is hidden.
            this._google_state_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Option_Account_Not_Connect");
            this._facebook_state_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Option_Account_Not_Connect");

            this._disconnect_obj.SetActive(false);
        }

        // 재정렬.
        this._account_btn_grid.Reposition();

        // The CS code is written on every render, whatever the link state.
        this._cs_code_label.text        = fcSingleton<fcPlayerInfo>.Instance.p_player.p_cs_code;
    }

    // 핸들러
    #region 핸들러
    // 구글
    private void Handler_Btn_GooglePlus()
    {
        fcGoogleSignIn.Instance.SignIn();

    }

    // 페이스북
    private void Handler_Btn_Facebook()
    {
        fcFacebook.p_facebook.Login_Auth();
    }

    // 연결해제
    private void Handler_Btn_Disconnect()
    {
        
        fcMsgBox.Show( fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Account_Disconnect_Ask")
                                                  , ( fcMsgBox.MBResult result ) =>
                                                  {
                                                      if ( result == fcMsgBox.MBResult.YES )
                                                      {
                                                          // Sent only on YES, with the account number, an
                                                          // Android site code, the device UUID and five empty
                                                          // strings.
                                                          fcWebPacketHandler_Auth.WebPacket_AuthAccountLoginRemoveReq(fcSingleton<fcPlayerInfo>.Instance.p_account_no, fcE_Site_code.AP_ANDROID, fcGetPhoneStatus.GetUUID(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                                                      }
                                                  } );
                                                
    }
    #endregion

}
