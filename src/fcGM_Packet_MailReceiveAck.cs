/*
 * Flags new mail and, when the lobby is the running UI scene, redraws its mail badge; no packet
 * data is read.
 */
using UnityEngine;

public class fcGM_Packet_MailReceiveAck : fcGameMessage
{
	public fcGM_Packet_MailReceiveAck() { }

	public override void Update()
	{
		// 노티 바꿔줌
		fcMailInfo.p_on_notification = true;

		// 메인화면 우편함 Notification 바꾸기
		if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Lobby) {
			fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Lobby> (fcUIBase.UIType.M_Scene_Lobby).RenderMailNoti ();
		}

	}
}
