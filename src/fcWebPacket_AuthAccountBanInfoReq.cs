/*
 * Asks the auth server for the ban record of a site login. If the response holds a complete ban
 * record, the game shows the reason and the unban time and quits once the player presses OK.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class fcWebPacket_AuthAccountBanInfoReq : fcWebPacket_Auth
{
    public fcWebPacket_AuthAccountBanInfoReq(fcE_Site_code site_code, string userId) :
        base(fcWebPacket.MethodType.POST, string.Format("/api/v1/account/baninfo"))
    {
        _parameters.Add("site_code", (int)site_code);
        _parameters.Add("auth_key", userId);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        fcBan ban_data = new fcBan();
        if (GetDataBan(data_info, ref ban_data))
        {
            // The {time} placeholder gets the ban end time, formatted with the ja-JP culture,
            // followed by the timer's UTC label.
            string time = fcSingleton<fcGameText>.Instance.GetText("GT_Unban_Time_Desc").Replace("{time}",
                fcSingleton<fcTimer>.Instance.MakeTime(ban_data._end_time, true)
                    .ToString(new CultureInfo("ja-JP")) + fcSingleton<fcTimer>.Instance.GetUTCLabel());


            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, string.Format("{0}\n{1}", ban_data._reason, time), (fcMsgBox.MBResult result) =>
            { Application.Quit(); });
        }
    }
}
