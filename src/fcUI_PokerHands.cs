/*
 * Lists every poker hand rank in a side panel with its damage, highlights the local player's
 * current hand and scrolls to it. fcUI_PokerHands.RenderUI works out that hand from the player's
 * cards and stores it in the battle manager before it feeds the rank list to the scroll view; each
 * fcGridItem_HandRank row compares its own rank against that stored type. Rows pass presses to the
 * panel, which holds off auto-scrolling until three seconds after release. The panel slides in
 * from the right on Show and slides out before Hide takes effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class fcGridItem_HandRank : fcUISimpleBaseGridItem
{


    UISprite _spr_rank_icon;
    UISprite _spr_out_line;
    UILabel _lbl_damage;

    fcDataInfoHandRank _hand_rank_data;

    fcUI_BattleBonusDamage _ui_bonus_damage;

    /// <summary>
    /// Last tween value applied; Update skips only when both this and the live value are zero. This
    /// gives one extra frame after the tween returns to zero, so the label gets its resting style.
    /// Example: 0.5 → apply, then 0 → apply and store 0, then skip.
    /// </summary>
    float ui_tween_value = 0;



    public override void InitComponents()
    {
        base.InitComponents();

        _spr_rank_icon = GetSprite("Spr_HandRank");
        _spr_out_line = GetSprite("Spr_OutLine");
        _lbl_damage = GetLabel("Lbl_Damage");
    }


    public override void SetData(Enum state = null, object data = null)
    {
        base.SetData(state, data);

        _hand_rank_data = data as fcDataInfoHandRank;
    }

    public override void RenderUI()
    {
        base.RenderUI();

        if (_hand_rank_data == null)
            return;


        // Looked up on the first render and cached; Update does nothing until this is set.
        if (_ui_bonus_damage == null)
            _ui_bonus_damage = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattleBonusDamage>(fcUIBase.UIType.B_Static_BonusDamage);

        _spr_rank_icon.spriteName = _hand_rank_data.p_icon;
        // Base damage uses an effect rate of 0, so it ignores the player's buffs.
        int damage = fcAttackManager.ComputeDamage(_hand_rank_data.p_hand_rank_type, 0, fcSingleton<fcBattleManager>.Instance.GetTurnPlusRate());


        bool is_current_type = (_hand_rank_data.p_hand_rank_type == fcSingleton<fcBattleManager>.Instance.GetMyHandRankType());
        int effect_rate_damage = 0;
        // Only the highlighted row, and never None or HighCard, shows buff damage as the buffed
        // damage minus the base. Example: base 1200 and buffed 1500 show "1,200" and then "+300"
        // on a second line; a difference of zero or less shows only the base.
        if (is_current_type && _hand_rank_data.p_hand_rank_type != fcE_HAND_RANK_TYPE.None && _hand_rank_data.p_hand_rank_type != fcE_HAND_RANK_TYPE.HighCard)
        {
            // 타입은 같은데 이펙트 수치가 다를경우에 +@ 표시
            fcPlayer user_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);

            List<fcDataInfoCard> cardList = null;
            fcE_HAND_RANK_TYPE attack_type = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(user_player.p_card_list, out cardList);

            int effect_rate = user_player.GetAttackBuffRate(attack_type, cardList);
            int effect_damage = fcAttackManager.ComputeDamage(_hand_rank_data.p_hand_rank_type, effect_rate, fcSingleton<fcBattleManager>.Instance.GetTurnPlusRate());

            effect_rate_damage = effect_damage - damage;
        }

        _lbl_damage.text = fcStringFormat.NumberWithComma(damage);

        if (effect_rate_damage > 0)
        {
            _lbl_damage.text += "\n";
            _lbl_damage.text += "+";
            _lbl_damage.text += fcStringFormat.NumberWithComma(effect_rate_damage);
        }

        _spr_out_line.gameObject.SetActive(is_current_type);
        GetSprite("Spr_Line").gameObject.SetActive(_hand_rank_data.p_hand_rank_type != fcE_HAND_RANK_TYPE.HighCard);
    }



    /// <summary>
    /// Pressing a row holds the panel's auto-scroll, and releasing it restarts the three-second
    /// wait.
    /// </summary>
    protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);

        fcUI_PokerHands ui_poker_hands = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_PokerHands>(fcUIBase.UIType.B_Static_PokerHands);

        if (pressed)
        {
            ui_poker_hands.Handler_Scroll_Touch_Down();
        }
        else
        {
            ui_poker_hands.Handler_Scroll_Touch_Up();
        }
    }



    protected override void Update()
    {
        base.Update();

        if (_ui_bonus_damage == null)
            return;

        if (_ui_bonus_damage.GetTweenValue() == 0 && ui_tween_value == 0)
            return;

        ui_tween_value = _ui_bonus_damage.GetTweenValue();

        fcUI_BattleBonusDamage.TweenData tween_data;

        _ui_bonus_damage.GetTweenData(out tween_data);

        _lbl_damage.color = tween_data._text_color;
        _lbl_damage.effectColor = tween_data._line_color;
        _lbl_damage.transform.localScale = tween_data._scale;
    }

}

public class fcUI_PokerHands : fcUI
{
    /// <summary>
    /// TOUCH_DOWN blocks auto-scrolling, TOUCH_UP_DELAY counts down to it, and IDLE lets RenderUI
    /// scroll at once.
    /// </summary>
    private enum PokerHandState
    {
        TOUCH_DOWN,
        TOUCH_UP_DELAY,
        IDLE
    }

    fcUISimpleScrollView _scroll_view;

    fcE_HAND_RANK_TYPE _attack_type;
    List<fcDataInfoHandRank> _hand_rank_list;

    Vector3 _origin_pos = Vector3.zero;


    PokerHandState _current_state = PokerHandState.IDLE;
    readonly float DEFAULT_TOUCH_DELAY = 3.0f;

    float _touch_delay;

    /// <summary>
    /// Horizontal offset of the hidden position. Show jumps here and tweens to _origin_pos in 0.5
    /// s; Hide tweens back out and only calls base.Hide on completion.
    /// </summary>
    readonly float _hide_add_pos = 330.0f;

    /// <summary>
    /// The resting position is captured before any Show moves the object off-screen.
    /// </summary>
    void Awake()
    {
        _origin_pos = transform.localPosition;
    }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_PokerHands;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _scroll_view = GetScroll("Scrollview");
        SetButtonEvent("Spr_PlusBtn", Handler_Btn_PlusBtn);

    }

    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        transform.localPosition = _origin_pos + new Vector3(_hide_add_pos, 0, 0);

        base.Show(state, set_data, is_power_show);

        // Cancelling first stops a running Hide tween, so its completion can't hide the panel just
        // after it was shown.
        LeanTween.cancel(gameObject);
        LeanTween.moveLocal(gameObject, _origin_pos, 0.5f).setEase(LeanTweenType.easeOutQuart);
    }


    public override void Hide()
    {
        LeanTween.cancel(gameObject);
        LeanTween.moveLocal(gameObject, _origin_pos + new Vector3(_hide_add_pos, 0, 0), 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(delegate ()
        {
            base.Hide();
        });
    }

    public override void RenderUI()
    {
        base.RenderUI();

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);

        if (player == null)
            return;

        List<fcDataInfoCard> cardList = null;

        List<fcPlayingCard> cards = fcCardMgr.GetInst().GetCards(player.p_battle_uid);
        _attack_type = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(cards, out cardList);
        // A player holding cards but with no scored hand counts as HighCard. With no cards the
        // type stays None, and SpringPanel does nothing.
        if (_attack_type == fcE_HAND_RANK_TYPE.None)
        {
            if (player.GetHaveCardCount() > 0)
                _attack_type = fcE_HAND_RANK_TYPE.HighCard;
        }
        // Stored before the scroll view gets its data, since row RenderUI compares each row's rank
        // against GetMyHandRankType.
        fcSingleton<fcBattleManager>.Instance.SetMyHandRankType(_attack_type);

        _hand_rank_list = new List<fcDataInfoHandRank>();

        // Walks every rank from None up to Count, skipping ranks with no data, so list order
        // follows enum order.
        for (fcE_HAND_RANK_TYPE type = fcE_HAND_RANK_TYPE.None; type != fcE_HAND_RANK_TYPE.Count; ++type)
        {
            fcDataInfoHandRank data = fcSingleton<fcDataManager>.Instance.GetDataHandRank(type);

            if (data == null)
                continue;

            _hand_rank_list.Add(fcSingleton<fcDataManager>.Instance.GetDataHandRank(type));
        }

        _scroll_view.SetData(_hand_rank_list);

        // While a touch is down or its delay is running, a re-render doesn't pull the list away
        // from the user.
        if(_current_state == PokerHandState.IDLE)
            SpringPanel();
    }


    public void Handler_Scroll_Touch_Down()
    {
        _current_state = PokerHandState.TOUCH_DOWN;
    }

    public void Handler_Scroll_Touch_Up()
    {
        _current_state = PokerHandState.TOUCH_UP_DELAY;
        _touch_delay = DEFAULT_TOUCH_DELAY;
    }

    protected override void Update()
    {
        base.Update();

        if (_current_state == PokerHandState.IDLE)
            return;

        if (_current_state == PokerHandState.TOUCH_UP_DELAY)
        {
            if (_touch_delay > 0.0f)
                _touch_delay -= Time.deltaTime;
            else
            {
                _current_state = PokerHandState.IDLE;
                SpringPanel();
            }
        }

    }


    /// <summary>
    /// Scrolls the view to the current hand's row. The index comes from IndexOf on the list built
    /// in RenderUI and is -1 if that data isn't in it.
    /// </summary>
    void SpringPanel()
    {
        if (_attack_type == fcE_HAND_RANK_TYPE.None)
            return;

        int index = _hand_rank_list.IndexOf(fcSingleton<fcDataManager>.Instance.GetDataHandRank(_attack_type));

        _scroll_view.MovePanelByIndex(index, true);
    }

    void Handler_Btn_PlusBtn()
    {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_PokerHandsInfo);
    }

}
