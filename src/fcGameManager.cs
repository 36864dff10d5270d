/*
 * Ends a game session and then routes the app: GameEnd clears the friend-battle wait state, resets
 * alarms, saves config, clears player info and closes the battle and community connections, and
 * the quit, error and logout paths each call it first.
 */
using DalmeTo;
using UnityEngine;

public class fcGameManager : fcSingleton<fcGameManager>
{
	public bool _is_need_account_connect_quest_request;

	public fcGameManager()
	{

	}

	public void GameEnd()
	{
		//매칭 대기 상태인 경우 제거 해준다
		fcFriendBattleInfo.Instance.ChangeBattleWaitStateToNone();
		fcMessageAlarm.Instance.ClearAlarm();
		fcMessageAlarm.Instance.CheckAndSetAlarm();
		fcGameConfig.Save();
		fcSingleton<fcPlayerInfo>.Instance.Clear();
		fcNetManager.Instance.NetClose(fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle);
		fcNetManager.Instance.NetClose(fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Community);
	}

	public void Quit()
	{
		GameEnd();
		Application.Quit();
	}

	public void GotoLoginSceneByError()
	{
		GameEnd();
		fcSceneManager.Instance.ChangeScene(fcE_GAMESCENE_TYPE.LoginScene);
	}

	public void Logout()
	{
		GameEnd();
		// Already on the login scene, the login UI is shown again instead of a scene change.
		if (fcSceneManager.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.LoginScene)
		{
			//로그인 씬인 경우 초기화만 다시 해준다
			fcUIManager.Instance.Show(fcLoginInfo.Instance.GetUseLoginScene());
		}
		else
		{
			fcSceneManager.Instance.ChangeScene(fcE_GAMESCENE_TYPE.LoginScene);
		}
	}

	public void LogoutAndRestart()
	{
		GameEnd();
		fcSceneManager.Instance.ChangeScene(fcE_GAMESCENE_TYPE.StartScene);
	}
}
