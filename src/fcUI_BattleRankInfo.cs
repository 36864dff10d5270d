/*
 * Shows the local player's current hand rank together with its expected attack damage. Both come
 * from the battle manager in one call, and the attack manager formats them into one label.
 */
using UnityEngine;

/// <summary>
/// 족보 정보
/// 
/// 현재의 족보 이름과 예상 피해량이 출력된다.
/// </summary>
public class fcUI_BattleRankInfo : fcUI
{
	public fcUI_BattleRankInfo()
	{
	}

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static_RankInfo;
	}

	public override void RenderUI()
	{
		base.RenderUI();

		System.Collections.Generic.List<fcDataInfoCard> highPriorityCardList = null;
		fcE_HAND_RANK_TYPE rankType = fcE_HAND_RANK_TYPE.None;
		int attackDamage = fcSingleton<fcBattleManager>.Instance.GetCurrentMyAttackDamage(ref rankType, out highPriorityCardList, false);
		string rankDetailInfo = fcAttackManager.GetHandRankInfoString(rankType, highPriorityCardList, attackDamage);
		SetLabelText("Lbl_rankInfo", rankDetailInfo, false);
	}
}
