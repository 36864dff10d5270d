/*
 * Handles the server's notice that a friend battle was cancelled. SetData copies the other
 * player's number and a reason code. Update hides the loading indicator and shows a message chosen
 * by the reason and by the local wait state in fcFriendBattleInfo. It then clears that state.
 */
using UnityEngine;

public class fcGM_Packet_BattleCancelAck : fcGameMessage
{
	long _player_no = 0;
	int _reason = 0;

	public fcGM_Packet_BattleCancelAck() { }

	public override void SetData(byte[] pData)
	{
		fcPacket_BattleCancelAck rPacket = new fcPacket_BattleCancelAck();
		rPacket.ByteToPacket( pData );
		
		_player_no = rPacket.player_no;
		_reason = rPacket.reason;
	}

	public override void Update()
	{
		fcUI_Loading_Indicator.GetInst().Hide();

		// The reason arrives as an int and is cast to the enum; values matching no case fall to
		// default and show nothing.
		switch( (fcE_Battle_Cancel_Reason_State)_reason )
		{
		case fcE_Battle_Cancel_Reason_State.Normal:
		case fcE_Battle_Cancel_Reason_State.Wait_Expiration_time:
			// 내가 신청 중이거나 친구가 신청한 대결 건에 대해 요청한게 맞으면 메시지 박스를 띄운다.
			if( fcFriendBattleInfo.Instance.IsEqualBattleWaitState( fcE_Battle_Wait_State.Wait_Request ) )
			{// 내가 요청 중일 때
				fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel", true) );
			}
			// 현재 대결 대기가 상대방이 신청한 대결 건이고, _player_no가 그 상대고 취소하는거면
			else if( fcFriendBattleInfo.Instance.IsEqualBattleWaitState( fcE_Battle_Wait_State.Wait_Accept ) && 
				     fcFriendBattleInfo.Instance.IsEqualFriendNo( _player_no ) )
			{
				// 대결 수락 대기 메시지 탑 창 먼저 닫기
				fcUI_FriendsBattleNotice.Instance.Hide();
				
				// Shown only when the canceller is the friend whose request is waiting for
				// acceptance; a cancel from anyone else is silent.
				fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel", true) );
			}
			break;
		case fcE_Battle_Cancel_Reason_State.Wait_Request:
			fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel_For_Wait_Request", true) );
			break;
		case fcE_Battle_Cancel_Reason_State.Wait_Accept:
			fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel_For_Wait_Accept", true) );
			break;
		case fcE_Battle_Cancel_Reason_State.Not_Main_Scene:
			fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel_For_Not_Main_Scene", true) );
			break;
		default:
			break;
		}

		// Runs after every reason, unknown ones included, so the local wait state returns to None
		// whatever message was shown.
		fcFriendBattleInfo.Instance.ChangeBattleWaitStateToNone();
	}
}
