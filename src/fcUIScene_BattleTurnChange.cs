/*
 * Shows the turn-start banner on the local player's turn: it sets the turn text and sound,
 * refreshes both turn-limit displays, waits one second and runs the stored callback. On the
 * opponent's turn it hides itself and calls back at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투의 턴 체인지 Start
/// </summary>
public class fcUIScene_BattleTurnChange : fcUIScene
{
  private UILabel _lbl_player_turn;

  /// <summary>
  /// Kept across calls, so a Show without set_data reuses the previous callback.
  /// </summary>
  private Action _show_end_callback;

  public override void InitComponents()
  {
    base.InitComponents();
    _lbl_player_turn = GetLabel("Lbl_PlayerTurnValue");
  }

  public override fcUIBase.UIType GetUIType()
  {
    return fcUIBase.UIType.B_Scene_BattleTurnChange;
  }

  public override void Show(System.Enum state = null, object set_data = null , bool is_power_show = false)
  {
    base.Show(state, set_data , is_power_show);

    if(set_data != null)
    {
      _show_end_callback = set_data as Action; 
    }

    if (fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true)
    {
      // The coroutine is started by name, so renaming Direction breaks this call.
      StartCoroutine("Direction");
    }
    else
    {
      // On the opponent's turn the scene skips the animation and calls the callback at once. No
      // call is made if no callback was ever set.
      gameObject.SetActive(false);

      if( _show_end_callback != null )
      {
        _show_end_callback();
      }
    }
  }

  IEnumerator Direction()
  {
    string turn_text = string.Empty;
    
    // The text and sound follow the turn at the moment the coroutine starts.
    if(fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true)
    {
      turn_text = fcSingleton<fcGameText>.Instance.GetText("GT_My_Trun", true);
      fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.UI_Turn_MyTurn );
    }
    else
    {
      turn_text = fcSingleton<fcGameText>.Instance.GetText("GT_Enemy_Turn", true);
      fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.UI_Turn_YourTurn );
    }

    _lbl_player_turn.text = turn_text;

    fcBattleObjectMgr.GetInst()._turn_limit_p1.Render();
    fcBattleObjectMgr.GetInst()._turn_limit_p2.Render();

    yield return new WaitForSeconds(1f);

    if( _show_end_callback != null )
    {
      _show_end_callback();
    }
    
  }
}
