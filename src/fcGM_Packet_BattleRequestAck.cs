/*
 * Handles an incoming friend battle request. SetData copies the requester's number, nickname and
 * nick code. Update checks the local wait state. When idle on the main scene it shows the accept
 * notice. Otherwise it asks the server to cancel, with a reason saying why the request could not
 * be taken.
 */
using UnityEngine;

/// <summary>
/// 친구 대결 신청 알림
/// </summary>
public class fcGM_Packet_BattleRequestAck : fcGameMessage
{
	long _player_no = 0;
	int _nickcode = 0;
	string _nickname = string.Empty;

	public fcGM_Packet_BattleRequestAck() { }

	public override void SetData(byte[] pData)
	{
		fcPacket_BattleRequestAck rPacket = new fcPacket_BattleRequestAck();
		rPacket.ByteToPacket( pData );
		
		_player_no = rPacket.player_no;
		_nickname = fcNetManager.ConvertString( rPacket.nickname );
		_nickcode = rPacket.nickcode;
	}

	public override void Update()
	{
		if( fcFriendBattleInfo.Instance.IsEqualBattleWaitState(fcE_Battle_Wait_State.None) )
		{// 대전 대기 상태가 아니면 (신청X, 수락X)
			// 메인 씬일때만 신청 받을 수 있다.
			if( fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene )
			{
				fcFriendBattle friend = new fcFriendBattle();
				friend._player_no = _player_no;
				friend._nickname = _nickname;
				friend._nickcode = _nickcode;
				
				// The notice receives a fresh fcFriendBattle built from the parsed fields.
				fcUI_FriendsBattleNotice.Instance.Show( null, friend );
			}
			else
			{
				// Outside the main scene the request is declined at once, passing Not_Main_Scene
				// as the cancel reason.
				fcWebPacketHandler_Friend.WebPacket_CancelBattleFriend( fcSingleton<fcPlayerInfo>.Instance.p_player_no, (ulong)_player_no, fcE_Battle_Cancel_Reason_State.Not_Main_Scene );
			}
		}
		else
		{// 대전 대기 상태면 (신청 or 수락)
			// The two Replace calls work on shared text in fcGameText, and Show reads the result
			// from p_temp_text, so their order must stay.
			fcGameText.Replace( "GT_Friend_Battle_Request_Notice", "{nickname}", _nickname );
			fcGameText.Replace( "{nickcode}", fcStringFormat.NickCodeToString(_nickcode) );

			fcUI_GlobalNotice.GetInst().Show( null, fcGameText.p_temp_text );
			fcUI_GlobalNotice.GetInst().SetPanelDepth( 300 );

			// A busy player both sees the notice and sends a cancel whose reason names the current
			// wait state.
			if( fcFriendBattleInfo.Instance.IsEqualBattleWaitState(fcE_Battle_Wait_State.Wait_Request) )
			{// 신청 중이면 취소 요청
				fcWebPacketHandler_Friend.WebPacket_CancelBattleFriend( fcSingleton<fcPlayerInfo>.Instance.p_player_no, (ulong)_player_no, fcE_Battle_Cancel_Reason_State.Wait_Request );
			}
			else if( fcFriendBattleInfo.Instance.IsEqualBattleWaitState(fcE_Battle_Wait_State.Wait_Accept) )
			{// 수락 중이면 취소 요청
				fcWebPacketHandler_Friend.WebPacket_CancelBattleFriend( fcSingleton<fcPlayerInfo>.Instance.p_player_no, (ulong)_player_no, fcE_Battle_Cancel_Reason_State.Wait_Accept );
			}
		}
	}
}
