/*
 * Shows the end-of-battle result screen and animates the gold, chip, experience, safe-bank, grade
 * and ranking changes. SetData stores the win or loss in _win_state, and Show must follow it. Show
 * picks the win or loss visuals, then hides the whole scene and asks the server for the player's
 * realtime season-gold ranking. RenderResult, the callback for that request, turns the scene back
 * on and starts the tweens. Most counters wait 2 seconds and then run for 2 seconds, keyed to this
 * gameObject, so a later RenderResult call cancels the earlier ones. The button handlers either
 * finish the battle or confirm and request a rematch.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIScene_BattleWin : fcUIScene {
	#region ENUM
	/// <summary>
	/// Outcome passed to SetData as the state enum; only Win gets the victory visuals and sounds,
	/// and every other value takes the loss branches.
	/// </summary>
	public enum BattleWinState { 
		Win = 0,
		Lose,
		Default = 2,
	}
	#endregion

	#region FIELD
	/// <summary>
	/// Rank shown as the starting number when a player who had no rank (RANK_NEW) gains one, so the
	/// rank-up label counts from it to the new rank.
	/// </summary>
	const int RANK_DEFAULT = 999999;
	/// <summary>
	/// A stored ranking of 0 means the player had no season-gold rank yet.
	/// </summary>
	const int RANK_NEW = 0;

	fcUIButton						_btn_win;
	fcUIButton						_btn_restart;
	UILabel							_lbl_reward_gold_desc;
	UILabel							_lbl_reward_gold_value;
	UILabel							_lbl_my_gold_desc;
	UILabel							_lbl_my_gold_value;
	UILabel							_lbl_my_chip_desc;
	UILabel							_lbl_my_chip_value;
	UILabel							_lbl_get_chip_value;
	UILabel							_lbl_user_level_value;
	UILabel							_lbl_get_exp_value;
	UILabel							_lbl_ru_rank_num;
	UILabel							_lbl_ru_rank_up_num;
	UILabel							_lbl_ru_rank_desc;
	GameObject						_rankup_direction_go;
	UILabel							_lbl_rd_rank_num;
	UILabel							_lbl_rd_rank_up_num;
	UILabel							_lbl_rd_rank_desc;
	GameObject						_rankdown_direction_go;
	UISprite						_spr_exp_fore;
	UISprite						_spr_exp_back;
	/// <summary>
	/// Full width of the experience gauge, read once at init; SetMyExpGauge scales it by a 0..1
	/// rate.
	/// </summary>
	float							_spr_exp_width;
	UISprite						_spr_gold_icon;
	UISprite						_spr_gold_light;
	UIWidget						_reward_info_container;
	UIWidget						_my_gold_container;
	UIWidget						_my_chip_container;
	UIWidget						_my_exp_container;
	GameObject						_animation_win;
	GameObject						_animation_lose;
	GameObject						_victory_effect;

	UIWidget						_gold_safe;
	UIWidget						_gold_safe_max;
	UIProgressBar					_pgr_bank_gauge;
	UISprite						_spr_bank_gauge;
	LTDescr							_gold_safe_tween;
	/// <summary>
	/// Exit button position captured at init so RenderResult can put the button back in place.
	/// </summary>
	Vector3							_btn_exit_pos = Vector3.zero;

	GameObject						_grade_exp_only;
	fcUITexture						_txt_grade_icon;
	UISprite						_spr_grade_fore;
	float							_spr_grade_width;
	UILabel							_lbl_grade_name;
	UILabel							_lbl_grain_grade;

	GameObject						_grade_exp_rank;
	fcUITexture						_txt_grade_icon_rank;
	UILabel							_lbl_grade_name_rank;
	UILabel							_lbl_grade_cur_rank;
	UILabel							_lbl_grade_nex_rank;

	fcUITexture						_txt_target_grade_icon;
	UILabel							_lbl_target_grade_name;

	/// <summary>
	/// Starts as Lose, so a Show without a prior SetData state renders the loss layout.
	/// </summary>
	BattleWinState					_win_state = BattleWinState.Lose;
	/// <summary>
	/// Image name of the last grade icon loaded; RenderGrade reloads the texture, label colour and
	/// name only when the current grade's image differs.
	/// </summary>
	string							_grade_icon_name = string.Empty;
	#endregion FIELD

	#region OVERRIDE
	public override fcUIBase.UIType GetUIType() {
		return fcUIBase.UIType.B_Scene_BattleWin;
	}
	/// <summary>
	/// Resolves every child widget by name and wires the buttons; SetData, Show and RenderResult
	/// dereference these fields, so this must run first.
	/// </summary>
	public override void InitComponents() {
		base.InitComponents();

		// Button
		_btn_win						= GetButton("Btn_Win");
		_btn_restart					= GetButton("Btn_Restart");
		_btn_win.SetEventHandler(Handler_Btn_Exit);
		_btn_restart.SetEventHandler(Handler_Btn_Restart);
		SetLabelText("Lbl_BtnWinDesc", "GT_ButtonExit");
		SetLabelText("Lbl_BtnRestartDesc", "GT_Button_Again");

		// Label
		_lbl_reward_gold_desc			= GetLabel("Lbl_Reward");
		_lbl_reward_gold_value			= GetLabel("Lbl_RewardValue");
		_lbl_my_gold_desc				= GetLabel("Lbl_MyGold");
		_lbl_my_gold_value				= GetLabel("Lbl_MyGoldValue");
		_lbl_my_chip_desc				= GetLabel("Lbl_MyChip");
		_lbl_my_chip_value				= GetLabel("Lbl_MyChipValue");
		_lbl_get_chip_value				= GetLabel("Lbl_MyChipGainValue");
		_lbl_user_level_value			= GetLabel("Lbl_LV");
		_lbl_get_exp_value				= GetLabel("Lbl_GainExp");

		// Sprite
		_spr_exp_fore					= GetSprite("Spr_Gage_Fore");
		// Read before any gauge is resized, so later widths are fractions of the authored full
		// width.
		_spr_exp_width					= _spr_exp_fore.width;
		_spr_gold_icon					= GetSprite("Spr_GoldIcon");
		_spr_gold_light					= GetSprite("Spr_GoldLight");

		// Container
		_reward_info_container			= GetGameObject("RewardInfoContainer").GetComponent<UIWidget>();
		_my_chip_container				= GetGameObject("MyChip").GetComponent<UIWidget>();
		_my_gold_container				= GetGameObject("MyGold").GetComponent<UIWidget>();
		_my_exp_container				= GetGameObject("Exp").GetComponent<UIWidget>();

		// Animation 
		_animation_win					= GetGameObject("BG_Animation_Win");
		_animation_lose					= GetGameObject("BG_Animation_Defeat");

		// Set
		_btn_exit_pos					= _btn_win.transform.localPosition;

		_gold_safe						= GetGameObject("GoldSafe").GetComponent<UIWidget>();
		_gold_safe_max					= GetGameObject("Max").GetComponent<UIWidget>();

		_rankup_direction_go			= GetGameObject("RankUp");
		_lbl_ru_rank_num				= GetLabel("Lbl_RU_Rank");
		_lbl_ru_rank_up_num				= GetLabel("Lbl_RU_RankNumb");
		_lbl_ru_rank_desc				= GetLabel("Lbl_RU_RankDesc");

		_rankdown_direction_go			= GetGameObject("RankDown");
		_lbl_rd_rank_num				= GetLabel("Lbl_RD_Rank");
		_lbl_rd_rank_up_num				= GetLabel("Lbl_RD_RankNumb");
		_lbl_rd_rank_desc				= GetLabel("Lbl_RD_RankDesc");

		// The ExpGage object serves as both the progress bar (value) and the sprite whose colour
		// marks a full safe.
		_pgr_bank_gauge					= GetGameObject("ExpGage").GetComponent<UIProgressBar>();
		_spr_bank_gauge					= GetSprite("ExpGage");
		SetButtonEvent("Btn_BankIcon", Handler_Btn_Bank);

		_victory_effect					= GetGameObject("UI_Eff_RewardWin00");

		// Grade - exp only
		_grade_exp_only					= GetGameObject("Grade_ExpOnly");
		_txt_grade_icon					= GetGameObject("Tex_RankIcon").GetComponent<fcUITexture>();
		_spr_grade_fore					= GetSprite("Spr_Grade_Fore");
		_spr_grade_width				= _spr_exp_fore.width;
		_lbl_grade_name					= GetLabel("Lbl_Grade");
		_lbl_grain_grade				= GetLabel("Lbl_GainDollar");

		// Grade - exp and rank
		_grade_exp_rank					= GetGameObject("Grade_RankExp");
		_txt_grade_icon_rank			= GetGameObject("Tex_RankIcon_RankExp").GetComponent<fcUITexture>();
		_lbl_grade_name_rank			= GetLabel("Lbl_Grade_RankExp");
		_lbl_grade_cur_rank				= GetLabel("Lbl_CurRank");
		_lbl_grade_nex_rank				= GetLabel("Lbl_NextRank");
	}
	/// <summary>
	/// Casts the state to BattleWinState, so another enum type here would throw; a null state keeps
	/// the previous outcome.
	/// </summary>
	public override void SetData(System.Enum state = null, object data = null) {
		base.SetData(state, data);

		if (state != null) {
			_win_state = (BattleWinState)state;

			if (_win_state == BattleWinState.Lose) {
				// A loss counts here only inside the battle scene, with a mission loaded, in a
				// League battle; then the league info is flagged to check support gold.
				if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene &&
					fcSingleton<fcBattleManager>.Instance.p_data_mission != null &&
					fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type == fcE_BATTLE_TYPE.League) {
					fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_check_support_gold = true;
				}
			}
		}
	}
	/// <summary>
	/// Sets the win/loss visuals, then deactivates the scene until the ranking reply arrives;
	/// RenderResult reactivates it, so the screen stays invisible if no reply comes.
	/// </summary>
	public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false) {
		base.Show(state, set_data, is_power_show);
		
		if (_win_state == BattleWinState.Win) {
			_animation_win.gameObject.SetActive(true);
			_animation_lose.gameObject.SetActive(false);
			_spr_gold_light.gameObject.SetActive(true);
			_victory_effect.gameObject.SetActive(true);
		} else {
			_animation_win.gameObject.SetActive(false);
			_animation_lose.gameObject.SetActive(true);
			_spr_gold_light.gameObject.SetActive(false);
			_victory_effect.gameObject.SetActive(false);
		}


		gameObject.SetActive(false);
		_gold_safe.gameObject.SetActive(false);

		_rankup_direction_go.gameObject.SetActive(false);
		// Clears any jackpot popup left from an earlier result; RenderResult decides later whether
		// to show it again.
		fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_GetJackpot);

		// Asks for the SeasonGold ranking of the player's own number; the reply is passed to
		// RenderResult as (new rank, new grade score).
		fcWebPacketHandler_Rank.WebPacket_RankingSelectRealtimeReq(
			fcSingleton<fcPlayerInfo>.Instance.p_player_no
			, fcSingleton<fcPlayerInfo>.Instance.p_player_no
			, (int)fcE_RANKING_TYPE.SeasonGold
			, new System.Action<int, long>(RenderResult));
	}
	/// <summary>
	/// Gets the current season class from score and rank and the next class from its key, then
	/// fills either the rank panel or the exp-only panel.
	/// </summary>
	void RenderGrade(int rank, long score, long gain_score) {
		fcSeasonRankClassInfo cur_grade = fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo(score, rank);
		fcSeasonRankClassInfo nex_grade = fcSingleton<fcDataManager>.Instance.p_other_data.GetNextSeasonRankClassInfo(cur_grade._key);
		// With no next class, both ends equal the current threshold, and Mathf.InverseLerp then
		// returns 0.
		long total_side = cur_grade._rank_score;

		if (nex_grade != null) {
			total_side = nex_grade._rank_score;
		}

		// Position of the score between the current and next thresholds, clamped to 0..1; e.g.
		// 1000 and 2000 with score 1500 gives 0.5, so the grade bar is drawn at half width.
		float grade_rate = Mathf.InverseLerp(cur_grade._rank_score, total_side, score);
		bool is_rank_beyond_grade = false;

		// A class with either rank condition set uses the rank panel instead of the score bar.
		if (cur_grade._condition_rank1 > 0 || cur_grade._condition_rank2 > 0) {
			is_rank_beyond_grade = true;
		}

		if (is_rank_beyond_grade) {
			if (_grade_exp_rank.gameObject.activeInHierarchy == false) {
				_grade_exp_rank.gameObject.SetActive(true);
			}
			if (_grade_exp_only.gameObject.activeInHierarchy == true) {
				_grade_exp_only.gameObject.SetActive(false);
			}

			// The shared icon and name updates at the end write through these references, so they
			// reach whichever panel is visible.
			_txt_target_grade_icon = _txt_grade_icon_rank;
			_lbl_target_grade_name = _lbl_grade_name_rank;
			_lbl_grade_cur_rank.text = fcSingleton<fcGameText>.Instance.GetText("GT_Currnet_Ranking") + " " + rank.ToString();

			if (nex_grade == null) {
				_lbl_grade_nex_rank.text = string.Empty;

			} else {
				// Shows one less than the current class's first rank condition; e.g. a condition
				// of 11 displays 10.
				_lbl_grade_nex_rank.text = fcSingleton<fcGameText>.Instance.GetText("GT_Next_Ranking") + " " + (cur_grade._condition_rank1 - 1).ToString();
			}

		} else {
			if (_grade_exp_rank.gameObject.activeInHierarchy == true) {
				_grade_exp_rank.gameObject.SetActive(false);
			}
			if (_grade_exp_only.gameObject.activeInHierarchy == false) {
				_grade_exp_only.gameObject.SetActive(true);
			}

			_txt_target_grade_icon = _txt_grade_icon;
			_lbl_target_grade_name = _lbl_grade_name;

			_spr_grade_fore.width = (int)(_spr_grade_width * grade_rate);
			_lbl_grain_grade.text = "+" + fcStringFormat.NumberWithComma(gain_score);
		}

		// Compared with the cached name so the texture is not reloaded on every tween frame;
		// RenderGrade runs once per frame during the grade tween.
		if (!cur_grade._image_name.Equals(_grade_icon_name)) {
			_grade_icon_name = cur_grade._image_name;
			_txt_target_grade_icon.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.RankIcon, cur_grade._image_name) as Texture;
			_lbl_target_grade_name.color = cur_grade._name_label_color;
			_lbl_target_grade_name.text = cur_grade.GetRankName();
		}
	}
	/// <summary>
	/// Ranking-request callback; new_rank and new_grade_score are the server values that replace
	/// the stored ranking and grade score.
	/// </summary>
	void RenderResult(int new_rank, long new_grade_score = 0) {
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// reply that arrives after the scene is gone does nothing.
		if (this == null) {
			return;
		}

		if (gameObject == null) {
			return;
		}

		// Any existing fcUIRebuild is destroyed and a new one is attached on every result.
		if (GetComponent<fcUIRebuild>() != null) {
			Destroy(GetComponent<fcUIRebuild>());
		}

		gameObject.AddComponent<fcUIRebuild>();
		gameObject.SetActive(true);

		_rankdown_direction_go.gameObject.SetActive(false);
		_rankup_direction_go.gameObject.SetActive(false);

		// When the result being viewed belongs to another player, the player's own gold, chip, exp
		// and grade panels stay hidden.
		if (fcSingleton<fcPlayerInfo>.Instance.p_target_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no) {
			_my_chip_container.gameObject.SetActive(false);
			_my_gold_container.gameObject.SetActive(false);
			_my_exp_container.gameObject.SetActive(false);
			_grade_exp_only.gameObject.SetActive(false);
			_grade_exp_rank.gameObject.SetActive(false);

		} else {
			_my_chip_container.gameObject.SetActive(true);
			_my_gold_container.gameObject.SetActive(true);
			_my_exp_container.gameObject.SetActive(true);

			// First draws the grade from the stored old ranking and score with zero gain, then
			// records the new ranking data; the tween below moves the display from old to new.
			RenderGrade(fcSingleton<fcPlayerInfo>.Instance.p_player_ranking, fcSingleton<fcPlayerInfo>.Instance.p_player_greade_scroe, 0);
			fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.UpdatePlayerRankingData(fcE_RANKING_TYPE.SeasonGold, new_rank, new_grade_score);
		}


		// Animation
		if (_win_state == BattleWinState.Win) {
			GetComponent<Animation>().Play("UIScene_BattleWin04");
			_animation_win.gameObject.SetActive(true);
			fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Win_Popup);

		} else {
			GetComponent<Animation>().Play("UIScene_BattleWin05");
			_animation_lose.gameObject.SetActive(true);
			fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Lose_Popup);
		}

		// Background music
		if (_win_state == BattleWinState.Win) {
			_spr_gold_light.color = Color.white;
			fcSingleton<fcSoundManager>.Instance.PlayBGM(fcE_SOUND_TYPE.Ui_Game_Results_Win, 0.2f);
		} else {
			// Loss uses a fixed tint on the gold light in place of white.
			_spr_gold_light.color = NGUIMath.HexToColor(0xDBDCEAFF);
			fcSingleton<fcSoundManager>.Instance.PlayBGM(fcE_SOUND_TYPE.Ui_Game_Results_Lose, 0.2f);
		}

		// Text
		if (_win_state == BattleWinState.Win) {
			_lbl_reward_gold_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_BattleResult_Win_Reward_Desc");
		} else {
			_lbl_reward_gold_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_BattleResult_Lose_Reward_Desc");
		}
		_lbl_my_gold_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Gold");
		_lbl_my_chip_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Chip");

		// Button
		_btn_restart.transform.localScale = Vector3.zero;

		if (fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type != fcE_BATTLE_TYPE.Friend &&
			fcSingleton<fcPlayerInfo>.Instance.p_target_player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no) {
			_btn_win.transform.localPosition = new Vector3(_btn_exit_pos.x, _btn_exit_pos.y, 0);
			LeanTween.scale(_btn_restart.gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic).setDelay(0.1f);
		}

		// Label
		LeanTween.cancel(this.gameObject);
		fcLongTween.GetInst().Cancel(this.gameObject);
		_lbl_reward_gold_value.text = "0";

		// Gold
		long get_gold = fcSingleton<fcBattleManager>.Instance.GetRewardGold();
		// The player's gold already includes the reward, so the start value is gold minus reward;
		// e.g. 5000 with reward 1200 counts from 3800 up to 5000, and a negative reward counts
		// down.
		long prv_gold = fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold - get_gold;
		_lbl_my_gold_value.text = prv_gold.ToString();

		// Every counter waits wait_showing_item seconds and then runs for raise_duration seconds.
		float wait_showing_item = 2f;
		float raise_duration = 2f;

		LeanTween.delayedCall(this.gameObject, wait_showing_item, delegate () {
			// Delayed callbacks check a label for null first, because the scene may be destroyed
			// during the 2-second wait.
			if (_lbl_get_chip_value == null) {
				return;
			}

			if (_win_state == BattleWinState.Win) {
				fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Result_GoldGet);
			} else {
				fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Result_GoldLose);
			}

			fcLongTween.GetInst().Value(this.gameObject, prv_gold, (prv_gold + get_gold), raise_duration, delegate(long arg) {
				if (_lbl_my_gold_value != null) {
					_lbl_my_gold_value.text = fcStringFormat.NumberWithComma(arg);
				}
			});

			fcLongTween.GetInst().Value(this.gameObject, 0, get_gold, raise_duration, delegate(long arg) {
				if (_lbl_reward_gold_value != null) {
					_lbl_reward_gold_value.text = fcStringFormat.NumberWithComma(arg);
				}
			});
		});


		// Safe gold
		_gold_safe.gameObject.SetActive(false);
		
		// Safe bank gold effect
		if (_win_state == BattleWinState.Lose && get_gold < 0) {
			Vector3 end_pos = _gold_safe.transform.localPosition;
			// The panel starts 90 units above its layout spot, invisible, and slides down into
			// place as it fades in.
			Vector3 start_pos = _gold_safe.transform.localPosition + new Vector3(0, 90, 0);

			_gold_safe.alpha = 0f;
			_gold_safe.transform.localPosition = start_pos;
			_gold_safe.gameObject.SetActive(true);

			// Hidden again when viewing another player or when the target player number is 0.
			if (fcSingleton<fcPlayerInfo>.Instance.p_target_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no || fcSingleton<fcPlayerInfo>.Instance.p_target_player_no == 0) {
				_gold_safe.gameObject.SetActive(false);
			} else {
				float panel_duration = 0.4f;

				LeanTween.value(_gold_safe.gameObject, delegate(float arg) {
					if (_gold_safe == null) {
						return;
					}
					_gold_safe.alpha = arg;
					_gold_safe.transform.localPosition = Vector3.Lerp(start_pos, end_pos, arg);
				}, 0.0f, 1f, panel_duration).setDelay(wait_showing_item).setEase(LeanTweenType.easeOutBack);
				
				// Looks up the safe item by the key from data; without it, the gold effect and
				// gauge are skipped.
				fcItem item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey)) as fcItem;
				if (item != null) {
					bool wait_add_gold_bank_effect_showing = true;

					long prv = fcSingleton<fcBattleManager>.Instance.GetPreBattleSavingGold();
					long cur = item.p_count;
					long max = item.p_max_count;
					// When the pre-battle saving already equalled the safe's maximum, the
					// flying-gold effect is skipped, but the gauge still animates.
					if (prv == max) {
						wait_add_gold_bank_effect_showing = false;
					}


					if (wait_add_gold_bank_effect_showing) {
						// Starts after the 2-second wait plus the 0.4-second slide-in, so the
						// coins fly to a panel that is already in place.
						LeanTween.delayedCall(this.gameObject, panel_duration + wait_showing_item, delegate () {
							if (_spr_gold_icon == null) {
								return;
							}

							fcUI_Effect_Gold.Gold_Data data = new fcUI_Effect_Gold.Gold_Data();
							data._from_pos = _spr_gold_icon.transform.position;
							data._gold = fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold;
							data._delay = 0.1f;
							// Given ShakeGoldBank as the hide callback, which bounces the safe
							// panel.
							data._hide_gold_cb = ShakeGoldBank;

							// The coin count is the absolute loss divided by the mission base
							// gold, divided by 10, then clamped to 10..30; e.g. losing 50,000 with
							// base 1,000 gives 5, which becomes 10.
							int count = (int)((Mathf.Abs(get_gold) / fcSingleton<fcBattleManager>.Instance.p_data_mission.p_base_gold) / 10f);
							if (count > 30) {
								count = 30;
							}
							if (count < 10) {
								count = 10;
							}
							data._gold_obj_count = count;

							data._to_pos = _gold_safe.transform.position;
							fcUI_Effect_Gold.p_instance.Show(null, data, false);
						});
					}



					// MAX창 유무 
					_gold_safe_max.gameObject.SetActive(false);

					// 게이지 연출 
					long max_gold = max;
					// The gauge runs from the saving before the battle to the item's current
					// count, as a fraction of the item's maximum.
					long start_gold = prv;
					long end_gold = cur;
					long pgr_gold = 0;
					Color max_color = NGUIMath.HexToColor(0xF73D1BFF);
					Color not_max_color = NGUIMath.HexToColor(0xFFFB80FF);

					if (_pgr_bank_gauge == null) {
						return;
					}
					
					// 주의! 계산할때는 클리핑할 최대값에 대비해서 일반화를 시켜줘야 한다.
					pgr_gold = (long)Mathf.Lerp(start_gold, end_gold, 0);
					float value = Mathf.InverseLerp(0, max_gold, pgr_gold);
					_pgr_bank_gauge.value = value;

					// 색상 변화가 필요한 상태
					if (_pgr_bank_gauge.value == 1f) {
						_spr_bank_gauge.color = max_color;
					} else {
						_spr_bank_gauge.color = not_max_color;
					}					
					
					// Runs 1.3 seconds after the same 2.4-second delay as the coin effect;
					// pgr_gold is shared with the completion callback, which reads the last
					// computed value.
					LeanTween.value(this.gameObject, delegate (float arg) {
						if (_pgr_bank_gauge == null) {
							return;
						}

						// 주의! 계산할때는 클리핑할 최대값에 대비해서 일반화를 시켜줘야 한다.
						pgr_gold = (long)Mathf.Lerp(start_gold, end_gold, arg);
						value = Mathf.InverseLerp(0, max_gold, pgr_gold);
						_pgr_bank_gauge.value = value;

						// 색상 변화가 필요한 상태
						if (_pgr_bank_gauge.value == 1f) {
							_spr_bank_gauge.color = max_color;
						} else {
							_spr_bank_gauge.color = not_max_color;
						}
					}, 0.0f, 1f, 1.3f).setDelay(panel_duration + wait_showing_item).setEase(LeanTweenType.easeOutQuart)
					.setOnComplete(delegate () {
						if (_pgr_bank_gauge == null) {
							return;
						}

						// The MAX marker appears only when the tween ended at or above the safe's
						// maximum.
						if (pgr_gold>=max_gold){
							_gold_safe_max.gameObject.SetActive(true);
						}
					});
				}
			}
		}

		// Chip
		long get_chip = 0;
		fcDataInfoMission mission_data = fcSingleton<fcBattleManager>.Instance.p_data_mission;
		List<fcRewardData> get_item_list = mission_data.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);
		if (get_item_list != null) {
			for (int i = 0; i < get_item_list.Count; ++i) {
				if (get_item_list[i]._data_item.p_item_type == fcE_ITEM_TYPE.Chip) {
					get_chip = get_item_list[i]._count;
				}
			}
		}

		// Derived like gold: the current chips minus the reward give the starting count.
		long prv_chip = fcSingleton<fcPlayerInfo>.Instance.p_player.p_chip - get_chip;
		_lbl_my_chip_value.text = prv_chip.ToString();
		_lbl_get_chip_value.text = "+0";
		
		LeanTween.delayedCall(this.gameObject, wait_showing_item, delegate () {
			if (_lbl_my_chip_value == null) {
				return;
			}

			fcLongTween.GetInst().Value(this.gameObject, prv_chip, (prv_chip + get_chip), raise_duration, delegate(long arg) {
				_lbl_my_chip_value.text = arg.ToString();
			});

			fcLongTween.GetInst().Value(this.gameObject, 0, get_chip, raise_duration, delegate(long arg) {
				_lbl_get_chip_value.text = string.Format("+{0}", arg);
			});
		});

		// Exp
		long get_exp = fcSingleton<fcBattleManager>.Instance.p_data_mission.p_exp;
		long prv_exp = fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp - get_exp;

		// Draws the starting level and gauge at once, so the bar is correct during the 2-second
		// wait.
		SetMyExp(prv_exp);
		SetGetExp(0);

		LeanTween.delayedCall(this.gameObject, wait_showing_item, delegate () {
			if (_gold_safe == null) {
				return;
			}

			// Each counter step redraws the level and gauge and shows the gain so far, e.g. start
			// 1000 and current 1150 shows +150.
			fcLongTween.GetInst().Value(this.gameObject, prv_exp, (prv_exp + get_exp), raise_duration, delegate(long arg) {
				SetMyExp(arg);
				SetGetExp(arg - prv_exp);
			});

			// The non-exit finish-battle request is sent once, when the counters start; the exit
			// button sends the same request with true.
			fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_FinishBattleReq(false);
		});


		if (fcSingleton<fcPlayerInfo>.Instance.p_target_player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no) {

			// After the wait, the rank and grade score are interpolated from the stored values to
			// the server values, with the shown gain growing from 0.
			LeanTween.delayedCall(this.gameObject, wait_showing_item, delegate () {
				LeanTween.value(this.gameObject, delegate (float arg) {

					// E.g. stored score 1200, new 1500, arg 0.5: gain 150, shown score 1350.
					long total_grade_gain = new_grade_score - fcSingleton<fcPlayerInfo>.Instance.p_player_greade_scroe;
					double to_lerp = total_grade_gain * arg;

					float rank = Mathf.Lerp(fcSingleton<fcPlayerInfo>.Instance.p_player_ranking, new_rank, arg);
					float point = Mathf.Lerp(fcSingleton<fcPlayerInfo>.Instance.p_player_greade_scroe, new_grade_score, arg);
					RenderGrade((int)rank, (long)point, (long)to_lerp);

				}, 0.0f, 1f, raise_duration).setEase(LeanTweenType.easeOutQuart)
					.setOnComplete(delegate () {
						// The stored ranking changes only when this tween completes, so the
						// rank-change checks below still read the old rank.
						fcSingleton<fcPlayerInfo>.Instance.p_player_ranking = new_rank;
					});
			});


			if (_win_state == BattleWinState.Win) {
				bool is_rank_up = false;
				int start_rank = 0;
				int end_rank = 0;
				string rank_up_number = string.Empty;

				// A lower number is a better rank; e.g. 40 to 25 is a rank-up labelled 15.
				if (fcSingleton<fcPlayerInfo>.Instance.p_player_ranking > new_rank) {
					is_rank_up = true;
					start_rank = fcSingleton<fcPlayerInfo>.Instance.p_player_ranking;
					end_rank = new_rank;
					rank_up_number = (start_rank - new_rank).ToString();
				} else if (fcSingleton<fcPlayerInfo>.Instance.p_player_ranking == RANK_NEW && new_rank != RANK_NEW) {
					is_rank_up = true;
					start_rank = RANK_DEFAULT;
					end_rank = new_rank;
					rank_up_number = "NEW";
				}

				if (is_rank_up) {
					_lbl_ru_rank_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Season_Gold_Rank");
					_lbl_ru_rank_num.text = start_rank.ToString();

					// The label shows the old rank, then changes to the new rank 0.5 seconds
					// later; the delay is tied to the rank-up object.
					LeanTween.delayedCall(_rankup_direction_go, 0.5f, delegate () {
						if (_lbl_ru_rank_num != null) {
							_lbl_ru_rank_num.text = end_rank.ToString();
						}
					});
					_lbl_ru_rank_up_num.text = rank_up_number;
					_rankup_direction_go.gameObject.SetActive(true);
				}
			}


			if (_win_state == BattleWinState.Lose) {
				bool is_rank_down = false;
				int start_rank = 0;
				int end_rank = 0;
				string rank_down_number = string.Empty;

				// A higher new number is a rank-down, shown only on a loss.
				if (fcSingleton<fcPlayerInfo>.Instance.p_player_ranking < new_rank) {
					is_rank_down = true;
					start_rank = fcSingleton<fcPlayerInfo>.Instance.p_player_ranking;
					end_rank = new_rank;
					// start_rank minus new_rank is negative here; e.g. 5 to 8 gives -3.
					rank_down_number = (start_rank - new_rank).ToString();
				}

				if (is_rank_down) {
					_lbl_rd_rank_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Season_Gold_Rank");
					_lbl_rd_rank_num.text = start_rank.ToString();

					LeanTween.delayedCall(_rankdown_direction_go, 0.5f, delegate () {
						if (_lbl_rd_rank_num != null) {
							_lbl_rd_rank_num.text = end_rank.ToString();
						}
					});

					_lbl_rd_rank_up_num.text = rank_down_number;
					_rankdown_direction_go.gameObject.SetActive(true);
				}
			}

			// If jackpot gold was won, the jackpot popup opens after 0.9 seconds; otherwise it is
			// hidden.
			if (fcSingleton<fcBattleManager>.Instance.GetJackpotGold() > 0){
				LeanTween.delayedCall(this.gameObject, 0.9f, delegate () {
					if (_gold_safe == null) {
						return;
					}
					
					fcUI_BattleGetJackpot.SetParam param = new fcUI_BattleGetJackpot.SetParam();
					param._get_gold = fcSingleton<fcBattleManager>.Instance.GetJackpotGold();
					
					fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Static_GetJackpot, null, param);
				});
			} else {
				fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_GetJackpot);
			}
		}
	}
	public override void RenderUI() {
		base.RenderUI();
	}
	#endregion

	#region METHOD
	/// <summary>
	/// Pops the safe panel to 1.3 scale and bounces it back to 1 over 0.7 seconds; any tween stored
	/// in _gold_safe_tween is cancelled first.
	/// </summary>
	void ShakeGoldBank() {
		if (_gold_safe != null) {
			if (_gold_safe_tween != null) {
				LeanTween.cancel(_gold_safe_tween.uniqueId);
			}

			_gold_safe.transform.localScale = Vector3.one * 1.3f;
			LeanTween.scale(_gold_safe.gameObject, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutBounce);
		}
	}

	/// <summary>
	/// Resets the result panels to their starting look: every container and icon at zero alpha,
	/// values zeroed, animations and buttons hidden, texts set, and the gold and chip backgrounds
	/// tinted by outcome.
	/// </summary>
	void PrepareDirection() {
		SetRewardInfoContainerAlpha(0f);
		SetGoldIconAlpha(0f);
		SetMyGoldAlpha(0f);
		SetMyChipAlpha(0f);
		SetMyExpAlpha(0f);
		SetGoldLightAlpha(0f);

		SetMyExp(0);
		SetMyChip(0);
		SetGetChip(0);
		SetMyGold(0);
		SetGetGold(0);
		SetGetExp(0);

		_animation_win.gameObject.SetActive(false);
		_animation_lose.gameObject.SetActive(false);

		_btn_win.transform.localScale = Vector3.zero;
		_btn_restart.transform.localScale = Vector3.zero;

		// Text
		if (_win_state == BattleWinState.Win) {
			_lbl_reward_gold_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_BattleResult_Win_Reward_Desc");
		} else {
			_lbl_reward_gold_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_BattleResult_Lose_Reward_Desc");
		}
		_lbl_my_gold_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Gold");
		_lbl_my_chip_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Chip");

		// Color
		if (_win_state == BattleWinState.Win) {
			// Find returns null when Spr_BG is absent, and the catch swallows the resulting
			// exception, so a missing background just keeps its colour.
			try {
				GetGameObject("MyGold").transform.Find("Spr_BG").GetComponent<UISprite>().color = NGUIMath.HexToColor(0x1A1F30DE); // IncreaseColor
				GetGameObject("MyChip").transform.Find("Spr_BG").GetComponent<UISprite>().color = NGUIMath.HexToColor(0x1A1F30DE); // IncreaseColor
			} catch (System.Exception) {
			}
		} else {
			try {
				GetGameObject("MyGold").transform.Find("Spr_BG").GetComponent<UISprite>().color = NGUIMath.HexToColor(0x301A1ADE); // DecreaseColor
				GetGameObject("MyChip").transform.Find("Spr_BG").GetComponent<UISprite>().color = NGUIMath.HexToColor(0x301A1ADE); // DecreaseColor
			} catch (System.Exception) {
			}
		}
	}

	
	void SetMyExpAlpha(float arg) {
		_my_exp_container.alpha = arg; 
	}
	void SetMyChipAlpha(float arg) {
		_my_chip_container.alpha = arg;
	}
	void SetMyGoldAlpha(float arg) {
		_my_gold_container.alpha = arg;
	}
	void SetGoldIconAlpha(float arg) {
		_spr_gold_icon.alpha = arg;
	}
	void SetRewardInfoContainerAlpha(float arg) {
		_reward_info_container.alpha = arg;
	}
	void SetGoldLightAlpha(float arg) {
		_spr_gold_light.alpha = arg;
	}

	void SetGetGold(long arg) {
		_lbl_reward_gold_value.text = fcStringFormat.NumberWithComma(arg);
	}
	void SetMyGold(long arg) {
		_lbl_my_gold_value.text = fcStringFormat.NumberWithComma(arg);
	}
	void SetMyChip(long arg) {
		_lbl_my_chip_value.text = fcStringFormat.NumberWithComma(arg);
	}
	/// <summary>
	/// Zero or negative gains show an empty label; positive ones show a plus sign and thousands
	/// separators.
	/// </summary>
	void SetGetChip(long arg) {
		if (_lbl_get_chip_value == null) {
			return;
		}

		if (arg <= 0) {
			_lbl_get_chip_value.text = string.Empty;
		} else {
			_lbl_get_chip_value.text = string.Format("+{0}", fcStringFormat.NumberWithComma(arg));
		}
	}
	void SetLevel(int arg) {
		_lbl_user_level_value.text = string.Format("Lv.{0}", arg);
	}
	/// <summary>
	/// Turns a total exp value into a level label and an in-level progress rate; it does nothing
	/// when the result belongs to another player.
	/// </summary>
	void SetMyExp(long arg) { 
		if (_lbl_user_level_value == null) {
			return;
		}

		if (fcSingleton<fcPlayerInfo>.Instance.p_target_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no) {
			return;
		}

		int max_level = fcSingleton<fcDataManager>.Instance.GetPlayerMaxLevel();
		int level = fcSingleton<fcDataManager>.Instance.GetPlayerLevel(arg);

		// At or above the maximum level, the label reads MAX and the gauge is drawn full.
		if (level >= max_level) {
			_lbl_user_level_value.text = "MAX";

			long prv_level_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(max_level - 1);
			long prv_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(max_level);
			long grade_gap = prv_exp - prv_level_exp;
			SetMyExpGauge(1);

		} else {
			_lbl_user_level_value.text = "Lv." + level.ToString();

			long prv_level_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level);
			long exp = arg - prv_level_exp;
			long next_level_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level + 1);
			// Progress is exp above the level's start over the level's span; e.g. start 1000, next
			// 1500, exp 1250 gives 0.5.
			float progress = (float)((double)exp / (double)(next_level_exp - prv_level_exp));
			SetMyExpGauge(progress);
		}
	}
	void SetMyExpBack(long arg) {
		_spr_exp_back.width = (int)(_spr_exp_width * arg);
	}
	void SetGetExp(long arg) {
		if (_lbl_get_exp_value == null) { return; }

		if (arg <= 0) {
			_lbl_get_exp_value.text = string.Empty;
		} else {
			_lbl_get_exp_value.text = string.Format("+{0}", fcStringFormat.NumberWithComma(arg));
		}
	}
	/// <summary>
	/// The width is truncated to int, so a rate of 0.999 on a 200-wide gauge gives 199.
	/// </summary>
	void SetMyExpGauge(float arg) {
		_spr_exp_fore.width = (int)(_spr_exp_width * arg);
	}

	

	// Button Handler
	void Handler_Btn_Exit() {
		// Exit sends the finish-battle request with true; the automatic send after the counters
		// passes false.
		fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_FinishBattleReq(true);
	}
	/// <summary>
	/// Opens an OK-only box explaining the safe.
	/// </summary>
	void Handler_Btn_Bank() {
		fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Safe_Desc"));
	}
	/// <summary>
	/// Jackpot gold is cleared before the entry-gold check, so it is cleared even when the check
	/// fails.
	/// </summary>
	void Handler_Btn_Restart() {
		fcSingleton<fcBattleManager>.Instance.SetJackpotGold(0);

		// Without enough gold to enter the mission again, a not-enough-gold message is queued and
		// no confirmation is shown.
		if (fcSingleton<fcBattleManager>.Instance.p_data_mission.CheckEnterGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold) == false) {
			fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(fcE_NAK_TYPE.NOT_ENOUGH_GOLD_ENTER_MISSION, fcE_PROCESS_NAK_TYPE.ShowMessageBox));
			return;
		}

		fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Again_Game"), delegate (fcMsgBox.MBResult result) {
			if (result == fcMsgBox.MBResult.YES) {
				// The rematch runs only if the game is still in the battle scene when YES is
				// chosen: it resets loading and battle data, turns off the loading screen, then
				// requests the new battle.
				if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene) {
					fcLoadingScreen.GetInst().ResetUserData();
					fcSingleton<fcBattleManager>.Instance.ResetBattle();
					fcSingleton<fcBattleManager>.Instance.SetShowLoadinScreen(false);
					fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_AgainBattleReq();
				}
			}
		});
	}

	#endregion
}
