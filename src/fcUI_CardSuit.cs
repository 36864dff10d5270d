/*
 * One suit card button: it shows the sprite for its card type and, when clicked, sends that type
 * as the skill parameter through the current select-skill battle state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 문양 선택 카드
/// </summary>
public class fcUI_CardSuit : fcUI
{
  private UISprite _spr_suit;
  private fcE_CARD_TYPE _card_type;
  private fcUIDepthHandler _depth_handler;

  public override void InitComponents()
  {
    base.InitComponents();

    _spr_suit = GetSprite("Sprite_Suit");
    GetComponent<fcUIButton>().SetEventHandler( new EventDelegate.Callback(Handler_Btn_OnClick));

    if (_depth_handler == null)
    {
      _depth_handler = this.gameObject.AddComponent<fcUIDepthHandler>();
    }
  }

  public override void SetData(System.Enum state = null, object data = null)
  {
    base.SetData(state, data);
    // Null data keeps the previous type.
    if (data != null)
    {
      _card_type = (fcE_CARD_TYPE)data;
    }
  }

  public override void RenderUI()
  {
    base.RenderUI();

    string sprite_name = string.Empty;
    if (_card_type == fcE_CARD_TYPE.Spade)
    {
      sprite_name = "Select_Spade";
    }
    else if (_card_type == fcE_CARD_TYPE.Heart)
    {
      sprite_name = "Select_Heart";
    }
    else if (_card_type == fcE_CARD_TYPE.Dia)
    {
      sprite_name = "Select_Dia";
    }
    else if (_card_type == fcE_CARD_TYPE.Clover)
    {
      sprite_name = "Select_Clover";
    }

    // A type outside the four suits leaves the sprite name empty.
    _spr_suit.spriteName = sprite_name;
  }

  /// <summary>
  /// 카드 클릭
  /// </summary>
  private void Handler_Btn_OnClick()
  {
    // The list holds one entry, the card type's int value, which fcUIScene_BattleSuitSelect later
    // reads back to find the chosen card.
    List<int> param_list = new List<int>();
    param_list.Add((int)_card_type);
    fcSingleton<fcBattleManager>.Instance.SetClientSkillParamList(param_list);

    // The current state must be fcBattleSelectSkill for the send to reach it.
    fcBattleSelectSkill state = fcBattleStateHandler.GetInst().GetCurrentState() as fcBattleSelectSkill;
    state.SendSkillSelectReq(fcSingleton<fcBattleManager>.Instance.GetClientSkillParamList());
  }
}
