/*
 * Runs the timed-reward slot machine popup. SetData uses the first server item's count as the gold
 * prize and finds its jewel in the ascending reward table. It stores that jewel in the static
 * p_result_jewel, which each of the three reel scroll views reads to place the winning symbol.
 * Spinning is tied to a reward ad unless the player owns a Pension item. When a reel stops,
 * EndRoll sparks it, and the third reel starts the gold counter. The reward button then runs
 * Receive_Gold, which launches the gold fly effect and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcUIPopup_SlotMachine : fcUIPopup
{
	/// <summary>
	/// Prize used when SetData never receives an item list; otherwise it is replaced by the first
	/// item's count.
	/// </summary>
	private long _reward_gold = 50000;
	private List<fcNetItemInfo> _item_list = new List<fcNetItemInfo>();

	/// <summary>
	/// Static, so the reels can read the latest result without a reference to the popup; the value
	/// also carries over between openings.
	/// </summary>
	public static fcUIGridItem_Jewel.fcE_Jewel p_result_jewel
	{
		get { return _result_jewel; }
	}
	
	private GameObject _machine_obj;
	private UISprite _machine_left_sprite;
	private UISprite _machine_right_sprite;

	private GameObject _gold_info_obj;
	private Vector3 _origin_gold_obj_pos;
	private UISprite _gold_info_bg_sprite;
	private UILabel _gold_label;
	private UILabel _reward_label;
	private UILabel _spin_label;
	private fcUIButton _spin_btn;
	private UISprite _spin_btn_sprite;
	private GameObject _reward_btn_obj;
	private GameObject _close_btn_obj;

	/// <summary>
	/// Three reels, matched by index to the three spark groups in EndRoll.
	/// </summary>
	private fcUIScrollView_SlotMachine[] _scrolls = new fcUIScrollView_SlotMachine[3];
	
	private fcUI_Effect_SlotMachine _effect_slotmachine;

	private bool _is_skip_effect;
	private bool _playing_check_close_ad_coroutine;
	private fcAdRewardInfo.fcE_Type _cur_type;
	
	
	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.M_Popup_SlotMachine;
	}

	public override void InitComponents()
	{
		base.InitComponents();
		
		_reward_label = SetLabelText("Lbl_Reward", "GT_Slotmachine_Reward", true);

		_machine_obj = GetGameObject("Machine");
		_machine_left_sprite = _machine_obj.transform.Find("BG/Spr_L").GetComponent<UISprite>();
		_machine_right_sprite = _machine_obj.transform.Find("BG/Spr_R").GetComponent<UISprite>();
		_machine_obj.transform.Find("Info/Lbl_Reward").GetComponent<UILabel>().text =
			fcSingleton<fcGameText>.Instance.GetText("GT_Slotmachine_Reward");

		_gold_info_obj = GetGameObject("Gold");
		// Kept so RenderUI can put the gold panel back after Receive_Gold slides it to the center.
		_origin_gold_obj_pos = _gold_info_obj.transform.localPosition;
		_gold_info_bg_sprite = _gold_info_obj.transform.Find("Spr_BG").GetComponent<UISprite>();
		_gold_label = GetLabel("Lbl_Gold");
		_spin_label = GetLabel("Lbl_Spin");
		
		SetLabelText("Lbl_Reward_2", "GT_Reward_Get", true);
		_spin_btn = SetButtonEvent("SpinBtn", Handler_Btn_Spin);
		_spin_btn_sprite = _spin_btn.transform.Find("Spr_Btn").GetComponent<UISprite>();
		_spin_btn.OffScaleEffect();
		// Swaps the button sprite on press and release, since the default scale feedback is turned
		// off just above.
		_spin_btn.press_handler += (is_preesed) =>
		{
			_spin_btn_sprite.spriteName = is_preesed ? "UI_SlotBtn2" : "UI_SlotBtn1";
		};
		
		_reward_btn_obj = SetButtonEvent("RewardBtn", Handler_Btn_Receive_Reward).gameObject;
		_close_btn_obj = SetButtonEvent("CloseBtn", Handler_Btn_Close).gameObject;

		for (int i = 0; i < _scrolls.Length; i++)
		{
			_scrolls[i] = _machine_obj.transform.Find("Slot/Slot_" + (i + 1)).GetComponent<fcUIScrollView_SlotMachine>();
			_scrolls[i].InitComponent();
			_scrolls[i].p_end_roll_handler += EndRoll;
		}

		// Only the first reel reports the end of its main roll, so the lights speed up once, when
		// that reel starts settling.
		_scrolls[0].p_effect_action = ChangeLightEffectSpeed;

		SetButtonEvent("Spr_InputBlock", Handler_Btn_Skip);
		_effect_slotmachine = GetComponentInChildren<fcUI_Effect_SlotMachine>(true);
		
		fcUIGridItem_Jewel.SetJewelDictionary();
	}

	public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);
		
		_gold_label.text = fcStringFormat.GetGoldUnitForLanguage("0");
		_is_skip_effect = false;
		_is_can_hide = true;
		
		Set_Alpha_Gold_Info_Bg(1.0f);

		var reward_list = GetRewardList();
		// Labels are filled from the end of the ascending list, so Lbl_1 shows the largest reward,
		// matching the jewel order used in SetData.
		for (int i = 0; i < reward_list.Count; i++)
		{
			SetLabelText("Lbl_" + (i + 1), 
				fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.GetNumberOneDigitToString(reward_list[reward_list.Count - 1 - i]._count)), false);
		}

		_spin_btn.gameObject.SetActive(true);
		_close_btn_obj.SetActive(true);

		for (int i = 0; i < _scrolls.Length; i++)
		{
			_scrolls[i].Init();
		}
		
		_effect_slotmachine.Stop();
		_effect_slotmachine.SetLightEffectSpeed(0.5f);
		
		fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Reward_AD_2);
	}

	public override void SetData(System.Enum state = null, object data = null)
	{
		base.SetData(state, data);
		
		if(data is List<fcNetItemInfo>)
		{
			_item_list = data as List<fcNetItemInfo>;
			// Assumes a non-empty list; an empty list throws on this index.
			_reward_gold = _item_list[0].count;

			var reward_list = GetRewardList();
			
			for (int i = 0; i < reward_list.Count; i++)
			{
				if (reward_list[i]._count == _reward_gold)
				{
					// Maps the position in the ascending list to a jewel index counted from the
					// largest reward. Example: rewards 100, 200, 300, 400 with a prize of 300 give
					// i = 2 and jewel index 4 - 1 - 2 = 1. If no entry matches, the previous
					// static result stays.
					_result_jewel = (fcUIGridItem_Jewel.fcE_Jewel)(reward_list.Count - 1 - i);
					break;
				}
			}

			_spr_input_block.gameObject.SetActive(true);
			_spr_input_block.color = NGUIMath.HexToColor(0x1);
		}

		// Read on every SetData call, with or without items, so that RenderUI can choose the
		// machine art for the current ad reward type.
		_cur_type = fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetType();
	}

	public override void RenderUI()
	{
		base.RenderUI();
		_gold_info_obj.transform.localPosition = _origin_gold_obj_pos;
		_machine_obj.SetActive(true);
		_reward_btn_obj.SetActive(false);

		if (_cur_type == fcAdRewardInfo.fcE_Type.Time_reward)
		{
			_machine_left_sprite.spriteName = "UI_Slot1";
			_machine_right_sprite.spriteName = "UI_Slot1";
		}
		else
		{
			_machine_left_sprite.spriteName = "UI_Slot2";
			_machine_right_sprite.spriteName = "UI_Slot2";
		}
		
		_spin_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Time_Reward_Start");
	}

	private void Set_Alpha_Gold_Info_Bg(float alpha)
	{
		// Every direct child of the gold panel must carry a UIWidget; this method is called
		// directly and also serves as the LeanTween fade callback.
		for (int i = 0; i < _gold_info_obj.transform.childCount; i++)
		{
			_gold_info_obj.transform.GetChild(i).GetComponent<UIWidget>().alpha = alpha;
		}
	}

	private List<fcRewardData> GetRewardList()
	{
		var reward_list = fcSingleton<fcDataManager>.Instance.
			GetRandomGroup(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.TimeRewardKey)).
			GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);

		// Ascending by count; Show and SetData both rely on this order to line labels up with
		// jewel indices.
		reward_list.Sort((x, y) =>
		{
			if (x._count == y._count)
				return 0;

			return x._count < y._count ? -1 : 1;
		});

		return reward_list;
	}

	private void Roll()
	{
		fcWebPacketHandler_System.WebPacket_ReceiveTimeRewardReq();
		// Prevents hiding the popup until Receive_Gold has finished.
		_is_can_hide = false;
		_is_skip_effect = false;

		_spin_btn.gameObject.SetActive(false);
		_close_btn_obj.SetActive(false);
		
		_effect_slotmachine.PlayLightEffect();
		fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_TimeReward_SlotStart);

		for (int i = 0; i < _scrolls.Length; i++)
		{
			// Reels spin 10, 12 and 14 cycles at 0.25 seconds per cycle, so they stop after 2.5, 3
			// and 3.5 seconds, from left to right.
			var count = 10 + i * 2;
			_scrolls[i].Roll(count);
		}
	}

	private void ChangeLightEffectSpeed()
	{
		_effect_slotmachine.SetLightEffectSpeed(1.25f);
	}

	private void EndRoll(GameObject obj)
	{
		fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_TimeReward_SlotStop);
		
		for (int i = 0; i < _scrolls.Length; i++)
		{
			// Finds which reel stopped by comparing GameObject hash codes.
			if (_scrolls[i].gameObject.GetHashCode() == obj.GetHashCode())
			{
				_effect_slotmachine.PlaySparkEffect(i);
				fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Reward_AD_3);
				
				if (i == _scrolls.Length - 1)
				{
					// After the third reel stops, the gold label counts up from zero to the prize
					// over 0.75 seconds, and then the reward button appears.
					LeanTween.value(0, _reward_gold, 0.75f)
						.setOnUpdate(val =>
						{
							_gold_label.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma((int)val));
							fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_TimeReward_GoldGet);
						})
						.setOnComplete(() =>
						{
							_reward_btn_obj.SetActive(true);
						});
				}
				
				break;
			}
		}
	}

	private IEnumerator Receive_Gold()
	{
		_machine_obj.SetActive(false);
		
		float duration = 0.5f;
		float elapsed_time = 0;
		while (elapsed_time < duration)
		{
			yield return null;
			// Skipping adds the whole duration in one step, so the panel lands at the center on
			// the next frame.
			elapsed_time += _is_skip_effect ? duration : Time.deltaTime;
			_gold_info_obj.transform.localPosition = Vector3.Lerp(_origin_gold_obj_pos, Vector3.zero, elapsed_time / duration);
		}
		
		fcUI_Effect_Gold.Gold_Data gold_data = new fcUI_Effect_Gold.Gold_Data();
		gold_data._from_pos = _gold_info_obj.transform.Find("Spr_Gold").position;
		gold_data._gold = _reward_gold;
		// One coin object per 5000 gold: the default 50000 gives 10, and the effect caps the count
		// at 100.
		gold_data._gold_obj_count = (int)(_reward_gold / 5000);
		gold_data._to_pos = GameObject.Find("UIM_Static/Anchor_TR/Gold/Icon").transform.position;
		
		fcUI_Effect_Gold.p_instance.Show(null, gold_data);
		
		// Fades the panel's widgets from 1 to 0.3 over 0.25 seconds while the same time is waited
		// out before closing.
		LeanTween.value(_gold_info_obj, Set_Alpha_Gold_Info_Bg, 1.0f, 0.3f, duration * 0.5f);
		yield return new WaitForSeconds(duration * 0.5f);
		
		_is_can_hide = true;
		
		Handler_Btn_Close();
	}

	private void Handler_Btn_Spin()
	{
		// Without a Pension item, each spin goes through a reward ad; with one, the reels roll at
		// once.
		if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType(fcE_ITEM_TYPE.Pension) == null)
		{
			if (fcAdManager.Instance.IsLoadedRewardAd() && !_playing_check_close_ad_coroutine)
			{
				fcAdManager.Instance.ShowRewardAd(null);
				StartCoroutine(CheckClosedAd());
			}
			else
			{
				// When no ad is loaded, or an ad check is already running, a message is shown and
				// its callback still rolls the reels.
				fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY,
					fcSingleton<fcGameText>.Instance.GetText("GT_Not_Exist_Reward_Ad"),
					result =>
					{
						Roll();
					}, 0, fcMsgBox.fcE_Close_Type.Auto);
			}
		}
		else
		{
			Roll();
		}
	}

	private IEnumerator CheckClosedAd()
	{
		// Keeps repeated taps from starting a second ad while this check runs.
		_playing_check_close_ad_coroutine = true;
		
		while (fcAdManager.Instance.IsPlayingRewardAd()) yield return null;
		// Waits for the ad to stop playing, plus 0.3 seconds, before reading its result.
		yield return new WaitForSeconds(0.3f);

		if (fcAdManager.Instance.IsCompleteRewardAd())
		{
			Roll();
		}
		else
		{
			// If the ad was not completed, there is no spin; the time reward set request is sent
			// for this player instead.
			fcWebPacketHandler_System.WebPacket_TimeRewardSetReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
		}
		
		_playing_check_close_ad_coroutine = false;
	}

	private void Handler_Btn_Skip()
	{
		// Each reel reads its own skip flag, while this popup's flag shortens the gold slide in
		// Receive_Gold.
		_is_skip_effect = true;
		fcSingleton<fcSoundManager>.Instance.StopSFX(fcE_SOUND_TYPE.UI_TimeReward_SlotStart);
		for (int i = 0; i < _scrolls.Length; i++)
		{
			_scrolls[i].SkipEffect();
		}
	}

	private void Handler_Btn_Receive_Reward()
	{
		_is_skip_effect = false;
		_is_can_hide = false;
		_reward_btn_obj.SetActive(false);
		StartCoroutine(Receive_Gold());
	}

	/// <summary>
	/// Starts as Lemon until SetData finds a matching reward.
	/// </summary>
	private static fcUIGridItem_Jewel.fcE_Jewel _result_jewel = fcUIGridItem_Jewel.fcE_Jewel.Lemon;

}
