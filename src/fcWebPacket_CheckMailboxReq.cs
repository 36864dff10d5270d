/*
 * Tells the server the player has checked the mailbox. Only when the reply's "result" is the exact
 * string "True" is the game timer's current UTC time recorded as the mailbox check time.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcWebPacket_CheckMailboxReq : fcWebPacket_Game
{
    #region Value

    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_CheckMailboxReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/mailbox/check"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string responseStr = string.Empty;
        // The comparison is case-sensitive, so a reply of "true" leaves the stored check time
        // unchanged.
        if (this.GetData(data_info, "result", ref responseStr) && responseStr.Equals("True"))
        {
            fcMailInfo.p_mail_box_check_time = fcSingleton<fcTimer>.Instance.GetUTCTime();
        }
    }
    #endregion
}
