/*
 * Shows the skill cards for the current turn and animates them in and out around a skill choice.
 * InitComponents builds a fixed pool of ten card icons and fetches two turn effects once. Show
 * then opens the backboard, picks the effect and title for whose turn it is, and deals the cards
 * through the shared card animation before it runs the caller's Action. DisappearSkillCard later
 * finds the shown icon whose skill matches the client's chosen skill and passes its index to the
 * exit animation. Tweens on this object are cancelled before each delayed call, so only the latest
 * pending callback fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 스킬선택 씬
/// </summary>
public class fcUIScene_BattleSkillSelect : fcUIScene
{
  /// <summary>
  /// Passed as the Show state: Instant skips the card deal and runs the callback at once, Direction
  /// deals the cards first, and a null state acts as Direction.
  /// </summary>
  public enum SceneAppearType
  {
    Instant,    //그냥 보이기.
    Direction,  //카드 돌리는거까지 함.
  }
  /// <summary>
  /// Prototype cloned ten times in InitComponents; its local scale is copied to each clone.
  /// </summary>
  public GameObject _origin_skill_icon; //카드각각    
  private Transform _skill_icons_slot;
  private GameObject _spr_lock;
  private UISprite _spr_backboard;

  //자기턴 상대턴 구분
  private GameObject _p1_container;
  private GameObject _p2_container;

  private GameObject _effect_p1;
  private GameObject _effect_p2;

  /// <summary>
  /// Fixed pool of ten icons: turns with fewer skills hide the spare ones, and skills past the
  /// tenth are never shown.
  /// </summary>
  private fcUI_SkillIcon[] _skill_icons = new fcUI_SkillIcon[10];

  public override fcUIBase.UIType GetUIType()
  {
    return fcUIBase.UIType.B_Scene_BattleSkillSelect;
  }

  public override void InitComponents()
  {
    base.InitComponents();

    _spr_backboard = GetSprite("Spr_BackBoard");
    _spr_lock = GetGameObject("Spr_Block");
    _skill_icons_slot = GetGameObject("Panel_Skill").transform;
    _p1_container = GetGameObject("Player1");
    _p2_container = GetGameObject("Player2");

    _skill_icons_slot.localScale = Vector3.one;

    for (int i = 0; i < _skill_icons.Length; ++i)
    {
      // All clones start stacked at the slot's centre with the prototype's scale.
      _skill_icons[i] = Instantiate(_origin_skill_icon).GetComponent< fcUI_SkillIcon >();
      _skill_icons[i].transform.SetParent(_skill_icons_slot);
      _skill_icons[i].transform.localScale = _origin_skill_icon.transform.localScale;
      _skill_icons[i].transform.localPosition = Vector3.zero;
      _skill_icons[i].InitComponents();
    }

    // The null guard makes a repeated InitComponents reuse the existing effects instead of
    // fetching new ones.
    if( _effect_p1 == null )
    {
      _effect_p1 = fcSingleton<fcEffectManager>.Instance.GetEffect( "skillselectscenep1" );
      _effect_p1.transform.SetParent( _spr_backboard.transform );
      _effect_p1.transform.localPosition = new Vector3( 0f, 0f,  0f );
      _effect_p1.transform.localEulerAngles = Vector3.zero;
      _effect_p1.transform.localScale = Vector3.one;
      NGUITools.SetLayer( _effect_p1.gameObject, 5 );
      _effect_p1.gameObject.SetActive( false );
    }

    if( _effect_p2 == null )
    {
      _effect_p2 = fcSingleton<fcEffectManager>.Instance.GetEffect( "skillselectscenep2" );
      _effect_p2.transform.SetParent( _spr_backboard.transform );
      _effect_p2.transform.localPosition = new Vector3( 0f, 0f,  0f );
      _effect_p2.transform.localEulerAngles = Vector3.zero;
      _effect_p2.transform.localScale = Vector3.one;
      NGUITools.SetLayer( _effect_p2.gameObject, 5 );
    }

    // Registers UpdateRenderQueue as the panel's draw-call update callback, so the effects are
    // reordered whenever the panel's draw calls change.
    GetComponent<UIPanel>().AddDrawcallUpdateCallback( gameObject, UpdateRenderQueue );
  }

  public override void Show(System.Enum state = null , object set_data = null , bool is_power_show = false )
  {
    base.Show(state, set_data, is_power_show);

    fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.UI_Select_Skill_InOut );

    // RenderUI runs before the open tween so that the title, slot height and player container
    // already match the turn.
    RenderUI();
    _spr_lock.gameObject.SetActive(false);


    // 배경판
    _spr_backboard.transform.localScale = new Vector3(1f, 0f, 1f );
    // Cancelling also drops a running Hide tween, whose completion would otherwise call base.Hide
    // on a scene that is being shown again.
    LeanTween.cancel( _spr_backboard.gameObject );
    LeanTween.scale( _spr_backboard.gameObject, Vector3.one, 0.2f).setEase( LeanTweenType.easeOutQuart );

    // The backboard and the icon slot both start flattened on Y and grow back to full size in 0.2
    // s.
    _skill_icons_slot.localScale = new Vector3(1f, 0f, 1f) ;
    LeanTween.cancel( _skill_icons_slot.gameObject );
    LeanTween.scale( _skill_icons_slot.gameObject, Vector3.one, 0.2f).setEase( LeanTweenType.easeOutQuart );

    //이펙트
    if( fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true )
    {
      _effect_p1.gameObject.SetActive( true );
      _effect_p2.gameObject.SetActive( false );
    }
    else
    {
      _effect_p2.gameObject.SetActive( true );
      _effect_p1.gameObject.SetActive( false );
    }


    // Any state other than Direction skips the deal; set_data must hold the Action to run once the
    // cards are shown.
    if ( state == null || (SceneAppearType)state == SceneAppearType.Direction )
    {
      this.AppearSkillCard(fcSingleton<fcBattleManager>.Instance.GetTurnSkillList() , ()=>
        {
          // The skill-card tutorial plays only for a player who has not finished the tutorial, on
          // their own turn, while the turn count is 1 or less.
          if( fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete == false && fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true && fcSingleton<fcBattleManager>.Instance.GetTurnCount() <= (1) )
          {
            fcTutorialManager.GetInst().PlayTutorial( fcTutorialManager.TutorialStep.SKILLCARD );
          }

          (set_data as Action)();    
        }
      );
    }
    else
    {
      (set_data as Action)();
    }
  }

  /// <summary>
  /// 스킬카드 등장 연출(등장)
  /// </summary>
  private void AppearSkillCard( List< fcDataInfoSkill > turn_skill_list , Action end_callback)
  {
    // Example: three skills show icons 0 to 2 with their data and hide icons 3 to 9; only the
    // shown icons are animated.
    List<GameObject> _target_list_for_animation = new List<GameObject>();

    for (int i = 0; i < _skill_icons.Length; ++i)
    {
      if( turn_skill_list.Count <= i )
      {
        _skill_icons[i].gameObject.SetActive(false);
      }
      else
      {
        _skill_icons[i].gameObject.SetActive(true);
        _skill_icons[i].SetData(null, turn_skill_list[i]);
        _skill_icons[i].UpdateUI();
        _target_list_for_animation.Add(_skill_icons[i].gameObject);
      }
    }

    fcCardAnimation.AnimationData anim_data = new fcCardAnimation.AnimationData();
    // The animation returns its length, which times the callback below.
    float anim_time = fcSingleton<fcCardAnimation>.Instance.AppearAnimation(anim_data, _target_list_for_animation);

    // Cancelling first drops a pending delayed callback from an earlier appear or disappear so it
    // cannot fire late.
    LeanTween.cancel(this.gameObject);
    LeanTween.delayedCall(this.gameObject, anim_time, () => 
    {
      if (end_callback != null)
      {
        end_callback();
      }
    });
  }

  /// <summary>
  /// 스킬카드 등장 연출(퇴장)
  /// </summary>
  /// <param name="end_callback"></param>
  public void DisappearSkillCard(Action end_callback = null)
  {
    // The chosen skill may be null; then no icon matches and the exit runs with no selection.
    fcDataInfoSkill select_skill = fcSingleton<fcBattleManager>.Instance.GetClientSelectSkill();

    // anim_data의 변수들이 원래 가지고 있는 값 그대로 쓰기때문에 코드가 적음.
    fcCardAnimation.AnimationData anim_data = new fcCardAnimation.AnimationData();

    // The value is replaced only by the index of a shown icon whose skill key equals the chosen
    // one; with duplicate keys the last match wins.
    anim_data._select_index = int.MinValue; // 선택되지 않았시그널
    List<GameObject> _target_list_for_animation = new List<GameObject>();
    for (int i = 0; i < _skill_icons.Length; ++i)
    {
      // Hidden icons are neither animated nor tested for a match.
      if (_skill_icons[i].gameObject.activeSelf == true)
      {
        _target_list_for_animation.Add(_skill_icons[i].gameObject);
      }
      else
      {
        continue;
      }

      if (_skill_icons[i].GetSetData() != null && select_skill != null && _skill_icons[i].GetSetData().p_key == select_skill.p_key)
      {
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Button_SelectSkill);

        anim_data._select_index = i;
        _skill_icons[i].IndicatorOn();
      }
    }

    float anim_time = fcSingleton<fcCardAnimation>.Instance.DisappearAnimation(anim_data, _target_list_for_animation);

    // Without a callback nothing is scheduled, and a pending delayed call on this object is left
    // alone.
    if (end_callback != null)
    {
      LeanTween.cancel(this.gameObject);
      LeanTween.delayedCall(this.gameObject, anim_time, end_callback);
    }
  }

  /// <summary>
  /// Both parts flatten in 0.2 s and base.Hide waits for the backboard tween, so the scene stays
  /// visible while it closes; a Show during that time cancels the tween, so that base.Hide never
  /// runs.
  /// </summary>
  public override void Hide()
  {
    LeanTween.cancel( _skill_icons_slot.gameObject );
    LeanTween.scale( _skill_icons_slot.gameObject, new Vector3(1f, 0f, 1f), 0.2f).setEase( LeanTweenType.easeOutQuart );

    LeanTween.cancel( _spr_backboard.gameObject );
    LeanTween.scale( _spr_backboard.gameObject, new Vector3(1f, 0f, 1f), 0.2f).setEase( LeanTweenType.easeInQuart ).setOnComplete( (()=>
      {
        base.Hide();
      }
    ));
  }

  public override void RenderUI()
  {
    base.RenderUI();

    // My turn: title 01 says whether any skill is usable, the slot sits at y -5 and the player 1
    // container shows. Opponent's turn: title 02, the slot at y -40 and the player 2 container.
    if (fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true)
    {
      if ( fcSingleton<fcBattleManager>.Instance.GetUseAbleSkillCount() > 0 )
        SetLabelText("Lbl_SkilSelectTitle_01", "GT_SelectSkill", true);
      else
        SetLabelText("Lbl_SkilSelectTitle_01", "GT_CannotSelectSkill", true);

      GetLabel("Lbl_SkilSelectTitle_01").effectColor = NGUIMath.HexToColor( 0X5184ff70 );

      _skill_icons_slot.transform.localPosition = new Vector3( 0f, -5f, 0f );

      _p2_container.gameObject.SetActive(false);
      _p1_container.gameObject.SetActive(true);
    }
    else
    {
      SetLabelText("Lbl_SkilSelectTitle_02", "GT_SelectEnemySkill", true);

      GetLabel("Lbl_SkilSelectTitle_02").effectColor = NGUIMath.HexToColor( 0Xdd3f3f70 );;

      _skill_icons_slot.transform.localPosition = new Vector3( 0f, -40f, 0f );

      _p1_container.gameObject.SetActive(false);
      _p2_container.gameObject.SetActive(true);
    }
  }

  public void SetActiveBlock(bool arg)
  {
    // Looks up the same Spr_Block object that _spr_lock holds, on each call.
    GetGameObject("Spr_Block").SetActive(arg);
  }

  /// <summary>
  /// Puts both turn effects one render queue above the backboard's draw call, for example 3000
  /// gives 3001; nothing changes until the backboard has a draw call.
  /// </summary>
  public void UpdateRenderQueue()
  {
    if( _spr_backboard != null && _spr_backboard.drawCall != null )
    {
      int render_queue = _spr_backboard.drawCall.renderQueue + 1;
      if( _effect_p1 != null )
      {
        fcUtil.SetRenderQueue( _effect_p1.gameObject , render_queue );
      }

      if( _effect_p2 != null )
      {
        fcUtil.SetRenderQueue( _effect_p2.gameObject , render_queue );
      }
    }
  }
}
