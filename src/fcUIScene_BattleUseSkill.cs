/*
 * Shows nothing visible: Show stores the caller's Action and runs it 0.2 s later.
 */
using System;
using UnityEngine;

/// <summary>
/// 전투의 카드스킬 쓰기
/// </summary>
public class fcUIScene_BattleUseSkill : fcUIScene
{
  private UISprite _spr_back;
  private UIPanel _pnl_skill;

  private Action _show_end_callback;

  public override fcUIBase.UIType GetUIType()
  {
    return fcUIBase.UIType.B_Scene_BattleUseSkill;
  }

  public override void InitComponents()
  {
    base.InitComponents();

    _spr_back = GetSprite("Spr_Back");
    _pnl_skill = GetGameObject("Panel_Skill").GetComponent<UIPanel>();

    _spr_back.gameObject.SetActive(false);
    _pnl_skill.gameObject.SetActive(false);
  }

  private void EndCallBack()
  {
      _show_end_callback();
  }

  public override void Show(System.Enum state = null , object set_data = null , bool is_power_show = false)
  {
    base.Show(state, set_data, is_power_show);

    _show_end_callback = set_data as Action;


    // Invoke finds EndCallBack by name, and set_data must hold an Action for the delayed call to
    // run.
    Invoke("EndCallBack", 0.2f);

  }

}
