/*
 * Hosts the battle's exit button and observer notice and adjusts edge anchors for the device safe
 * area. InitComponents hides the log, emoticon and jackpot windows and shifts the anchors once.
 * Show sets exit-button and observer visibility each time the screen appears. The exit handler
 * picks a confirmation text by battle type and state and, on YES, sends the finish-battle request.
 */
using UnityEngine;

/// <summary>
/// 배틀 시 가장 기본이 되는 UI
/// 
/// 1번 Player의 PlayerInfo UI, START 버튼 UI, 2번 Player의 PlayerInfo UI 가 포함되며,
/// 필요에 따라 Box 가 출력됨
/// </summary>
public class fcUI_BattleStatic : fcUI
{
    fcUIButton _btn_exit;
	Rect	_rect_safe_area;

	UIAnchor	_anchor_cl;
	UIAnchor	_anchor_br;

	GameObject	_observe_container;

	public fcUI_BattleStatic()
	{
	}

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static;
	}

	public override void InitComponents()
	{
		base.InitComponents();

        _btn_exit = GetButton("Btn_Exit");
        _btn_exit.SetEventHandler(Handler_Btn_Exit);

		fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_BattleLogLarge);
		fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_Emoticon);
		fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_GetJackpot);

		_observe_container = GetGameObject("Con_Observe");
		SetLabelText("lbl_Observe_desc", "GT_Observing");

		_anchor_cl = GetGameObject("Anchor_CL").GetComponent<UIAnchor>();
		_anchor_br = GetGameObject("Anchor_BR").GetComponent<UIAnchor>();

		_rect_safe_area = SafeAreaUtils.Get();

		// Only a positive left inset moves anchors. For a safe area starting at x = 44, the
		// center-left anchor moves 44 px right, and the bottom-right anchor and the battle-wait
		// scene move 44 px left.
		if (_rect_safe_area.x > 0)
		{
			float offset_xpos = _rect_safe_area.x;

			_anchor_cl.pixelOffset = new Vector2(offset_xpos, 0);
			_anchor_br.pixelOffset = new Vector2(-offset_xpos, 0);

			fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BattleBattleWait>(fcUIBase.UIType.B_Scene_BattleBattleWait).SetPixelOffset( new Vector2(-offset_xpos, 0) );
		}
	}

	public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);

        if (fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete == false )
        {
            SetExitButtonVisible(false);
        }else
        {
            SetExitButtonVisible(true);
        }

		// 관전 시 상태 보여주기
		if (fcSingleton<fcPlayerInfo>.Instance.p_target_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
		{	
			_observe_container.gameObject.SetActive(true);
		} else
		{
			_observe_container.gameObject.SetActive(false);
		}
    }

    public void SetExitButtonVisible(bool arg)
    {
        _btn_exit.gameObject.SetActive(arg);
    }
		
	public void Handler_Btn_Exit()
	{
		// Presses before the room reaches GameStart are ignored. The check compares enum values,
		// so it depends on earlier states having lower values.
		if (fcBattleStateHandler.GetInst().GetBattleRoomState() < fcE_BATTLEROOM_STATE.GameStart)
			return;
		
		// 관전 중 나가기
		if (fcSingleton<fcPlayerInfo>.Instance.p_target_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
		{			
			fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Observe_Exit"), (fcMsgBox.MBResult result) => {
				if( result == fcMsgBox.MBResult.YES ) {
					// 관전 나가기
					fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_FinishBattleReq(true);
				}
			});
		} else
		{
			string battle_exit_GT = "GT_Battle_Exit";

			// League battles block leaving before the EnableGiveUpTurn count. With a setting of 5,
			// pressing on turn 3 shows a notice with {turn} replaced by 5, and nothing is sent.
			// After that turn, leaving before GameClear uses the give-up wording.
			if (fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type == fcE_BATTLE_TYPE.League)
			{
				int enableGiveUpTurn = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.EnableGiveUpTurn);
				if (fcSingleton<fcBattleManager>.Instance.GetTurnCount() < enableGiveUpTurn)
				{
					fcGameText.SetText("GT_Battle_EnableGiveUp");
					fcGameText.Replace("{turn}", enableGiveUpTurn.ToString());

					fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.p_temp_text);
					return;
				}

				if (fcBattleStateHandler.GetInst().GetBattleRoomState() != fcE_BATTLEROOM_STATE.GameClear)
				{
					battle_exit_GT = "GT_Battle_GiveUp";
				}
			}

			fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText(battle_exit_GT), (fcMsgBox.MBResult result) => {
				
				if ( result == fcMsgBox.MBResult.YES ) {
					// The request flag is true only for AI battles; an observer's exit above
					// always passes true.
					bool isAI = false;

					if ( fcSingleton<fcBattleManager>.Instance.p_data_mission != null && 
						fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type == fcE_BATTLE_TYPE.AI )
					{
						isAI = true;
					}

					fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_FinishBattleReq(isAI);
				}
			});
		}
    }
}
