/*
 * Marks a pending friend notification and, on the main scene, redraws the lobby's friend badge; it
 * reads no packet data.
 */
using UnityEngine;

public class fcGM_Packet_FriendRequestAck : fcGameMessage
{
	public fcGM_Packet_FriendRequestAck() { }

	public override void Update()
	{
		// 노티 바꿔줌
		fcFriendInfo.p_on_notification = true;
		
		// 메인화면 친구메뉴 Notification 바꾸기
		if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene) {
			fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Lobby> (fcUIBase.UIType.M_Scene_Lobby).RenderFriendNoti ();
		}
	}
}
