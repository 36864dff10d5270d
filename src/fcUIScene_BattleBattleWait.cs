/*
 * Command panel for a player's battle turn, offering attack, take-bank-card, call (end turn),
 * betting and a bet-level picker. InitComponents binds the buttons and builds one bet-level button
 * per configured level, so it must run before Show, RenderUI or SetPixelOffset. Show hides every
 * container and may start a tutorial step, then RenderUI decides what is visible from whose turn
 * it is and the player's cards and gold. Each action handler disables the buttons and forwards to
 * the current fcBattleBattleWait state, so a second tap cannot send a second request until
 * RenderUI enables them again.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class fcUIScene_BattleBattleWait : fcUIScene
{
    private GameObject                  _con_command;
    private GameObject                  _con_enemy;
    /// <summary>
    /// Clones of the Btn_10Up template, one per bet level, parented under Panel_BtnUp.
    /// </summary>
    private List<GameObject>            _btn_betting_ups = new List<GameObject>();

    private fcUIButton                  _btn_attack;
    private fcUIButton                  _btn_getbank;
    private fcUIButton                  _btn_betting;
    private fcUIButton                  _btn_endTurn;
    private fcUIButton                  _btn_betting_rate;
    private fcUIButton                  _btn_bet_up;

    /// <summary>
    /// Animation on the attack button, played when the current damage would bring the enemy's HP to
    /// zero or below.
    /// </summary>
    private Animation                   _finishi_animation;

    private UILabel                     _lbl_wait_oppo_turn;

    private UIAnchor                    _this_anchor;

    /// <summary>
    /// Scene object whose position the bank button is moved onto before it is shown.
    /// </summary>
    private Transform                   _btn_getbank_dummy;

    private Transform                   _panel_btn_up;

    private Vector3                     _origin_pos = Vector3.zero;
    private float                       _hide_add_pos = 330.0f;

    public fcUIScene_BattleBattleWait() { }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Scene_BattleBattleWait;
    }

    /// <summary>
    /// Writes straight to the UIAnchor found in InitComponents, so calling this before
    /// InitComponents throws on a null anchor.
    /// </summary>
    public void SetPixelOffset(Vector2 new_offset)
    {
        _this_anchor.pixelOffset = new_offset;
    }

    public override void InitComponents()
    {
        base.InitComponents();
        _lbl_wait_oppo_turn = GetLabel("lbl_wait_oppo_turn"); 

        _con_command        = GetGameObject("Con_Command");
        _origin_pos         = _con_command.transform.localPosition;

        _con_enemy          = GetGameObject("Con_EnemyWait");

        _btn_attack = GetButton("Btn_Attack");
        _btn_attack.SetEventHandler(Handler_Btn_Attack);
        _btn_attack.SetEnableClickSound(fcE_SOUND_TYPE.UI_AttackButton);

        _btn_getbank = GetButton("Btn_WildCard");
        _btn_getbank.SetEventHandler(Handler_Btn_GetBank);

        _btn_endTurn = GetButton("Btn_EndTurn");
        SetButtonEvent("Btn_EndTurn", Handler_Btn_EndTurn);

        _btn_betting = GetButton("Btn_Betting");
        SetButtonEvent("Btn_Betting", Handler_Btn_Betting);
        _btn_betting_rate = GetButton("Btn_BettingPer");
        SetButtonEvent("Btn_BettingPer", Handler_Btn_BettingRate);

        // The template is a child of Con_Command and is found by name; it is cloned below, not
        // used as a button itself.
        _btn_bet_up = _con_command.transform.Find("Btn_10Up").GetComponent<fcUIButton>();

        _panel_btn_up = GetGameObject("Panel_BtnUp").transform;
        
        SetLabelText("Lbl_Attack",  "GT_ButtonAttack", true);
        SetLabelText("Lbl_EndTurn", "GT_Battle_Call", true);
        SetLabelText("Lbl_btn_betting", "GT_ButtonBetting", true);

        // Stopped here so the finishing-blow pulse only plays once RenderAttackButtonDamage finds
        // a lethal damage value.
        _finishi_animation = _btn_attack.transform.GetComponent<Animation>();
        _finishi_animation.Stop();

        _this_anchor = GetComponent<UIAnchor>();

        // GameObject.Find searches the whole scene for an active object with this name; if none
        // exists, .transform throws.
        _btn_getbank_dummy = GameObject.Find("GetBankBtnDummy").transform;

        // Destroys the clones from an earlier InitComponents so re-running it does not stack
        // duplicate bet buttons.
        if (_btn_betting_ups.Count > 0)
        {
            for (int i = 0; i < _btn_betting_ups.Count; ++i)
            {
                Destroy(_btn_betting_ups[i].gameObject);
            }

            _btn_betting_ups.Clear();
        }

        // Row spacing is the template's height plus 5; with height 60 the rows sit at y = 0, 65,
        // 130 and so on.
        var height_value = _btn_bet_up.GetComponent<UIWidget>().height + 5;

        var max_betting_level = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.MaxBettingLevel);
        var betting_plus_rate = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.BettingGoldPlusRate);

        // A max level of zero or less builds no bet buttons.
        for (int i = 0; i < max_betting_level; ++i)
        {
            GameObject object_betting = NGUITools.AddChild(_panel_btn_up.gameObject, _btn_bet_up.gameObject);
            UILabel label_betting = object_betting.transform.Find("Lbl_Numb").GetComponent<UILabel>();

            object_betting.transform.localPosition = new Vector3(0, i * height_value, 0);

            // Copies the level into a per-iteration local so each click handler gets its own
            // value; with a plus rate of 10 and i = 2, index is 3 and the label reads 30%.
            var index = i + 1;
            label_betting.text = (betting_plus_rate * index) + "%";
            object_betting.GetComponent<fcUIButton>().SetEventHandler(() =>
                {
                    SetBetLevel(index);
                    _panel_btn_up.gameObject.SetActive(false);
                });

            _btn_betting_ups.Add(object_betting);
        }

        // Applied after the loop so the panel and every new clone share layer 5.
        NGUITools.SetLayer(_panel_btn_up.gameObject, 5);
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        // Cancels any tween still moving the command container so it cannot shift the panel after
        // it has been reset.
        LeanTween.cancel(_con_command.gameObject);

        base.Show(state, set_data, is_power_show);
        
        // Returns the finishing animation to its first frame so a pulse from the previous turn is
        // not left showing.
        _finishi_animation.Rewind("Btn_Attack"); 
        // All containers start hidden; RenderUI turns on the right one.
        _con_command.gameObject.SetActive(false);
        _con_enemy.gameObject.SetActive(false);
        _panel_btn_up.gameObject.SetActive(false);

        // Tutorial hints appear only on the local player's turn: on turn 1 or earlier the
        // command-button step, later the attackable step if the enemy is at full HP and the
        // current cards form a hand rank.
        if (fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete == false)
        {
            if(fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true)
            {
                if (fcSingleton<fcBattleManager>.Instance.GetTurnCount() <= 1)
                {
                    fcTutorialManager.GetInst().PlayTutorial(fcTutorialManager.TutorialStep.COMMAND_BUTTON);
                }
                else if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2).p_hp >= fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2).p_max_hp)
                {
                    List<fcDataInfoCard> arr_card = null;
                    fcE_HAND_RANK_TYPE type = fcE_HAND_RANK_TYPE.None;
                    var attack_damage = fcSingleton<fcBattleManager>.Instance.GetCurrentMyAttackDamage(ref type, out arr_card);

                    if (type != fcE_HAND_RANK_TYPE.None)
                    {
                        fcTutorialManager.GetInst().PlayTutorial(fcTutorialManager.TutorialStep.ATTACKABLE);
                    }
                }
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void RenderUI()
    {
        base.RenderUI();
        // With no P1 yet, the containers stay hidden as Show left them.
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1) == null) return;

        // If P1 is not the local player, this client only hides both containers.
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
            _con_enemy.gameObject.SetActive(false);
            _con_command.gameObject.SetActive(false);
            return;
        }

        if (fcSingleton<fcBattleManager>.Instance.IsMyTurn() == true)
        {
            SetEnableAllButton(true);
            _con_command.gameObject.SetActive(true);
            _con_command.transform.localPosition = new Vector3(-162, 293, 0);
            _btn_betting_rate.gameObject.SetActive(true);
            _con_enemy.gameObject.SetActive(false);

            bool is_first_turn = false;

            // A first turn is one where P1's full-card turn count is still 0; it locks out the
            // bank, betting and call buttons below.
            if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_full_card_turn_count == 0)
            {
                is_first_turn = true; 
            }

            fcPlayer my_player      = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);
            fcPlayer enemy_player   = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2);

            bool is_get_bank_active = false;

            // The bank button is offered only when this player has at least one bank card and it
            // is not the first turn.
            List<fcPlayingCard> bank_card = fcCardMgr.GetInst().GetBankCards(my_player.p_battle_uid, true);

            if (bank_card.Count >= 1 && is_first_turn == false)
            {
                is_get_bank_active = true;
            }

            SetLabelText("Lbl_BtnWildCard", "GT_GetBank", true);
            RefreshBettingValue();

            // next_gold is the betting gold one level above the current bet; the total derived
            // from both players being 0 marks further betting as unavailable.
            long next_gold = fcAttackManager.GetNextBettingGold(fcSingleton<fcBattleManager>.Instance.GetCurrentBettingGold(), 1);
            long next_bet_player_total_gold = fcAttackManager.GetCalculateNextBettingGold(my_player, enemy_player, fcSingleton<fcBattleManager>.Instance.GetCurrentBettingGold(), next_gold);

            if (is_get_bank_active == true)
            {
                 // Moves the bank button onto the dummy's position before it is made visible.
                 NGUIMath.OverlayPosition(_btn_getbank.transform, _btn_getbank_dummy.transform);
            }

            _btn_getbank.gameObject.SetActive(is_get_bank_active);

            RenderAttackButtonDamage(is_first_turn);
            
            bool is_later_betting_disable = false;

            if (next_bet_player_total_gold == 0 || is_first_turn == true)
            {
                is_later_betting_disable = true;
            }

            // Only the Spr_Disable overlays change here; whether the buttons respond is set by
            // SetEnableAllButton above.
            _btn_betting.transform.Find("Spr_Disable").gameObject.SetActive(is_later_betting_disable);
            _btn_endTurn.transform.Find("Spr_Disable").gameObject.SetActive(is_first_turn);
        }
        else
        {
            _lbl_wait_oppo_turn.text = fcSingleton<fcGameText>.Instance.GetText("GT_Wait_Opponent_Turn");
            _con_enemy.gameObject.SetActive(true);
            _con_command.gameObject.SetActive(false);
        }
    }

    public void RefreshBettingValue()
    {
        string betting_label = string.Empty;

        // The shown value is the plus rate times the current bet level, e.g. rate 10 and level 3
        // replace {value} with 30.
        string betting_rate_value = (fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.BettingGoldPlusRate) * fcSingleton<fcBattleManager>.Instance.GetBettingLevel()).ToString();
        betting_label = fcSingleton<fcGameText>.Instance.GetText("GT_Battle_Raise_Desc").Replace("{value}", betting_rate_value);

        SetChildText("Btn_Betting", "Lbl_Gold", betting_label, false);
    }
    
    /// <summary>
    /// Resets the glow and scales, then shows the damage for the current cards; damage of 0 or less
    /// leaves the label empty. The button looks active when a hand rank exists, or always when
    /// is_attack_only is true.
    /// </summary>
    public void RenderAttackButtonDamage(bool is_attack_only)
    {
        GetSprite("Spr_BGLight").alpha = 0;

        _btn_attack.transform.localScale = Vector3.one;
        GetLabel("Lbl_Attack").transform.localScale = Vector3.one;

        List<fcDataInfoCard> arr_card = null;
        fcE_HAND_RANK_TYPE type = fcE_HAND_RANK_TYPE.None;
        var attack_damage = fcSingleton<fcBattleManager>.Instance.GetCurrentMyAttackDamage(ref type, out arr_card, is_attack_only);

        string attack_label = string.Empty;

        if (attack_damage <= 0)
        {
            attack_label = string.Empty; 
        }
        else
        {
            attack_label = attack_damage.ToString();
        }

        SetChildText("Btn_Attack", "Lbl_DamageValue", attack_label, false);

        bool is_attack_active = false;

        is_attack_active = type == fcE_HAND_RANK_TYPE.None ? false : true;

        if (is_attack_only == true)
        {
            is_attack_active = true;
        }

        _btn_attack.transform.Find("Spr_Disable").gameObject.SetActive(!(is_attack_active));

        // Plays the finishing pulse when the damage would reduce P2's HP to zero or below, and
        // stops it otherwise.
        if (attack_damage >= fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2).p_hp)
            _finishi_animation.Play("Btn_Attack");
        else
            _finishi_animation.Stop();
    }
    
    /// <summary>
    /// Toggles the component on the attack, betting, end-turn and bank buttons; the bet-rate button
    /// is left as it is.
    /// </summary>
    private void SetEnableAllButton(bool arg)
    {
        ((Behaviour)_btn_attack).enabled = arg;
        ((Behaviour)_btn_betting).enabled = arg;
        ((Behaviour)_btn_endTurn).enabled = arg;
        ((Behaviour)_btn_getbank).enabled = arg;
    }

    private void Handler_Btn_Attack()
    {
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
            return;
        }

        // Acts only while the battle state machine is in fcBattleBattleWait, the only state whose
        // request methods are called here.
        if (fcBattleStateHandler.GetInst().GetCurrentState() is fcBattleBattleWait)
        {
            var effect = fcSingleton<fcEffectManager>.Instance.GetEffect("attackButton");
            // Parenting to the button and zeroing the local position puts the effect on the
            // button; reparenting to its grandparent keeps that world position while freeing it
            // from the button's scale.
            effect.transform.SetParent(_btn_attack.transform);
            effect.transform.localPosition = Vector3.zero;
            effect.transform.SetParent(_btn_attack.transform.parent.parent);
            effect.transform.localScale = Vector3.one;
            effect.transform.localEulerAngles = Vector3.zero;
            NGUITools.SetLayer(effect.gameObject, 5);

            // The effect object is destroyed two seconds later.
            Destroy(effect.gameObject, 2f);

            SetEnableAllButton(false);

            ((fcBattleBattleWait)fcBattleStateHandler.GetInst().GetCurrentState()).SendAttackReq();
        }
    }

    private void Handler_Btn_GetBank()
    {
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
            return;
        }

        // Counts cards in the PLAYER01_BANK state; with none, it returns before the buttons are
        // disabled.
        var bank_count = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01_BANK).Count;

        if (bank_count == 0)
        {
            return;
        }
        if (fcBattleStateHandler.GetInst().GetCurrentState() is fcBattleBattleWait)
        {
            SetEnableAllButton(false);
            ((fcBattleBattleWait)fcBattleStateHandler.GetInst().GetCurrentState()).StartGetBankCard();
        }
    }

    private void Handler_Btn_EndTurn()
    {
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
            return;
        }

        if (fcBattleStateHandler.GetInst().GetCurrentState() is fcBattleBattleWait)
        {
            SetEnableAllButton(false);
            ((fcBattleBattleWait)fcBattleStateHandler.GetInst().GetCurrentState()).SendEndTurnReq(fcE_CHANGE_TURN_TYPE.Call);
        }
    }

    private void Handler_Btn_Betting()
    {
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
            return;
        }

        // Betting ends the turn with the level chosen through the bet-level panel.
        if (fcBattleStateHandler.GetInst().GetCurrentState() is fcBattleBattleWait)
        {
            SetEnableAllButton(false);
            ((fcBattleBattleWait)fcBattleStateHandler.GetInst().GetCurrentState()).SendEndTurnReq(fcE_CHANGE_TURN_TYPE.Betting, fcSingleton<fcBattleManager>.Instance.GetBettingLevel());
        }
    }

    private void Handler_Btn_BettingRate()
    {
        // Toggles the bet-level panel from its current active-in-hierarchy state.
        _panel_btn_up.gameObject.SetActive(!_panel_btn_up.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Stores the level in the battle manager first so RefreshBettingValue reads the new level.
    /// </summary>
    private void SetBetLevel(int bet_level)
    {
        fcSingleton<fcBattleManager>.Instance.SetBettingLevel(bet_level);
        RefreshBettingValue();
    }
}
