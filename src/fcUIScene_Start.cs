using UnityEngine;

// ----------------------------------------------------------------------------------
// 스타트 씬
// ----------------------------------------------------------------------------------

public class fcUIScene_Start : fcUIScene
{
    // UI 컴포넌트 변수.
    private fcUIButton _btn_admin;
    private UILabel _lbl_state;
    private UILabel _copyright_label;

    private int _admin_counter = 0;



    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.S_Scene_Start; }

    // 쇼
    public override void Show( System.Enum state = null, object set_data = null, bool is_power_show = false )
    {
        base.Show( state, set_data, is_power_show );
        // Reset on each Show, so taps from an earlier showing do not add up.
        this._admin_counter = 0;
    }



    // UI 컴포넌트 초기화
    public override void InitComponents()
    {
        base.InitComponents();

        // 텍스트
        this._lbl_state = this.GetLabel( "Label_State" );
        this._btn_admin = this.GetButton("btn_admin");
        this._btn_admin.SetEventHandler(Handler_Btn_Admin);
        this._copyright_label = this.GetLabel("Label_CopyRight");
    }

    public void SetStateText( string arg )
    {
        this._lbl_state.text = arg;
    }

    public void SetCopyright()
    {
        this._copyright_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Copyright");
    }

    #region 핸들러
    private void Handler_Btn_Admin()
    {
        _admin_counter++;
        // Every tap from the fourth on calls SetAdmin again; with no fcStartSceneRoot in the scene
        // the taps do nothing.
        if ( _admin_counter >= 4 )
        {
            fcStartSceneRoot manager = UnityEngine.Object.FindObjectOfType<fcStartSceneRoot>();
            if ( manager != null )
            {
                manager.SetAdmin();
            }
        }
    }
    #endregion
}
