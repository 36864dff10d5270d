/*
 * Popup showing a player's profile: level, name, nick code, icon, flag, season rank icon, league
 * record and gold rankings, plus a friend button whose label and action follow the friend state.
 * Its data comes in through several SetData calls, told apart by the types of their arguments. The
 * state is either a wait count or a friend state; the data is user info, a ranking list or a
 * player number. Every SetData call lowers a wait counter, and IsCanShow is true only while that
 * counter is Zero. RenderUI, and RenderSeasonRank for the ranking list, read _userInfo without a
 * check, so user info must arrive first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIPopup_UserInfo : fcUIPopup
{
	public enum fcE_Wait_Count
	{
		Zero,
		One,
		Two
	}

	/// <summary>
	/// Set to Zero on each enable, set by SetData from a wait-count state, and lowered by one on
	/// every SetData call.
	/// </summary>
	private fcUIPopup_UserInfo.fcE_Wait_Count _wait_count;

	private fcFriendInfo.fcE_Friend_State _friend_state;

	private fcUserInfo _userInfo;

	private ulong _user_no;

	private fcUITexture _player_icon_texture;

	private fcUITexture _season_rank_texture;

	private fcUITexture _flag_texture;

	private UILabel _lv_label;

	private UILabel _nickname_label;

	private UILabel _nickcode_label;

	private UILabel _record_label;

	private UILabel _gold_label;

	private UILabel _one_game_gold_label;

	private UILabel _jackpot_gold_label;

	private fcUIButton _request_btn;

	private UISprite _request_bg_sprite;

	private UILabel _request_label;

	public bool IsCanShow()
	{
		return this._wait_count == fcUIPopup_UserInfo.fcE_Wait_Count.Zero;
	}

	private void OnEnable()
	{
		this._wait_count = fcUIPopup_UserInfo.fcE_Wait_Count.Zero;
	}

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.M_Popup_User_Info;
	}

	public override void InitComponents()
	{
		base.InitComponents();
		base.SetLabelText("Lbl_Title", "GT_Profile", true);
		this._lv_label = base.GetLabel("Lbl_Lv");
		this._nickname_label = base.GetLabel("Lbl_NickName");
		this._nickcode_label = base.GetLabel("Lbl_Number");
		base.SetLabelText("Lbl_Record", "GT_Score_Matching", true);
		base.SetLabelText("Lbl_Gold", "GT_Gold_Rank", true);
		base.SetLabelText("Lbl_OneGameGold", "GT_Season_Gold_Rank", true);
		base.SetLabelText("Lbl_JackpotGold", "GT_Jackpot_Rank", true);
		base.SetLabelText("Lbl_His", "GT_Profile_Show_History", true);
		// The value labels start with zero text until scores and rankings arrive.
		this._record_label = base.SetLabelText("Lbl_RecordInfo", fcUserScoreInfo.GetScoreAndRateToString(0, 0), false);
		this._gold_label = base.SetLabelText("Lbl_GoldValue_gold", fcRankingData.GetScoreToString(0L, 0), false);
		this._one_game_gold_label = base.SetLabelText("Lbl_GoldValue_oneGameGold", fcRankingData.GetScoreToString(0L, 0), false);
		this._jackpot_gold_label = base.SetLabelText("Lbl_GoldValue_jackpotGold", fcRankingData.GetScoreToString(0L, 0), false);
		this._player_icon_texture = base.GetFCTexture("Texture_Icon");
		this._season_rank_texture = base.GetFCTexture("Texture_SeasonRank");
		this._flag_texture = base.GetFCTexture("Texture_Flag");
		base.SetButtonEvent("Btn_Close", new EventDelegate.Callback(this.Handler_Btn_Close));
		base.SetButtonEvent("Btn_History", new EventDelegate.Callback(this.Handler_Btn_Show_History));
		this._request_btn = base.SetButtonEvent("Btn_Request", new EventDelegate.Callback(this.Handler_Btn_Request_Friend));
		this._request_bg_sprite = base.GetSprite("Spr_Bg_Req");
		this._request_label = base.GetLabel("Lbl_Req");
	}

	public override void SetData(Enum state = null, object data = null)
	{
		base.SetData(state, data);
		// The state may hold either enum type; a state of neither type leaves both the wait count
		// and the friend state unchanged.
		if (state is fcUIPopup_UserInfo.fcE_Wait_Count)
		{
			this._wait_count = (fcUIPopup_UserInfo.fcE_Wait_Count)state;
		}
		// Lowered on every call, including the one that sets it. A state of Two leaves One, and
		// the next call brings it to Zero, where IsCanShow turns true; any further call takes it
		// below Zero, where IsCanShow is false again.
		this._wait_count -= 1;
		if (state is fcFriendInfo.fcE_Friend_State)
		{
			this._friend_state = (fcFriendInfo.fcE_Friend_State)state;
		}
		if (data is fcUserInfo)
		{
			this._userInfo = (data as fcUserInfo);
			// The score list fills the record label at once; the rest of the profile waits for
			// RenderUI.
			this.ShowBattleScore(this._userInfo.user_score_info_list);
		}
		else if (data is List<fcRankingData>)
		{
			this.ShowGoldInfo(data as List<fcRankingData>);
			this.RenderSeasonRank(data as List<fcRankingData>);
		}
		else if (data is ulong)
		{
			// The stored number is shown in RenderUI only when the local player's grade is 9.
			this._user_no = (ulong)data;
		}
	}

	public override void RenderUI()
	{
		base.RenderUI();
		this._lv_label.text = this._userInfo._player.GetLevelToString(false);
		this._nickname_label.text = this._userInfo._player.p_name;
		this._nickcode_label.text = fcStringFormat.NickCodeToString(this._userInfo._player.p_nickname_code);
		// For a local player grade of 9, the stored player number is appended; for example, user
		// number 56 gives "<nick code> (no.56)".
		if (fcSingleton<fcPlayerInfo>.Instance.p_player_grade == 9)
		{
			UILabel nickcode_label = this._nickcode_label;
			string text = nickcode_label.text;
			nickcode_label.text = string.Concat(new object[]
			{
				text,
				" (no.",
				this._user_no,
				")"
			});
		}
		this.ShowIcon(fcResourceManager.ResourceFolderType.PlayerIcon, this._player_icon_texture, fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, this._userInfo._player.p_icon_key));
		fcCountryInfo countryInfo = new fcCountryInfo();
		// If no country is found, the flag texture stays as it was.
		fcDataInfoCountry country = countryInfo.GetCountry(this._userInfo._player.p_nation_key);
		if (country != null)
		{
			this._flag_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, country.p_icon);
		}
		// Viewing one's own profile hides the friend button.
		if (fcSingleton<fcPlayerInfo>.Instance.p_player_no == this._userInfo._player.p_player_no)
		{
			this._request_btn.gameObject.SetActive(false);
		}
		else
		{
			this._request_btn.gameObject.SetActive(true);
			// The Friend state gets the second background sprite and label colour; every other
			// state gets the first.
			this._request_bg_sprite.spriteName = ((this._friend_state != fcFriendInfo.fcE_Friend_State.Friend) ? "UIM_Btn1" : "UIM_Btn2");
			this._request_label.color = ((this._friend_state != fcFriendInfo.fcE_Friend_State.Friend) ? NGUIMath.HexToColor(2538930431u) : NGUIMath.HexToColor(859271423u));
			// A state with no case below leaves the label text as it was.
			switch (this._friend_state)
			{
			case fcFriendInfo.fcE_Friend_State.No_Friend:
				this._request_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Request", true).ToString();
				break;
			case fcFriendInfo.fcE_Friend_State.Accept_Waiting:
				this._request_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Friend_Accept", true).ToString();
				break;
			case fcFriendInfo.fcE_Friend_State.Friend:
				this._request_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Delete", true).ToString();
				break;
			case fcFriendInfo.fcE_Friend_State.Send_Request:
				this._request_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Cancel_Request", true).ToString();
				break;
			}
		}
	}

	/// <summary>
	/// Picks the season rank icon. With a null list, or one without a SeasonGold entry, it uses the
	/// rank class for score 0 and rank 0.
	/// </summary>
	private void RenderSeasonRank(List<fcRankingData> datas)
	{
		fcSeasonRankClassInfo rankClassInfo = null;
		if (datas != null)
		{
			for (int i = 0; i < datas.Count; i++)
			{
				if (datas[i]._rank_Type == fcE_RANKING_TYPE.SeasonGold)
				{
					// For the local player's own profile, the rank class comes from the local
					// ranking info rather than from this entry's score and rank.
					if (fcSingleton<fcPlayerInfo>.Instance.p_player_no == this._userInfo._player.p_player_no)
					{
						rankClassInfo = fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.GetMyRankClassInfo();
					}
					else
					{
						rankClassInfo = fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo(datas[i]._score, datas[i]._rank);
					}
					// Only the first SeasonGold entry is used.
					break;
				}
			}
		}
		if (rankClassInfo == null)
		{
			rankClassInfo = fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo(0L, 0);
		}
		this._season_rank_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.RankIcon, rankClassInfo._image_name);
	}

	private void ShowBattleScore(List<fcUserScoreInfo> user_score_info)
	{
		// A null or empty list shows zero text; a list without a League entry leaves the label as
		// it was.
		if (user_score_info == null || user_score_info.Count == 0)
		{
			this._record_label.text = fcUserScoreInfo.GetScoreAndRateToString(0, 0);
		}
		else
		{
			for (int i = 0; i < user_score_info.Count; i++)
			{
				if (user_score_info[i]._battle_Type == fcE_BATTLE_TYPE.League)
				{
					this._record_label.text = user_score_info[i].GetScoreAndRateToString();
					break;
				}
			}
		}
	}

	private void ShowGoldInfo(List<fcRankingData> gold_info_list)
	{
		if (gold_info_list == null || gold_info_list.Count == 0)
		{
			this._gold_label.text = fcRankingData.GetScoreToString(0L, 0);
			this._one_game_gold_label.text = fcRankingData.GetScoreToString(0L, 0);
			this._jackpot_gold_label.text = fcRankingData.GetScoreToString(0L, 0);
		}
		else
		{
			// Each ranking type writes its own label. A type missing from a non-empty list leaves
			// its label unchanged, and a later duplicate overwrites an earlier one.
			for (int i = 0; i < gold_info_list.Count; i++)
			{
				if (gold_info_list[i]._rank_Type == fcE_RANKING_TYPE.Gold)
				{
					this._gold_label.text = gold_info_list[i].GetScoreToString();
				}
				else if (gold_info_list[i]._rank_Type == fcE_RANKING_TYPE.SeasonGold)
				{
					this._one_game_gold_label.text = gold_info_list[i].GetScoreToString();
				}
				else if (gold_info_list[i]._rank_Type == fcE_RANKING_TYPE.Jackpot)
				{
					this._jackpot_gold_label.text = gold_info_list[i].GetScoreToString();
				}
			}
		}
	}

	private void ShowIcon(fcResourceManager.ResourceFolderType root, fcUITexture uiTexture, fcDataInfoItem data_info_item)
	{
		// Without item data the texture is made transparent and cleared.
		if (data_info_item != null)
		{
			uiTexture.color = Color.white;
			uiTexture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(root, data_info_item.p_image);
		}
		else
		{
			uiTexture.color = new Color(1f, 1f, 1f, 0f);
			uiTexture.mainTexture = null;
		}
	}

	private void Handler_Btn_Show_History()
	{
		fcWebPacketHandler_System.WebPacket_GamePlayerBattleResultInfoReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._userInfo._player.p_player_no);
	}

	private void Handler_Btn_Request_Friend()
	{
		// No_Friend and Accept_Waiting hide the popup and send right away. Friend and Send_Request
		// first ask for confirmation, both with the delete question text.
		switch (this._friend_state)
		{
		case fcFriendInfo.fcE_Friend_State.No_Friend:
			this.Hide();
			fcWebPacketHandler_Friend.WebPacket_RequestFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._userInfo._player.p_player_no, this._userInfo._player.p_name);
			break;
		case fcFriendInfo.fcE_Friend_State.Accept_Waiting:
			this.Hide();
			fcWebPacketHandler_Friend.WebPacket_RequestAcceptFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._userInfo._player.p_player_no);
			break;
		case fcFriendInfo.fcE_Friend_State.Send_Request:
		case fcFriendInfo.fcE_Friend_State.Friend:
		{
			string message = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Delete_Question", true).ToString().Replace("{value}", this._userInfo._player.p_name + " " + fcStringFormat.NickCodeToString(this._userInfo._player.p_nickname_code));
			fcMsgBox.Show(fcMsgBox.MBType.DELETE_NO, message, delegate(fcMsgBox.MBResult result)
			{
				// The lambda reads _friend_state when the answer comes, not when the box was
				// opened.
				if (result == fcMsgBox.MBResult.YES)
				{
					this.Hide();
					if (this._friend_state == fcFriendInfo.fcE_Friend_State.Friend)
					{
						fcWebPacketHandler_Friend.WebPacket_DeleteFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._userInfo._player.p_player_no);
					}
					else if (this._friend_state == fcFriendInfo.fcE_Friend_State.Send_Request)
					{
						fcWebPacketHandler_Friend.WebPacket_RequestCancelFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._userInfo._player.p_player_no);
					}
				}
			}, 0, fcMsgBox.fcE_Close_Type.Auto);
			break;
		}
		}
	}
}
