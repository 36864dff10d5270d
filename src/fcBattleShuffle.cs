/*
 * Runs the shuffle state. Enter locks message direction, starts the Shuffle coroutine and shows
 * the shuffle scene. The coroutine returns every graveyard card to the pool face down, then deals
 * each pool card into the dealer deck slot with the same index, 0.025 s apart. It then waits 0.8
 * s, hides the scene and releases the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcBattleShuffle : fcBaseState {
	
	public override System.Enum GetStateType() { return fcE_BATTLEROOM_STATE.Shuffle; }
	
	public override void Enter()
	{
		base.Enter();

		fcGameMessageManager.Instance.SetDirectionLock();
		StartShuffleDirection();

		fcUIManager.Instance.Show(fcUIBase.UIType.B_Scene_BattleShuffle, null, null,false);
	}

	private void StartShuffleDirection()
	{
		// Started by name, so it can also be stopped by the name "Shuffle".
		StartCoroutine("Shuffle");
	}

	IEnumerator Shuffle()
	{
		List<fcPlayingCard> graveyard_cards = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.GRAVEYARD);

		Transform pool_transform = fcCardSlotMgr.GetInst()._card_pool_conatiner.transform;
		for (int i = 0; i < graveyard_cards.Count; i++)
		{
			graveyard_cards[i].CardStateChange(fcPlayingCard.CardState.POOL);
			graveyard_cards[i].transform.position = pool_transform.position;
			graveyard_cards[i].transform.eulerAngles = pool_transform.eulerAngles;
			graveyard_cards[i].SetCardDirection(fcPlayingCard.CardDirection.Back);
			graveyard_cards[i].SetInfoClose();
		}

		// Fetched after the graveyard loop, so it includes the cards just returned. The dealer
		// deck needs at least as many slots as there are pool cards; for 52 cards the last deal
		// starts about 1.3 s in.
		List<fcPlayingCard> pool_cards = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.POOL);

		for (int i = 0; i < pool_cards.Count; i++)
		{
			yield return new WaitForSeconds(0.025f);

			fcPlayingCard target_card = pool_cards[i];
			Transform target_slot = fcCardSlotMgr.GetInst()._dealer_deck_container._slots[i];
			target_card.PoolToDealer(target_slot.position, target_slot.eulerAngles);
			target_card.CardStateChange(fcPlayingCard.CardState.DEALER_DECK);
		}

		yield return new WaitForSeconds(0.8f);
		fcUIManager.Instance.Hide(fcUIBase.UIType.B_Scene_BattleShuffle);
		fcGameMessageManager.Instance.SetDirectionRelease();
	}
}
