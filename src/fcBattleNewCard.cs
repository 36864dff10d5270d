/*
 * Plays the card-change animation for one battle round and then confirms the NewCard state. Enter
 * reads the battle manager's card change state and queues at most one step name in _proc_list.
 * MainProc then starts each queued step coroutine by name and polls _proc_flag until that step
 * clears it. Each step reads the remove and get card info lists held by fcBattleManager and moves
 * fcPlayingCard objects between slot containers, graveyard, bank and hand. EndDirection then
 * restores rank effects, clears the change data, releases the direction lock taken in Enter, and
 * either confirms the state to the server or closes the battle connection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class fcBattleNewCard : fcBaseState
{

    /// <summary>
    /// Handshake between MainProc and the running step. MainProc sets it true before starting a
    /// step, and the step sets it false as its last statement. A step that never reaches its end
    /// leaves MainProc waiting, so the state never advances.
    /// </summary>
    private bool _proc_flag = false;
    /// <summary>
    /// Queue of step names, consumed from the front. Each entry must match the name of an
    /// IEnumerator method in this class, because MainProc starts it with StartCoroutine(string).
    /// </summary>
    private List<string> _proc_list = new List<string>();

    public fcBattleNewCard()
    {

    }

    public override Enum GetStateType()
    {
        return fcE_BATTLEROOM_STATE.NewCard;
    }

    public override void Enter()
    {
        base.Enter();

        // The lock is released only in EndDirection. Every path out of Enter must therefore reach
        // EndProc, either directly in the None case or through MainProc.
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionLock();

        // 이펙트 처리
        _proc_list.Clear();

        // The queue is cleared just above, so names left from an earlier entry are not replayed.
        // Each listed state adds exactly one name. A state value with no case adds nothing, and
        // MainProc then finds the queue empty and goes straight to EndProc.
        switch (fcSingleton<fcBattleManager>.Instance.GetCardChangeState())
        {
            case fcBattleManager.CardChangeState.None:
                {
                    // None queues nothing, so EndProc runs here and MainProc below is not started.
                    EndProc();
                    return;
                }
            case fcBattleManager.CardChangeState.Buff:
                {
                    _proc_list.Add("Buff");
                    break;
                }
            case fcBattleManager.CardChangeState.Open:
                {
                    _proc_list.Add("Open");
                    break;
                }
            case fcBattleManager.CardChangeState.DealerToHand:
                {
                    _proc_list.Add("DealerToHand");
                    break;
                }
            case fcBattleManager.CardChangeState.HandToGraveyard:
                {
                    _proc_list.Add("HandToGraveyard");
                    break;
                }
            case fcBattleManager.CardChangeState.GraveyardToHand:
                {
                    _proc_list.Add("GraveyardToHand");
                    break;
                }
            case fcBattleManager.CardChangeState.HandToGraveyard_And_DealerToHand:
                {
                    _proc_list.Add("HandToGraveyard_And_DealerToHand");
                    break;
                }
            case fcBattleManager.CardChangeState.HandToBank:
                {
                    _proc_list.Add("HandToBank");
                    break;
                }
            case fcBattleManager.CardChangeState.BankToHand:
                {
                    _proc_list.Add("BankToHand");
                    break;
                }
            case fcBattleManager.CardChangeState.EachHandToEachHand:
                {
                    _proc_list.Add("EachHandToEachHand");
                    break;
                }
        }

        // Starts the step runner only after the switch has filled the queue.
        StartCoroutine("MainProc");
    }

    private IEnumerator MainProc()
    {

        // Joins the queued names with " , " after each one; a queue holding Buff gives "Buff , ".
        string str_debug = string.Empty;

        for (int i = 0; i < _proc_list.Count; i++)
        {
            str_debug += _proc_list[i] + " , ";
        }

        // Runs the steps strictly one after another. The name is removed before its coroutine
        // starts, so a step is never run twice.
        while (_proc_list.Count >= 1)
        {
            string method_name = _proc_list[0];
            _proc_list.RemoveAt(0);

            // The flag must be set before StartCoroutine, because Unity runs the new coroutine up
            // to its first yield immediately. Setting it afterwards could overwrite a false that
            // the step had already written.
            _proc_flag = true;

            StartCoroutine(method_name);

            // Polls once per frame until the step clears the flag.
            while (_proc_flag)
            {
                yield return null;
            }
        }

        // 다음 상태로
        EndProc();
    }

    private IEnumerator Buff()
    {
        // Uses only the first get-card entry and expects the list to hold at least one. All of
        // that entry's cards belong to the single owner _battle_uid.
        fcBattleGetCardData.GetCardInfo get_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];

        int user_battle_uid = get_card_info._battle_uid;
        List<fcCardInfo> get_card_list = get_card_info._add_card_list;

        bool is_me = fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(user_battle_uid);

        // Each card is found by owner uid and card uid and given its attack buff, with a 0.025 s
        // stagger. For example, 4 cards take 0.1 s, plus the 0.2 s tail, for 0.3 s in total.
        for (int i = 0; i < get_card_list.Count; i++)
        {
            fcPlayingCard card = fcCardMgr.GetInst().GetCardByCardID(user_battle_uid, get_card_list[i]._card_uid);

            if (is_me)
            {
                card.SetBuff(get_card_list[i]._attack_buff);
            }
            else
            {
                card.SetBuff(get_card_list[i]._attack_buff);
            }

            yield return new WaitForSeconds(0.025f);
        }

        yield return new WaitForSeconds(0.2f);

        _proc_flag = false;
    }

    private IEnumerator Open()
    {
        fcBattleGetCardData.GetCardInfo get_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];

        int user_battle_uid = get_card_info._battle_uid;
        List<fcCardInfo> get_card_list = get_card_info._add_card_list;

        bool is_me = fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(user_battle_uid);

        // The local player's cards only have their info revealed. An opponent card first receives
        // the server card data, so the 0.2 s flip that follows shows the new face.
        for (int i = 0; i < get_card_list.Count; i++)
        {
            fcPlayingCard card = fcCardMgr.GetInst().GetCardByCardID(user_battle_uid, get_card_list[i]._card_uid);

            if (is_me)
            {
                card.SetInfoOpen();
            }
            else
            {
                card.SetCardData(user_battle_uid, get_card_list[i]);
                card.OpenCardDirection(0.2f);
            }

            yield return new WaitForSeconds(0.025f);
        }

        yield return new WaitForSeconds(0.2f);

        _proc_flag = false;
    }

    private IEnumerator GraveyardToHand()
    {
        // Indexes the first entry directly, so the list must not be empty. The null check covers
        // only a null entry, and the 1.2 s settle wait runs either way.
        fcBattleGetCardData.GetCardInfo get_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];

        if (get_card_info != null)
        {
            int owner_battle_uid = get_card_info._battle_uid;

            List<fcCardInfo> get_card_list = get_card_info._add_card_list;
            for (int i = 0; i < get_card_list.Count; i++)
            {
                // ReviveCard supplies the card object. It is filled with the server data and
                // turned face down before it moves, so it travels to the hand with its back
                // showing and its info closed.
                fcPlayingCard card = fcCardMgr.GetInst().ReviveCard();
                card.SetCardData(owner_battle_uid, get_card_list[i]);
                card.SetCardDirection(fcPlayingCard.CardDirection.Back);
                card.MoveToHand();
                card.SetInfoClose();

                yield return new WaitForSeconds(0.025f);
            }
        }

        yield return new WaitForSeconds(1.2f);

        _proc_flag = false;
    }

    private IEnumerator HandToGraveyard_And_DealerToHand()
    {
        // The remove phase runs first and the draw phase second, and each is skipped when its
        // first entry is null. Both lists must hold at least one entry, because index 0 is read
        // before the null checks.
        fcBattleRemoveCardData.RemoveCardInfo remove_card_info = fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList()[0];
        fcBattleGetCardData.GetCardInfo add_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];

        if (remove_card_info != null)
        {
            // 랭크 무효 처리

            DirectionBrakeRank();

            List<int> remove_card_list = remove_card_info._remove_card_uid_list;
            for (int i = 0; i < remove_card_list.Count; i++)
            {
                fcPlayingCard card = fcCardMgr.GetInst().GetCardByCardID(remove_card_info._battle_uid, remove_card_list[i]);
                card.MoveGraveyard();

                yield return new WaitForSeconds(0.025f);
            }

            // Waits for the graveyard moves before compacting the hand slots, then waits 0.5 s and
            // 0.1 s more so the slots settle before the draws begin.
            yield return new WaitForSeconds(0.5f);

            // 카드 슬롯 정리
            fcCardSlotMgr.GetInst().RemoveEmptySpace();

            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(0.1f);
        }

        if (add_card_info != null)
        {
            List<fcCardInfo> draw_success_card_list = new List<fcCardInfo>();
            List<fcPlayingCard> draw_cards = new List<fcPlayingCard>();
            for (int i = 0; i < add_card_info._add_card_list.Count; i++)
            {
                // The dealer deck is checked before every draw, so a reshuffle can happen partway
                // through. With 1 card left and 3 to draw, the first draw succeeds, and then the
                // step waits 1.2 s, shuffles and polls IsShuffleDone each frame before drawing the
                // second.
                if (fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.DEALER_DECK, true).Count <= 0)
                {
                    yield return new WaitForSeconds(1.2f);
                    fcCardMgr.GetInst().Shueffle(null);
                    while (!fcCardMgr.GetInst().IsShuffleDone())
                        yield return null;
                }

                // Draws are paired with the server's card list by index: the i-th drawn card
                // receives the i-th entry's data before it moves to the hand.
                fcPlayingCard draw_card = fcCardMgr.GetInst().DrawCard();
                draw_card.SetCardData(add_card_info._battle_uid, add_card_info._add_card_list[i]);
                draw_success_card_list.Add(add_card_info._add_card_list[i]);

                draw_cards.Add(draw_card);
                draw_card.MoveToHand();

                yield return new WaitForSeconds(0.025f);
            }

            yield return new WaitForSeconds(1.2f);
        }

        _proc_flag = false;
    }

    private IEnumerator HandToGraveyard()
    {
        // Uses only the first remove entry and expects the list to be non-empty. When that entry
        // is null, the step ends at once with no waits.
        fcBattleRemoveCardData.RemoveCardInfo remove_card_info = fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList()[0];
        if (remove_card_info != null)
        {
            // 랭크 무효 처리

            DirectionBrakeRank();

            List<int> remove_card_list = remove_card_info._remove_card_uid_list;
            for (int i = 0; i < remove_card_list.Count; i++)
            {
                fcPlayingCard card = fcCardMgr.GetInst().GetCardByCardID(remove_card_info._battle_uid, remove_card_list[i]);
                // Each card is sent to the graveyard and its info is closed, with a 0.025 s
                // stagger. After 0.8 s the hand slots are compacted, and 0.5 s is allowed for the
                // compaction.
                card.MoveGraveyard();
                card.SetInfoClose();

                yield return new WaitForSeconds(0.025f);
            }

            yield return new WaitForSeconds(0.8f);

            // 카드 슬롯 정리
            fcCardSlotMgr.GetInst().RemoveEmptySpace();

            yield return new WaitForSeconds(0.5f);
        }

        _proc_flag = false;
    }

    private IEnumerator DealerToHand()
    {
        // Works like the draw phase of HandToGraveyard_And_DealerToHand, with two differences: the
        // CardGet sound plays for each card, and the closing wait is 0.8 s.
        fcBattleGetCardData.GetCardInfo add_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];
        if (add_card_info != null)
        {
            List<fcPlayingCard> draw_cards = new List<fcPlayingCard>();
            for (int i = 0; i < add_card_info._add_card_list.Count; i++)
            {
                // An empty dealer deck is checked per draw. The step waits 1.2 s, shuffles, and
                // waits frame by frame for IsShuffleDone before drawing.
                if (fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.DEALER_DECK, true).Count <= 0)
                {
                    yield return new WaitForSeconds(1.2f);
                    fcCardMgr.GetInst().Shueffle(null);
                    while (!fcCardMgr.GetInst().IsShuffleDone())
                        yield return null;
                }

                fcPlayingCard draw_card = fcCardMgr.GetInst().DrawCard();
                draw_card.SetCardData(add_card_info._battle_uid, add_card_info._add_card_list[i]);

                draw_cards.Add(draw_card);
                draw_card.MoveToHand();
                fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.CardGet);

                yield return new WaitForSeconds(0.025f);
            }

            yield return new WaitForSeconds(0.8f);
        }

        _proc_flag = false;
    }

    private IEnumerator HandToBank()
    {
        List<fcBattleRemoveCardData.RemoveCardInfo> remove_info = fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList();
        List<fcBattleGetCardData.GetCardInfo> get_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList();

        // Both lists must be non-empty. The owner of the first remove entry decides whose deck and
        // bank containers are used, and every card uid below is looked up under that owner.
        if (remove_info.Count != 0 && get_info.Count != 0)
        {
            int user_battle_uid = remove_info[0]._battle_uid;

            fcCardSlotContainer origin_card_slot_container = null;
            fcCardSlotContainer target_card_slot_container = null;
            // The DEALER_DECK default is always replaced, because both branches assign the owner's
            // bank state.
            fcPlayingCard.CardState final_state = fcPlayingCard.CardState.DEALER_DECK;

            bool is_me = fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(user_battle_uid);
            if (is_me)
            {
                origin_card_slot_container = fcCardSlotMgr.GetInst()._p1_deck_container;
                target_card_slot_container = fcCardSlotMgr.GetInst()._p1_bank_container;
                final_state = fcPlayingCard.CardState.PLAYER01_BANK;
            }
            else
            {
                origin_card_slot_container = fcCardSlotMgr.GetInst()._p2_deck_container;

                target_card_slot_container = fcCardSlotMgr.GetInst()._p2_bank_container;
                final_state = fcPlayingCard.CardState.PLAYER02_BANK;
            }

            fcBattleRemoveCardData.RemoveCardInfo bank_remove_info = null;
            // Only the first entry flagged _is_bank is treated as cards already in the bank. Those
            // cards go to the graveyard one by one, and the slots are compacted after each card.
            for (int i = 0; i < remove_info.Count; i++)
            {
                if (remove_info[i]._is_bank)
                {
                    bank_remove_info = remove_info[i];
                    break;
                }
            }

            if (bank_remove_info != null)
            {
                for (int i = 0; i < bank_remove_info._remove_card_uid_list.Count; i++)
                {
                    int target_card_uid = bank_remove_info._remove_card_uid_list[i];
                    fcPlayingCard target_card = fcCardMgr.GetInst().GetCardByCardID(user_battle_uid, target_card_uid);

                    target_card.MoveGraveyard();
                    fcCardSlotMgr.GetInst().RemoveEmptySpace();
                    yield return new WaitForSeconds(0.025f);
                }

                // Takes that bank entry out of the list returned by GetRemoveCardInfoList, so
                // index 0 below refers to the next entry. At least one entry without _is_bank must
                // remain for that read.
                remove_info.Remove(bank_remove_info);
                yield return new WaitForSeconds(0.05f);
            }

            fcBattleRemoveCardData.RemoveCardInfo remove_card_info = remove_info[0];    // 가장 서버에 보내는 카드 하나가 제약이 걸려있음
            fcBattleGetCardData.GetCardInfo add_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];  // 정해져있는 카드

            // The owner's bank is counted after the bank-removal phase. The new cards fill the
            // slots that follow: with 2 cards already in the bank and 3 to move, slots 2, 3 and 4
            // are used.
            List<fcPlayingCard> bank_card_list = fcCardMgr.GetInst().GetBankCards(user_battle_uid, true);
            int have_card_count = bank_card_list.Count;

            if (remove_card_info != null && add_card_info != null)
            {
                // 랭크 뺌
                DirectionBrakeRank();

                for (int i = 0; i < remove_card_info._remove_card_uid_list.Count; i++)
                {
                    /// 명령 대상
                    Transform target_slot = target_card_slot_container._slots[i + have_card_count];
                    fcPlayingCard target_card = fcCardMgr.GetInst().GetCardByCardID(user_battle_uid, remove_card_info._remove_card_uid_list[i]);

                    target_card.MoveBank(target_slot.transform);
                    // Cards to move and added card data are paired by index. The add list must
                    // therefore be at least as long as the remove uid list.
                    target_card.SetCardData(add_card_info._battle_uid, add_card_info._add_card_list[i]);
                    target_card.CardStateChange(final_state);

                    // The card leaves the deck container and is registered in the bank container
                    // at the same index as the slot it is moving to, so the container's index
                    // matches the card's position.
                    origin_card_slot_container.UnregistCard(target_card);
                    target_card_slot_container.RegistCard(i + have_card_count, target_card);

                    // The local player's card just shows its info. An opponent card plays the 0.2
                    // s flip, so its new data becomes visible.
                    if (is_me)
                        target_card.SetInfoOpen();
                    else
                        target_card.OpenCardDirection(0.2f);

                    yield return new WaitForSeconds(0.025f);
                }

                // Waits for the moves to finish before compacting the hand slots, then allows 0.6
                // s for the compaction.
                yield return new WaitForSeconds(0.45f);

                // 카드 슬롯 정리
                fcCardSlotMgr.GetInst().RemoveEmptySpace();

                yield return new WaitForSeconds(0.6f);
            }
        }

        _proc_flag = false;
    }

    private IEnumerator BankToHand()
    {
        List<fcBattleRemoveCardData.RemoveCardInfo> remove_info = fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList();
        List<fcBattleGetCardData.GetCardInfo> get_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList();

        // Mirrors HandToBank in the other direction: cards go from the owner's bank to the owner's
        // hand, and PLAYER01 or PLAYER02 is chosen by ownership.
        if (remove_info.Count != 0 && get_info.Count != 0)
        {
            int user_battle_uid = remove_info[0]._battle_uid;

            fcCardSlotContainer origin_card_slot_container = null;
            fcCardSlotContainer target_card_slot_container = null;
            fcPlayingCard.CardState final_state = fcPlayingCard.CardState.DEALER_DECK;

            if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(user_battle_uid))
            {
                origin_card_slot_container = fcCardSlotMgr.GetInst()._p1_bank_container;
                target_card_slot_container = fcCardSlotMgr.GetInst()._p1_deck_container;
                final_state = fcPlayingCard.CardState.PLAYER01;
            }
            else
            {
                origin_card_slot_container = fcCardSlotMgr.GetInst()._p2_bank_container;
                target_card_slot_container = fcCardSlotMgr.GetInst()._p2_deck_container;
                final_state = fcPlayingCard.CardState.PLAYER02;
            }

            // Finds the first entry without _is_bank, which holds the hand cards that are
            // discarded first.
            fcBattleRemoveCardData.RemoveCardInfo hand_remove_info = null;
            for (int i = 0; i < remove_info.Count; i++)
            {
                if (!remove_info[i]._is_bank)
                {
                    hand_remove_info = remove_info[i];
                    break;
                }
            }

            if (hand_remove_info != null)
            {
                // Moves the hand entry to the front because DirectionBrakeRank inspects only the
                // first entry of the remove list. This makes the rank check look at the hand cards
                // that are leaving.
                remove_info.Remove(hand_remove_info);
                remove_info.Insert(0, hand_remove_info);

                DirectionBrakeRank();

                for (int i = 0; i < hand_remove_info._remove_card_uid_list.Count; i++)
                {
                    int target_card_uid = hand_remove_info._remove_card_uid_list[i];
                    fcPlayingCard target_card = fcCardMgr.GetInst().GetCardByCardID(user_battle_uid, target_card_uid);

                    target_card.MoveGraveyard();
                    yield return new WaitForSeconds(0.025f);
                }

                // The 0.5 s wait happens only when at least one card was discarded. The further
                // 0.5 s wait happens only when RemoveEmptySpace returns true.
                if (hand_remove_info._remove_card_uid_list.Count >= 1)
                {
                    yield return new WaitForSeconds(0.5f);
                }

                // Removing the hand entry leaves the bank entry at index 0 for the move phase
                // below.
                remove_info.Remove(hand_remove_info);

                if (fcCardSlotMgr.GetInst().RemoveEmptySpace())
                {
                    yield return new WaitForSeconds(0.5f);
                }

                yield return new WaitForSeconds(0.05f);
            }

            fcBattleRemoveCardData.RemoveCardInfo remove_card_info = remove_info[0];    // 가장 서버에 보내는 카드 하나가 제약이 걸려있음
            fcBattleGetCardData.GetCardInfo add_card_info = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList()[0];  // 정해져있는 카드

            // Hand cards in the owner's state are counted after the discards, and the bank cards
            // are appended after them at slot i + hand_card_count.
            List<fcPlayingCard> hand_card_list = fcCardMgr.GetInst().GetCards(final_state, true);
            int hand_card_count = hand_card_list.Count;

            if (remove_card_info != null && add_card_info != null)
            {
                for (int i = 0; i < remove_card_info._remove_card_uid_list.Count; i++)
                {
                    /// 명령 대상
                    Transform target_slot = target_card_slot_container._slots[i + hand_card_count];
                    fcPlayingCard target_card = fcCardMgr.GetInst().GetCardByCardID(user_battle_uid, remove_card_info._remove_card_uid_list[i]);

                    target_card.MoveSort(target_slot.transform);
                    // Only the uid from the paired added entry is assigned here. Full card data is
                    // not set through SetCardData as it is in HandToBank.
                    target_card.p_card_uid = add_card_info._add_card_list[i]._card_uid;
                    target_card.CardStateChange(final_state);

                    origin_card_slot_container.UnregistCard(target_card);
                    target_card_slot_container.RegistCard(i + hand_card_count, target_card);

                    yield return new WaitForSeconds(0.025f);
                }

                yield return new WaitForSeconds(0.5f);

                // 카드 슬롯 정리
                if(fcCardSlotMgr.GetInst().RemoveEmptySpace())
                {
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        _proc_flag = false;
    }

    private IEnumerator EachHandToEachHand()
    {
        // Swaps cards between the two players. Any remove or get entry whose uid is not the local
        // player's uid is treated as the opponent's, and a later entry overwrites an earlier one.
        // Both an opponent remove entry and a local remove entry must be present, because they are
        // dereferenced below.
        List<fcBattleRemoveCardData.RemoveCardInfo> remove_card_info_list = fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList();

        fcBattleRemoveCardData.RemoveCardInfo my_remove_card_info = null;
        fcBattleRemoveCardData.RemoveCardInfo enemy_remove_card_info = null;

        for (int i = 0; i < remove_card_info_list.Count; i++)
        {
            if (remove_card_info_list[i]._battle_uid == fcSingleton<fcBattleManager>.Instance.GetMyBattleUID())
            {
                my_remove_card_info = remove_card_info_list[i];
            }
            else
            {
                enemy_remove_card_info = remove_card_info_list[i];
            }
        }

        // Puts the local player's entry first so DirectionBrakeRank checks the local player's
        // outgoing cards.
        remove_card_info_list.Remove(my_remove_card_info);
        remove_card_info_list.Insert(0, my_remove_card_info);

        int my_battle_uid = fcSingleton<fcBattleManager>.Instance.GetMyBattleUID();
        int enemy_battle_uid = enemy_remove_card_info._battle_uid;

        List<int> my_remove_card_uid_list = my_remove_card_info._remove_card_uid_list;
        List<int> enemy_remove_card_uid_list = enemy_remove_card_info._remove_card_uid_list;

        List<fcPlayingCard> my_card_list = new List<fcPlayingCard>();
        List<fcPlayingCard> enemy_card_list = new List<fcPlayingCard>();

        List<fcBattleGetCardData.GetCardInfo> get_card_info_list = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList();

        fcBattleGetCardData.GetCardInfo my_get_card_info = null;
        fcBattleGetCardData.GetCardInfo enemy_get_card_info = null;

        for (int i = 0; i < get_card_info_list.Count; i++)
        {
            if (get_card_info_list[i]._battle_uid == fcSingleton<fcBattleManager>.Instance.GetMyBattleUID())
            {
                my_get_card_info = get_card_info_list[i];
            }
            else
            {
                enemy_get_card_info = get_card_info_list[i];
            }
        }

        // The swap loop runs for the longer side. If the local player gives 2 cards and the
        // opponent gives 3, the loop runs 3 times, and the last pass moves only the opponent's
        // card.
        int bigger_count = Mathf.Max(my_remove_card_uid_list.Count, enemy_remove_card_uid_list.Count);

        DirectionBrakeRank();

        // Every outgoing card on both sides is unregistered before either deck container drops its
        // empty slots, so the later RegistCard calls append after the compacted cards.
        for (int i = 0; i < my_remove_card_uid_list.Count; i++)
        {
            fcPlayingCard remove_my_card = fcCardMgr.GetInst().GetCardByCardID(my_battle_uid, my_remove_card_uid_list[i]);
            remove_my_card.p_parent_slot_container.UnregistCard(remove_my_card);

            my_card_list.Add(remove_my_card);
        }

        for (int i = 0; i < enemy_remove_card_uid_list.Count; i++)
        {
            fcPlayingCard remove_enemy_card = fcCardMgr.GetInst().GetCardByCardID(enemy_battle_uid, enemy_remove_card_uid_list[i]);
            remove_enemy_card.p_parent_slot_container.UnregistCard(remove_enemy_card);

            enemy_card_list.Add(remove_enemy_card);
        }

        fcCardSlotMgr.GetInst()._p1_deck_container.RemoveEmptySlot();
        fcCardSlotMgr.GetInst()._p2_deck_container.RemoveEmptySlot();

        for (int i = 0; i < bigger_count; i++)
        {
            if (my_card_list.Count > i)
            {
                fcPlayingCard my_remove_card = my_card_list[i];

                // A local card goes to the opponent's deck and takes the opponent's i-th get
                // entry, so that get list needs an entry for each card the local player gives. It
                // then closes its info, changes to PLAYER02 and swaps its back over 0.8 s.
                Transform to_my_slot = fcCardSlotMgr.GetInst()._p2_deck_container.GetLastSlot();
                my_remove_card.MoveGetPos(to_my_slot.position);

                fcCardSlotMgr.GetInst()._p2_deck_container.RegistCard(my_remove_card);

                my_remove_card.SetCardData(enemy_battle_uid, enemy_get_card_info._add_card_list[i]);
                my_remove_card.SetInfoClose();
                my_remove_card.CardStateChange(fcPlayingCard.CardState.PLAYER02);
                my_remove_card.ChangeCardBack(0.8f);

                // The flip is delayed to 0.81 s so it starts just after the 0.8 s back change. The
                // lambda captures my_remove_card, which is declared inside the loop body, so each
                // delayed call flips its own card.
                if (enemy_get_card_info._add_card_list[i]._data_card != null)
                {
                    LeanTween.delayedCall(this.gameObject, 0.81f, delegate ()
                    {
                        my_remove_card.OpenCardDirection(0.2f);
                    });
                }
            }

            if (enemy_card_list.Count > i)
            {
                // An opponent card goes to the local deck with the local player's i-th get entry
                // and becomes PLAYER01. It gets the same 0.8 s back change but no delayed flip.
                fcPlayingCard enemy_remove_card = enemy_card_list[i];

                Transform to_my_slot = fcCardSlotMgr.GetInst()._p1_deck_container.GetLastSlot();
                enemy_remove_card.MoveGetPos(to_my_slot.position);

                fcCardSlotMgr.GetInst()._p1_deck_container.RegistCard(enemy_remove_card);
                enemy_remove_card.SetCardData(my_battle_uid, my_get_card_info._add_card_list[i]);
                enemy_remove_card.CardStateChange(fcPlayingCard.CardState.PLAYER01);
                enemy_remove_card.ChangeCardBack(0.8f);
            }

            yield return new WaitForSeconds(0.025f);
        }

        yield return new WaitForSeconds(1.0f);

        _proc_flag = false;
    }

    private void EndProc()
    {
        // Both exits of this state come here: the None case in Enter, and the end of MainProc.
        StartCoroutine("EndDirection");
    }

    private IEnumerator EndDirection()
    {
        // Waits one frame first, so on the None path the wrap-up runs after Enter has returned.
        yield return null;

        // Rank effects are reapplied only after every step has finished, which follows any focus
        // effects that DirectionBrakeRank turned off.
        fcCardMgr.GetInst().SetRankEffect();

        // The change data is cleared only after all steps have run, because each step reads the
        // remove and get lists that this clears.
        fcSingleton<fcBattleManager>.Instance.ClearCardChangeData();

        fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();

        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PokerHands);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_RankDetailInfo);

        // The NewCard state is confirmed to the server only when CheckValidCardData passes.
        // Otherwise the battle connection is closed with CheckCardError.
        if (fcSingleton<fcBattleManager>.Instance.CheckValidCardData())
        {
            fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.NewCard);
        }
        else
        {
            fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.CheckCardError, fcE_NET_TYPE.Battle);
        }
    }

    // 이펙트 무효 처리
    private void DirectionBrakeRank()
    {
        // Checks the list only for null and then reads index 0, so a non-empty list is expected.
        // Callers reorder the list beforehand so that the entry they care about is at index 0.
        if (fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList() != null)
        {
            fcBattleRemoveCardData.RemoveCardInfo my_remove_info = fcSingleton<fcBattleManager>.Instance.GetRemoveCardInfoList()[0];

            if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(my_remove_info._battle_uid))    // 적이 소유한 것은 무효처리 여부에 상관없음
            {
                if (fcCardMgr.GetInst().IsRemoveRankCard(my_remove_info._battle_uid, my_remove_info._remove_card_uid_list))     // 랭크카드 하나라도 무효되면 처리
                {
                    List<fcDataInfoCard> rank_card_list = fcCardMgr.GetInst().GetRankCardList(fcPlayingCard.CardState.PLAYER01);   // 나의 카드의 랭크카드
                    List<fcPlayingCard> my_play_list;

                    fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01, rank_card_list, out my_play_list);       // 랭크카드의 클래스 잡아오기
                    foreach (fcPlayingCard play_card in my_play_list)   // 이펙트 무효화
                    {
                        play_card.SetFocusEffect(false);
                    }
                }
            }
        }
    }
}
