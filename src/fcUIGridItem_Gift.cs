/*
 * Grid cell for one mail entry carrying a reward. It shows the reward item icon, the localized
 * message and, for mails expiring within a year, a live countdown. The item icon comes from a UI
 * pool and is fetched again whenever the icon grid has no children, so both Show and SetData can
 * recover it. The OK button sends a mailbox read request. Its success callback only flags the mail
 * as received; the mail scene removes flagged mails on its next render.
 */
using System;
using UnityEngine;

public class fcUIGridItem_Gift : fcUISimpleBaseGridItem
{
    UILabel _desc_label = null;
    UILabel _date_label = null;
    UIGrid _grid_icon = null;
    fcUI_ItemIcon _item_icon = null;

    fcMail _mail = null;

    public override void InitComponents()
    {
        base.InitComponents();

        _desc_label = GetLabel("Lbl_Desc");
        _date_label = GetLabel("Lbl_Date");
        SetLabelText("Lbl_BtnReply", "GT_Quest_Receive", true);
        _grid_icon = GetGameObject("Grid_Icon").GetComponent<UIGrid>();
        SetButtonEvent("Btn_OK", Handler_Btn_Ok);

        fcUIStretcher stretcher = GetGameObject("Spr_BG").GetComponent<fcUIStretcher>();
        // Widens the click collider by the same horizontal amount the background stretcher grows
        // for the current screen, so the stretched row stays clickable across its width.
        GetComponent<BoxCollider>().size += new Vector3(stretcher.GetIncreaseScreenSizeForRootSize().x, 0, 0);

        InitItem();
    }

    void InitItem()
    {
        _item_icon = fcUIPool.GetInst().GetUI<fcUI_ItemIcon>(_grid_icon.transform, 5);
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
        if(_grid_icon.transform.childCount == 0)
            InitItem();
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // A payload that is not a mail leaves the previous _mail in place.
        if(data is fcMail)
            _mail = data as fcMail;

        if(_grid_icon.transform.childCount == 0)
            InitItem();

        _item_icon.Show();
        _item_icon.SetRewardInfo(new fcItem(_mail._item_key, _mail._item_count, 0));
        _grid_icon.Reposition();
    }

    public override void RenderUI()
    {
        base.RenderUI();

        string desc_text = fcSingleton<fcGameText>.Instance.GetText("GT_MailBox_Message_" + _mail._message_key);
        // Message texts may contain {value}, which is filled from the mail's message info.
        if(desc_text.Contains("{value}") == true)
            desc_text = desc_text.Replace("{value}", _mail._message_info);

        _desc_label.text = desc_text;
        // Mails with 365 days or more left hide the date label, which also stops Update from
        // rewriting it.
        _date_label.gameObject.SetActive(GetExpireTime().Days < 365);
    }

    void Handler_Btn_Ok()
    {
        fcWebPacketHandler_System.WebPacket_MailBoxReadReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, _mail._mail_no, Handler_Receive_Success);
    }

    void Handler_Receive_Success()
    {
        _mail._is_receive = true;
    }

    TimeSpan GetExpireTime()
    {
        return fcSingleton<fcTimer>.Instance.MakeTime(_mail._message_expire_time) - fcSingleton<fcTimer>.Instance.Now();
    }

    protected override void Update()
    {
        base.Update();

        if(_date_label.gameObject.activeInHierarchy == true)
            _date_label.text 
                = fcSingleton<fcGameText>.Instance.GetText("GT_Remain_Time").Replace("{time}", ": " + fcSingleton<fcTimer>.Instance.GetTimeString(GetExpireTime(), false));
    }
}
