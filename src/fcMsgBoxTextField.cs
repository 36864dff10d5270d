/*
 * Text-entry box: SetData fills a guest field with the device UUID, binds the OK button and keeps
 * the callback, and Hide copies the typed key into fcVersionInfo.s_input_skip_key before reporting
 * YES.
 */
using UnityEngine;

public class fcMsgBoxTextField : fcUIMsgbox 
{
    private UIInput _ipt_key;
    private System.Action<fcMsgBox.MBResult> _endCallBack;

    public override void InitComponents()
    {
        base.InitComponents();
    }


    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
        // Cleared first so that a call with null data leaves no earlier payload behind.
        _set_data = null;
        if (data == null)
        {
            return;
        }

        /// 게스트 Label
        UIInput guestLabelIpt = GetGameObject("Lbl_BoxDesc_Guest").GetComponent<UIInput>();
        guestLabelIpt.defaultText = fcGetPhoneStatus.GetUUID();
        guestLabelIpt.value = fcGetPhoneStatus.GetUUID();

        _ipt_key = GetGameObject("Lbl_BoxDesc").GetComponent<UIInput>();
        GetButton("Btn_Yes").SetEventHandler(Handler_Btn_OK);

        fcMsgBoxYesNo.MBData msgBoxData = data as fcMsgBoxYesNo.MBData;
        _set_data = msgBoxData;

        _endCallBack = msgBoxData._end_call_back;
    }

    public void Handler_Btn_OK()
    {
        this.Hide();
    }

    public override void Hide()
    {
        base.Hide();
        fcMsgBox._current_running_msg_box = null;

        // The key is stored before the callback runs, so the callback can read it; the callback
        // always gets YES, whatever was typed.
        fcVersionInfo.s_input_skip_key = _ipt_key.value;

        if (_endCallBack != null)
        {
            _endCallBack(fcMsgBox.MBResult.YES);
        }
    }
}
