/*
 * Holds one friend-list row and maps the friend's connection state to a localized label and a
 * display colour.
 */
using UnityEngine;

// 친구 목록 한 줄
public class fcFriendData
{
	// 서버의 stat 값
	public enum fcE_Connect_State
	{
		Disconnect = 0,
		Lobby,
		Game,
		Observer,
	}

	public fcPlayer _player;
	public fcE_Connect_State _connect_state = fcE_Connect_State.Disconnect;
	public long _update_time;	// unix ms

	public string GetConnectStateToString()
	{
		// The text key is built from the enum name; for example, Lobby gives
		// GT_Friend_State_Lobby.
		return fcSingleton<fcGameText>.Instance.GetText("GT_Friend_State_" + _connect_state.ToString(), true);
	}

	public Color GetColorForConnectState()
	{
		switch (_connect_state)
		{
			case fcE_Connect_State.Lobby: return Color.white;
			case fcE_Connect_State.Game:
			case fcE_Connect_State.Observer: return Color.yellow;
		}
		return Color.gray;
	}
}
