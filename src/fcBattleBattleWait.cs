/*
 * Handles the battle room's BattleWait state, where the local player chooses an action for the
 * turn. Enter shows the command UI. SendAttackReq, SendEndTurnReq and the bank path each end the
 * turn with an EndTurn packet and hide the time limit UI. The bank path takes the first
 * PLAYER01_BANK card; if the hand is full it enters BankCardPicking and runs the card picker so
 * one hand card can be chosen to swap. Out cancels that picker before leaving.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcBattleBattleWait : fcBaseState
{
    public enum BattleBattleWaitState
    {
        CommandWait,
        BankCardPicking,
    }
    /// <summary>
    /// CommandWait while the command UI is up; BankCardPicking only while the hand-card picker is
    /// open, which Out checks to decide whether to cancel picking first.
    /// </summary>
    private BattleBattleWaitState _current_state;

    /// <summary>
    /// Both start at int.MinValue, and CheckHandCardFull resets them to 0 before filling them.
    /// </summary>
    private int select_bank_card_id = int.MinValue;
    private int select_hand_card_id = int.MinValue;
    
    //---------------------------------------------------------
    public fcBattleBattleWait()
    {
        //
    }

    //---------------------------------------------------------
    public override System.Enum GetStateType()
    {
        return fcE_BATTLEROOM_STATE.BattleWait;
    }

    //---------------------------------------------------------
    public override void Enter()
    {
        base.Enter();
        ShowBattleCommand();
    }

    //---------------------------------------------------------
    public override void Out(System.Action endCallback = null)
    {
        // Leaving mid-pick cancels the picker and calls base.Out only once cancelling finishes, so
        // endCallback runs after the picker has closed.
        if (_current_state == BattleBattleWaitState.BankCardPicking)
        {
            StopGetBankCard(new System.Action(()=> 
            {
                base.Out(endCallback);
            }));
        }
        else
            base.Out(endCallback);
    }

    //---------------------------------------------------------
    #region AttackOption
    public void ShowBattleCommand()
    {
        _current_state = BattleBattleWaitState.CommandWait;
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Scene_BattleBattleWait);
    }

    public void SendAttackReq()
    {
        // The attack always targets the P2 player and sends its battle UID as the EndTurn
        // parameter.
        fcPlayer target = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2);
        int target_user_id = target.p_battle_uid;

        fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_EndTurnReq(fcE_CHANGE_TURN_TYPE.Attack, target_user_id);
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_TimeLimit);
    }

    public void SendEndTurnReq(fcE_CHANGE_TURN_TYPE type, int param1 = 0)
    {
        fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_EndTurnReq(type, param1, 0);
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_TimeLimit);
    }

    // 뱅크에서 골드 뽑기 오푼발동. 핸드가 차있으면 핸드에서 교체할 카드 낸나.
    // 핸드에 자리가 있으면 바로 추가.
    #region GetBankCard

    public void StartGetBankCard()
    {
        List<fcPlayingCard> bank_cards = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01_BANK);
        // A null or empty bank list falls back to the command UI instead of picking.
        if (bank_cards == null)
        {
            ShowBattleCommand();
            return;
        }
        if (bank_cards.Count <= 0)
        {
            ShowBattleCommand();
            return;
        }

        // Only the top bank card goes to the picker; CheckHandCardFull then reads it back as the
        // single selected UID.
        fcCardPicker.GetInst().SetTargetCard(bank_cards[0]);
        
        CheckHandCardFull();
    }

    public void StopGetBankCard(System.Action endCallback = null)
    {
        fcCardPicker.GetInst().CancelCardPicking(endCallback);
    }

    // 현재 손패가 꽉찼는지 판단 후 교채할슬롯을 연이나, 바로 뽑기 요청 하는지 분기.
    public void CheckHandCardFull()
    {
        select_bank_card_id = 0;
        select_hand_card_id = 0;

        // bank 카드 한장만 선택되기 때문에 인덱스 0 만 남는다.
        select_bank_card_id = fcCardPicker.GetInst().GetSelectCardUIDList()[0];

        // A full hand opens the picker for one of the player's own hand cards; otherwise no swap
        // card is needed and 0 is sent as the hand value.
        if (fcCardMgr.GetInst().IsHandFull(fcPlayingCard.CardState.PLAYER01))
        {
            _current_state = BattleBattleWaitState.BankCardPicking;
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Scene_BattleBattleWait);

            fcCardPicker.PickingParam param = new fcCardPicker.PickingParam();

            param._is_move_cam = true;
            param._is_return_cam = true;
            param._select_goal_count = 1;
            param._mat_card_type = fcE_SKILL_MATERIAL_CARD.MyHandCard;
            // When picking ends, the picker's first selected UID is sent as the hand value.
            // Cancelling calls ShowBattleCommand, which puts the state back to CommandWait.
            param._picking_end_callback = () => { SendGetBankCardReq(fcCardPicker.GetInst().GetSelectCardUIDList()[0]); };
            param._cam_return_end_callback = null;
            param._cancel_callback = () => { ShowBattleCommand(); };
            

            fcCardPicker.GetInst().StartCardPicking(param);
        }
        else
            SendGetBankCardReq(0);
    }

    // 핸드 슬롯을 인자로 전달함.
    public void SendGetBankCardReq(int hand_card_index)
    {
        select_hand_card_id = hand_card_index;

        // Sends the bank card chosen in CheckHandCardFull together with the hand value, so
        // CheckHandCardFull must have run first for this pick.
        fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_EndTurnReq(fcE_CHANGE_TURN_TYPE.GetBank, select_bank_card_id, select_hand_card_id);
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_TimeLimit);
    }

    #endregion


    #endregion



}
