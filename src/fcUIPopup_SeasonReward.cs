/*
 * Popup listing one season's reward quests. It starts at the current season number taken from the
 * fcRankingSeason given to SetData, and the previous-season button steps back one season at a
 * time. RenderUI feeds each quest, plus a claimable flag, into the pre-placed grid items in order.
 * The previous-season button and its badge appear only while viewing the last season and the
 * season before it has an achieved quest. Disabling the popup refreshes the ranking scene's
 * achievement notification.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIPopup_SeasonReward : fcUIPopup {
    private UILabel _title_label;
    private fcUIButton _prev_season_btn;
    /// <summary>
    /// Found at init, inactive children included, and filled by index. A season's quest list must
    /// not be longer than this array, and items past the list's end are not touched.
    /// </summary>
    private fcUIGridItem_SeasonQuest[] _quest_gird_items;

    private fcRankingSeason _season_data;
    /// <summary>
    /// Season being viewed. Every SetData with season data resets it to _current_no.
    /// </summary>
    private int _showing_reward_season_no = 0;

    private void OnDisable() {
        fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Rank>(fcUIBase.UIType.M_Scene_Ranking).RenderAchieveNoti();
    }

    public override fcUIBase.UIType GetUIType() {
        return fcUIBase.UIType.M_Popup_SeasonReward;
    }

    public override void InitComponents() {
        base.InitComponents();

        _title_label = GetLabel("Lbl_Title");
        _prev_season_btn = SetButtonEvent("PreviousReward_Btn", Handler_Btn_Prev_Season);
        SetLabelText("Lbl_Prev", "GT_Prev_Season");
        _quest_gird_items = GetGameObject("Rewards").GetComponentsInChildren<fcUIGridItem_SeasonQuest>(true);
        foreach( fcUIGridItem_SeasonQuest quest_gird_item in _quest_gird_items ) {
            // The popup initializes its own child items, since they are not set up elsewhere.
            quest_gird_item.InitComponents();
        }

        SetButtonEvent("Spr_Info", Handler_Btn_Info);
        SetButtonEvent("Spr_Close", Handler_Btn_Close);
    }

    public override void SetData(System.Enum state = null, object data = null) {
        base.SetData(state, data);

        if( data is fcRankingSeason ) {
            _season_data = data as fcRankingSeason;
            _showing_reward_season_no = _season_data._current_no;
        }

    }

    public override void RenderUI() {
        base.RenderUI();

        if( _season_data == null )
            return;

        _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Season_Reward_Popup_Title").Replace("{season}", _showing_reward_season_no.ToString());

        int i = 0;
        List<fcQuest> quest_list = fcSingleton<fcPlayerInfo>.Instance.p_quest_info.GetSeasonQuestList(_showing_reward_season_no);

        foreach( fcQuest quest in quest_list ) {
            _quest_gird_items[i].SetData(null, quest);
            // Claiming is allowed for the last season and the one before it. For example, with
            // _last_no 5, seasons 5 and 4 are claimable and season 3 is not.
            _quest_gird_items[i].SetData(null, _showing_reward_season_no == _season_data._last_no || _showing_reward_season_no == _season_data._last_no - 1);
            _quest_gird_items[i++].RenderUI();
        }

        RenderPrevSeasonBtnAndNoti();
    }

    // 달성 가능한 지난 시즌 보상이 있는지 파악 한다
    private bool ExistPrevSeasonAchieve() {
        // 지난 시즌을 보여 주려 하는지 파악 한다.
        if( _season_data._last_no > 1 && _showing_reward_season_no == _season_data._last_no ) {
            // Checked only while viewing the last season, and only when a season before it exists.
            // For example, viewing season 3 with _last_no 3 scans season 2's quests.
            List<fcQuest> quest_list = fcSingleton<fcPlayerInfo>.Instance.p_quest_info.GetSeasonQuestList(_season_data._last_no - 1);

            foreach( fcQuest quest in quest_list ) {
                // 관련 퀘스트가 달성되었는지 파악한다
                if( quest.GetState() == fcQuest.QuestState.Achievement ) {
                    return true;
                }
            }
        }

        return false;
    }

    private void RenderPrevSeasonBtnAndNoti() {
        // The button is hidden first and re-shown only when an achievable earlier reward exists.
        _prev_season_btn.gameObject.SetActive(false);
        fcUI_Notification noti = _prev_season_btn.GetComponentInChildren<fcUI_Notification>();

        if( ExistPrevSeasonAchieve() ) {
            _prev_season_btn.gameObject.SetActive(true);
            // 노티가 없을 경우만 생성 해준다
            if( noti == null )  {
                // A badge is taken from pool 5 at a fixed offset, and only when none exists, so
                // repeated renders don't stack badges. The same pool id is used when returning it.
                fcUIPool.GetInst().GetUI<fcUI_Notification>(_prev_season_btn.transform, 5).SetLocalPosition(new Vector3(29, 59, 0));
            }
        } else {
            // 노티가 있을 경우 리턴해 준다
            if( noti != null )
                fcUIPool.GetInst().ReturnUI(noti, 5);
        }
    }

    private void Handler_Btn_Prev_Season() {
        // Stepping stops at season 1. Each step re-renders with the lower season number.
        if( _showing_reward_season_no == 1 )
            return;

        _showing_reward_season_no--;
        RenderUI();
    }

    private void Handler_Btn_Info() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_RankInfo);
    }
}
