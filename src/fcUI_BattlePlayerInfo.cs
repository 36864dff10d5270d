/*
 * Drives one player's panel during a battle. SetData binds a fcPlayer and loads its portrait and
 * country textures. Each RenderUI then reads name, level, gold, HP and status from that player.
 * Gold and HP are animated from the last values the panel showed, which are kept in _ui_gold and
 * _ui_hp_value. InitComponents must run first, because every label, slider and talk box is looked
 * up there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;



/// <summary>
/// 가로 화면에서 출력되는 플레이어 정보 창
/// </summary>
public class fcUI_BattlePlayerInfo : fcUI
{
	private const float HP_CHANGE_DIRECTION_TIME = 1.0f;  // HP 변화 연출 시간

	// 대상 정보
	private fcPlayer _target_player;

	// label 관련
	private UILabel _lbl_user_name;
	private UILabel _lbl_game_gold;
	private UILabel _lbl_hp;
	private UILabel _lbl_player_status;


    private UILabel _lbl_user_level;

    
    // 텍스쳐 관련
    private fcUITexture _user_icon_texture;
    private fcUITexture _user_country_icon;

    // hp
	private int _ui_hp_value = 0;
	private Transform _emoticon_slot;

	// 골드 연출을 위한 변수
	private long _ui_gold = 0;
	private List<Color> _hp_bar_color_list = new List<Color>();

	// var
	private fcUISlider _fore_slider;
	/// <summary>
	/// _fore_slider jumps straight to the new HP ratio while _back_slider trails behind it through
	/// a tween, so a loss shows as a shrinking band between them.
	/// </summary>
	private fcUISlider _back_slider;

	// talk box
	private GameObject _talk_box_hmm;
	private GameObject _talk_box_oops;
	private GameObject _talk_box_ouch;

	private Animation _ani_slot;
	private GameObject emoticon;

	private	StringBuilder	_str_builder		= new StringBuilder();

	public	fcUI_BattlePlayerInfo()
	{
	}

	public override void InitComponents()
	{
		base.InitComponents();

		_hp_bar_color_list.Clear();
		_hp_bar_color_list.Add(NGUIMath.HexToColor(0x1FA43EFF));   // 초록
		_hp_bar_color_list.Add(NGUIMath.HexToColor(0x77C524FF));   // 연두
		_hp_bar_color_list.Add(NGUIMath.HexToColor(0xDEAC00FF));   // 노랑
		_hp_bar_color_list.Add(NGUIMath.HexToColor(0xDC4320FF));  // 주황
		_hp_bar_color_list.Add(NGUIMath.HexToColor(0xCF1F17FF));   // 빨강

		// fctexture
		_user_icon_texture = GetFCTexture("Txt_Charater");

		// 유닛 아이콘
		_lbl_user_name = GetLabel("Lbl_UserName");
		_lbl_user_name.text = string.Empty;

		_lbl_game_gold = GetLabel("Lbl_GameGold");
		_lbl_game_gold.text = string.Empty;

        _lbl_hp = GetLabel("Lbl_HP");
        _lbl_hp.text = string.Empty;

		_lbl_user_level = GetLabel("Lbl_Level");

		_user_country_icon = GetFCTexture("Txt_Country");
		_user_country_icon.mainTexture = null;
		_user_country_icon.mainTexture = null;

		_lbl_player_status = GetLabel("Lbl_UserStatus");
		_lbl_player_status.text = string.Empty;

		_emoticon_slot = GetGameObject("Emoticon_Slot").transform;

		// slider  
		_fore_slider = GetSlider("UI_BattleHp");
		_fore_slider.value = 1.0f;

		_back_slider = GetSlider("Gage");
		_back_slider.value = 1.0f;

		_talk_box_hmm = GetGameObject("UI_Talk1");
		_talk_box_hmm.gameObject.SetActive(false);

		_talk_box_oops = GetGameObject("UI_Talk2");
		_talk_box_oops.gameObject.SetActive(false);

		_talk_box_ouch = GetGameObject("UI_Talk3");
		_talk_box_ouch.gameObject.SetActive(false);

		_ani_slot = GetGameObject("Emoticon_Slot").GetComponent<Animation>();

	}


	/// <summary>
	/// Spawns the prefab named by the emoticon item's data. An unknown key returns before anything
	/// changes. A prefab that fails to load returns after the previous emoticon was destroyed,
	/// which leaves the slot empty.
	/// </summary>
	public void ShowEmoticon(int emoticon_key) 
	{
		string bgSpriteName = string.Empty;
		// The P1 subclass gets the first background sprite and every other panel gets the second.
		if (this is fcUI_BattlePlayerInfo_P1)
		{
			bgSpriteName = "UI_EmoticonBG1";
		} else
		{
			bgSpriteName = "UI_EmoticonBG2";
		}

		fcDataInfoItem emoticonItemDataInfo	= fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(emoticon_key, fcE_DATAINFO_TYPE.Item);
		if (emoticonItemDataInfo == null)
			return;

		if (emoticon != null) {
			GameObject.Destroy (emoticon);
			emoticon = null;
		}

		emoticon = Instantiate(Resources.Load("Emoticon/Prefabs/" + emoticonItemDataInfo.p_emoticon_rsc_name)) as GameObject;
		if (emoticon == null)
			return;

		emoticon.transform.SetParent(_emoticon_slot);
		emoticon.transform.localPosition = Vector3.zero;
		emoticon.transform.localEulerAngles = Vector3.zero;
		emoticon.transform.localScale = Vector3.one * 0.8f;

		UILabel lbl = emoticon.GetComponentInChildren<UILabel>();
		if (lbl != null)
		{
			lbl.text = fcSingleton<fcGameText>.Instance.GetText(emoticonItemDataInfo.p_desc, true);
		}

		Transform bgTransform = emoticon.transform.Find("Spr_BG");
		if (bgTransform != null)
		{
			UISprite bgSprite = bgTransform.GetComponent<UISprite>();
			if (bgSprite != null)
			{
				bgSprite.spriteName = bgSpriteName;
			}
		}

		fcUI_EmotionIcon emotionIcon = emoticon.GetComponent<fcUI_EmotionIcon>();
		if (emotionIcon != null)
		{
			emotionIcon.InitComponents();
			emotionIcon.SetData(null, emoticonItemDataInfo);
			emotionIcon.AddDepth(1);
		}

		// panel alpha 값 통제
		_emoticon_slot.GetComponent<UIPanel>().alpha = 0;

		emoticon.SetActive(true);
		_ani_slot.Play("Emoticon_Slot");
    }


	/// <summary>
	/// Only a non-null data rebinds the panel, and it is expected to be a fcPlayer. Resetting
	/// _ui_hp_value to 0 makes the next RenderUI tween the back bar up from empty, with no hit
	/// sound or talk box, because HPDirection skips those when starting from 0.
	/// </summary>
	public override void SetData(System.Enum state = null, object data = null)
	{
		base.SetData(state, data);

		if (data != null)
		{
			_target_player = data as fcPlayer;

            fcDataInfoItem iconData = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, _target_player.p_icon_key);
            if (iconData != null) 
            {
				_user_icon_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.PlayerIcon, iconData.p_image);
			}else
            {
                _user_icon_texture.mainTexture = null;
			}

			// Stops any tween on the portrait object before its grayscale, burn and tint are reset
			// to a plain white portrait.
			LeanTween.cancel( _user_icon_texture.gameObject );

			_user_icon_texture.grayScaleAmount = 0;
			_user_icon_texture.burnningAmount = 0;

            fcDataInfoCountry countryData = fcSingleton<fcPlayerInfo>.Instance.p_country_info.GetCountry(_target_player.p_nation_key);
            if (countryData != null)
            {
                _user_country_icon.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, countryData.p_icon);
            }

            _user_icon_texture.color = Color.white;

			_ui_hp_value = 0;
		}
	}


	public override void RenderUI()
	{
		base.RenderUI();

		if (_target_player == null)
			return;

		if( _target_player.p_name.Length <= 0 )
		{
			_lbl_user_name.text = fcSingleton<fcGameText>.Instance.GetText( "GT_Name_AI" );
		} else {
			_lbl_user_name.text = fcSingleton<fcDummyNameManager>.Instance.GetDummyName(_target_player.p_name);
		}
		_lbl_user_level.text = "Lv. " + _target_player.GetLevelToString(true);

		GoldDirection();
		CheckHP( _target_player.p_hp );


		// Status text is written only for players other than the local one, and only for Loading
		// or Disconnect. Every other case leaves the builder empty, which clears the label.
		string_Expension.Reset(_str_builder);

		if (_target_player.p_battle_uid != fcSingleton<fcBattleManager>.Instance.GetMyBattleUID())
		{
			switch (_target_player.p_battle_status)
			{
			case fcE_PLAYER_STATUS_TYPE.Loading:
				_str_builder.Append(fcSingleton<fcGameText>.Instance.GetText("GT_Player_Status_Loading"));
				break;
			case fcE_PLAYER_STATUS_TYPE.Disconnect:
				_str_builder.Append(fcSingleton<fcGameText>.Instance.GetText("GT_Player_Status_Disconnect"));
				break;
			}
		}


		_lbl_player_status.text = _str_builder.ToString();
    }

	// 체력 연출
	private void CheckHP(int new_hp)
	{
		if (_ui_hp_value != new_hp)
		{
			HPDirection(_ui_hp_value, new_hp);
		}
		_ui_hp_value = new_hp;
	}


	// 골드 연출
	private void GoldDirection()
	{
		// Counts from the previously shown amount to the current one, calling SetGold each step.
		// _ui_gold takes the target at once, so a later change starts from that target rather than
		// the mid-tween value. SetData does not reset it.
		if (_ui_gold != _target_player.p_game_gold)
		{
			fcLongTween.GetInst().Value(gameObject, _ui_gold, _target_player.p_game_gold, HP_CHANGE_DIRECTION_TIME, SetGold);
			_ui_gold = _target_player.p_game_gold;
		}
	}

	private void SetGold(long arg)
	{
		_lbl_game_gold.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(arg));
	}


	private void HPDirection(int start_hp, int new_hp)
	{
		// A start value of 0 means a fresh bind, so no sound plays. Otherwise the portrait's image
		// name is parsed as a fcE_SOUND_TYPE name; a name with no matching member throws and is
		// ignored. The generic hit sound plays in both cases.
		if (start_hp != 0)
		{
			fcDataInfoItem pci = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, _target_player.p_icon_key);
            if (pci != null) 
			{
				try 
				{
					fcSingleton<fcSoundManager>.Instance.PlaySFX((fcE_SOUND_TYPE)System.Enum.Parse(typeof(fcE_SOUND_TYPE), pci.p_image));
				} 
				catch (Exception) 
				{
					// 치명적인 에러 아님
				}
			}

			fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.Effect_Hit_Damage);
		}

		// Both boxes are cleared so at most one shows. A drop of 2000 to 1400 is 600, which is
		// over 500, so ouch shows. A drop of 2000 to 1700 shows oops. A heal shows neither.
		_talk_box_ouch.gameObject.SetActive(false);
		_talk_box_oops.gameObject.SetActive(false);
		if (start_hp > new_hp)
		{
			if (start_hp - new_hp > 500)
			{
				_talk_box_ouch.gameObject.SetActive(true);
			}
			else
			{
				_talk_box_oops.gameObject.SetActive(true);
			}
		}

        float color_change_time = 0.5f;
        float var_change_time = 0.4f;

		// Example: new_hp 700 with p_max_hp 1000 sets the front bar to 0.7 at once.
		float changed_ap_value = (float)new_hp / _target_player.p_max_hp;
		_fore_slider.value = changed_ap_value;
		// Cancelling stops two back-bar tweens from fighting. It also stops a portrait color flash
		// that is still running, since that tween is registered on the same object.
		LeanTween.cancel(_back_slider.gameObject);
		// Duration is 0.4 s per 100 HP, so 1000 to 700 takes 300 / 100 × 0.4 = 1.2 s. The HP label
		// is written only here, showing the tweened value truncated to int.
		LeanTween.value(_back_slider.gameObject, (arg) =>
		{
			float normal_value = arg / _target_player.p_max_hp;

			_back_slider.value = normal_value;
			_lbl_hp.text = ((int)arg).ToString();
		}, start_hp, new_hp, Mathf.Abs(start_hp - new_hp) / 100f * var_change_time);


		// 색상변화
		if (start_hp > new_hp)
		{
			// On damage the portrait tint moves from white toward pure red, Color(1, 0, 0) at arg
			// 0, over 0.5 s, then ping-pongs back once.
			LeanTween.value(_back_slider.gameObject, (arg) =>
			{
				_user_icon_texture.color = new Color(1.0f, arg, arg);
			}, 1.0f, 0.0f, color_change_time).setLoopPingPong(1).setEase(LeanTweenType.easeOutCubic);
		}
	}
}
