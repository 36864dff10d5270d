/*
 * Fetches the notice board entry for a given last id and shows it in the notice popup. Deserialize
 * stores the notice number in fcPlayerInfo.p_last_check_notice_no and keeps the board text. Update
 * then reads that shared number, where zero means there is no notice. With no notice, an automatic
 * call stays silent while any other call shows an empty-notice message.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcWebPacket_NoticeBoradReq : fcWebPacket_Game
{
    #region Value
    private bool _is_auto_call = false;
    private string _notice_info = string.Empty;
    #endregion


    #region Override Function
    public fcWebPacket_NoticeBoradReq(ulong playerNo, int notice_id, bool is_auto_call)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/board/notice/get"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("lastid", notice_id);

        // When true, Update shows nothing if there is no notice.
        this._is_auto_call = is_auto_call;
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        Dictionary<string, object> notice_info = new Dictionary<string, object>();
        if (this.GetData(data_info, "notice", ref notice_info))
        {
            int notice_no = 0;
            // If the reply lacks "noticeno", the previously stored number stays, so Update decides
            // from the older value.
            if (this.GetData(notice_info, "noticeno", ref notice_no))
            {
                fcSingleton<fcPlayerInfo>.Instance.p_last_check_notice_no = notice_no;
            }

            this.GetData(notice_info, "boardtext", ref this._notice_info);
        }
    }

    public override void Update()
    {
        //공지사항이 없을 경우
        if (fcSingleton<fcPlayerInfo>.Instance.p_last_check_notice_no == 0)
        {
            if (this._is_auto_call == true)
                return;

            string _title_text = fcSingleton<fcGameText>.Instance.GetText("GT_Notice_Info_Empty");
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Notice, null, _title_text, true);
        }
        else
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Notice, null, this._notice_info, true);
        }
    }
    #endregion
}
