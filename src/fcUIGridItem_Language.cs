/*
 * Grid entry for one language in the language picker. SetData stores the language when the state
 * is a language enum, and RenderUI shows its flag and name and marks whether it is current.
 * Clicking an entry asks for confirmation, then changes the language and restarts the game through
 * a logout.
 */
using UnityEngine;

// 언어 설정 그리드 아이템
public class fcUIGridItem_Language : fcUISimpleBaseGridItem
{
    private fcE_LANGUAGE_TYPE    _language;
    private fcUITexture          _country_texture;
    private UILabel              _language_label;
    private UISprite             _check_sprite;
    private fcUIButton           _select_btn;

    public override void InitComponents()
    {
        base.InitComponents();

        _country_texture        = this.GetFCTexture("Txt_Flag");
        _language_label         = this.GetLabel("Lbl_Nation");
        _check_sprite           = this.GetSprite("Spr_Check");
        // The button sits on this same object; its handler opens the confirmation box.
        _select_btn             = this.GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_Click);
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // A state of any other type leaves the stored language unchanged.
        if ( state is fcE_LANGUAGE_TYPE )
        {
            _language    = (fcE_LANGUAGE_TYPE)state;
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        _country_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.Country, fcGameServiceType.GetLanguageToCountryName(this._language) );

        _language_label.text = fcSingleton<fcGameText>.Instance.GetText( "GT_Language_Type_" + _language.ToString() );
        // The check shows and the button is disabled only for the current language, so it cannot
        // be chosen again.
        _check_sprite.enabled = ( this._language == fcGameServiceType.LANGUAGE_TYPE );
        _select_btn.enabled = !( this._language == fcGameServiceType.LANGUAGE_TYPE );
    }

    #region 핸들러
    private void Handler_Btn_Click()
    {
        // {value} is replaced with the label text set in RenderUI, so RenderUI must have run
        // first.
        fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Language_Change_Desc").Replace("{value}", _language_label.text), Handler_Msg_Result);
    }

    private void Handler_Msg_Result( fcMsgBox.MBResult result )
    {
        // Only YES acts: the language is saved, all input locks are released and the game logs out
        // and restarts.
        if ( result == fcMsgBox.MBResult.YES )
        {
            // 선택된 언어를 저장한다.
            fcGameServiceType.ChangeLanguage( _language );

            // 입력 처리 다 종료.
            fcUI_InputBlock.GetInst().Release();

            // 게임 다시 시작.
            fcSingleton<fcGameManager>.Instance.LogoutAndRestart();
        }
    }
    #endregion
}
