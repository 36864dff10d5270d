/*
 * Counts down the remaining turn time each frame from the battle manager's deadline, showing whole
 * seconds only during the last 10. When time runs out on the local player's turn, it sends the
 * request that fits the current battle state and then hides itself.
 */
using UnityEngine;


/// <summary>
/// 제한시간을 보여준다
/// </summary>
public class fcUI_BattleTimeLimit : fcUI
{
	private UILabel _lbl_number;
	private UISprite _spr_timer;

	private int _ui_time = 0;

	private const float UI_SHOW_TIME = 10;
	
	public fcUI_BattleTimeLimit()
	{
	}

	public override void InitComponents()
	{
		base.InitComponents();

		_lbl_number = GetLabel("Lbl_Num");
    }

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static_TimeLimit;
	}

	public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);

		if (_spr_timer != null)
		{
			_spr_timer.gameObject.SetActive(false);
			_spr_timer.color = Color.white;
		}

		// The panel sits low on the local player's turn and high otherwise.
		if (fcSingleton<fcBattleManager>.Instance.IsMyTurn())
		{
			transform.localPosition = new Vector3(-581, -190, 0);
		}else
		{
			transform.localPosition = new Vector3(-581, 190, 0);
		}

		if (_lbl_number != null)
		{
			_lbl_number.gameObject.SetActive(false);
		}

		_ui_time = 10;
	}

	protected override void Update()
	{
		base.Update();

		// GetBattleTime is compared against Time.realtimeSinceStartup, and the countdown reaches
		// zero 2 seconds before it.
		float remainTime = fcSingleton<fcBattleManager>.Instance.GetBattleTime() - 2 - Time.realtimeSinceStartup;
		if (remainTime <= 0)
		{
			TimeOut();
		} else if (remainTime >= UI_SHOW_TIME)
		{
			if (_lbl_number.gameObject.activeInHierarchy)
			{
				_lbl_number.gameObject.SetActive(false);
			}
		} else
		{
			if (_lbl_number.gameObject.activeInHierarchy == false)
			{
				_lbl_number.gameObject.SetActive(true);
			}

			// _ui_time holds the truncated second, so the tick sound plays once per second. Show
			// sets it to 10, so the first visible value, 9.x, ticks too. The label rounds up
			// instead: with 7.3 remaining, _ui_time is 7 but the label reads 8.
			if ((int)remainTime != _ui_time)
			{
				_ui_time = (int)remainTime;
				fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_TurnCount);
			}


			_lbl_number.text = Mathf.CeilToInt(remainTime).ToString();
		}
	}

	private void TimeOut()
	{
		if (fcSingleton<fcBattleManager>.Instance.IsMyTurn())
		{
			fcBaseState currentState = fcBattleStateHandler.GetInst().GetCurrentState();

			// 선택 단계시 스킵하면 다 취소됨
			if (currentState is fcBattleSelectSkill)
			{
				((fcBattleSelectSkill)currentState).NoSelectSkillReq();
			} else if (currentState is fcBattleBattleWait)
			{
				// When P1's p_full_card_turn_count is 0 the turn ends as an Attack; otherwise it
				// ends as a Call.
				if (fcSingleton<fcBattleManager>.Instance.IsMyTurn() && fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_full_card_turn_count == 0)
				{
					((fcBattleBattleWait)currentState).SendEndTurnReq(fcE_CHANGE_TURN_TYPE.Attack, 0);
					Hide();
					return;
				}
			
				((fcBattleBattleWait)currentState).SendEndTurnReq(fcE_CHANGE_TURN_TYPE.Call, 0);
			}
		}
		Hide();
	}
    
}
