/*
 * Shows the hand-rank description for the P1 player's current battle cards. The attack manager
 * classifies the cards, and the rank is formatted with a damage of 0. The label and its sprite are
 * hidden when there is no P1 player or the text comes back empty.
 */
using UnityEngine;

/// <summary>
/// 족보 상세 설명창
/// </summary>
public class fcUI_BattleRankDetailInfo : fcUI
{
	public fcUI_BattleRankDetailInfo()
	{
	}

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static_RankDetailInfo;
	}

	public override void RenderUI()
	{
		base.RenderUI();

		// 현재 덱의 족보 보여주기~~
		fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);
		if (player == null)
		{
			GetLabel("Lbl_RankDetailInfo").gameObject.SetActive(false);
			GetSprite("Sprite").gameObject.SetActive(false);
			return;
		}
		
		// 전투덱의 족보
		System.Collections.Generic.List<fcDataInfoCard> highPriorityCardList = null;
		System.Collections.Generic.List<fcPlayingCard> battleCardList = fcCardMgr.GetInst().GetCards(player.p_battle_uid, true);

		fcE_HAND_RANK_TYPE handRankType = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(battleCardList, out highPriorityCardList);

		// Damage is passed as 0 here; fcUI_BattleRankInfo builds the version of this string that
		// carries a damage value.
		string rankInfoStr = fcAttackManager.GetHandRankInfoString(handRankType, highPriorityCardList, 0);
		if (rankInfoStr.Equals(string.Empty) == true)
		{
			GetLabel("Lbl_RankDetailInfo").gameObject.SetActive(false);
			GetSprite("Sprite").gameObject.SetActive(false);
			return;
		} else 
		{
			GetLabel("Lbl_RankDetailInfo").text = rankInfoStr;			
			GetLabel("Lbl_RankDetailInfo").gameObject.SetActive(true);
			GetSprite("Sprite").gameObject.SetActive(true);
		}
	}
}
