/*
 * Shows the jackpot gold amount held in player info and animates the label when it changes.
 * RenderUI compares p_jackpot_gold with the last target. The first value is shown at once; later
 * changes start a 4-second ease-out tween from the value currently shown, cancelling any tween
 * still running. Clicking the object itself or its info button opens the jackpot info popup.
 */
using UnityEngine;


public class fcUI_JackpotGold : fcUIBase
{
    #region Variables
    /// <summary>
    /// Once true it stays true, so every change after the first value is animated.
    /// </summary>
    bool        _is_init;
    long        _target_gold;
    long        _cur_gold;
    /// <summary>
    /// Tween length in seconds.
    /// </summary>
    float       _duration       = 4f;

    UILabel     _gold_label;

    LTDescr     _ltDescr;
    #endregion

    #region Functions
    private void OnDisable()
    {
        // Only the target is cleared; _cur_gold keeps the last shown value. After re-enabling, the
        // next RenderUI sees a changed target and tweens from that value.
        _target_gold            = 0;
    }
    #endregion

    #region Override Function
    public override fcUIBase.UIType GetUIType()
    {
        return (fcUIBase.UIType.M_UI_Jackpot_Gold);
    }

    public override void InitComponents()
    {
        base.InitComponents();
        
        _gold_label             = GetLabel("Label_Jackpot");
        GetComponent<fcUIButton>().SetEventHandler(Handler_Btn)
                .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        SetButtonEvent("Btn_Info", Handler_Btn)
                .SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);

        _gold_label.text        = fcStringFormat.GetGoldUnitForLanguage("0");
    }

    public override void RenderUI()
    {
        base.RenderUI();

        if(_target_gold != (long)fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_gold)
        {
            _target_gold        = (long)fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_gold;

            if(_is_init == false)
            {
                _is_init            = true;
                // The first value is written straight to the label without animation.
                _cur_gold           = _target_gold;
                _gold_label.text    = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(_cur_gold));
            }
            else
            {
                // Cancelling the running tween stops two tweens writing the label; the new one
                // starts from _cur_gold, so the number continues from what is on screen.
                if (_ltDescr != null)
                    LeanTween.cancel(_ltDescr.uniqueId);

                // For example, a jackpot going from 1,000 to 2,000 counts up over 4 seconds, fast
                // at first and slowing near 2,000.
                _ltDescr    = LeanTween.value(_cur_gold, (float)fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_gold, _duration)
                .setEase(LeanTweenType.easeOutCubic)
                .setOnUpdate((val) =>
                {
                    // The cast truncates each tweened float to a whole gold amount before
                    // formatting.
                    _cur_gold           = (long)val;
                    _gold_label.text    = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(_cur_gold));
                });
            }
        }        
    }
    #endregion

    #region Handler
    void Handler_Btn()
    {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_JackpotInfo);
    }
    #endregion
}
