/*
 * Runs the use-skill state. Enter locks message direction and shows the use-skill scene. When the
 * scene finishes, SendBattleStateConfirm confirms the state to the server, releases the lock,
 * hides the scene and exits through Out with no callback.
 */
using UnityEngine;

public class fcBattleUseSkill : fcBaseState {

	public override System.Enum GetStateType() { return fcE_BATTLEROOM_STATE.UseSkill;  }

	public override void Enter() {
		base.Enter();
		fcGameMessageManager.Instance.SetDirectionLock();

		System.Action end_call_back = SendBattleStateConfirm;
		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleUseSkill, null, end_call_back);
	}

	public void SendBattleStateConfirm()
	{
		fcNetManager.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.UseSkill);
		fcGameMessageManager.Instance.SetDirectionRelease();
		fcUIManager.Instance.Hide(fcUIBase.UIType.B_Scene_BattleUseSkill);
		Out();
	}
}
