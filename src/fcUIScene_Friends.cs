/*
 * Runs the friends screen as tabs for the friend list, sent requests, pending received requests
 * and search. Selecting a tab makes Handler_Tgl_Tab record it in the static _cur_tab and send the
 * matching web request. SetData chooses its work by the type of data it receives: friend lists,
 * search results, or a player number to drop from the results. RenderUI styles the tabs from
 * _cur_tab, shows the search panel or an empty-list message, and adds or removes the notification
 * badge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIScene_Friends : fcUIScene {

    // 탭 열거형.
    public enum fcE_Friend_Tab {
    /// <summary>
    /// Count only bounds the tab-creation loop and is not a tab; None is the state before any tab
    /// is chosen.
    /// </summary>
    None = 0, MyFriends, Send_Request, Accept_Waiting, Search
        ,Count
    }

    // 현재 친구 탭.
    static public fcE_Friend_Tab _cur_tab = fcE_Friend_Tab.None;
    // 탭 그리드.
    private fcUIGrid _toggle_grid;
    // 토글 프리팹 인스펙터.
    [SerializeField]
    private fcUIToggle _toggle_prefab;
    // 토글 딕셔너리.
    private Dictionary<fcE_Friend_Tab, fcUIToggle> _toggle_dic = new Dictionary<fcE_Friend_Tab, fcUIToggle>();
    // 서치 인풋.
    private fcUIInput _search_input;
    // 친구 스크롤.
    private fcUISimpleScrollView _friend_scroll;
    // 친구 찾기 스크롤.
    private fcUISimpleScrollView _friend_serach_scroll;
    // 친구 찾기 리스트.
    private List<fcPlayer> _friend_search_list;
    // 찾기 오브젝트.
    private GameObject _search_friends_obj;


    // 설명 라벨.
    private UILabel _desc_label;



    #region UI 기초.
    // 유아이 타입 얻기.
    public override fcUIBase.UIType GetUIType() {
        return fcUIBase.UIType.M_Scene_Friend;
    }
    // 컴포넌트 초기화.
    public override void InitComponents() {
        base.InitComponents();

        _toggle_grid = GetGameObject("Grid_Tab").GetComponent<fcUIGrid>();

        SetButtonEvent("Btn_Search", new EventDelegate.Callback(Handler_Btn_Search));
        SetInputEvent("Ipt_FriendID", new EventDelegate.Callback(Handler_Btn_Search));
        _search_input = GetInput("Ipt_FriendID");
        _search_input.defaultText = fcSingleton<fcGameText>.Instance.GetText("GT_Input_Nickname");
        _friend_scroll = GetScroll("ScrollviewFriends");
        _friend_serach_scroll = GetScroll("ScrollviewFriends_Search");
        _search_friends_obj = GetGameObject("SearchFriends");

        _desc_label = GetLabel("Label_Desc");

        // 탭 생성.
        CreateTab();

        // 초기 동작 소환.
        RenderUI();
    }
    // 탭 생성.
    private void CreateTab() {
        // One toggle is made per value from MyFriends up to but not including Count, so None gets
        // no tab. All tabs share group 5, and only MyFriends starts active.
        for (fcE_Friend_Tab tab_type = fcE_Friend_Tab.MyFriends; tab_type != fcE_Friend_Tab.Count; tab_type += 1) {
            GameObject load_obj = GameObject.Instantiate(_toggle_prefab, _toggle_grid.transform).gameObject;
            load_obj.name = "Tab_" + tab_type.ToString();
            fcUIToggle toggle = load_obj.GetComponent<fcUIToggle>();
            toggle.group = 5;
            toggle.SetEventHandler(new EventDelegate.Callback(Handler_Tgl_Tab));
            toggle.InitComponent();

            switch (tab_type) {
                case fcE_Friend_Tab.MyFriends:
                    toggle.startsActive = true;
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Tab_MyFriends"));
                    break;
                case fcE_Friend_Tab.Send_Request:
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Tab_Request"));
                    break;
                case fcE_Friend_Tab.Accept_Waiting:
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Tab_Wait"));
                    break;
                case fcE_Friend_Tab.Search:
                    toggle.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Tab_Search"));
                    break;
            }
            // Dictionary.Add throws on a duplicate key, so CreateTab must run only once per scene
            // instance.
            _toggle_dic.Add(tab_type, toggle);
        }
        _toggle_grid.Reposition();
    }
    #endregion
    #region UI 동작.
    // 보여주기.
    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false) {
        // Resetting to None before base.Show lets Handler_Tgl_Tab treat the MyFriends toggle as a
        // new selection even when it is already on.
        _cur_tab = fcE_Friend_Tab.None;
        _search_input.value = string.Empty;
        _desc_label.gameObject.SetActive(false);
        base.Show(state, set_data, is_power_show);
        fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Friend");
    }
    // 처음 보여줘야할 탭 데이터 출력.
    protected override void ShowStartTabData(AutoShowFirstToggle state = AutoShowFirstToggle.True) {
        base.ShowStartTabData(AutoShowFirstToggle.True);
        if (state == AutoShowFirstToggle.True) {
            // If MyFriends is off, it is switched on. If it is already on, the first automatic
            // call only sets the flag, and later calls run Handler_Tgl_Tab directly to reload the
            // tab.
            if (!_toggle_dic[fcE_Friend_Tab.MyFriends].value) {
                _toggle_dic[fcE_Friend_Tab.MyFriends].value = true;
            }
            else {
                if (!_is_first_auto_call_start_toggle_handler) {
                    _is_first_auto_call_start_toggle_handler = true;
                }
                else {
                    Handler_Tgl_Tab();
                }
            }
        }
    }
    // 데이터 세팅.
    public override void SetData(Enum state = null, object data = null) {
        base.SetData(state, data);
        if (data is List<fcFriendData>) {
            List<fcFriendData> friend_list = data as List<fcFriendData>;
            // Friend lists are capped by the maximum friend count, or by the maximum request count
            // on the sent-request tab. Received requests are not capped.
            fcE_OTHER_DATA_ONE_TYPE other_data_type = fcE_OTHER_DATA_ONE_TYPE.MaxFriendCount;
            if(_cur_tab == fcE_Friend_Tab.Send_Request) {
                other_data_type = fcE_OTHER_DATA_ONE_TYPE.MaxFriendRequestCount;
            }

            if (_cur_tab != fcE_Friend_Tab.Accept_Waiting) {
                // The excess is cut from the end, keeping the first entries. Example: 55 entries
                // with a limit of 50 remove 5 entries starting at index 50.
                if (friend_list.Count > fcSingleton<fcDataManager>.Instance.GetDataInt1(other_data_type)) {
                    friend_list.RemoveRange(fcSingleton<fcDataManager>.Instance.GetDataInt1(other_data_type), friend_list.Count - fcSingleton<fcDataManager>.Instance.GetDataInt1(other_data_type));
                }
            }

            if (_cur_tab == fcE_Friend_Tab.MyFriends) {
                // Connected friends move ahead of disconnected ones. List.Sort is not stable, so
                // the order within each group may change.
                friend_list.Sort((x, y) => {
                    if (x._connect_state != fcFriendData.fcE_Connect_State.Disconnect && y._connect_state == fcFriendData.fcE_Connect_State.Disconnect) {
                        return -1;
                    } else if (x._connect_state == fcFriendData.fcE_Connect_State.Disconnect && y._connect_state != fcFriendData.fcE_Connect_State.Disconnect){
                        return 1;
                    }
                    return 0;
                });
            }

            _friend_scroll.SetData(friend_list);
            _friend_scroll.RenderUI_GridItems();
        }
        else if(data is List<fcPlayer>) {
            List<fcPlayer> add_list = data as List<fcPlayer>;
            // Search results are capped by the search limit the same way, then kept in
            // _friend_search_list for later removals.
            if (add_list.Count > fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.FriendSearchLimitCount)) {
                add_list.RemoveRange(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.FriendSearchLimitCount), add_list.Count - fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.FriendSearchLimitCount));
            }
            _friend_serach_scroll.SetData(add_list);
            _friend_search_list = add_list;
        }
        else if(data is ulong) {
            // A player number removes the first matching search result and refreshes the search
            // scroll. It requires an earlier search to have filled _friend_search_list.
            ulong player_no = (ulong)data;
            for (int i = 0; i < _friend_search_list.Count; i++) {
                if(_friend_search_list[i].p_player_no == player_no) {
                    _friend_search_list.RemoveAt(i);
                    break;
                }
            }
            _friend_serach_scroll.SetData(_friend_search_list);
        }
    }
    // UI 렌더링.
    public override void RenderUI() {
        base.RenderUI();
        foreach(KeyValuePair<fcE_Friend_Tab, fcUIToggle> toggle in _toggle_dic) {
            toggle.Value.SetBgSpriteForSelectedTab(_cur_tab == toggle.Key);
            toggle.Value.SetLabelColorForSelectedTab(_cur_tab == toggle.Key);
        }
        _search_friends_obj.SetActive(_cur_tab == fcE_Friend_Tab.Search);

        // An empty list outside the search tab shows a description chosen by the current tab.
        if(_friend_scroll.GetGridItemCount() == 0 && _cur_tab != fcE_Friend_Tab.Search) {
            _desc_label.gameObject.SetActive(true);
            if (_cur_tab == fcE_Friend_Tab.MyFriends) {
                _desc_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_No_Added_Friends_Desc");
            }
            else if(_cur_tab == fcE_Friend_Tab.Send_Request) {
                _desc_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_No_Requset_Friends_Desc");
            }
            else if(_cur_tab == fcE_Friend_Tab.Accept_Waiting) {
                _desc_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_No_Wait_Friends_Desc");
            }
        }
        else {
            _desc_label.gameObject.SetActive(false);
        }

        // 알림 삽입.
        fcUI_Notification ui_notification = GetComponentInChildren<fcUI_Notification>();
        if (fcFriendInfo.p_on_notification) {
            if (ui_notification == null) {
                fcUIPool.GetInst().GetUI<fcUI_Notification>(_toggle_dic[fcE_Friend_Tab.Accept_Waiting].transform).SetLocalPosition(new Vector3(67f, 24f, 0f));
            }
        }
        else {
            if(ui_notification != null) {
                fcUIPool.GetInst().ReturnUI(ui_notification);
            }
        }
    }
    #endregion
    #region 핸들러
    // 친구 탭.
    private void Handler_Tgl_Tab() {
        foreach (KeyValuePair<fcE_Friend_Tab, fcUIToggle> toggle in _toggle_dic) {
            // Only a toggle that is on and differs from _cur_tab is handled, so repeated events
            // for the same tab do nothing; the handler returns after the first such toggle.
            if (toggle.Value.value && _cur_tab != toggle.Key) {
                _cur_tab = toggle.Key;
                // Clearing the friend scroll first keeps the previous tab's rows from showing
                // while the request is pending. The two panels switch so the search panel is
                // visible only on the search tab.
                _friend_scroll.SetData(new List<fcFriendData>());
                _friend_scroll.transform.parent.gameObject.SetActive(_cur_tab != fcE_Friend_Tab.Search);
                _friend_serach_scroll.transform.parent.gameObject.SetActive(_cur_tab == fcE_Friend_Tab.Search);
                fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Click_Menu_2);
                switch (_cur_tab) {
                    case fcE_Friend_Tab.MyFriends:
                        fcWebPacketHandler_Friend.WebPacket_ShowFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                        return;
                    case fcE_Friend_Tab.Send_Request:
                        fcWebPacketHandler_Friend.WebPacket_RequestFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                        return;
                    case fcE_Friend_Tab.Accept_Waiting:
                        // Opening the pending-requests tab clears the notification flag, so the
                        // next RenderUI removes the badge.
                        if (fcFriendInfo.p_on_notification) {
                            fcFriendInfo.p_on_notification = false;
                        }
                        fcWebPacketHandler_Friend.WebPacket_RequestReceiveFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                        return;
                    case fcE_Friend_Tab.Search:
                        // The search tab sends no request, so it resets the input and results
                        // itself and calls RenderUI directly.
                        _search_input.value = string.Empty;
                        _friend_serach_scroll.ClearData();
                        RenderUI();
                        return;
                }
            }
        }
    }
    // 찾기 버튼.
    private void Handler_Btn_Search() {
        // Bound to both the search button and the input's submit event; an empty input sends
        // nothing.
        if (!_search_input.value.Equals(string.Empty)) {
            fcWebPacketHandler_Friend.WebPacket_SerachFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, _search_input.value);
        }
    }
    #endregion

}
