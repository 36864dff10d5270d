/*
 * Runs the turn-change state. Enter locks message direction. In the tutorial, when it is not the
 * local turn and P2 is below max HP, it first waits for the HIT tutorial to finish. On the first
 * entry it plays the joker draw that shows attack order; on later entries it shows the turn-change
 * scene. Both paths end in ShowSuddenDeath, then Release refreshes the battle UI, confirms the
 * state to the server and releases the lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcBattleTurnChange : fcBaseState {

	/// <summary>
	/// Last turn count handled, so the sudden-death scene shows at most once per turn.
	/// </summary>
	private int _state_turn_count;

	public override System.Enum GetStateType() { return fcE_BATTLEROOM_STATE.TurnChange; }
	
	public void SetGameBetMoney(long new_value)
	{
    }

	public override void Enter()
	{
		base.Enter();

		fcGameMessageManager.Instance.SetDirectionLock();

		if(fcBattleManager.Instance.IsMyTurn() == false && fcPlayerInfo.Instance.p_tutorial_complete == false)
		{
			fcPlayer playPlayer = fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2);
			if(playPlayer.p_hp < playPlayer.p_max_hp)
			{
				StartCoroutine("WaitTutorial");
				return;
			}
		}

		EnterProc();
	}

	void EnterProc()
    {
		if(fcBattleManager.Instance.IsDisplayedAttackOrder() == false)
			StartCoroutine("ShowAttackOrder");
		else
			StartCoroutine("ShowTurnOrder");
    }

	IEnumerator WaitTutorial()
	{
		fcTutorialManager.GetInst().PlayTutorial(fcTutorialManager.TutorialStep.HIT);
		// Waits one frame before polling IsPlaying.
		yield return null;
		while(fcTutorialManager.GetInst().IsPlaying())
		{
			yield return null;
		}
		EnterProc();
	}

    IEnumerator ShowAttackOrder()
	{
		fcBattleManager.Instance.SetDisplayedAttackOrder(true);
		yield return null;

		// Battle gold is set to twice the mission base gold, matching the two BetChip calls of
		// base gold each; a base of 100 gives 200 gold and a 100 chip per player.
		fcBattleManager.Instance.SetBattleGold(fcBattleManager.Instance.p_data_mission.p_base_gold * 2, 0);
		fcBetingChipMgr.GetInst().BetChip((int)fcBattleManager.Instance.p_data_mission.p_base_gold, fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer).p_battle_uid);
		fcBetingChipMgr.GetInst().BetChip((int)fcBattleManager.Instance.p_data_mission.p_base_gold, fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.WaitPlayer).p_battle_uid);
		fcBattleObjectMgr.GetInst()._stage_gold.SetGold();

		fcCardMgr.GetInst().Shueffle();

		// Polls each frame until the card manager reports the shuffle is done.
		while (fcCardMgr.GetInst().IsShuffleDone() == false)
		{
			yield return null;
		}

		bool isMyTurn = fcBattleManager.Instance.IsMyTurn();
		// The maximum of Random.Range is exclusive. Low falls in 2 to 12 and high in low+1 to 14,
		// so high is always greater than low; a low of 12 gives a high of 13 or 14.
		int low_number = UnityEngine.Random.Range(2, 13);
		int high_number = UnityEngine.Random.Range(low_number + 1, 15);

		Transform my_card_slot = fcCardSlotMgr.GetInst()._p1_deck_container._slots[3];
		// The true call is made for whoever holds the turn, and that card becomes joker_color
		// below.
		fcPlayingCard myCard = fcCardMgr.GetInst().GetJokerCard(isMyTurn);
		myCard.p_owner_battle_uid = fcBattleManager.Instance.GetMyBattleUID();
		myCard.Move(my_card_slot.position, LeanTweenType.easeOutQuart, 0.8f);
		LeanTween.rotate(myCard.gameObject, my_card_slot.eulerAngles, 0.8f).setEase(LeanTweenType.easeOutQuart);
	
		Transform enemy_card_slot = fcCardSlotMgr.GetInst()._p2_deck_container._slots[3];
		fcPlayingCard enemyCard = fcCardMgr.GetInst().GetJokerCard(!isMyTurn);
		enemyCard.p_owner_battle_uid = fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2).p_battle_uid;
		enemyCard.Move(enemy_card_slot.position, LeanTweenType.easeOutQuart, 0.8f);
		enemyCard.ChangeCardBack(0.8f);
		LeanTween.rotate(enemyCard.gameObject, enemy_card_slot.eulerAngles, 0.8f).setEase(LeanTweenType.easeOutQuart);

		fcDataInfoCard my_card_info = null;
		fcDataInfoCard oppop_card_info = null;

		// Each seed is 100, 200, 300 or 400. The loop reads card ids seed+1 to seed+13 and keeps
		// the one whose number matches, leaving null if none does.
		int low_card_seed_index = UnityEngine.Random.Range(1, 5) * 100;
		int high_card_seed_index = UnityEngine.Random.Range(1, 5) * 100;
		for (int i = 1; i <= 13; i++)
		{
			fcDataInfoCard low_card_info = fcDataManager.Instance.GetDataInfo<fcDataInfoCard>(low_card_seed_index + i, fcE_DATAINFO_TYPE.Card);
			if (low_card_info.p_number == low_number)
				my_card_info = low_card_info;
			
			fcDataInfoCard high_card_info = fcDataManager.Instance.GetDataInfo<fcDataInfoCard>(high_card_seed_index + i, fcE_DATAINFO_TYPE.Card);
			if (high_card_info.p_number == high_number)
				oppop_card_info = high_card_info;
		}
		
	    // Swaps the drawn cards so the player whose turn it is holds the higher number.
	    if(isMyTurn)
		{
			fcDataInfoCard temp_card_info = null;
			temp_card_info = my_card_info;
			my_card_info = oppop_card_info;
			oppop_card_info = temp_card_info;
		}

		yield return new WaitForSeconds(1.2f);

		myCard.OpenCardDirection();
		enemyCard.OpenCardDirection();

		fcPlayingCard joker_color = null;
		fcPlayingCard joker_balck = null;
		if (isMyTurn)
		{
			joker_color = myCard;
			joker_balck = enemyCard;
		}
		else
		{
			joker_color = enemyCard;
			joker_balck = myCard;
		}

		yield return new WaitForSeconds(0.2f);

		// The open effect is attached to the turn holder's joker, sits slightly in front of it,
		// and is destroyed after 2 s.
		GameObject effect_go = fcSingleton<fcEffectManager>.Instance.GetEffect("roomBossCardOpen");
		effect_go.transform.SetParent(joker_color.transform);
		effect_go.transform.localPosition = new Vector3(0f, 0f, 0.01f);
		effect_go.transform.localEulerAngles = Vector3.zero;
		effect_go.transform.localScale = Vector3.one;
		effect_go.gameObject.SetActive(true);
		GameObject.Destroy(effect_go.gameObject, 2f);
		fcSoundManager.Instance.PlaySFX(fcE_SOUND_TYPE.CardTurn);
		yield return new WaitForSeconds(1f);

        fcCardRankDirectionMgr.GetInst().Play(fcE_HAND_RANK_TYPE.Count, null);

		yield return new WaitForSeconds(1.2f);

		// Both jokers slide to the graveyard position before the sudden-death check.
		Transform grave_slot = fcCardSlotMgr.GetInst()._graveyard_conatainer.transform;
		joker_balck.Move(grave_slot.position, LeanTweenType.easeOutQuart, 0.8f);
		joker_color.Move(grave_slot.position, LeanTweenType.easeOutQuart, 0.8f);
		
		yield return new WaitForSeconds(0.8f);

		ShowSuddenDeath();
	}

	/// <summary>
	/// Used on later entries: waits one frame and then 1 s, shows the turn-change scene and calls
	/// ShowSuddenDeath when it completes.
	/// </summary>
	IEnumerator ShowTurnOrder()
	{
		fcBattleManager.Instance.SetDisplayedAttackOrder(true);
		yield return null;
		yield return new WaitForSeconds(1f);

		Action show_SuddenDeath = ShowSuddenDeath;
		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleTurnChange, null, show_SuddenDeath, false);
	}

	void ShowSuddenDeath()
    {
		int turnCount = fcBattleManager.Instance.GetTurnCount();
		int BattleAppearTurn = fcDataManager.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.TurnAttackUpStartTurnValue);
		// With a configured start turn of 5, entering at turn 5 for the first time shows the
		// sudden-death scene, which then calls Release. Any other turn, or turn 5 again, calls
		// Release directly.
		if (turnCount != _state_turn_count)
        {
			if(turnCount == BattleAppearTurn)
			{
				System.Action callback = Release;
				fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleSuddenDeath, null, callback);
			}
			else
			{
				Release();
			}
        }
        else
        {
			Release();
		}
		_state_turn_count = turnCount;
    }

	void Release()
	{
		fcUIManager.Instance.ShowBattleInfoUI();
		fcUIManager.Instance.RefreshUI(fcUIBase.UIType.B_Static_BonusDamage);
		fcUIManager.Instance.RefreshUI(fcUIBase.UIType.B_Static_PokerHands);
		// The server is told TurnChange is confirmed only after the UI refresh, and the lock is
		// released last.
		fcNetManager.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.TurnChange);
		fcGameMessageManager.Instance.SetDirectionRelease();
	}
}
