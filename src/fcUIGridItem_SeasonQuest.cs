/*
 * Shows one season quest slot: an icon, a title, a state or progress text, and a reward card. The
 * caller makes two SetData calls, one with an fcQuest and one with a bool saying whether the
 * reward may still be claimed, and then calls RenderUI. RenderUI sets the slot's visuals from the
 * quest state: Achievement, Progress or ReceiveComplete. For season-rank quests, the icon comes
 * from the rank class whose name equals the quest description.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIGridItem_SeasonQuest : fcUISimpleBaseGridItem {
	private fcUITexture _icon_texture;
	private TweenScale _icon_tween_scale;
    private UILabel _title_label;
    private UILabel _state_label;
    private fcUIButton _reward_btn;
    private UILabel _reward_name_label;
    /// <summary>
    /// These two-slot arrays are replaced in InitComponents by whatever GetComponentsInChildren
    /// returns. RenderUI indexes slots 0 and 1, so each source needs at least two UITexture
    /// children.
    /// </summary>
    private UITexture[] _reward_textures = new UITexture[2];
    private UITexture[] _complete_reward_textures = new UITexture[2];
    private TweenRotation _reward_tween_rotation;
	private GameObject _complete_obj;
	private GameObject _light_obj;

	private fcQuest _quest;
    private fcSeasonRankClassInfo _season_rank_info;
    /// <summary>
    /// Set only by a bool passed to SetData. While it is false, a reward tap shows the expiry
    /// message.
    /// </summary>
    private bool _can_achieve = false;

	public override void InitComponents () {
        base.InitComponents();

		_icon_texture = GetFCTexture("Tex_Icon");
		_icon_tween_scale = _icon_texture.GetComponent<TweenScale>();
        _title_label = GetLabel("Lbl_Title");
        _state_label = GetLabel("Lbl_State");
        _reward_btn = SetButtonEvent("Reward", Handler_Btn_Reward);
        _reward_name_label = GetLabel("Lbl_RewardName");
        _reward_tween_rotation = GetGameObject("Reward").GetComponent<TweenRotation>();
        _reward_textures = _reward_btn.gameObject.GetComponentsInChildren<UITexture>(true);

        _complete_obj = GetGameObject("Complete");
        _complete_reward_textures = _complete_obj.GetComponentsInChildren<UITexture>(true);
		_light_obj = GetGameObject("Tex_Light");
	}

    public override void SetData(System.Enum state = null, object data = null) {
        base.SetData(state, data);

        if( data is fcQuest )
        {
            _quest = data as fcQuest;

            // 시즌 계급 퀘스트라면 아이콘이 다르다.
            if( _quest.p_data_quest.p_quest_type == fcE_QUEST_TYPE.SeasonRank ) {
                // This is a linear search where the first rank name equal to the quest description
                // wins. If nothing matches, _season_rank_info keeps the value it held before.
                List<fcSeasonRankClassInfo> seson_rank_info_list = fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo();

                for( int i = 0; i < seson_rank_info_list.Count; i++ ) {
                    if( _quest.p_data_quest.p_desc.Equals(seson_rank_info_list[i].GetRankName()) ) {
                        _season_rank_info = seson_rank_info_list[i];
                        break;
                    }
                }
            }
        }
        else if( data is bool ) {
            // A bool call changes only the claim flag and leaves _quest as it was.
            _can_achieve = (bool)data;
        }
    }

    public override void RenderUI() {
        base.RenderUI();

        if( _quest == null )
            return;

        // 시즌 계급 퀘스트라면 아이콘이 다르다.
        if( _quest.p_data_quest.p_quest_type == fcE_QUEST_TYPE.SeasonRank ) {
            // If no rank class matched, the icon is cleared rather than left showing the previous
            // image.
            if( _season_rank_info != null )
                _icon_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.RankIcon,
                    _season_rank_info._image_name);
            else
                _icon_texture.mainTexture = null;
        }

        _title_label.text = _quest.p_data_quest.p_name;
        // The reward list depends on the player's current exp. Only entry 0 is used, so the list
        // must not be empty.
        List<fcRewardData> reward_list = _quest.p_data_quest.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);
        _reward_name_label.text = reward_list[0]._data_item.p_name;

        // 보상 텍스쳐는 레디 / 컴플이트 2개이다.
        for( int i = 0; i < 2; i++ ) {
            // 보상 뒷면 이미지
            _reward_textures[i].mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.CardBack,
                reward_list[0]._data_item.p_image);
            // The textures on the button and those under the complete object get the same
            // card-back image, so whichever set is visible shows the reward.
            _complete_reward_textures[i].mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.CardBack,
               reward_list[0]._data_item.p_image);
        }
        // A state outside these three cases leaves the previous visuals in place.
        switch( _quest.GetState() ) {
            case fcQuest.QuestState.Achievement:
                // Achievement animates the icon scale and reward rotation, enables the button and
                // shows the light.
                _icon_tween_scale.enabled = true;
                _state_label.color = NGUIMath.HexToColor(0x2AE261FF);
                _state_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Quest_Receive");
                _reward_btn.enabled = true;
                _reward_tween_rotation.enabled = true;
				_light_obj.SetActive(true);
				_complete_obj.SetActive(false);
                break;

            case fcQuest.QuestState.Progress:
				// Disabling a tween leaves the transform where it stopped, so the scale is reset
				// to rest here. The same applies to the rotation further down.
				_icon_texture.transform.localScale = Vector3.one;
				_icon_tween_scale.enabled = false;
                _state_label.color = NGUIMath.HexToColor(0xEDD67CFF);
                // Shown as count over maximum, for example "3 / 10".
                _state_label.text = fcStringFormat.NumberWithComma(_quest.p_count) + " / " + fcStringFormat.NumberWithComma(_quest.p_data_quest.p_max_count);
                _reward_btn.enabled = false;
                _reward_tween_rotation.enabled = false;
                _reward_tween_rotation.transform.localEulerAngles = Vector3.zero;
				_light_obj.SetActive(false);
				_complete_obj.SetActive(false);
				break;

            case fcQuest.QuestState.ReceiveComplete:
				_icon_texture.transform.localScale = Vector3.one;
				_icon_tween_scale.enabled = false;
                _state_label.color = NGUIMath.HexToColor(0xA5ACDEFF);
                _state_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Quest_Complete");
                _reward_btn.enabled = false;
                _reward_tween_rotation.enabled = false;
                _reward_tween_rotation.transform.localEulerAngles = Vector3.zero;
				_light_obj.SetActive(false);
				_complete_obj.SetActive(true);
				break;
        }

    }

    /// <summary>
    /// When claiming is allowed but the quest is not in Achievement, a tap does nothing.
    /// </summary>
    private void Handler_Btn_Reward() {
        // 이전 시즌 보상은 퀘스트를 달성 했을 경우 표시 한다.
        if( _can_achieve ) {
            if( _quest.GetState() == fcQuest.QuestState.Achievement ) {
                fcWebPacketHandler_System.WebPacket_QuestRewardReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, _quest.p_data_quest);
            }
        }
        else {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Expire_Season_Reward_Time"));
        }

    }
}
