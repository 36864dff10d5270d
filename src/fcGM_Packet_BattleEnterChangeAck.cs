/*
 * Receives a change in battle entry restriction. SetData copies the status and three times into
 * one fcBattleEnterChangeInfo. Update stores it in the player info, then refreshes the lobby
 * buttons when the lobby scene is running and no tutorial is playing.
 */
using UnityEngine;

/// <summary>
/// 입장 제한 상태 변경 Ack 패킷
/// </summary>
public class fcGM_Packet_BattleEnterChangeAck : fcGameMessage
{
	fcBattleEnterChangeInfo info = new fcBattleEnterChangeInfo();
	
	public fcGM_Packet_BattleEnterChangeAck() { }
	
	public override void SetData(byte[] pData)
	{
		fcPacket_BattleEnterChangeAck rPacket = new fcPacket_BattleEnterChangeAck();
		rPacket.ByteToPacket( pData );
		
		 info._status = (fcBattleEnterChangeInfo.fcE_Battle_Enter_Status)rPacket._status;
		 info._current_time = rPacket._current_time;
		 info._start_time = rPacket._start_time;
		 info._end_time = rPacket._end_time;
	}
	
	public override void Update()
	{		
		// 입장 제한 상태 변경 정보 저장
		fcSingleton<fcPlayerInfo>.Instance.p_battle_enter_change_info = info;

		// The info is stored before this check, so it is kept even while a tutorial suppresses the
		// lobby refresh.
		if(fcTutorialManager.GetInst().IsPlaying()) return;

			if( fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene != null &&
				fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Lobby )
			{
	
				// 입장제한이 들어왔을 떄 버튼 갱신 시켜준다.
				fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Lobby, null, null, true);
			}
	}
}
