/*
 * Fills one customer-service entry from a comma-separated string: the first field becomes its
 * label, the second its description and the third the URL its button opens.
 */
using UnityEngine;

/// <summary>
/// 고객 센터.
/// </summary>
public class fcUI_GameInfo_Service : fcUI
{
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if(data is string)
        {
            var datas = (data as string).Split(',');
            this.SetLabelText("Lbl_Service", datas[0]);
            this.SetLabelText("Lbl_Desc", datas[1]);
            this.SetButtonEvent("Btn", delegate
            {
                Application.OpenURL(datas[2]);
            });
        }
    }
}
