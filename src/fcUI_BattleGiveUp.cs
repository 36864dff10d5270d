/*
 * Shows a give-up notice naming the player who gave up, then hides itself and runs a callback once
 * its Animation has stopped playing. SetData stores the player's battle uid and must come first,
 * because Show then stores the callback and calls RenderUI, which looks that player up. If the
 * player isn't found, the sound still plays but the label keeps its earlier text.
 */
using System;
using UnityEngine;

public class fcUI_BattleGiveUp : fcUI
{
    int _giveup_user_battleuid;
    
    Animation _this_animation;
    System.Action _end_action;


    UILabel _lbl_desc;

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_GiveUp;
    }


    public override void InitComponents()
    {
        base.InitComponents();

        _this_animation = GetComponent<Animation>();
        _lbl_desc = GetLabel("Lbl_Desc");
    }

    /// <summary>
    /// Convert.ToInt32 accepts any convertible boxed number, so the caller may pass a long or an
    /// int; a null data keeps the previous uid.
    /// </summary>
    public override void SetData(Enum state = null, object data = null)
    {
        base.SetData(state, data);
        if (data != null)
            _giveup_user_battleuid = Convert.ToInt32(data);
    }

    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        gameObject.SetActive(true);

        if (set_data != null)
            _end_action = (System.Action)set_data;
        else
            _end_action = null;

        RenderUI();
    }

    public override void RenderUI()
    {
        base.RenderUI();

        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Give_Up);
        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_giveup_user_battleuid);


        if (player == null)
            return;


        _lbl_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_GiveUp").Replace("{value}", player.p_name);
    }

    protected override void Update()
    {
        base.Update();

        // Without a callback the panel never hides itself here; it stays until something else
        // hides it.
        if (_end_action != null)
        {
            if (_this_animation.isPlaying == false)
            {
                Hide();

                _end_action();
            }
        }
    }
}
