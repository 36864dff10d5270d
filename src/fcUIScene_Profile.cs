/*
 * Profile scene for the local player. Name, level, exp, country, icons, season rank and gold ranks
 * are read from the fcPlayerInfo singleton at render time. Only the battle record comes from
 * SetData, as an fcUserInfo and a score list that may arrive in either order. SetData itself draws
 * nothing; RenderUI draws the basic info and then calls RenderBattleScore, RenderGoldInfo and
 * RenderSeasonRankInfo. The buttons open the popups that edit icon, card, emoticon, nickname,
 * country or record, or request the battle history.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIScene_Profile : fcUIScene {

    private fcUserInfo _fcUserInfo;
    /// <summary>
    /// Holds a score list that arrived before the fcUserInfo. It is moved into the user info and
    /// cleared once that arrives.
    /// </summary>
    private List<fcUserScoreInfo> _temp_user_score_info_list;

    public override fcUIBase.UIType GetUIType() {
        return fcUIBase.UIType.M_Scene_Profile;
    }

    public override void InitComponents() {
        base.InitComponents();

        // 유저 정보
        _player_icon_tex = this.GetFCTexture("Tex_Profile");
        _card_icon_tex = this.GetFCTexture("Tex_CardImage");
        _nickname_label = this.GetLabel("Lbl_Player");
        _nickcode_label = this.GetLabel("Lbl_IDnb");
        this.SetLabelText("Lbl_Txt_History", "GT_Profile_Show_History");
        _lv_label = this.GetLabel("Lbl_LV");
        _exp_label = this.GetLabel("Lbl_ExpPer");
        _exp_gauge = this.GetGameObject("ExpBar").GetComponent<UISlider>();
        // Rank widgets are located by child path under "UserRank", so renaming a child breaks
        // these lookups.
        Transform user_rank_trans = this.GetGameObject("UserRank").transform;
        _rank_name_label = user_rank_trans.Find("Lbl_RankName").GetComponent<UILabel>();
        _rank_bar_label = user_rank_trans.Find("Lbl_RankBar").GetComponent<UILabel>();
        _rank_icon_texture = user_rank_trans.Find("Texture").GetComponent<fcUITexture>();
        _rank_slider = user_rank_trans.Find("RankBar").GetComponent<UISlider>();
        this.SetButtonEvent("InfoBtn", this.Handler_Btn_Rank_Info);
        _country_label = this.GetLabel("Lbl_CountryName");
        // The record labels start with zero-score text until a League entry replaces it.
        _record_info_label = this.SetLabelText("Lbl_RecordInfo", fcUserScoreInfo.GetScoreToString(0, 0), false);
        _record_rate_label = this.SetLabelText("Lbl_Rate", fcUserScoreInfo.GetScoreRateToString(0, 0), false);

        this.SetLabelText("Lbl_Gold", "GT_Gold_Rank");
        this.SetLabelText("Lbl_OneGameGold", "GT_Season_Gold_Rank");
        this.SetLabelText("Lbl_JackpotGold", "GT_Jackpot_Rank");
        // The gold labels start at zero and keep that text for any rank type missing from the
        // last-season list.
        _gold_label = this.SetLabelText("Lbl_GoldValue_gold", fcRankingData.GetScoreToString(0, 0), false);
        _one_game_gold_label = this.SetLabelText("Lbl_GoldValue_oneGameGold", fcRankingData.GetScoreToString(0, 0), false);
        _jackpot_gold_label = this.SetLabelText("Lbl_GoldValue_jackpotGold", fcRankingData.GetScoreToString(0, 0), false);

        // SetButtonEvent returns the button, which lets the click sound be chained onto it.
        this.SetButtonEvent("ProfileImage", this.Handler_Btn_IconSelect)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        this.SetButtonEvent("CardImage", this.Handler_Btn_Card)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        this.SetButtonEvent("EmoticonImage", this.Handler_Btn_Emoticon)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        _flag_texture = this.GetFCTexture("Tex_Flag");
        this.SetButtonEvent("Edit_Nickname", this.Handler_Btn_NickName)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        this.SetButtonEvent("Edit_Country", this.Handler_Btn_Country)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        // Tapping the flag opens the same country selector as the edit button.
        this.SetButtonEvent("Tex_Flag", this.Handler_Btn_Country)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        this.SetButtonEvent("History", this.Handler_Btn_History)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        this.SetButtonEvent("Reset", this.Handler_Btn_Record_Reset)
            .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        this.SetLabelText("Lbl_Txt_Reset", "GT_Reset_Record");
        this.SetLabelText("Label_Emoticon", "GT_Emoticon");
    }

    // ------------------------------------------- user info render --------------------------------------
    private fcUITexture _player_icon_tex;
    private fcUITexture _card_icon_tex;
    private UILabel _nickname_label;
    private UILabel _nickcode_label;
    private UILabel _lv_label;
    private UILabel _exp_label;
    private UISlider _exp_gauge;
    private UILabel _rank_name_label;
    private UILabel _rank_bar_label;
    private fcUITexture _rank_icon_texture;
    private UISlider _rank_slider;

    private UILabel _country_label;
    private UILabel _record_info_label;
    private UILabel _record_rate_label;

    private UILabel _gold_label;
    private UILabel _one_game_gold_label;
    private UILabel _jackpot_gold_label;
    private fcUITexture _flag_texture;

    // ------------------------------------------- user info render --------------------------------------
    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false) {
        // The base Show runs first, then the shared static scene's title is set to the profile
        // text key.
        base.Show(state, set_data, is_power_show);

        // 타이틀 보여 주기.
        fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Profile");
    }

    public override void SetData(System.Enum state = null, object data = null) {
        base.SetData(state, data);

        // 유저 정보가 먼저 들어와야 한다
        if( data is fcUserInfo ) {
            _fcUserInfo = data as fcUserInfo;

            // 랭킹이 들어오기 전에 유저 정보가 들어 온 경우
            if( _temp_user_score_info_list != null ) {
                // A pending list is attached to the new user info and then dropped from the
                // temporary field.
                _fcUserInfo.user_score_info_list = _temp_user_score_info_list;
                _temp_user_score_info_list = null;
            }
        }

        // 랭킹이 먼저 들어오는 경우
        else if( data is List<fcUserScoreInfo> ) {
            // The list is parked until user info exists; otherwise it is attached directly,
            // replacing any earlier list.
            if( _fcUserInfo == null ) {
                _temp_user_score_info_list = data as List<fcUserScoreInfo>;
            }

            else {
                _fcUserInfo.user_score_info_list = data as List<fcUserScoreInfo>;
            }

        }

    }

    public override void RenderUI() {
        base.RenderUI();

        // 기본 정보 --------------------
        _nickname_label.text = fcSingleton<fcPlayerInfo>.Instance.p_name;
        _nickcode_label.text = fcStringFormat.NickCodeToString(fcSingleton<fcPlayerInfo>.Instance.p_player.p_nickname_code);

        // 레벨 정보 
        _lv_label.text = fcSingleton<fcPlayerInfo>.Instance.p_player.GetLevelToString(false);
        _exp_label.text = fcSingleton<fcPlayerInfo>.Instance.p_player.GetCurrentExpInfo();
        _exp_gauge.value = fcSingleton<fcPlayerInfo>.Instance.p_player.GetExpPercent_0To1();

        // 국가 정보
        _country_label.text = fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_name;

        // 아이템 정보
        ShowIcon(fcResourceManager.ResourceFolderType.PlayerIcon, _player_icon_tex,
            fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, fcSingleton<fcPlayerInfo>.Instance.p_player.p_icon_key));

        ShowIcon(fcResourceManager.ResourceFolderType.CardBack, _card_icon_tex,
            fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.CardImage, fcSingleton<fcPlayerInfo>.Instance.p_player.p_card_image_key));

        fcDataInfoCountry country_data = fcSingleton<fcPlayerInfo>.Instance.p_country_info.GetCountry(fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_key);

        if( country_data != null )
            _flag_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, country_data.p_icon);

        RenderBattleScore();
        RenderGoldInfo();
        RenderSeasonRankInfo();
    }

    public void RenderBattleScore() {
        // Without both the user info and its list, the labels fall back to zero-score text.
        if( _fcUserInfo == null || _fcUserInfo.user_score_info_list == null ) {
            _record_info_label.text = fcUserScoreInfo.GetScoreToString(0, 0);
            _record_rate_label.text = fcUserScoreInfo.GetScoreRateToString(0, 0);
        } else {
            // Reached only when both the user info and its score list are set.
            for( int i = 0; i < _fcUserInfo.user_score_info_list.Count; i++ ) {
                // Only the first League entry is shown. If there is none, the labels keep their
                // previous text.
                if( _fcUserInfo.user_score_info_list[i]._battle_Type == fcE_BATTLE_TYPE.League ) {
                    _record_info_label.text = _fcUserInfo.user_score_info_list[i].GetScoreToString();
                    _record_rate_label.text = _fcUserInfo.user_score_info_list[i].GetScoreRateToString();
                    break;
                }
            }
        }
    }

    public void RenderGoldInfo() {
        // Without a last-season list, all three gold labels keep their current text.
        if( fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.p_player_last_season_ranking_data_list == null )
            return;

        List<fcRankingData> landscapeList = fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.p_player_last_season_ranking_data_list;

        // If a rank type appears twice, the later entry's text wins.
        foreach( fcRankingData data in landscapeList ) {
            if( data._rank_Type == fcE_RANKING_TYPE.Gold ) {
                _gold_label.text = data.GetScoreToString();
            } else if( data._rank_Type == fcE_RANKING_TYPE.SeasonGold ) {
                _one_game_gold_label.text = data.GetScoreToString();
            } else if( data._rank_Type == fcE_RANKING_TYPE.Jackpot ) {
                _jackpot_gold_label.text = data.GetScoreToString();
            }
        }
    }

    // ------------------------------------------- user info render end --------------------------------------

    //------------------------------------------- handler ----------------------------------       

    private void ShowIcon(fcResourceManager.ResourceFolderType root, fcUITexture uiTexture, fcDataInfoItem data_info_item) {
        if( data_info_item != null ) {
            uiTexture.color = Color.white;
            uiTexture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(root, data_info_item.p_image);

            // Card-back images get a fixed non-uniform scale of 0.65 by 0.93. The null branch
            // below leaves the scale as it was.
            if( root == fcResourceManager.ResourceFolderType.CardBack )
                uiTexture.transform.localScale = new Vector3(0.65f, 0.93f, 1f);
        } else {
            uiTexture.color = new Color(1f, 1f, 1f, 0f);
            uiTexture.mainTexture = null;
        }
    }

    // ------------------------------------------- season --------------------------------------
    private void RenderSeasonRankInfo() {
        fcSeasonRankClassInfo my_season_rank_class_info = fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.GetMyRankClassInfo();
        fcSeasonRankClassInfo next_season_rank_class_info = fcSingleton<fcDataManager>.Instance.p_other_data.GetNextSeasonRankClassInfo(my_season_rank_class_info._key);

        // 최대 랭크를 달성한 유저
        if( next_season_rank_class_info == null ) {
            // At the top rank there is no next class, so season gold is measured against the
            // current class's own score. Otherwise it is measured against the next class's
            // threshold.
            _rank_bar_label.text = my_season_rank_class_info.GetCurrentRankScoreInfo(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, my_season_rank_class_info._rank_score);
            _rank_slider.value = my_season_rank_class_info.GetScorePercent_0To1(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, my_season_rank_class_info._rank_score);
        } else {
            _rank_bar_label.text = my_season_rank_class_info.GetCurrentRankScoreInfo(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, next_season_rank_class_info._rank_score);
            _rank_slider.value = my_season_rank_class_info.GetScorePercent_0To1(fcSingleton<fcPlayerInfo>.Instance.p_player.p_season_gold, next_season_rank_class_info._rank_score);
        }

        _rank_name_label.color = my_season_rank_class_info._name_label_color;
        _rank_name_label.text = my_season_rank_class_info.GetRankName();
        _rank_icon_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.RankIcon, my_season_rank_class_info._image_name);
        // Opaque white, so the loaded rank icon shows in its own colors.
        _rank_icon_texture.color = Color.white;
    }

    // ------------------------------------------- season --------------------------------------
    private void Handler_Btn_IconSelect() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_PlayerInfo_IconSelect, fcUIPopup_PlayerIconSelect.fcE_Icon_Type.PlayerIcon);
    }

    private void Handler_Btn_Emoticon() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Emoticon, fcUIPopup_PlayerIconSelect.fcE_Icon_Type.Emoticon);
    }

    private void Handler_Btn_Card() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_PlayerInfo_IconSelect, fcUIPopup_PlayerIconSelect.fcE_Icon_Type.CardImage);
    }

    private void Handler_Btn_NickName() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_NicknameChange, fcUIPopup_NicknameChange.fcE_Edit_Type.Nickname);
    }

    private void Handler_Btn_Country() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_PlayerInfo_IconSelect, fcUIPopup_PlayerIconSelect.fcE_Icon_Type.Country);
    }

    private void Handler_Btn_History() {
        // The local player number is passed as both requester and target, so the history shown is
        // the player's own.
        fcWebPacketHandler_System.WebPacket_GamePlayerBattleResultInfoReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, fcSingleton<fcPlayerInfo>.Instance.p_player_no);
    }

    /// <summary>
    /// Only League entries are checked. If any of them cannot be reset, a message is shown and no
    /// popup opens.
    /// </summary>
    private void Handler_Btn_Record_Reset() {
        // 리셋 할려는 상대 정보가 없는 경우
        if( _fcUserInfo == null || _fcUserInfo.user_score_info_list == null )
            return;

        for( int i = 0; i < _fcUserInfo.user_score_info_list.Count; i++ ) {
            if( _fcUserInfo.user_score_info_list[i]._battle_Type == fcE_BATTLE_TYPE.League ) {
                if( _fcUserInfo.user_score_info_list[i].IsCanResetScore() == false ) {
                    fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Reset_Record_Can_Not_No_Record"));
                    return; // 기록이 없을때는 리셋을 할 수 없다.
                }
            }
        }

        // The reset goes through the nickname-change popup opened in Record mode.
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_NicknameChange, fcUIPopup_NicknameChange.fcE_Edit_Type.Record);
    }

    private void Handler_Btn_Rank_Info() {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_RankInfo);
    }
}
