/*
 * Handles the server's acceptance of a friend battle. It keeps the opponent's player number from
 * the packet and closes any open message boxes. On the main scene, it then starts a friend battle
 * against that player.
 */
using UnityEngine;

public class fcGM_Packet_BattleAcceptAck : fcGameMessage
{
	long _player_no = 0;

	public fcGM_Packet_BattleAcceptAck() { }
	
	public override void SetData(byte[] pData)
	{
		fcPacket_BattleAcceptAck rPacket = new fcPacket_BattleAcceptAck();
		rPacket.ByteToPacket( pData );
		
		_player_no = rPacket.player_no;
	}
	
	public override void Update()
	{	
		fcMsgBox.AllClose();

		// 대결 수락 확인은 메인 씬일때만 가능
		if( fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene )
		{
			// 대결 소모품 정보 얻기
			fcDataInfoMission mission = fcSingleton<fcDataManager>.Instance.GetMissionDataOne( fcE_BATTLE_TYPE.Friend );
			
			// Without friend-battle mission data nothing starts, though the message boxes are
			// already closed.
			if( mission != null )
			{
				fcAction_Start_Battle rAction_Start_Battle = new fcAction_Start_Battle();
				rAction_Start_Battle.SetParam( mission, false, (ulong)_player_no, false );
				rAction_Start_Battle.Excute();
			}
		}
	}
}
