/*
 * Requests mailbox entries for a player, sending last_mail_no under the "criterion" key.
 * Deserialize collects the mail into a list. Update passes that list to the mail scene only when
 * it is non-empty.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_MailBoxListReq : fcWebPacket_Game
{
    private List<fcMail> _mail_list = new List<fcMail>();

    public fcWebPacket_MailBoxListReq(ulong playerNo, int last_mail_no) : base(MethodType.POST, string.Format("/api/v1/player/mailbox/list"))
    {
        _parameters.Add("playerno", playerNo);
        _parameters.Add("criterion", last_mail_no);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetDataMailBoxListInfo(data_info, ref _mail_list);
    }

    public override void Update()
    {
        // An empty result leaves the mail scene unrefreshed and showing what it had.
        if(_mail_list.Count > 0)
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Mail, null, _mail_list);
        }
    }
}
