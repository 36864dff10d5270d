using UnityEngine;

/// <summary>
/// 큰 수레바퀴 시작 정보 전달
/// </summary>
public class fcGM_BigWheelEnter : fcGameMessage
{
	public fcGM_BigWheelEnter () { }	
	
	/// <summary>
	/// Entering the wheel is only a scene change.
	/// </summary>
	public override void Update()
	{		
		fcSingleton<fcSceneManager>.Instance.ChangeScene( fcE_GAMESCENE_TYPE.BigWheel01, null );
	}
}
