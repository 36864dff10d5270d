/*
 * Notice popup that shows text passed as data in a scrolling label, with an OK button wired to
 * close it.
 */
using UnityEngine;

public class fcUIPopup_Notice : fcUIPopup
{
    private UILabel _desc_label;
    private string _notice_info = string.Empty;

    #region 오버라이드
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Popup_Notice; }

    public override void InitComponents()
    {
        base.InitComponents();

        SetLabelText( "Lbl_Title", "GT_Notice_Title" );

        // 라벨
        this._desc_label = this.transform.Find("OpenAnimation/Container/Scroll View/Lbl_Desc").GetComponent<UILabel>();
        SetButtonEvent( "Btn_Ok", this.Handler_Btn_Close );
        SetLabelText( "Lbl_Ok", "GT_OK" );
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // Non-string data keeps the previous text, which starts empty, so RenderUI shows the last
        // notice set.
        if(data is string)
        {
            this._notice_info = data as string;
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        this._desc_label.text = this._notice_info;
    }

    #endregion
}
