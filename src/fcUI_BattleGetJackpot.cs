/*
 * Shows the gold won from a jackpot by counting a label up from 0 to the amount passed to Show.
 * Show with null data only shows the panel. Otherwise it enables the rebuild component, stores the
 * parameters and starts a one-second long-value tween that feeds each step to SetGoldValue.
 */
using UnityEngine;

public class fcUI_BattleGetJackpot : fcUI
{
    public class SetParam : System.Object
    {
        public int _player_battle_uid;
        public long _get_gold;
        public fcE_HAND_RANK_TYPE _rank_type;
    }

    SetParam _set_param;
    UILabel _lbl_gold_value;

    #region initialze
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_GetJackpot;
    }
    public override void InitComponents()
    {
        base.InitComponents();

        _lbl_gold_value = GetLabel("Lbl_Money");
    }
    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        if (set_data == null)
        {
            return;
        }

        GetComponent<fcUIRebuild>().enabled = true;
        // A set_data of any other type throws InvalidCastException here.
        _set_param = (SetParam)set_data;
        fcLongTween.GetInst().Value(gameObject, 0L, _set_param._get_gold, 1f, SetGoldValue);
    }

    void SetGoldValue(long arg)
    {
        _lbl_gold_value.text = fcStringFormat.NumberWithComma(arg);
    }

    #endregion initialze
}
