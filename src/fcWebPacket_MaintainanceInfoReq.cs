/*
 * Asks the auth server for the maintenance window. An optional callback is always told whether
 * maintenance is on. When it is, a message shows either the time left or a generic notice, and the
 * game quits on OK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcWebPacket_MaintainanceInfoReq : fcWebPacket_Auth
{
    private long _current_time = 0;
    private long _start_time = 0;
    private long _end_time = 0;

    private bool _is_maintainance;

    private Action<bool> _end_cb;

	public fcWebPacket_MaintainanceInfoReq(Action<bool> end_cb = null) :
        base(fcWebPacket.MethodType.POST, string.Format("/api/v1/maintainance/info"))
    {
        _end_cb = end_cb;    
    }

    public override void Deserialize(Dictionary<string, object> dataInfo)
    {
        // A missing key leaves its field at 0 or false, so a response without "ismaintainance" is
        // treated as no maintenance.
        GetData(dataInfo, "currenttime", ref _current_time);
        GetData(dataInfo, "starttime", ref _start_time);
        GetData(dataInfo, "endtime", ref _end_time);
        GetData(dataInfo, "ismaintainance", ref _is_maintainance);
    }

    public override void Update()
    {
        // The callback runs before any message is shown, and it runs whether the flag is true or
        // false.
        if (_end_cb != null)
            _end_cb(_is_maintainance);

        if (_is_maintainance)
        {
            // Both bounds are strict. With start 50, current 100 and end 400, the remaining time
            // is MakeTime(400) minus MakeTime(100). When current equals start or end, the generic
            // message is shown instead.
            if (_current_time > _start_time && _current_time < _end_time)
            {
                TimeSpan timespanmaintainance = fcSingleton<fcTimer>.Instance.MakeTime(_end_time, true) - fcSingleton<fcTimer>.Instance.MakeTime(_current_time, true);

                fcGameText.Replace("GT_NAK_SERVICE_MAINTENANCE", "{value}", fcSingleton<fcTimer>.Instance.GetMaintanenceTImeString(timespanmaintainance));
            }
            else
                fcGameText.SetText("GT_SERVICE_MAINTENANCE");

            // The box shows fcGameText.p_temp_text, read after either the Replace or the SetText
            // call above.
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.p_temp_text, (fcMsgBox.MBResult result) =>
            { Application.Quit(); });
        }
    }
}
