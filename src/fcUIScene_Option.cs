/*
 * Runs the option screen, where a row of tab toggles switches which part the UI manager shows. The
 * UI manager receives the background widget so each part can lay itself out. InitComponents builds
 * the tabs once. SetData turns on the requested tab, defaulting to Option, and runs the tab
 * handler, which records the current tab, recolors the tabs through RenderUI and shows the
 * matching part. Update places the divider lines once and refreshes the UTC clock label every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Option 화면
/// </summary>
public class fcUIScene_Option : fcUIScene
{
    public enum fcE_Option_Tab
    {
        None,
        Option,
        Language,
        Account,
        GameInfo,
        Count,
    }
    /// <summary>
    /// This starts as None, the enum's first value, so the first tab handler call always counts as
    /// a change.
    /// </summary>
    private fcE_Option_Tab _cur_tab;
    private Dictionary<fcE_Option_Tab, fcUIToggle> _toggle_dic = new Dictionary<fcE_Option_Tab, fcUIToggle>();

    private fcUIGrid _toggle_grid;
    [SerializeField]private fcUIToggle _toggle_prefab;

    private UIWidget _bg_widget;

    private UILabel _date_time_label;

    /// <summary>
    /// Update clears this on its first pass, so the divider lines are positioned only once.
    /// </summary>
    private bool _need_repos_line = true;
    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Scene_Option; }

    public override void InitComponents()
    {
        base.InitComponents();

        _toggle_grid = this.GetGameObject("Grid_Tab").GetComponent<fcUIGrid>();
        CreateTab();

        _bg_widget = this.transform.Find("Spr_BG").GetComponent<UIWidget>();

        _date_time_label = this.GetLabel("DateTime");

        SetButtonEvent("Btn_Notice", new EventDelegate.Callback(this.Handler_Btn_Notice));
        SetLabelText("Lbl_Notice", "GT_Notice_Title");
    }

    private void CreateTab()
    {
        // The loop covers Option, Language, Account and GameInfo and stops before Count, so four
        // tabs are built in enum order. Because the dictionary uses Add, this must run only once.
        for(fcE_Option_Tab type = fcE_Option_Tab.Option; type < fcE_Option_Tab.Count; type++)
        {
            fcUIToggle toggle = Object.Instantiate(_toggle_prefab, _toggle_grid.transform);
            toggle.name = "Tab_" + type.ToString();
            toggle.group = 6;
            toggle.SetEventHandler(new EventDelegate.Callback(this.Handler_Tgl_Tab));
            toggle.InitComponent();
            switch (type)
            {
                case fcE_Option_Tab.Option:
                    toggle.startsActive = true; // 최초만 활성
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Option_Tab_Option"));
                    break;
                case fcE_Option_Tab.Language:
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Option_Tab_Language"));
                    break;
                case fcE_Option_Tab.Account:
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Option_Tab_Account"));
                    break;
                case fcE_Option_Tab.GameInfo:
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Option_Tab_GameInfo"));
                    break;
            }
            _toggle_dic.Add(type, toggle);

        }
        _toggle_grid.Reposition();
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // Passes the GT_Option text key to the static scene UI's ShowUIScene each time the screen
        // is shown.
        fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Option");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
        var toggle_type = fcE_Option_Tab.Option;
        if (state is fcE_Option_Tab)
        {
            toggle_type = (fcE_Option_Tab)state;
        }

        foreach(fcE_Option_Tab type in _toggle_dic.Keys)
        {
            // Exactly the requested tab is turned on and all others off, before the handler below
            // picks the active one.
            _toggle_dic[type].value = type == toggle_type ? true : false;
        }

        // The handler is called directly so that the requested tab's part is shown; if that tab is
        // already current, the handler does nothing.
        Handler_Tgl_Tab();
    }
    public override void RenderUI()
    {
        base.RenderUI();

        foreach(var toggle in _toggle_dic)
        {
            toggle.Value.SetBgSpriteForSelectedTab(_cur_tab == toggle.Key);
            toggle.Value.SetLabelColorForSelectedTab(_cur_tab == toggle.Key);
        }
    }

    protected override void Update()
    {
        base.Update();


        if(_need_repos_line)
        {
            _need_repos_line = false;

            // The vertical dividers sit a sixth of the width from center, on the borders between
            // thirds: a width of 1200 gives x = -200 and 200.
            this._bg_widget.transform.Find("Spr_Line_Vertical").localPosition = new Vector3(-_bg_widget.width / 2 / 3, 0, 0);
            this._bg_widget.transform.Find("Spr_Line_Vertical2").localPosition = new Vector3(_bg_widget.width / 2 / 3, 0, 0);

            var stretcher = this._bg_widget.GetComponent<fcUIStretcher>();
            // y_pos adds half the stretcher's extra height to Spr_Line3's current y; running this
            // again would add the offset a second time, which the one-time flag prevents.
            var y_pos = (this._bg_widget.transform.Find("Spr_Line3").localPosition + (stretcher.GetIncreaseScreenSizeForRootSize() * 0.5f)).y;

            // y축으로 늘어나는 것에 대한 분리선 실제 좌표 구하기
            this._bg_widget.transform.Find("Spr_Line3").localPosition = new Vector3(-_bg_widget.width / 3, y_pos, 0);
            // The three horizontal lines share that y and sit under the column centers, which are
            // -400, 0 and 400 for a width of 1200.
            this._bg_widget.transform.Find("Spr_Line4").localPosition = new Vector3(0, y_pos, 0);
            this._bg_widget.transform.Find("Spr_Line5").localPosition = new Vector3(_bg_widget.width / 3, y_pos, 0);

        }

        // Refreshed every frame from the timer singleton's UTC string.
        _date_time_label.text = fcSingleton<fcTimer>.Instance.GetUTCTimeToString();
    }
    //------------------------------------------------------------------------------ 
    /// <summary>
    /// 옵션 탭 눌렀을 때
    /// </summary>
    private void Handler_Tgl_Tab()
    {
        foreach(var toggle in _toggle_dic)
        {
            // The first toggle that is on and differs from the current tab wins, and the loop
            // breaks after it, so at most one part is shown per call.
            if (toggle.Value.value && _cur_tab != toggle.Key)
            {
                _cur_tab = toggle.Key;
                RenderUI(); // 색상변경 하기 위해 이거 눌림
                fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Click_Menu_2);

                switch (toggle.Key)
                {
                    case fcE_Option_Tab.Option:
                        // Each part receives the background widget as data, and its SetData uses
                        // that widget for positioning.
                        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Part_Option, null, _bg_widget);
                        break;
                    case fcE_Option_Tab.Language:
                        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Part_Language, null, _bg_widget);
                        break;
                    case fcE_Option_Tab.Account:
                        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Part_Account, null, _bg_widget);
                        break;
                    case fcE_Option_Tab.GameInfo:
                        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Part_GameInfo, null, _bg_widget);
                        break;
                }

                break;
            }
        }
    }

    private void Handler_Btn_Notice()
    {
        // Sends the notice-board request for the current player number.
        fcWebPacketHandler_System.WebPacket_NoticeBoradReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, 0 , false);
    }

}
