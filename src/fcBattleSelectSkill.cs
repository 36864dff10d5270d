/*
 * Runs the skill-selection step of a battle. Enter clears the client's chosen skill and
 * parameters, then shows the skill-card scene. Each appear or disappear method sets _current_state
 * and locks message direction while a scene animates, releasing it in the UI's completion
 * callback. Out reads _current_state to close whatever is open (skill cards, card picking or suit
 * cards) before finishing the base exit. The server receives either the chosen skill key with its
 * picked parameters or key 0 for no skill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class fcBattleSelectSkill : fcBaseState {

	/// <summary>
	/// Out acts only on the two Wait phases and SkillMeterialCardSelect; the Appear and DisAppear
	/// phases go straight to the base exit.
	/// </summary>
	public enum SelectSkillState
	{
		SkillCardAppear,
		SkillCardWait,
		SkillCardDisAppear,

		SkillMeterialCardSelect,

		SuitCardAppear,
		SuitCardWait,
		SuitCardDisAppear,
	};

	private SelectSkillState _current_state;

	public override System.Enum GetStateType() { return fcE_BATTLEROOM_STATE.SelectSkill; }
	
	public override void Enter() {
		base.Enter();
		fcBattleManager.Instance.ClearClientSelectSkill();
		fcBattleManager.Instance.ClearClientSkillParamList();

		AppearSkillCard();
	}

	public override void Out(System.Action endCallback = null)
	{
		if(_current_state == SelectSkillState.SkillCardWait)
		{
			DisappearSkillCard(()=>{
				base.Out(endCallback);
			});
		}
		else if(_current_state == SelectSkillState.SkillMeterialCardSelect)
		{
			StopCardPicking(()=> {
				base.Out(endCallback);
			});
		}
		else if(_current_state == SelectSkillState.SuitCardWait)
		{
			DisapperSuitCard(()=>{
				base.Out(endCallback);
			});
		}
		else
		{
			base.Out(endCallback);
        }
	}

	public void AppearSkillCard(System.Action end_callback = null)
    {
		_current_state = SelectSkillState.SkillCardAppear;
		// The lock lasts until the scene finishes showing. Only then does the state become
		// SkillCardWait, so an Out during the animation skips the card cleanup.
		fcGameMessageManager.Instance.SetDirectionLock();
		fcBattleManager.Instance.ClearClientSelectSkill();

		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleSkillSelect, null, () =>{
			fcGameMessageManager.Instance.SetDirectionRelease();
			_current_state = SelectSkillState.SkillCardWait;
			// The system button is wired to NoSelectSkillReq, so pressing it sends a request for
			// no skill.
			fcUIManager.Instance.Show(fcUIBase.UIType.B_Static_SystemButton, null, (System.Action)NoSelectSkillReq, false);
			if(end_callback != null)
				end_callback.Invoke();
		});
    }

	/// <summary>
	/// Same flow as AppearSkillCard, but it asks the scene for the Instant appear type.
	/// </summary>
	public void AppearInstantSkillCard(System.Action end_callback = null)
	{
		_current_state = SelectSkillState.SkillCardAppear;
		fcGameMessageManager.Instance.SetDirectionLock();
		fcBattleManager.Instance.ClearClientSelectSkill();

		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleSkillSelect, fcUIScene_BattleSkillSelect.SceneAppearType.Instant, () => {
			fcGameMessageManager.Instance.SetDirectionRelease();
			_current_state = SelectSkillState.SkillCardWait;
			fcUIManager.Instance.Show(fcUIBase.UIType.B_Static_SystemButton, null, (System.Action)NoSelectSkillReq);
			if (end_callback != null)
				end_callback.Invoke();
		});
	}

	public void DisappearInstantSkillCard(System.Action end_callback = null)
    {
		_current_state = SelectSkillState.SkillCardDisAppear;
		// The lock is released immediately, because nothing is animated. Both UIs are hidden and
		// the callback runs before this method returns.
		fcGameMessageManager.Instance.SetDirectionLock();

		fcGameMessageManager.Instance.SetDirectionRelease();

		fcUIManager.Instance.Hide(fcUIBase.UIType.B_Scene_BattleSkillSelect);
		fcUIManager.Instance.Hide(fcUIBase.UIType.B_Static_SystemButton);

		if (end_callback != null)
			end_callback.Invoke();
	}

	public void DisappearSkillCard(System.Action end_callback = null)
    {
		_current_state = SelectSkillState.SkillCardDisAppear;
		fcGameMessageManager.Instance.SetDirectionLock();

		// Waits for the scene's own card-disappear animation before hiding both the scene and the
		// system button.
		fcUIManager.Instance.GetUI<fcUIScene_BattleSkillSelect>(fcUIBase.UIType.B_Scene_BattleSkillSelect).DisappearSkillCard(()=>{
			fcGameMessageManager.Instance.SetDirectionRelease();

			fcUIManager.Instance.Hide(fcUIBase.UIType.B_Scene_BattleSkillSelect);
			fcUIManager.Instance.Hide(fcUIBase.UIType.B_Static_SystemButton);
			if(end_callback != null)
				end_callback.Invoke();
			});
    }

	public void ShowCardSuitScene()
	{
		_current_state = SelectSkillState.SuitCardAppear;
		fcGameMessageManager.Instance.SetDirectionLock();

		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleSuitSelect, null, ()=>{
			_current_state = SelectSkillState.SuitCardWait;
			fcGameMessageManager.Instance.SetDirectionRelease();

			// In the suit scene the system button acts as a back step: it closes the suit cards
			// and then reopens the skill cards.
			fcUIManager.Instance.Show(fcUIBase.UIType.B_Static_SystemButton, null, ()=>{
				DisapperSuitCard(()=>{
					AppearSkillCard();
				});
			}, false);
		});
	}

	public void DisapperSuitCard(System.Action end_callback = null)
	{
		_current_state = SelectSkillState.SuitCardDisAppear;
		fcGameMessageManager.Instance.SetDirectionLock();

		fcUIManager.Instance.GetUI<fcUIScene_BattleSuitSelect>(fcUIBase.UIType.B_Scene_BattleSuitSelect).DisapperSuitCard(()=>{
			fcGameMessageManager.Instance.SetDirectionRelease();

			fcUIManager.Instance.Hide(fcUIBase.UIType.B_Scene_BattleSuitSelect);
			fcUIManager.Instance.Hide(fcUIBase.UIType.B_Static_SystemButton);
			if(end_callback != null)
				end_callback.Invoke();
		});
	}

	/// <summary>
	/// Reads the skill the battle manager holds as the client's selection and sets the required
	/// pick count to its p_param_int1.
	/// </summary>
	public void StartCardPicking( System.Action picking_end_callback = null,  System.Action done_callback = null, System.Action cancel_callback = null)
    {
		_current_state = SelectSkillState.SkillMeterialCardSelect;

		fcDataInfoSkill currentSkill = fcBattleManager.Instance.GetClientSelectSkill();
		
		fcCardPicker.PickingParam picking_param = new fcCardPicker.PickingParam();

		picking_param._is_move_cam = true;
		picking_param._is_return_cam = true;
		picking_param._select_goal_count = currentSkill.p_param_int1;
		picking_param._mat_card_type = currentSkill.GetExcuteMaterialCardType();
		picking_param._picking_end_callback = picking_end_callback;
		// picking_end_callback is run when picking ends; done_callback runs after the camera has
		// returned.
		picking_param._cam_return_end_callback = done_callback;
		picking_param._no_select_cards = new List<fcPlayingCard>();
		// For SetAttackBuff, any player-one card that already has a buff goes into
		// _no_select_cards. For example, with buff values 0, 2 and 0, only the second card is
		// added.
		if(currentSkill.p_skill_type == fcE_SKILL_TYPE.SetAttackBuff)
		{
			List<fcPlayingCard> list = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].p_buff_value > 0)
				{
					picking_param._no_select_cards.Add(list[i]);
				}
			}
		}
		picking_param._cancel_callback = cancel_callback;
		fcCardPicker.GetInst().StartCardPicking(picking_param);
    }

	/// <summary>
	/// Out uses this to cancel picking and passes its own continuation through as the callback.
	/// </summary>
	public void StopCardPicking( System.Action end_call_back)
    {
        fcCardPicker.GetInst().CancelCardPicking(end_call_back);
    }

	public void SendSkillSelectReq(List<int> skill_param_list)
	{
		// Sends the key of the skill currently held as the client selection, together with the
		// picked parameters.
		fcNetManager.Instance.m_PacketHandler_Battle.Packet_SelectSkillReq(fcBattleManager.Instance.GetClientSelectSkill().p_key, skill_param_list);
	}

    public void NoSelectSkillReq()
    {
        // Key 0 with a null list marks the choice of no skill.
        fcNetManager.Instance.m_PacketHandler_Battle.Packet_SelectSkillReq(0, null);
    }
}
