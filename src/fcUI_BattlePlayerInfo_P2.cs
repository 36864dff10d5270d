/*
 * Second player's panel: it uses the base behavior unchanged and only reports its own UI type, so
 * ShowEmoticon picks the second background.
 */
using UnityEngine;

/// <summary>
/// p2 플레이어 정보
/// </summary>
public class fcUI_BattlePlayerInfo_P2 : fcUI_BattlePlayerInfo
{

	public fcUI_BattlePlayerInfo_P2()
	{
	}

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static_PlayerInfo_02;
	}

	public override void InitComponents()
	{
		base.InitComponents();
	}

	public override void RenderUI()
	{
		base.RenderUI();

	}
}
