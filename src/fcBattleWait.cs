/*
 * Wait state that only shows the battle-wait scene on Enter and never hides it itself.
 */
using UnityEngine;

public class fcBattleWait : fcBaseState {

	public override System.Enum GetStateType() { return fcE_BATTLEROOM_STATE.Wait; }

	public override void Enter()
	{
		base.Enter();
		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleWait, null, null, false);
	}
}
