/*
 * Draws one skill card in the choice panel and handles its click and motion. SetData stores the
 * skill, RenderUI fills the text, the colours and the usable or locked look for whose turn it is,
 * and IndicatorOn blinks the highlight once a choice is made. A click stores the chosen skill in
 * the battle manager and then opens the suit choice, starts card picking, or sends the skill
 * request directly. Each frame LateUpdate tilts the card by its horizontal movement and keeps both
 * select effects at the description label's render queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스킬 카드
/// </summary>
public class fcUI_SkillIcon : fcUI
{
  private fcDataInfoSkill _skill_data;
  
  private UISprite _spr_lock;
  private UISprite _spr_skill_icon;
  private UISprite _spr_indicator;

  // 사용불가 했을때 연출 처리
  private GameObject _can_not_use_container;
  private fcUIDepthHandler _depth_handler;

  private GameObject _select_effect_player;
  private GameObject _select_effect_enemy;

  private UILabel _lbl_skill_desc;

  /// <summary>
  /// Last seen local x, which LateUpdate uses to measure movement per frame.
  /// </summary>
  private float delta_pos_x;

  public override void InitComponents()
  {
    base.InitComponents();

    _spr_skill_icon   = GetSprite("Spr_SkillIcon");
    _spr_indicator    = GetSprite("Spr_Indicator");
    _can_not_use_container = GetGameObject("Lock");
    _lbl_skill_desc = GetLabel("Lbl_SkillDesc");
    GetComponent<fcUIButton>().SetEventHandler( new EventDelegate.Callback(Handler_Btn_OnClick));
    GetComponent<fcUIButton>().SetEnableClickSound( fcE_SOUND_TYPE.Count);

    // The guard keeps a second InitComponents from adding another depth handler.
    if (_depth_handler == null)
    {
      _depth_handler = this.gameObject.AddComponent<fcUIDepthHandler>();
      _depth_handler.Init();
    }

    // Each card fetches its own player and enemy select effects, and the enemy one starts hidden.
    _select_effect_player = fcSingleton<fcEffectManager>.Instance.GetEffect("skillSelectPlayer");
    if( _select_effect_player != null )
    {
      _select_effect_player.transform.SetParent( this.transform );
      _select_effect_player.transform.localPosition = Vector3.zero;
      _select_effect_player.transform.localEulerAngles = Vector3.zero;
      _select_effect_player.transform.localScale = Vector3.one;
      _select_effect_player.name = "player_effect";
      NGUITools.SetLayer( _select_effect_player , 5 );
    }

    _select_effect_enemy = fcSingleton<fcEffectManager>.Instance.GetEffect("skillSelectEnemy");
    if( _select_effect_enemy != null )
    {
      _select_effect_enemy.transform.SetParent( this.transform );
      _select_effect_enemy.transform.localPosition = Vector3.zero;
      _select_effect_enemy.transform.localEulerAngles = Vector3.zero;
      _select_effect_enemy.transform.localScale = Vector3.one;
      _select_effect_enemy.name = "enemy_effect";
      NGUITools.SetLayer( _select_effect_enemy , 5 );
      _select_effect_enemy.gameObject.SetActive(false);
    }
  }

  public override void SetData(System.Enum state = null, object data = null)
  {
    base.SetData(state, data);
    if (data != null)
    {
      _skill_data = data as fcDataInfoSkill;
    }
    else
    {
      _skill_data = null;
    }

    // New data always hides the player effect until RenderUI decides to show it.
    if( _select_effect_player != null )
    {
      _select_effect_player.gameObject.SetActive(false);
    }
  }
  
  public void SetBtnEnable()
  {
    // The button is enabled only on the local turn and only when fcAttackManager.IsUseSkill allows
    // the skill for the playing and waiting players.
    if ( fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true )
    {
      fcPlayer play_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer);
      fcPlayer wait_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.WaitPlayer);

      var is_possible_use_skill = fcAttackManager.IsUseSkill(_skill_data , play_player, wait_player);
      if (is_possible_use_skill == true)
      {
        GetComponent<fcUIButton>().enabled = true;
      }
      else
      {
        GetComponent<fcUIButton>().enabled = false;
      }
    }
    else
    {
      GetComponent<fcUIButton>().enabled = false;
    }
  }

  public void SetBtnDisable()
  {
    GetComponent<fcUIButton>().enabled = false;
  }

  public override void RenderUI()
  {
    base.RenderUI();

    // The highlight is hidden on every redraw and comes back only through IndicatorOn.
    _spr_indicator.gameObject.SetActive(false);

    if (_skill_data == null)
    {
      if( _spr_lock != null )
      {
        _spr_lock.gameObject.SetActive(false);
      }
    }
    else
    {
      string skill_name = string.Empty;
      skill_name += _skill_data.p_name;

      GetLabel("Lbl_SkillName").text = skill_name;
      GetLabel("Lbl_SkillDesc").text = _skill_data.p_desc;
      _spr_skill_icon.spriteName = _skill_data.p_image;

      fcPlayer play_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer);
      fcPlayer wait_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.WaitPlayer);

      uint name_color = 0xBbC6FbFF;
      uint desc_color = 0x919bcbff;

      // Target skills get their own name and description colours.
      if (_skill_data.IsTargetSkill() == true)
      {
        name_color = 0XFc9D9fFF;
        desc_color = 0Xc69e9dff;
      }

      GetLabel("Lbl_SkillName").color = NGUIMath.HexToColor(name_color);
      GetLabel("Lbl_SkillDesc").color = NGUIMath.HexToColor(desc_color);


      if ( fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true ) // 턴 플레이어가 카드선택
      {
        var is_possible_use_skill = fcAttackManager.IsUseSkill(_skill_data, play_player, wait_player);
        if( _select_effect_enemy != null )
        {
          _select_effect_enemy.gameObject.SetActive(false);
        }
        
        // A usable skill hides the lock overlay and shows the player effect; an unusable one shows
        // the overlay.
        if ( is_possible_use_skill == true )
        {
          _can_not_use_container.gameObject.SetActive(false);

          if( _select_effect_player != null )
          {
            _select_effect_player.gameObject.SetActive( true );
          }
        }
        else
        {
          _can_not_use_container.gameObject.SetActive(true);
        }
      }
      else // 비턴 플레이어가 스킬선택 상대껄 보여줌.
      {
        // The player effect is hidden while the opponent chooses.
        if( _select_effect_player != null )
        {
          _select_effect_player.gameObject.SetActive(false);
        }
        _can_not_use_container.gameObject.SetActive(false);
        // On the opponent's turn the card cannot be clicked.
        GetComponent<fcUIButton>().SetEnable(false);

        if( _select_effect_enemy != null )
        {
          _select_effect_enemy.gameObject.SetActive( false );
        }
      }

      // With the baseline at 0, the next LateUpdate measures from x 0, so a card away from x 0
      // gets one tilt update.
      delta_pos_x = 0f; //한번 리드로우

    }       
  }

  public fcDataInfoSkill GetSetData()
  {
    return _skill_data;
  }

  /// <summary>
  /// 선택된 스킬 강조 두트윈
  /// </summary>
  public void IndicatorOn()
  {
    _spr_indicator.color = NGUIMath.HexToColor( 0xFFFFFF41 );

    // On the opponent's turn the enemy effect also marks the chosen card.
    if( fcSingleton<fcBattleManager>.Instance.IsMyTurn() == false && _select_effect_enemy != null )
    {
      _select_effect_enemy.gameObject.SetActive(true);
    }

    _spr_indicator.gameObject.SetActive(true);

    // Coroutines cannot start on an inactive object, so an inactive card keeps the indicator on
    // without blinking. Stopping first restarts a blink that is already running.
    if(this.gameObject.activeInHierarchy)
    {
      StopCoroutine("BlinkIndicator");
      StartCoroutine("BlinkIndicator");
    }
  }


  /// <summary>
  /// 카드 클릭
  /// </summary>
  private void Handler_Btn_OnClick()
  {
    // Cards without data ignore clicks.
    if( _skill_data == null )
    {
      return;
    }

    // The click is ignored unless the local player number equals the P1 player's number.
    if( fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no )
    {
      return;
    }

    fcSingleton<fcBattleManager>.Instance.SetClientSelectSkill( _skill_data );

    // A card-type skill hides the skill cards and then opens the suit choice scene.
    if( _skill_data.p_skill_type == fcE_SKILL_TYPE.SelectCardType )
    {
      fcBattleSelectSkill state = (fcBattleSelectSkill)fcBattleStateHandler.GetInst().GetCurrentState();
      state.DisappearSkillCard( () =>
        {
          state.ShowCardSuitScene();
        }
      );
    }
    else if( _skill_data.GetExcuteMaterialCardType() != fcE_SKILL_MATERIAL_CARD.None )
    {
      //성당,3절.
      fcBattleSelectSkill state = (fcBattleSelectSkill)fcBattleStateHandler.GetInst().GetCurrentState();
      // A skill that uses material cards hides the cards and starts card picking: the first
      // callback sends the picked card UIDs, and the third shows the skill cards again.
      state.DisappearInstantSkillCard( () =>
      {
        state.StartCardPicking( ()=>
          {
            state.SendSkillSelectReq( fcCardPicker.GetInst().GetSelectCardUIDList() ); //서버에 요청보냄.
          } , () =>
          {
            
          }, ()=>
          {
            state.AppearInstantSkillCard( null );
          }
        );
      }
      );
    }
    else
    {
      // Any other skill is sent to the server by key at once.
      fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_SelectSkillReq( _skill_data.p_key );
    }
  }

  // 카드 요트 타기
  void LateUpdate()
  {
    // Tilt follows the x change since the last frame, scaled so that 100 units reach 60 degrees;
    // moving +50 gives Lerp(0, 60, 0.5) = 30 degrees. Once x stops changing, the whole rotation is
    // reset to zero.
    if( delta_pos_x != transform.localPosition.x )
    {
      float delta = ( transform.localPosition.x - delta_pos_x );
      float angle = 0f;

      if( delta > 0f )
      {
        angle = Mathf.Lerp( 0f , 60f , delta / 100f );
      }
      else
      {
        angle = Mathf.Lerp( 0f , -60f , delta / 100f );
      }

      transform.localEulerAngles = new Vector3( transform.localEulerAngles.x , transform.localEulerAngles.y , angle );
      delta_pos_x = transform.localPosition.x;
    }
    else if( transform.localEulerAngles.z != 0f )
    {
      transform.localEulerAngles = Vector3.zero;
    }

    // Both effects take the description label's render queue each frame, so they stay ordered with
    // the card's text.
    if( _lbl_skill_desc != null && _lbl_skill_desc.drawCall != null )
    {
      if( _select_effect_enemy != null )
      {
        fcUtil.SetRenderQueue( _select_effect_enemy.gameObject , _lbl_skill_desc.drawCall.renderQueue );
      }

      if( _select_effect_player != null )
      {
        fcUtil.SetRenderQueue( _select_effect_player.gameObject , _lbl_skill_desc.drawCall.renderQueue );
      }
    }
    
  }

  /// <summary>
  /// Toggles the indicator twelve times with waits growing from 0.025 s by 0.005 s, about 0.63 s in
  /// all. Twelve toggles return it to its starting state, and the last line leaves it visible.
  /// </summary>
  private IEnumerator BlinkIndicator()
  {
    float delay = 0.025f;
    for (int i = 0; i < 12; ++i)
    {
      _spr_indicator.gameObject.SetActive(!_spr_indicator.gameObject.activeSelf); 
      yield return new WaitForSeconds(delay);
      delay += 0.005f;
    }

    _spr_indicator.gameObject.SetActive(true);
  }
}
