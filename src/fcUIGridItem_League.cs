/*
 * Drives one card in a centred carousel that shows either a league mission or a casino entry.
 * SetData keeps whichever of the two it receives, and RenderUI picks the league layout or the
 * casino layout, with league data taking precedence if both were set. The click handler checks the
 * player's battle-entry status before starting a league battle or asking to enter the big wheel.
 * Update dims the card through its black overlay according to how far it sits from the carousel
 * centre. A particle effect created in InitComponents is stopped whenever the card is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcUIGridItem_League : fcUISimpleBaseGridItem {
    private Transform cached_tr;

    private fcLeague _league_data;
    private fcCasino _casino_data;

    private UISprite _title_bg_sprite;
    private UILabel _name_label;
    private UILabel _practice_game_label;
    private GameObject _over_obj;
    private UILabel _enter_gold_label;
    private fcUITexture _bg_texture;
    private GameObject _reward_obj;
    private UILabel _exp_label;
    private UILabel _chip_label;
    private GameObject _jackpot_obj;
    private GameObject _lock_obj;

    private fcUITexture _black_texture;
    private UISprite _black_sprite;

    private fcUICenterOnChild _center;
    
    private ParticleSystem[] _effect_particles;

    #region 기초.
    private void OnDisable() {
        StopEffect();
    }
    // 초기화.
    public override void InitComponents() {
        base.InitComponents();

        cached_tr = transform;

        // The card's own button routes clicks to Handler_Btn_OnClick with the press scale effect
        // switched off.
        GetComponent<fcUIButton>().SetEventHandler(new EventDelegate.Callback(Handler_Btn_OnClick)).OffScaleEffect();
        _title_bg_sprite = GetSprite("TitleBG");
        _name_label = GetLabel("Lbl_Title");
        _practice_game_label = GetLabel("PracticeGame");
        _over_obj = GetGameObject("Over");
        _enter_gold_label = GetLabel("DefaultGold");
        _bg_texture = GetFCTexture("IconBG1");
        _reward_obj = GetGameObject("Reward");
        _lock_obj = GetGameObject("Lock");

        GameObject black_obj = GetGameObject("Black");
        // The overlay object is forced active because GetComponentInChildren skips inactive
        // objects by default. Its texture and sprite are what Update later fades.
        black_obj.SetActive(true);
        _black_texture = black_obj.GetComponentInChildren<fcUITexture>();
        _black_sprite = black_obj.GetComponentInChildren<UISprite>();

        _exp_label = GetLabel("Label_Exp");
        _chip_label = GetLabel("Label_Chip");
        _jackpot_obj = GetGameObject("JackPot");

        // The centring component is found among the parents. Update uses it to measure the card's
        // distance from the centre, and PlayEffect uses it to tell which card is centred.
        _center = NGUITools.FindInParents<fcUICenterOnChild>(gameObject);

        // The null check keeps the effect prefab from being instantiated again if InitComponents
        // runs more than once. Every particle system under the card is collected, then stopped and
        // hidden at once.
        if(_effect_particles == null) {
            GameObject.Instantiate(Resources.Load<GameObject>("Effects/Eff_Prefabs/UI_Eff_League01"), cached_tr);
            _effect_particles = GetComponentsInChildren<ParticleSystem>();
            StopEffect();
        }
    }

    // 데이터 세팅.
    public override void SetData(Enum state = null, object data = null) {
        base.SetData(state, data);
        // Only the matching field is set. A league and a casino arriving in separate calls both
        // stay stored, and RenderUI then prefers the league.
        if(data is fcLeague) {
            _league_data = data as fcLeague;
        }
        else if (data is fcCasino) {
            _casino_data = data as fcCasino;
        }
    }
    // UI 렌더링.
    public override void RenderUI() {
        base.RenderUI();
        if (_league_data != null) {
            RenderLeagueData();
        }
        else if (_casino_data != null) {
            RenderCasinoData();
        }
    }
    private void RenderLeagueData() {
        // 활성화/ 비활성화.
        _title_bg_sprite.transform.parent.gameObject.SetActive(true);

        // AI missions show only the name; entry gold, the over marker and rewards are hidden.
        if (_league_data.p_raw_mission.p_battle_type == fcE_BATTLE_TYPE.AI) {
            _name_label.text = _league_data.p_raw_mission.p_name;
            _over_obj.SetActive(false);
            _enter_gold_label.gameObject.SetActive(false);
            _reward_obj.SetActive(false);
        }
        else {
            _name_label.text = _league_data.p_raw_mission.p_name;

            _enter_gold_label.gameObject.SetActive(true);
            _over_obj.SetActive(true);
            // The gold label sits at x 28.5 for leagues and is moved to x -16.6 in the casino
            // layout, so each layout sets its own position.
            _enter_gold_label.transform.localPosition = new Vector3(28.5f, -1.8f, 0f);
            _enter_gold_label.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.GetNumberOneDigitToString(_league_data.p_raw_mission.p_enter_gold));

            _reward_obj.SetActive(true);
            _exp_label.text = "[B6BFFFFF]EXP[-] " + fcStringFormat.GetNumberOneDigitToString(_league_data.p_raw_mission.p_exp);

            // The reward group is resolved for the player's current experience. The chip label
            // takes the count of any entry whose item key is 3, and the last match wins if several
            // match. If nothing matches or the group is missing, the label keeps its previous
            // text.
            fcRandomGroup _random_group = fcSingleton<fcDataManager>.Instance.GetRandomGroup(_league_data.p_raw_mission.p_reward_group_key);
            if (_random_group != null) {
                List<fcRewardData> reward_list = _random_group.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp, false);
                for (int i = 0; i < reward_list.Count; i++) {
                    if (reward_list[i]._data_item.p_key == 3) {
                        _chip_label.text = "x" + fcStringFormat.NumberWithComma(reward_list[i]._count);
                    }
                }
            }
        }
        

        // The overlay reuses the background texture so the darkening in Update matches the card
        // image.
        _bg_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.League, _league_data.p_raw_mission.p_image);
        _black_texture.mainTexture = _bg_texture.mainTexture;
        // The lock shows when the player lacks either the entry gold or the entry experience.
        // Update uses the same two checks to skip dimming.
        _lock_obj.SetActive(!_league_data.p_raw_mission.CheckEnterGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold) || !_league_data.p_raw_mission.CheckEnterExp(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp));
        _jackpot_obj.SetActive(_league_data.p_raw_mission.p_jackpot_reward_rate > 0);

        // 이미지 처리.
        switch (_league_data.p_raw_mission.p_color) {
            case "Green": _title_bg_sprite.gradientTop = NGUIMath.HexToColor(0x1BBA8CD3); _title_bg_sprite.gradientBottom = NGUIMath.HexToColor(0x003E176D); break;
            case "Blue": _title_bg_sprite.gradientTop = NGUIMath.HexToColor(0x647ADFFF); _title_bg_sprite.gradientBottom = NGUIMath.HexToColor(0x1D166F9F); break;
            case "Red": _title_bg_sprite.gradientTop = NGUIMath.HexToColor(0xC557B4D3); _title_bg_sprite.gradientBottom = NGUIMath.HexToColor(0x521048D3); break;
            case "Purple": _title_bg_sprite.gradientTop = NGUIMath.HexToColor(0xE7C719D3); _title_bg_sprite.gradientBottom = NGUIMath.HexToColor(0x513E0E6D); break;
            default: break;
        }
    }
    private void RenderCasinoData() {
        // Casino cards hide the league title, jackpot, over marker and rewards, and use the gold
        // label as a caption instead.
        _title_bg_sprite.transform.parent.gameObject.SetActive(false);
        _jackpot_obj.SetActive(false);
        _over_obj.SetActive(false);

        _enter_gold_label.gameObject.SetActive(true);
        _enter_gold_label.transform.localPosition = new Vector3(-16.6f, -1.8f, 0f);

        _reward_obj.SetActive(false);

        // Only the big wheel is playable: it gets the overlay and no lock. Every other casino type
        // is locked, has its overlay disabled and reads as coming soon.
        if (_casino_data._type == fcE_Casino_Type.BigWheel) {
            _bg_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.League, "UIBG_06");
            _black_texture.enabled = true;
            _black_texture.mainTexture = _bg_texture.mainTexture;
            _black_sprite.enabled = true;
            _lock_obj.SetActive(false);

            _enter_gold_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_BigWheel");
        }
        else {
            _bg_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.League, "UIBG_CS");
            _black_texture.enabled = false;
            _black_sprite.enabled = false;
            _lock_obj.SetActive(true);
            _enter_gold_label.text = "COMING SOON";
        }
    }
    #endregion
    #region 핸들러
    // 클릭.
    private void Handler_Btn_OnClick() {
        // 만약 입장 불가면.
        if (fcSingleton<fcPlayerInfo>.Instance.p_battle_enter_change_info._status == fcBattleEnterChangeInfo.fcE_Battle_Enter_Status.Impossible) {
            // When entry is marked impossible, the time left until the window starts is computed.
            // A positive span gives a countdown message; otherwise a generic maintenance message
            // is used.
            TimeSpan time_span = fcSingleton<fcTimer>.Instance.MakeTime(fcSingleton<fcPlayerInfo>.Instance.p_battle_enter_change_info._start_time, false) - fcSingleton<fcTimer>.Instance.MakeTime(fcSingleton<fcPlayerInfo>.Instance.p_battle_enter_change_info._current_time, false);
            if (time_span.TotalSeconds > 0d) {
                // The first text call fills fcGameText.p_temp_text. The Append and the {value}
                // replacement then edit that text, and the message box finally shows it, so this
                // call order must hold.
                fcGameText.Replace("GT_Maintenance_Time_To_Impossible_Battle_Enter", "{time}", fcSingleton<fcTimer>.Instance.GetMaintanenceTImeString(time_span));
            }
            else {
                fcGameText.SetText("GT_Maintenance_To_Impossible_Battle_Enter");
            }
            fcGameText.Append("\n(",
                fcSingleton<fcTimer>.Instance.GetUTCTimeShortString(fcSingleton<fcPlayerInfo>.Instance.p_battle_enter_change_info._start_time) + " ~ " + 
                fcSingleton<fcTimer>.Instance.GetUTCTimeShortString(fcSingleton<fcPlayerInfo>.Instance.p_battle_enter_change_info._end_time) +
                ")" + fcSingleton<fcTimer>.Instance.GetUTCLabel());
            if (_league_data != null) {
                fcGameText.Replace("{value}", fcSingleton<fcGameText>.Instance.GetText("GT_League"));
            }
            else if (_casino_data != null) {
                fcGameText.Replace("{value}", fcSingleton<fcGameText>.Instance.GetText("GT_Casino"));
            }

            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.p_temp_text);
            return;
        }
        // League cards start the battle for their mission directly. A big wheel card asks for
        // confirmation first, and other casino types do nothing.
        if (_league_data != null) {
            fcAction_Start_Battle reserve = new fcAction_Start_Battle();
            reserve.SetParam(_league_data.p_raw_mission, true, 0UL, false);
            reserve.Excute();
        }
        else if (_casino_data._type == fcE_Casino_Type.BigWheel) {
            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_BigWheel_Enter_Ask"), (fcMsgBox.MBResult result) => {
                if (result == fcMsgBox.MBResult.YES) {
                    fcSingleton<fcBigWheelManager>.Instance.EnterGame();
                }
            });
        }
    }
    #endregion
    #region 이펙트.
    private IEnumerator PlayEffect() {
        // The effect is skipped if it is already playing, if the player lacks the league's entry
        // gold, or if the card is a casino other than the big wheel.
        if (_effect_particles[0].isPlaying || (_league_data != null && !_league_data.p_raw_mission.CheckEnterGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold)) || (_casino_data != null && _casino_data._type != fcE_Casino_Type.BigWheel)) {
            yield break;
        }

        foreach (ParticleSystem particle in _effect_particles) {
            particle.gameObject.SetActive(true);
            particle.Play();
            fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Select_League);
        }

        // The coroutine waits frame by frame while this card remains the centred object, then
        // stops the effect once another card is centred. Without a centring component or centred
        // object, it stops the effect right away.
        if (_center != null && _center.centeredObject != null) {
            while (_center.centeredObject.GetHashCode() == gameObject.GetHashCode()) {
                yield return null;
            }
        }

        StopEffect();
    }
    private void StopEffect() {
        // Each particle object is deactivated as well as stopped, so particles already emitted
        // disappear too.
        foreach (ParticleSystem particle in _effect_particles) {
            particle.gameObject.SetActive(false);
            particle.Stop();
        }
    }
    #region 업데이트.
    protected override void Update() {
        base.Update();
        // Locked league cards and non-big-wheel casino cards return early, so their overlay alpha
        // stays at whatever was last set.
        if (_league_data != null) {
            if (!_league_data.p_raw_mission.CheckEnterGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold) || !_league_data.p_raw_mission.CheckEnterExp(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp)) {
                return;
            }
        }
        if (_casino_data != null && _casino_data._type != fcE_Casino_Type.BigWheel) {
            return;
        }
        Vector3 normalized_center_diff = _center.GetLocalOffset_FromCenter(cached_tr);
        // The radius is the centring size times the card's x scale. Example: size 200 and scale
        // 0.9 give 180. An x offset of 90 yields (180-90)/180 = 0.5, so both alphas sit halfway
        // between 0.5294118 and 0. An offset of 0 clears the overlay, and 180 or more leaves it at
        // 0.5294118.
        float radius = _center.GetSize() * cached_tr.localScale.x;
        
        float normalized_distance = Mathf.Clamp((radius - Mathf.Abs(normalized_center_diff.x)) / radius, 0f, 1f);

        _black_texture.alpha = Mathf.Lerp(0.5294118f, 0f, normalized_distance);
        _black_sprite.alpha = Mathf.Lerp(0.5294118f, 0f, normalized_distance);
    }
    #endregion
    #endregion
}
