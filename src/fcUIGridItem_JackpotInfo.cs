/*
 * Fills one jackpot list row from a mission record. SetData stores the mission and shrinks the row
 * to 0.9 scale. RenderUI writes the league name and background, then walks the hand-rank children
 * of the grid in order, pairing each with the next hand-rank type and showing that rank's share of
 * the mission's jackpot.
 */
using System;
using UnityEngine;

public class fcUIGridItem_JackpotInfo : fcUISimpleBaseGridItem {
    private UILabel _league_label;
    private fcUITexture _icon_bg_texture;
    private UIGrid _grid;

    private fcDataInfoMission _mission_data;

    public override void InitComponents() {
        base.InitComponents();
        _league_label = GetLabel("Lbl_League1");
        _icon_bg_texture = GetGameObject("IconBG1").GetComponent<fcUITexture>();
        _grid = GetGameObject("Grid_HandRank").GetComponent<UIGrid>();
    }

    public override void SetData(Enum state = null, object data = null) {
        base.SetData(state, data);
        if(data is fcDataInfoMission) {
            _mission_data = data as fcDataInfoMission;
        }
        transform.localScale = Vector3.one * 0.9f;
    }

    public override void RenderUI() {
        base.RenderUI();

        if(_mission_data == null) {
            return;
        }

        _league_label.text = _mission_data.p_name;
        _icon_bg_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.League, _mission_data.p_image);

        fcE_HAND_RANK_TYPE rank_type = fcE_HAND_RANK_TYPE.None;
        // Child i is paired with the hand rank i+1 steps after None. The first rank whose save
        // rate is not positive hides its child and ends the loop, so later children are not
        // initialized here. A child reached when the rank equals Count is only initialized.
        for (int i = 0; i < _grid.transform.childCount; i++) {
            fcUI_PokerHandsInfo.HandRankInfo info = _grid.transform.GetChild(i).gameObject.GetComponent<fcUI_PokerHandsInfo.HandRankInfo>();
            if (info == null) {
                info = _grid.transform.GetChild(i).gameObject.AddComponent<fcUI_PokerHandsInfo.HandRankInfo>();
            }
            info.Init();
            rank_type += 1;
            if (rank_type != fcE_HAND_RANK_TYPE.Count) {
                fcDataInfoHandRank hand_data = fcSingleton<fcDataManager>.Instance.GetDataHandRank(rank_type);
                if (hand_data.p_jackpot_save_reward_rate > 0) {
                    info.gameObject.SetActive(true);
                    info._icon_sprite.spriteName = hand_data.p_icon;
                    info._lbl_rank_name.text = hand_data.p_name;
                    // Example: a mission rate of 50 and a save rate of 20 give 50*20/100 = 10,
                    // shown as "10%". A mission rate above 100, say 500, gives 100, shown as a
                    // formatted number without a percent sign.
                    float _reward_rate = _mission_data.p_jackpot_reward_rate * hand_data.p_jackpot_save_reward_rate / 100f;
                    if(_mission_data.p_jackpot_reward_rate <= 100) {
                        info._lbl_rank_desc.text = _reward_rate.ToString() + "%";
                    }
                    else {
                        info._lbl_rank_desc.text = fcStringFormat.GetNumberOneDigitToString((long)_reward_rate);
                    }
                }
                else {
                    info.gameObject.SetActive(false);
                    break;
                }
            }
        }
        // Reposition runs after the visibility changes so the grid lays out only the rows that
        // stay active.
        _grid.Reposition();
    }
}
