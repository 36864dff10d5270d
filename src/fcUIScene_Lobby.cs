/*
 * Lobby scene with two tabs, League and Casino, each backed by its own non-wrapping scroll view.
 * It also holds the menu buttons, notification badges, and side buttons for gold ads, ad removal,
 * free rewards, the recommended offer and the vault. The tab toggles set _current_lobby_state and
 * then call SetData and RenderUI. SetData fills the scroll view for the current tab. RenderUI
 * restyles the tabs and updates badges and side buttons from player, inventory and shop state.
 * Update refreshes the ad-free remaining time, the next reward text and the recommended-offer
 * countdown every frame once the timer is initialized.
 */
using System;
using UnityEngine;


public class fcUIScene_Lobby : fcUIScene
{
	#region Enumeration
	public enum Lobby_State
	{
		League,
		Jackpot,
		Casino,
	}
	#endregion

	#region Variables
	/// <summary>
	/// Starts as League, the enum's first value, so the first SetData fills the league scroll view.
	/// </summary>
	Lobby_State					_current_lobby_state;

	fcUIToggle					_league_toggle;
	UILabel						_league_label;
	fcUIToggle					_casino_toggle;
	UILabel						_casino_label;
	UISprite					_tab_bg_sprite;

	public	fcUIScrollView_NonWrap		_scroll_league;
	public	fcUIScrollView_NonWrap		_scroll_casino;

	GameObject					_gold_ad_obj;

	UISprite					_ad_free_sprite;
	UILabel						_ad_free_title_label;

	UILabel						_reward_info_label;

	GameObject					_vault_obj;
	fcUISlider					_vault_gage_slider;	//이미지 채우기
	UISprite					_vault_gage_sprite;	//게이지 색 변경

	GameObject					_vault_max_obj;		//최대값 여부

	GameObject					_recommend_offer_obj;
	UISprite					_recommend_offer_sprite;
	UILabel						_recommend_offer_time_label;

	fcUIButton					_account_link_btn;

	Transform					_shop_noti_parent_transform;
	Transform					_achieve_noti_parent_transform;
	Transform					_friends_noti_parent_transform;
	Transform					_mail_noti_parent_transform;
	#endregion

	#region Override Function
	public override fcUIBase.UIType GetUIType()
	{
		return (fcUIBase.UIType.M_Scene_Lobby);
	}

	public override void InitComponents()
	{
		base.InitComponents();

		_league_toggle				= GetToggle		("Tgl_League").SetEventHandler_NonClear(Handler_Tgl_League);
		// Both toggles are put in the same group (2) so they act as one tab set.
		_league_toggle.group		= 2;
		_league_label				= SetLabelText	("Label_League", "GT_League");
		_casino_toggle				= GetToggle		("Tgl_Casino").SetEventHandler_NonClear(Handler_Tgl_Casino);
		_casino_toggle.group		= 2;
		_casino_label				= SetLabelText	("Label_Casino", "GT_Casino");
		_tab_bg_sprite				= GetSprite		("Spr_Arrow");

		SetLabelText				("Label_Achieve",	"GT_Achievement");
		SetLabelText				("Label_Rank",		"GT_Ranking");
		SetLabelText				("Label_Shop",		"GT_Shop");
		SetLabelText				("Label_Friends",	"GT_Friend");
		SetLabelText				("Label_Mail",		"GT_Mail");

		SetButtonEvent				("Menu_Achieve",	Handler_Btn_Achieve)	.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		SetButtonEvent				("Menu_Rank",		Handler_Btn_Rank)		.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		SetButtonEvent				("Menu_Shop",		Handler_Btn_Shop)		.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		SetButtonEvent				("Menu_Friends",	Handler_Btn_Friends)	.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		SetButtonEvent				("Menu_Mail",		Handler_Btn_Mail)		.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		SetButtonEvent				("GoldAD",			Handler_Btn_Gold_Ad)	.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);

		_scroll_league = GetGameObject("Scrollview_League").GetComponent<fcUIScrollView_NonWrap>();
		_scroll_league.InitComponent();

		_scroll_casino = GetGameObject("Scrollview_Casino").GetComponent<fcUIScrollView_NonWrap>();
		_scroll_casino.InitComponent();

		_gold_ad_obj				= GetGameObject("GoldAD");
		SetLabelText				("Lbl_GoldAd",		"GT_GoldAd");

		SetButtonEvent				("ADFree",			Handler_Btn_AdFree)		.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		_ad_free_sprite				= GetSprite			("Spr_ADFree");
		_ad_free_title_label		= GetLabel			("Lbl_AdFree_Title");

		SetButtonEvent				("Reward",			Handler_Btn_Reward)		.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		// The reward button's title is set once here, while its info label is rewritten every
		// frame in Update.
		GetGameObject				("Reward").transform.Find("Lbl_Title").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Free_Rewrad");
		_reward_info_label			= GetGameObject("Reward").transform.Find("Lbl_Lbl").GetComponent<UILabel>();

		SetButtonEvent				("RecommendOffer",	Handler_Btn_RecommendOffer)	.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		_recommend_offer_obj		= GetGameObject		("RecommendOffer");
		_recommend_offer_sprite		= _recommend_offer_obj.transform.Find("Spr_Icon")	.GetComponent<UISprite>();
		_recommend_offer_time_label	= _recommend_offer_obj.transform.Find("Lbl_Time")	.GetComponent<UILabel>();

		SetButtonEvent				("Vault",			Handler_Btn_Vault)			.SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
		_vault_obj					= GetButton("Vault").gameObject;
		_vault_gage_slider			= _vault_obj.GetComponentInChildren<fcUISlider>();
		_vault_gage_sprite			= _vault_gage_slider.transform.Find("VaultGage").GetComponent<UISprite>();
		_vault_max_obj				= _vault_obj.transform.Find("Max").gameObject;

		_account_link_btn				= SetButtonEvent		("AccountLink", Handler_Btn_Account_Link);
		_account_link_btn.SetEnableClickSound	(fcE_SOUND_TYPE.UI_Click_Menu_2);
		SetLabelText					("Lbl_AccountLink_Title", "GT_Account_Connect");

		// Badges are placed under each menu button's Spr_Icon child; the Render*Noti methods look
		// under these transforms for an existing fcUI_Notification.
		_shop_noti_parent_transform		= GetGameObject("Menu_Shop")	.transform.Find("Spr_Icon");
		_achieve_noti_parent_transform	= GetGameObject("Menu_Achieve")	.transform.Find("Spr_Icon");
		_friends_noti_parent_transform	= GetGameObject("Menu_Friends")	.transform.Find("Spr_Icon");
		_mail_noti_parent_transform		= GetGameObject("Menu_Mail")	.transform.Find("Spr_Icon");

		// When a league item is centered, its hash code is stored as the last shown item and it is
		// asked to play its effect. Because of DontRequireReceiver, items without a PlayEffect
		// method are ignored instead of causing an error.
		_scroll_league.p_center.SetOnCenter(obj =>
		{
			_scroll_league.SetLastShowItem(obj.GetHashCode());
			obj.SendMessage("PlayEffect", SendMessageOptions.DontRequireReceiver);
		});
		
		// Casino items only play their effect when centered; no last shown item is recorded for
		// them.
		_scroll_casino.p_center.SetOnCenter(obj =>
		{
			obj.SendMessage("PlayEffect", SendMessageOptions.DontRequireReceiver);
		});
	}

	void Start()
	{
		// Setting the flag at scene start makes the first league SetData center on the league the
		// player last entered.
		fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_show_last_enter_league = true;
	}

	public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);

		fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUserProfile();

		// A mailbox check is requested when none has been made (MinValue), or when the timer
		// reports no time left to midnight counted from the last check time.
		if (fcMailInfo.p_mail_box_check_time == DateTime.MinValue ||
			fcSingleton<fcTimer>.Instance.GetRemainTimeFromCurTimeToMidnightTime_UTC(fcMailInfo.p_mail_box_check_time).TotalSeconds <= 0)
			fcWebPacketHandler_System.WebPakcet_CheckMailboxReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
	}

	public override void SetData(Enum state = null, object data = null)
	{
		base.SetData(state, data);

		if (_current_lobby_state == Lobby_State.League)
		{
			_scroll_league.SetData<fcLeague>(fcSingleton<fcPlayerInfo>.Instance.p_league_info.GetLeagues());

			// The list centers on the last entered league only after the tutorial is complete and
			// while the flag is set. The centering's finish callback clears the flag, so later
			// SetData calls leave the scroll position alone.
			if (fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete && fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_show_last_enter_league)
			{
				_scroll_league.p_center.SetOnFinished(() =>
					fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_show_last_enter_league = false
				);
				// SetOnFinished is registered before CenterOn so the callback is in place when
				// centering completes.
				_scroll_league.CenterOn(fcSingleton<fcPlayerInfo>.Instance.p_league_info.GetLastEnterLeagueIndex());
			}
		}
		else
		{
			// Every switch to the Casino tab rebuilds the list, resets the scroll position to zero
			// and centers on the first item.
			_scroll_casino.SetData<fcCasino>(fcSingleton<fcPlayerInfo>.Instance.p_casino_info.GetCasinoList(), false);
			_scroll_casino.SetLocalPos(Vector2.zero);
			_scroll_casino.CenterOn(0);
		}
	}

	public override void RenderUI()
	{
		base.RenderUI();

		// The active tab's label is white and the other gets the inactive color; the arrow sprite
		// switches between the two tab images.
		_league_label.color				= _current_lobby_state == Lobby_State.League ? Color.white : NGUIMath.HexToColor(0x777CA3FF);
		_casino_label.color				= _current_lobby_state == Lobby_State.Casino ? Color.white : NGUIMath.HexToColor(0x777CA3FF);
		_tab_bg_sprite.spriteName		= _current_lobby_state == Lobby_State.League ? "UIM_Tab1" : "UIM_Tab2";

		//Notification setting
		RenderShopNoti();
		// Each badge method only adds a badge, so calling them on every RenderUI does not stack
		// duplicates.
		RenderQuestNoti();
		RenderFriendNoti();
		RenderMailNoti();

		//Gold anything tab

		_gold_ad_obj.SetActive(fcSingleton<fcPlayerInfo>.Instance.p_league_info.IsHasGoldSmallerThanLeagueEntryGold());

		//Remove ad tab
		if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType(fcE_ITEM_TYPE.Pension) == null)
		{
			// Without a Pension item, the ad-free button shows the remove-ad icon and title. With
			// one, Update writes the remaining time into this same label every frame.
			_ad_free_sprite.spriteName						= "UIM_ADIcon";
			_ad_free_title_label.text						= fcSingleton<fcGameText>.Instance.GetText("GT_Remove_Ad");

			_ad_free_title_label.color						= NGUIMath.HexToColor(0xC7CBF0FF);
			_ad_free_title_label.effectStyle				= UILabel.Effect.None;
		}

		fcItem safe_box_item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey));
		// The vault button is hidden when the safe item is missing or empty.
		if (safe_box_item == null || safe_box_item.p_count == 0)
			_vault_obj.SetActive(false);
		else
		{
			_vault_obj.SetActive(true);
			// The division is done in double before the cast, so p_count 30000 of p_max_count
			// 60000 gives 0.5 instead of integer 0.
			_vault_gage_slider.value					=  (float)((double)safe_box_item.p_count / safe_box_item.p_max_count);
			// The gauge changes color once the value reaches 1, and the Max object shows only when
			// the value is exactly 1.
			_vault_gage_sprite.color					= _vault_gage_slider.value < 1f ? NGUIMath.HexToColor(0xFFFB80FF) : NGUIMath.HexToColor(0xF73D1BFF);
			_vault_max_obj.SetActive(_vault_gage_slider.value == 1f);
		}

		// The account link button is hidden for accounts connected through Google or Facebook, and
		// shown for any other site code.
		if (fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code == fcE_Site_code.AP_GOOGLE ||
			fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code == fcE_Site_code.AP_FACEBOOK)
			_account_link_btn.gameObject.SetActive(false);
		else
			_account_link_btn.gameObject.SetActive(true);
	}

	public void RenderShopNoti()
	{
	}

	public void RenderQuestNoti()
	{
		// A badge is added only when the quest info asks for one and no fcUI_Notification already
		// sits under the achievement icon.
		if (fcSingleton<fcPlayerInfo>.Instance.p_quest_info.IsNeedNotificationIcon() &&
			_achieve_noti_parent_transform.GetComponentInChildren<fcUI_Notification>() == null)
		{
			fcUI_Notification noti		= fcUIPool.GetInst().GetUI<fcUI_Notification>(_achieve_noti_parent_transform, 5);
			// All three badge methods use the same local offset from their icon.
			noti.SetLocalPosition(new Vector3(29f, -22f));
		}
	}
	
	public void RenderFriendNoti()
	{
		// Friend badge: the same add-once rule, driven by fcFriendInfo.p_on_notification.
		if (fcFriendInfo.p_on_notification &&
			_friends_noti_parent_transform.GetComponentInChildren<fcUI_Notification>() == null)
		{
			fcUI_Notification noti		= fcUIPool.GetInst().GetUI<fcUI_Notification>(_friends_noti_parent_transform, 5);
			noti.SetLocalPosition(new Vector3(29f, -22f));
		}
	}
	
	public void RenderMailNoti()
	{
		// Mail badge: the same add-once rule, driven by fcMailInfo.p_on_notification.
		if (fcMailInfo.p_on_notification &&
			_mail_noti_parent_transform.GetComponentInChildren<fcUI_Notification>() == null)
		{
			fcUI_Notification noti		= fcUIPool.GetInst().GetUI<fcUI_Notification>(_mail_noti_parent_transform, 5);
			noti.SetLocalPosition(new Vector3(29f, -22f));
		}
	}
	#endregion

	#region Handler
	void Handler_Tgl_League()
	{
		// The handler acts only when this toggle has turned on, so switching tabs rebuilds and
		// redraws once, for the newly active tab.
		if (_league_toggle.value)
		{
			_current_lobby_state										= Lobby_State.League;
			SetData();
			RenderUI();
			fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Click_Menu_1);
		}
	}

	void Handler_Tgl_Casino()
	{
		if (_casino_toggle.value)
		{
			_current_lobby_state										= Lobby_State.Casino;
			SetData();
			RenderUI();
			fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Click_Menu_1);
		}
	}

	void Handler_Btn_Achieve()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Achievement, null, null, true);
	}

	void Handler_Btn_Rank()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Ranking);
	}

	void Handler_Btn_Shop()
	{
		// The time-shop product list is requested before the shop scene is opened.
		fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Shop, null, null, true);
	}

	void Handler_Btn_Friends()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Friend);
	}
	
	void Handler_Btn_Mail()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Mail);
		fcWebPacketHandler_System.WebPacket_MailBoxListReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, 0);
	}

	public void Handler_Btn_Gold_Ad()
	{
		// Without a Pension item, the player is asked whether to watch a reward ad before gold
		// support is requested. With one, the request is sent at once.
		if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType(fcE_ITEM_TYPE.Pension) == null)
		{
			fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Lobby_Support_Gold_Ad"),
			(result) =>
			{
				if (result == fcMsgBox.MBResult.YES)
				{
					if (fcAdManager.Instance.IsLoadedRewardAd())
					{
						// The support gold request is sent from the ad's completion callback.
						fcAdManager.Instance.ShowRewardAd(() =>
						{
							fcWebPacketHandler_System.WebPacket_SupportGoldReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
						});
					}
					else
					{
						// When no reward ad is loaded, the player is told so, and the request is
						// still sent when the box closes, whatever the result.
						fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Not_Exist_Reward_Ad"),
						(result2) =>
						{
							fcWebPacketHandler_System.WebPacket_SupportGoldReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
						}
						, close_type : fcMsgBox.fcE_Close_Type.Auto);
					}
				}
			}
			, close_type : fcMsgBox.fcE_Close_Type.Auto);
		}
		else
		{
			fcWebPacketHandler_System.WebPacket_SupportGoldReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
		}
	}

	void Handler_Btn_AdFree()
	{
		// The AdFree and Reward buttons both open the shop, each with the shop identifier info for
		// its own key.
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcSingleton<fcDataManager>.Instance.p_other_data.GetShopIdentifierInfo("M_Lobby_AdFree"));
	}

	void Handler_Btn_Reward()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcSingleton<fcDataManager>.Instance.p_other_data.GetShopIdentifierInfo("M_Lobby_Reward"));
	}

	void Handler_Btn_RecommendOffer()
	{
		// Passes the shop data for the current recommend key as popup data;
		// fcUIPopup_RecommendProduct.SetData keeps it only if it is an fcDataInfoShop.
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Recommend_Product, null, fcShopInfo.Instance.GetShopData(fcShopInfo.Instance.p_recommend_shop_key), true);
	}

	void Handler_Btn_Vault()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Vault);
	}

	void Handler_Btn_Account_Link()
	{
		fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Option, fcUIScene_Option.fcE_Option_Tab.Account);
	}
	#endregion

	#region Unity Update
	protected override void Update()
	{
		base.Update();

		// Every per-frame update below waits until the timer is initialized, because the remaining
		// times are computed from it.
		if (!fcSingleton<fcTimer>.Instance.IsInit())
			return;

		//Ad free tab
		fcItem item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType(fcE_ITEM_TYPE.Pension);
		if (item != null)
		{
			// Remaining ad-free time is the expiry time converted by MakeTime minus the timer's
			// current time.
			TimeSpan timeSpan = fcSingleton<fcTimer>.Instance.MakeTime(item.p_expire_time) - fcSingleton<fcTimer>.Instance.Now();

			_ad_free_title_label.text					= fcSingleton<fcGameText>.Instance.GetText("GT_Remain_Time").Replace("{time}", fcSingleton<fcTimer>.Instance.GetTimeString(timeSpan, false));
			_ad_free_title_label.color					= NGUIMath.HexToColor(0xDBE0FFFF);
			_ad_free_title_label.effectStyle			= UILabel.Effect.Outline;
			_ad_free_title_label.effectColor			= NGUIMath.HexToColor(0x5D59D475);
		}

		_reward_info_label.text						= fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetNextRewardInfo();

		// The offer button is shown while a recommended product exists and hidden otherwise;
		// checking activeInHierarchy first avoids calling SetActive on every frame.
		if (fcShopInfo.Instance.IsExistRecommendProduct())
		{
			if (!_recommend_offer_obj.activeInHierarchy)
			{
				_recommend_offer_obj.SetActive(true);
			}
			// The gradient is turned on below 5 minutes remaining: 4 min 59 s turns it on, and
			// exactly 5 min leaves it off.
			if (fcShopInfo.Instance.GetRecommendProductRemainTime().TotalMinutes < 5)
			{
				_recommend_offer_sprite.applyGradient		= true;
				_recommend_offer_time_label.applyGradient	= true;
			}
			else
			{
				_recommend_offer_sprite.applyGradient		= false;
				_recommend_offer_time_label.applyGradient	= false;
			}
			_recommend_offer_time_label.text				= fcSingleton<fcTimer>.Instance.GetTimeShortString(fcShopInfo.Instance.GetRecommendProductRemainTime().TotalSeconds);
		}
		else
		{
			if (_recommend_offer_obj.activeInHierarchy)
			{
				_recommend_offer_obj.SetActive(false);
			}
		}
	}
	#endregion
}
