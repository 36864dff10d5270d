/*
 * Generic modal box with up to two buttons. SetData lays out the buttons, their labels and the
 * panel height from an MBData, and locks input to this panel; Show resets state and plays a short
 * elastic pop-in. A button press records YES or NO, then either starts the delayed disappear
 * (Auto) or fires the callback at once (Self). The disappear coroutine releases the input lock,
 * hides the box, clears fcMsgBox's running box and, in Auto mode, fires the callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class fcMsgBoxYesNo : fcUIMsgbox
{
    /// <summary>
    /// Payload built by fcMsgBox.Show and read by SetData; the strings default to empty rather than
    /// null.
    /// </summary>
    public class MBData
    {
        public int _unique_id;
        public fcMsgBox.MBType _mb_type;

        public string _title = string.Empty;
        public string _desc = string.Empty;

        public System.Action<fcMsgBox.MBResult> _end_call_back;
    };

    protected UILabel _lbl_title;
    protected UILabel _lbl_Desc;
    /// <summary>
    /// Set while the disappear coroutine runs, so repeated Hide calls start it only once.
    /// </summary>
    private bool _is_disappear_now;

    protected UISprite _spr_panel;
    private UISprite _spr_input_block;

    /// <summary>
    /// Captured once from the prefab. Each SetData scales from it, so showing the box repeatedly
    /// does not compound the growth.
    /// </summary>
    private float _origin_panel_height = 0.0f;

    protected UIGrid _grid = null;
    private Vector3 _desc_label_start_pos = Vector3.zero;

    protected bool _is_can_resize_panel_size = true;

    private fcUIButton _btn_yes;
    private fcUIButton _btn_no;

    private System.Action<fcMsgBox.MBResult> _endCallBack;
    /// <summary>
    /// Stays Not_Set until a button is pressed; Handler_Btn_CallBack skips the callback in that
    /// state.
    /// </summary>
    private fcMsgBox.MBResult _result = fcMsgBox.MBResult.Not_Set;

    public override void InitComponents()
    {
        base.InitComponents();

        _btn_yes = SetButtonEvent("Btn_Yes", Handler_Btn_Yes);
        _btn_no = SetButtonEvent("Btn_No", Handler_Btn_No);
        _lbl_Desc = GetLabel("Lbl_BoxDesc");
        _spr_panel = GetSprite("Con_Box");
        _spr_input_block = GetSprite("Spr_Block");
        _grid = GetGameObject("Grid_Btn").GetComponent<UIGrid>();

        _origin_panel_height = _spr_panel.localSize.y;

        _desc_label_start_pos = _lbl_Desc.transform.localPosition;
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // Stops a disappear that is still running, so reopening during a close is not undone by
        // the old coroutine's base.Hide.
        StopCoroutine("DisappearDirection");
        _spr_input_block.gameObject.SetActive(false);
        
        _result = fcMsgBox.MBResult.Not_Set;
        _is_disappear_now = false;

        _spr_panel.transform.localPosition = Vector3.zero;
        
        // Starts at 98% scale and elastic-tweens to full size over 0.3 s, cancelling any tween
        // still running on this object.
        this.transform.localScale = Vector3.one * 0.98f;
        
        LeanTween.cancel(this.gameObject);
        LeanTween.scale(this.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic);
    }

    public override void Hide()
    {
        /// 중복 방지
        if (_is_disappear_now)
        {
            return;
        }
        // The block sprite swallows clicks during the roughly 0.2 s disappear.
        _spr_input_block.gameObject.SetActive(true);
        _is_disappear_now = true;
        
        StartCoroutine("DisappearDirection");
    }

    IEnumerator DisappearDirection()
    {
        // 0.1 s pause, then a 0.1 s shrink back to 98%, then the actual hide.
        yield return new WaitForSeconds(0.1f);

        LeanTween.cancel(this.gameObject);
        LeanTween.scale(this.gameObject, Vector3.one * 0.98f, 0.1f).setEase(LeanTweenType.easeInBack);

        yield return new WaitForSeconds(0.1f);

        fcUI_InputBlock.GetInst().Release();
        base.Hide();
        fcMsgBox._current_running_msg_box = null;
        // Only Auto fires the callback here; in Self mode it already fired when the button was
        // pressed.
        if (_close_type == fcMsgBox.fcE_Close_Type.Auto)
        {
            Handler_Btn_CallBack();
        }
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // A null state resets the mode to Auto; a state of another enum type leaves the previous
        // mode in place.
        if (state == null)
        {
            _close_type = fcMsgBox.fcE_Close_Type.Auto;
        }
        else if (state is fcMsgBox.fcE_Close_Type)
        {
            _close_type = (fcMsgBox.fcE_Close_Type)state;
        }

        if (data == null)
        {
            return;
        }

        fcMsgBoxYesNo.MBData msgBoxData = data as fcMsgBoxYesNo.MBData;
        _set_data = msgBoxData;
        _lbl_Desc.text = msgBoxData._desc;
        // The position is restored each time because NO_CONFIRM moves the label to the centre.
        _lbl_Desc.transform.localPosition = _desc_label_start_pos;

        _endCallBack = msgBoxData._end_call_back;
        if (_is_can_resize_panel_size == true)
        {
            // The height grows by 15% for each full 100 units of label height. For a 250-unit
            // label: (int)(250 / 100) = 2, so 1 + 0.15 × 2 = 1.3 times the original height.
            _spr_panel.SetRect(0.0f, 0.0f, _spr_panel.localSize.x, _origin_panel_height * GetSizeRateForDescLength(0.15f, 100.0f));
        }



        // 버튼 설정
        if (msgBoxData._mb_type == fcMsgBox.MBType.YES_NO || msgBoxData._mb_type == fcMsgBox.MBType.DELETE_NO)
        {
            _btn_no.gameObject.SetActive(true);
            _btn_yes.gameObject.SetActive(true);
            fcUI_InputBlock.GetInst().Lock(_panel);
        }
        else if (msgBoxData._mb_type == fcMsgBox.MBType.OK_ONLY)
        {
            _btn_no.gameObject.SetActive(false);
            _btn_yes.gameObject.SetActive(true);
            fcUI_InputBlock.GetInst().Lock(_panel);
        }
        else if (msgBoxData._mb_type == fcMsgBox.MBType.CANCEL_ONLY)
        {
            _btn_yes.gameObject.SetActive(false);
            _btn_no.gameObject.SetActive(true);
            fcUI_InputBlock.GetInst().Lock(_panel);
        }
        else if(msgBoxData._mb_type == fcMsgBox.MBType.NO_CONFIRM)
        {
            _btn_yes.gameObject.SetActive(false);
            _btn_no.gameObject.SetActive(false);
            // With no buttons, the text is centred and the panel is kept at its original height,
            // overriding the resize above.
            _lbl_Desc.transform.localPosition = Vector3.zero;
            fcUI_InputBlock.GetInst().Lock(_panel);
            _spr_panel.SetRect(0.0f, 0.0f, _spr_panel.localSize.x, _origin_panel_height);
        }

        // Repositions the grid so that only the buttons still active are laid out.
        _grid.Reposition();

        // Defaults are OK and Cancel; the switch overrides them per type, and NO_CONFIRM keeps the
        // defaults on its hidden buttons.
        string yes_title = fcSingleton<fcGameText>.Instance.GetText("GT_OK");
        string no_title = fcSingleton<fcGameText>.Instance.GetText("GT_Cancel");

        switch (msgBoxData._mb_type)
        {
            case fcMsgBox.MBType.CANCEL_ONLY:
                no_title = fcSingleton<fcGameText>.Instance.GetText("GT_Cancel");
                break;

            case fcMsgBox.MBType.OK_ONLY:
                yes_title = fcSingleton<fcGameText>.Instance.GetText("GT_OK");
                break;

            case fcMsgBox.MBType.YES_NO:
                yes_title = fcSingleton<fcGameText>.Instance.GetText("GT_Yes");
                no_title = fcSingleton<fcGameText>.Instance.GetText("GT_No");
                break;

            case fcMsgBox.MBType.DELETE_NO:
                yes_title = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Delete");
                no_title = fcSingleton<fcGameText>.Instance.GetText("GT_Cancel");
                break;
        }

        SetLabelText("Lbl_BtnYesDesc", yes_title, false);
        SetLabelText("Lbl_BtnNoDesc", no_title, false);

        _result = fcMsgBox.MBResult.Not_Set;
    }

    public override void Handler_Btn_Yes()
    {
        _result = fcMsgBox.MBResult.YES;
        if (_close_type == fcMsgBox.fcE_Close_Type.Auto)
        {
            Hide();
        }
        else
        {
            Handler_Btn_CallBack();
        }
    }

    public override void Handler_Btn_No()
    {
        _result = fcMsgBox.MBResult.NO;
        if (_close_type == fcMsgBox.fcE_Close_Type.Auto)
        {
            Hide();
        }
        else
        {
            Handler_Btn_CallBack();
        }
    }

    public override void ReplaceTitle(string new_title)
    {
        _set_data._title = new_title;
    }
    
    public override void ReplaceDesc(string new_desc)
    {
        _set_data._desc = new_desc;
        _lbl_Desc.text = _set_data._desc;
    }

    private float GetSizeRateForDescLength(float rate, float size)
    {
        // The cast truncates, so any label shorter than size gives a rate of exactly 1.0.
        return 1.0f + (rate * (int)(_lbl_Desc.localSize.y / size));
    }

    void Handler_Btn_CallBack()
    {
        if(_result != fcMsgBox.MBResult.Not_Set && _endCallBack != null)
        {
            _endCallBack(_result);
        }
    }
}
