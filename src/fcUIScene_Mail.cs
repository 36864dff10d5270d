/*
 * Mail scene listing reward mails in pages. Each list delivered to SetData either starts the list
 * or is appended to it. RenderUI drops mails their cells flagged as received, shows the empty
 * message and sets the mail notification flag. Update shows a More button only when the list
 * length is a whole multiple of the page size and the scroll sits at its end, spring-scrolling up
 * to make room. Pressing More requests the page after the last mail number, and OnDisable empties
 * the list so the next open starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIScene_Mail : fcUIScene
{
    /// <summary>
    /// Set by the More button and cleared by the next SetData, so Update does not pull the scroll
    /// again while a page is loading.
    /// </summary>
    bool _is_click_more_btn = false;

    List<fcMail> _mail_list = new List<fcMail>();
    fcUISimpleScrollView _gift_scrollView = null;
    fcUIButton _more_btn;
    UILabel _desc_label = null;
    /// <summary>
    /// Scroll end position captured when the button appears; it is the return point when the button
    /// hides and the base for the press offset.
    /// </summary>
    Vector3 _last_pos_for_click_more_btn;
    /// <summary>
    /// Lets the bottom anchor be switched to run once, only the first time the end is reached.
    /// </summary>
    bool _can_off_more_btn_obj_anchor = true;

    private void OnDisable()
    {
        _mail_list = new List<fcMail>();
        
        if(_more_btn.gameObject.activeInHierarchy == true)
            MoveScrollByShowMoreBtn(_gift_scrollView.GetLastPos());
    }

    public override UIType GetUIType()
    {
        return UIType.M_Scene_Mail;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _gift_scrollView = GetScroll("ScrollviewGift");

        SetLabelText("Lbl_More", "GT_MailBox_More");
        _more_btn = SetButtonEvent("More", Handler_Btn_More);

        _desc_label = SetLabelText("Label_Desc", "GT_No_Arrived_Mail");
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Mail");

        _desc_label.gameObject.SetActive(false);
        _more_btn.gameObject.SetActive(false);
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
        
        _is_click_more_btn = false;

        if (data is List<fcMail>)
        {
            // An empty list means a first page, so the incoming list is adopted as it is;
            // otherwise the page is appended and the scroll is updated with different flags.
            if(_mail_list.Count == 0)
            {
                _mail_list = data as List<fcMail>;
                _gift_scrollView.SetData(_mail_list);
            }
            else
            {
                _mail_list.AddRange(data as List<fcMail>);
                _gift_scrollView.SetData(_mail_list, false, true);
            }
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        bool is_some_receive = false;
        // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
        for (int i = _mail_list.Count - 1; i >= 0; i--) 
        {
            if(_mail_list[i]._is_receive == true)
            {
                is_some_receive = true;
                _mail_list.RemoveAt(i);
            }
        }

        if(is_some_receive == true)
            _gift_scrollView.SetData(_mail_list, false, true);

        _desc_label.gameObject.SetActive(_mail_list.Count == 0);
        
        fcMailInfo.p_on_notification = _mail_list.Count > 0;
    }

    protected override void Update()
    {
        base.Update();

        // A partial page means there is no more mail: with a page size of 10, 20 mails can show
        // More but 23 cannot. An empty list also hides the button.
        if (_mail_list.Count == 0 
            || (_mail_list.Count % fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.PresentListCount) != 0))
        {
            if (_more_btn.gameObject.activeInHierarchy == true)
                _more_btn.gameObject.SetActive(false);

            return;
        }

        if(_gift_scrollView.IsLocatedLastPos())
        {
            if(_can_off_more_btn_obj_anchor == true)
            {
                _can_off_more_btn_obj_anchor = false;
                GetGameObject("Anchor_B").GetComponent<UIAnchor>().runOnlyOnce = true;
            }

            if(_gift_scrollView.isDragging == false && _is_click_more_btn == false)
            {
                _last_pos_for_click_more_btn = _gift_scrollView.GetLastPos();
                // Lifts the scroll 70 units past its end so the button is visible; pressing More
                // lifts it 100.
                MoveScrollByShowMoreBtn(_last_pos_for_click_more_btn + (Vector3.up * 70f));
            }

            _more_btn.gameObject.SetActive(true);
        }
        else if (_more_btn.gameObject.activeInHierarchy == true)
        {
            if(_gift_scrollView.isDragging == false)
                MoveScrollByShowMoreBtn(_last_pos_for_click_more_btn);

            _more_btn.gameObject.SetActive(false);
        }
    }

    private void MoveScrollByShowMoreBtn(Vector3 to_pos)
    {
        SpringPanel spring_panel = _gift_scrollView.GetComponent<SpringPanel>();

        if(spring_panel == null)
            spring_panel = _gift_scrollView.gameObject.AddComponent<SpringPanel>();

        spring_panel.enabled = true;
        spring_panel.target = to_pos;
        // Sets the clip offset to the negated panel position before the spring starts moving it.
        _gift_scrollView.panel.clipOffset = -(Vector2)_gift_scrollView.transform.localPosition;
    }

    void Handler_Btn_More()
    {
        _is_click_more_btn = true;

        MoveScrollByShowMoreBtn(_last_pos_for_click_more_btn + (Vector3.up * 100f));

        // Uses the last mail's number as the cursor for the next page; the button only shows with
        // a non-empty list.
        fcWebPacketHandler_System.WebPacket_MailBoxListReq(
            fcSingleton<fcPlayerInfo>.Instance.p_player_no
            , _mail_list[_mail_list.Count - 1]._mail_no);
    }
}
