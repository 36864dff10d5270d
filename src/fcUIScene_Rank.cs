/*
 * Runs the ranking screen: one tab per ranking type, a scrolling page of ranked players, the local
 * player's own rank row, season navigation and page navigation. Selecting a tab stores its type in
 * the static _current_showing_rank_type and calls UpdateData. UpdateData fills the screen from the
 * cache in fcPlayerInfo's ranking info, or sends requests through fcWebPacketHandler_Rank. SetData
 * accepts season, page and player-list objects, and keeps season data only while a season tab is
 * showing. RenderUI redraws the tab highlights, the list and the page counter. For the two season
 * types it also draws the season number, the remaining time, the player's row and the reward
 * badge.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class fcUIScene_Rank : fcUIScene
{
    // Startup Tab을 선택하기 위해서 현재 진행되는 Type을 저장하는 변수
    public static fcE_RANKING_TYPE _current_showing_rank_type = fcE_RANKING_TYPE.None;

    // 탭 툴글
    private fcUIGrid _toggle_grid = null;

    // 탭 토글 프리팹.
    [SerializeField]
    private fcUIToggle _toggle_prefab = null;

    // 탭 모음.
    private Dictionary<fcE_RANKING_TYPE, fcUIToggle> _toggle_dic = new Dictionary<fcE_RANKING_TYPE, fcUIToggle>();

    // 내 랭킹 정보
    private fcUIGridItem_Rank _my_ui_grid_item_rank = null;

    // 시즌 보상 버튼
    private GameObject _season_reward_btn_obj = null;

    // 시즌 보상 버튼 NotificationC 부모
    private UIWidget _season_reward_btn_noti_parent_widget = null;

    // 시즌 데이터
    private fcRankingSeason _season = new fcRankingSeason();

    // 이전 시즌으로 보기 버튼
    private fcUIButton _prev_season_btn = null;

    // 다음 시즌으로 보기 버튼
    private fcUIButton _next_season_btn = null;

    // 시즌 번호 라벨
    private UILabel _season_no_label = null;

    // 시즌 남은 시간 라벨.
    private UILabel _season_remain_time_label = null;

    // 스크롤 뷰
    private fcUISimpleScrollView _scroll = null;

    // 페이지 데이터
    private fcRankingPage _page = new fcRankingPage();

    // 페이지 정보 라벨.
    private UILabel _page_info_label = null;

    // 첫 페이지 호출 버튼 배경 스프라이트.
    private UISprite _first_page_btn_bg_sprite = null;

    // 이전 페이지 호출 버튼 배경 스프라이트
    private UISprite _prev_page_btn_bg_sprite = null;

    // 마지막 페이지 호출 버튼 배경 스프라이트
    private UISprite _last_page_btn_bg_sprite = null;

    // 다음 페이지 호출 버튼 배경 스프라이트
    private UISprite _next_page_btn_bg_sprite = null;

    // 내 랭킹 앵커를 한 번만 실행하도록 아직 설정하지 않았는지
    private bool _can_off_my_ranking_pos_obj_anchor = true;

    #region Parents Func
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.M_Scene_Ranking;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _toggle_grid = GetGameObject("Grid_Tab").GetComponent<fcUIGrid>();

        // 보상 버튼 초기화.
        SetButtonEvent("Btn_Reward", Handler_Btn_SeasonReward).SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);

        // The button is fetched again after SetButtonEvent to reach its Label and Spr_BG children.
        // Spr_BG becomes the parent of the reward notification badge.
        _season_reward_btn_obj = GetButton("Btn_Reward").gameObject;
        _season_reward_btn_obj.transform.Find("Label").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Season_Reward");
        _season_reward_btn_noti_parent_widget = _season_reward_btn_obj.transform.Find("Spr_BG").GetComponent<UIWidget>();

        _prev_season_btn = GetButton("Btn_Prev");
        _prev_season_btn.SetEventHandler(Handler_Btn_Prev_Season);

        _next_season_btn = GetButton("Btn_Next");
        _next_season_btn.SetEventHandler(Handler_Btn_Next_Season);

        _season_no_label = GetLabel("Label_Season");
        _season_remain_time_label = GetLabel("Label_RemainTime");

        _scroll = GetScroll("ScrollviewRank");

        _page_info_label = GetLabel("Lbl_Address");

        SetButtonEvent("Btn_FirstPage", Handler_Btn_First_Page);
        SetButtonEvent("Btn_PrevPage", Handler_Btn_Prev_Page);
        SetButtonEvent("Btn_NextPage", Handler_Btn_Next_Page);
        SetButtonEvent("Btn_LastPage", Handler_Btn_Last_Page);

        Transform page_trans = GetGameObject("Page").transform;
        // The backgrounds of the four page buttons are found by path under Page. RenderPageInfo
        // recolours each one according to whether that direction is available.
        _first_page_btn_bg_sprite = page_trans.Find("Btn_FirstPage/Spr_BG").GetComponent<UISprite>();
        _prev_page_btn_bg_sprite = page_trans.Find("Btn_PrevPage/Spr_BG").GetComponent<UISprite>();
        _last_page_btn_bg_sprite = page_trans.Find("Btn_LastPage/Spr_BG").GetComponent<UISprite>();
        _next_page_btn_bg_sprite = page_trans.Find("Btn_NextPage/Spr_BG").GetComponent<UISprite>();

        // The first fcUIGridItem_Rank under this scene is used as the local player's row.
        _my_ui_grid_item_rank = GetComponentInChildren<fcUIGridItem_Rank>();

        // The tabs must exist before ShowStartTabData indexes _toggle_dic for SeasonGold.
        CreateTab();

        // With the type set to None, the first tab that Handler_Tgl_Tab finds switched on always
        // counts as a change.
        _current_showing_rank_type = fcE_RANKING_TYPE.None;
    }

    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        // 예외처리로 각각의 Widget의 InitComponents()에서 ShowStartTabData()를 호출했을 때 
        // 이 한 함수에서 Tgl_Tab()를 처리하고 나머지 함수에서는 처리하지 않게 하기 위해 none으로 설정
        _current_showing_rank_type = fcE_RANKING_TYPE.None;

        // The reset comes before base.Show, so any tab handling during showing treats the selected
        // tab as new.
        base.Show(state, set_data, is_power_show);

        fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Ranking");
    }

    /// <summary>
    /// The base call always receives AutoShowFirstToggle.True; state only decides whether this
    /// override selects a tab. If SeasonGold is off, it is switched on through value. If it is
    /// already on, the first such call only sets _is_first_auto_call_start_toggle_handler, and
    /// later calls run Handler_Tgl_Tab directly.
    /// </summary>
    protected override void ShowStartTabData(AutoShowFirstToggle state = AutoShowFirstToggle.True)
    {
        base.ShowStartTabData(AutoShowFirstToggle.True);

        if (state == AutoShowFirstToggle.True)
        {
            if (!_toggle_dic[fcE_RANKING_TYPE.SeasonGold].value)
                _toggle_dic[fcE_RANKING_TYPE.SeasonGold].value = true;
            else
            {
                if (_is_first_auto_call_start_toggle_handler == false)
                    _is_first_auto_call_start_toggle_handler = true;
                else
                    Handler_Tgl_Tab();
            }
        }
    }

    public override void SetData(Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // A season object is accepted only while a season tab is shown. For any other tab it is
        // dropped and the previous _season is kept.
        if (data is fcRankingSeason)
        {
            if (_current_showing_rank_type == fcE_RANKING_TYPE.SeasonGold || _current_showing_rank_type == fcE_RANKING_TYPE.SeasonWin)
                _season = data as fcRankingSeason;
        }
        else if (data is fcRankingPage)
        {
            // Page data is cached in the ranking info only when the shown season is the latest one
            // (_current_no equals _last_no), so browsing an older season does not overwrite the
            // cached page.
            _page = data as fcRankingPage;

            // 시즌 종료시에 참여자만 참여자 처리가 되기 때문에 조건문 추가 (2015.8.4)
            if (_season._current_no == _season._last_no)
                fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.UpdateLastSeasonRankingPageData(_current_showing_rank_type, _page);
        }
        else if (data is List<fcUserRankingData>)
        {
            List<fcUserRankingData> items = data as List<fcUserRankingData>;
            // Trims the list to the per-page count taken from data. For example, with a limit of
            // 20 and 23 entries, RemoveRange(20, 3) drops the last three. The passed list itself
            // is modified.
            if (items.Count > fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.RankingCountPerPage))
                items.RemoveRange(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.RankingCountPerPage), items.Count - fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.RankingCountPerPage));

            _scroll.SetData<fcUserRankingData>(items);

            // 시즌 종료시에 참여자만 참여자 처리가 되기 때문에 조건문 추가 (2015.8.4)
            if (_season._current_no == _season._last_no)
                fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.UpdateLastSeasonRankingData(_current_showing_rank_type, _page._current_no, items);
        }
    }

    /// <summary>
    /// A null list hides the player's row. Otherwise the row shows the first entry whose type
    /// matches the current tab, copied into a new fcUserRankingData with the given player. If no
    /// entry matches, the row is left as it was.
    /// </summary>
    public void SetPlayerRankingData(List<fcRankingData> data, fcPlayer player_data)
    {
        if (data == null)
        {
            _my_ui_grid_item_rank.Hide();
            return;
        }

        // 한 번만 호출.
        if (_can_off_my_ranking_pos_obj_anchor == true)
        {
            _can_off_my_ranking_pos_obj_anchor = false;
            // On the first call with a non-null list, the Anchor_T anchor is set to run only once.
            // The flag stops later calls from repeating this.
            GetGameObject("Anchor_T").GetComponent<UIAnchor>().runOnlyOnce = true;
        }

        for (int i = 0; i < data.Count; ++i)
        {
            if (data[i]._rank_Type == _current_showing_rank_type)
            {
                fcUserRankingData user_rank = new fcUserRankingData();
                user_rank._rank = data[i]._rank;
                user_rank._score = data[i]._score;
                user_rank._player = player_data;

                _my_ui_grid_item_rank.Show(null, user_rank, true);
                break;
            }
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        // Each tab's background and label are set as selected or unselected by comparing its key
        // with the current type, so at most one tab looks selected, and none does while the type
        // is None.
        foreach (var it in _toggle_dic)
        {
            it.Value.SetBgSpriteForSelectedTab(_current_showing_rank_type == it.Key);
            it.Value.SetLabelColorForSelectedTab(_current_showing_rank_type == it.Key);
        }

        _scroll.RenderUI_GridItems();
        RenderPageInfo();

        if (_current_showing_rank_type == fcE_RANKING_TYPE.SeasonGold || _current_showing_rank_type == fcE_RANKING_TYPE.SeasonWin)
        {
            _season_reward_btn_obj.SetActive(true);

            _season_no_label.gameObject.SetActive(true);
            _season_no_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Ranking_Season").Replace("{value}", _season._current_no.ToString());

            _prev_season_btn.gameObject.SetActive(true);
            _next_season_btn.gameObject.SetActive(true);

            // For the latest season, the row comes from the cached last-season list and the
            // countdown is computed from the Ranking data table.
            if (_season._current_no == _season._last_no)
            {
                SetPlayerRankingData(fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.p_player_last_season_ranking_data_list, fcSingleton<fcPlayerInfo>.Instance.p_player);

                _season_remain_time_label.gameObject.SetActive(true);

                // 현재 시즌 마지막 시간 구하기.
                Dictionary<int, fcDataInfoBase> ranking_data_dic = fcSingleton<fcDataManager>.Instance.GetDataList(fcE_DATAINFO_TYPE.Ranking);
                // Scans the table for the entry with this ranking type and season number. If none
                // matches, the label keeps its previous text.
                foreach (fcDataInfoBase ranking_data in ranking_data_dic.Values)
                {
                    fcDataInfoRanking item = (fcDataInfoRanking)ranking_data;
                    if (item.p_ranking_type == _current_showing_rank_type)
                    {
                        if (item.p_season_no == _season._current_no)
                        {
                            // The remaining time is the end time minus fcTimer's Now. p_end_time
                            // is multiplied by 1000 as a long, so the product cannot overflow int.
                            string remain_end_time = fcSingleton<fcTimer>.Instance.GetTimeString(fcSingleton<fcTimer>.Instance.MakeTime(item.p_end_time * 1000L, true) - fcSingleton<fcTimer>.Instance.Now(), false);
                            _season_remain_time_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Ranking_Season_Remain_Time").Replace("{time}", remain_end_time);
                            break;
                        }
                    }
                }
            }
            else
            {
                // For an older season there is no countdown. The player's row is built from the
                // cached page list and falls back to rank 0 and score 0 when the player is not in
                // the list or nothing is cached.
                _season_remain_time_label.gameObject.SetActive(false);

                // 조건문에 올바르게 처리되지 못했다면 사용할 Default 데이터
                fcUserRankingData temp_data = new fcUserRankingData();
                temp_data._rank = 0;
                temp_data._rank_Type = _current_showing_rank_type;
                temp_data._score = 0;
                temp_data._player = fcSingleton<fcPlayerInfo>.Instance.p_player;

                List<fcUserRankingData> season_data = fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.GetLastSeasonRankingData(_current_showing_rank_type, _page._current_no);
                if (season_data != null)
                {
                    for (int index = 0; index < season_data.Count; ++index)
                    {
                        if (season_data[index]._player.p_player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no)
                        {
                            temp_data._rank = season_data[index]._rank;
                            temp_data._score = season_data[index]._score;
                            temp_data._player = season_data[index]._player;
                            break;
                        }
                    }
                }

                // The built entry's _rank_Type equals the current type, so the type check in
                // SetPlayerRankingData always matches it.
                SetPlayerRankingData(new List<fcRankingData>() { temp_data }, temp_data._player);
            }

            // The reward badge is refreshed on every render of a season tab.
            RenderAchieveNoti();
        }
        else
        {
            // Non-season tabs hide every season control. The player's row is left as UpdateData
            // and SetPlayerRankingData set it.
            _season_reward_btn_obj.SetActive(false);

            _season_no_label.gameObject.SetActive(false);
            _season_remain_time_label.gameObject.SetActive(false);

            _prev_season_btn.gameObject.SetActive(false);
            _next_season_btn.gameObject.SetActive(false);
        }
    }
    #endregion

    #region private Func
    /// <summary>
    /// Creates exactly six tabs under the grid in this order: SeasonGold, SeasonWin, Gold, Level,
    /// Jackpot, BigWheel. Adding the same type twice would throw, because Dictionary.Add rejects
    /// duplicate keys.
    /// </summary>
    private void CreateTab()
    {
        _toggle_dic.Add(fcE_RANKING_TYPE.SeasonGold, Instantiate(_toggle_prefab, _toggle_grid.transform));
        _toggle_dic.Add(fcE_RANKING_TYPE.SeasonWin, Instantiate(_toggle_prefab, _toggle_grid.transform));
        _toggle_dic.Add(fcE_RANKING_TYPE.Gold, Instantiate(_toggle_prefab, _toggle_grid.transform));
        _toggle_dic.Add(fcE_RANKING_TYPE.Level, Instantiate(_toggle_prefab, _toggle_grid.transform));
        _toggle_dic.Add(fcE_RANKING_TYPE.Jackpot, Instantiate(_toggle_prefab, _toggle_grid.transform));
        _toggle_dic.Add(fcE_RANKING_TYPE.BigWheel, Instantiate(_toggle_prefab, _toggle_grid.transform));
        foreach (KeyValuePair<fcE_RANKING_TYPE, fcUIToggle> it in _toggle_dic)
        {
            it.Value.name = "Tab_" + it.Key.ToString();
            // All tabs share toggle group 3, so switching one on switches the others off.
            it.Value.group = 3;
            it.Value.SetEventHandler(Handler_Tgl_Tab);
            it.Value.InitComponent();

            switch (it.Key)
            {
                case fcE_RANKING_TYPE.Gold:
                    it.Value.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Gold_Rank"));
                    break;
                case fcE_RANKING_TYPE.Level:
                    it.Value.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Level_Rank"));
                    break;
                case fcE_RANKING_TYPE.SeasonGold:
                    // SeasonGold is the only tab that starts active, matching the tab that
                    // ShowStartTabData selects.
                    it.Value.startsActive = true;
                    it.Value.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Season_Gold_Rank"));
                    break;
                case fcE_RANKING_TYPE.Jackpot:
                    it.Value.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Jackpot_Rank"));
                    break;
                case fcE_RANKING_TYPE.BigWheel:
                    it.Value.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_BigWheel_Rank"));
                    break;
                case fcE_RANKING_TYPE.SeasonWin:
                    it.Value.SetLabelText(fcSingleton<fcGameText>.Instance.GetText("GT_Season_Win_Rank"));
                    break;
                default:
                    break;
            }
        }
        _toggle_grid.Reposition();
    }

    /// <summary>
    /// For example, page 1 of 5 shows "1/5", gives First and Prev the second colour and gives Next
    /// and Last the first colour. On page 5 of 5 the colours are reversed.
    /// </summary>
    private void RenderPageInfo()
    {
        _page_info_label.text = _page._current_no + "/" + _page._last_no;

        _first_page_btn_bg_sprite.color = _page._current_no > 1 ? NGUIMath.HexToColor(0x636C9AB0u) : NGUIMath.HexToColor(0x727272B0u);
        _prev_page_btn_bg_sprite.color = _page._current_no > 1 ? NGUIMath.HexToColor(0x636C9AB0u) : NGUIMath.HexToColor(0x727272B0u);
        _last_page_btn_bg_sprite.color = _page._current_no < _page._last_no ? NGUIMath.HexToColor(0x636C9AB0u) : NGUIMath.HexToColor(0x727272B0u);
        _next_page_btn_bg_sprite.color = _page._current_no < _page._last_no ? NGUIMath.HexToColor(0x636C9AB0u) : NGUIMath.HexToColor(0x727272B0u);
    }

    /// <summary>
    /// Returns true if any season quest for season_no is in the Achievement state. Season numbers
    /// below 1 return false without a lookup, so passing _last_no - 1 during season 1 gives false.
    /// </summary>
    private bool IsExsitAchievement(int season_no)
    {
        if (season_no < 1)
            return false;

        List<fcQuest> quest_list = fcSingleton<fcPlayerInfo>.Instance.p_quest_info.GetSeasonQuestList(season_no);

        foreach (var it in quest_list)
        {
            if (it.GetState() == fcQuest.QuestState.Achievement)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the badge when the latest or the previous season has a quest in the Achievement state,
    /// and returns it to the pool otherwise. Badges are taken from and returned to fcUIPool with
    /// key 5. An existing child badge is reused, so repeated renders add at most one badge.
    /// </summary>
    public void RenderAchieveNoti()
    {
        fcUI_Notification noti_ui = _season_reward_btn_noti_parent_widget.GetComponentInChildren<fcUI_Notification>();

        if (IsExsitAchievement(_season._last_no) || IsExsitAchievement(_season._last_no - 1))
        {
            if (noti_ui == null)
            {
                noti_ui = fcUIPool.GetInst().GetUI<fcUI_Notification>(_season_reward_btn_noti_parent_widget.transform, 5);
                noti_ui.SetWidgetDepth(_season_reward_btn_noti_parent_widget);
                noti_ui.SetLocalPosition(new Vector3(110.0f, 30.0f, 0.0f));
            }
        }
        else
        {
            if (noti_ui != null)
                fcUIPool.GetInst().ReturnUI(noti_ui, 5);
        }
    }

    /// <summary>
    /// Reloads the current tab. The player's row is hidden, then either requested or filled from
    /// cache. The page is read from cache, and the list is either cleared and requested, passing 0
    /// as the season and 1 as the page, or filled from cache. A list request is sent when the shown
    /// season is not the latest or when the cache reports it needs an update. RenderUI then runs
    /// with whatever data is available.
    /// </summary>
    private void UpdateData()
    {
        _my_ui_grid_item_rank.Hide();

        // 1페이지의 데이터만 PlayerInfo에 저장한다. 시즌 번호의 변경 타이밍에 Clear해준다.
        if (fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.IsNeedUpdateLastSeasonPlayerRankingData() == true)
            fcWebPacketHandler_Rank.WebPacket_ReceiveUserRankingInfo(fcSingleton<fcPlayerInfo>.Instance.p_player_no, fcSingleton<fcPlayerInfo>.Instance.p_player_no, fcUIBase.UIType.M_Scene_Ranking);
        else
        {
            // 같은 타입들의 자신의 정보를 순차적으로 보여준다.
            SetPlayerRankingData(fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.p_player_last_season_ranking_data_list, fcSingleton<fcPlayerInfo>.Instance.p_player);
        }

        _page = fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.GetLastSeasonRankingPageData(_current_showing_rank_type);
        if (_season._current_no != _season._last_no || fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.IsNeedUpdateLastSeasonRankingData(_current_showing_rank_type, _page._current_no) == true)
        {
            // 1페이지에 해당하는 데이터만 PlayerInfo에 저장한다. 시즌 번호의 변경 타이밍에 Clear해준다.
            _scroll.SetData<fcUserRankingData>(new List<fcUserRankingData>(), true);
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, 0, 1);
        }
        else
            _scroll.SetData<fcUserRankingData>(fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.GetLastSeasonRankingData(_current_showing_rank_type, _page._current_no));

        RenderUI();
    }
    #endregion

    #region EventHandler
    /// <summary>
    /// Acts on the first switched-on toggle whose type differs from the current one: it switches to
    /// that type, reloads and plays the click sound. Reselecting the current tab does nothing.
    /// </summary>
    private void Handler_Tgl_Tab()
    {
        foreach (var it in _toggle_dic)
        {
            if (it.Value.value)
            {
                if (_current_showing_rank_type != it.Key)
                {
                    _current_showing_rank_type = it.Key;
                    UpdateData();

                    fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Click_Menu_2);
                    break;
                }
            }
        }
    }

    private void Handler_Btn_SeasonReward()
    {
        // 아직 진행한 시즌이 없다면 시즌 보상을 보여줄 필요가 없다.
        if (_season._current_no <= 0)
            return;
        
        // The popup receives the current _season object as its data.
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_SeasonReward, null, _season);
    }

    private void Handler_Btn_Prev_Season()
    {
        // Season 1 is the lowest. At season 1 a message box is shown instead of a request, and
        // every season request asks for page 1.
        if (_season._current_no > 1)
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, _season._current_no - 1, 1);
        else
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Not_Exist_Prev_Season"));
    }

    private void Handler_Btn_Next_Season()
    {
        // Stepping past _last_no is refused with a message box. Otherwise the next season is
        // requested starting at page 1.
        if (_season._current_no < _season._last_no)
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, _season._current_no + 1, 1);
        else
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Not_Exist_Next_Season"));
    }

    private void Handler_Btn_First_Page()
    {
        // Re-requests the shown season at page 1, and does nothing when already on page 1.
        if (_page._current_no > 1)
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, _season._current_no, 1);
    }

    private void Handler_Btn_Prev_Page()
    {
        // Page requests keep the current season number. These buttons do nothing at the first or
        // last page, which matches the colours set in RenderPageInfo.
        if (_page._current_no > 1)
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, _season._current_no, _page._current_no - 1);
    }

    private void Handler_Btn_Next_Page()
    {
        if (_page._current_no < _page._last_no)
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, _season._current_no, _page._current_no + 1);
    }

    private void Handler_Btn_Last_Page()
    {
        if (_page._current_no < _page._last_no)
            fcWebPacketHandler_Rank.WebPacket_ReceiveRankingDataList(_current_showing_rank_type, _season._current_no, _page._last_no);
    }
    #endregion
}
