/*
 * Chip widget that serves both as a selectable denomination on the betting panel and as a
 * display-only chip in bet stacks. SetData applies an optional state and stores the SetParam,
 * which RenderUI draws as a sprite with a value or "MAX". Toggling the chip sets or clears the
 * single selection in fcBigWheelDataMgr. CheckMoney greys the chip out and blocks clicks when the
 * balance cannot cover it, dropping the selection if it held this chip.
 */
using UnityEngine;
using static fcDefine;


public class fcUI_MiniGameBettingChip : fcUI
{
    public enum ChipState
    {
        ClickAble,
        ClickDisable
    }

    public class SetParam
    {
        public long _price = 0;
        public string _rsc_name = string.Empty;
        public bool _is_max_chip = false;

        public SetParam(long price, string rsc_name, bool is_max = false)
        {
            _price = price;
            _rsc_name = rsc_name;
            _is_max_chip = is_max;
        }

        /// <summary>
        /// Text form of the price: "MAX" for zero or negative prices, otherwise the plain number.
        /// </summary>
        public string GetPrice()
        {
            if (_price <= 0)
            {
                return "MAX";
            }

            return _price.ToString();
        }
    }


    private ChipState _chip_state;
    private UISprite _spr_chip;
    private UILabel _lbl_value;

    private SetParam _set_param;


    public override void InitComponents()
    {
        base.InitComponents();

        _spr_chip = GetSprite("Spr_Chip");
        _lbl_value = GetLabel("Lbl_Num");

        GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_Select);
    }

    /// <summary>
    /// A null state keeps the current one and null data keeps the current SetParam; data of any
    /// other type leaves _set_param null because of the as cast.
    /// </summary>
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (state != null)
        {
            _chip_state = (ChipState)state;

            // Turning off the toggle and the collider and hiding Spr_Indicator makes the chip
            // display-only.
            if (_chip_state == ChipState.ClickDisable)
            {
                GetComponent<UIToggle>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;

                transform.Find("Spr_Indicator").gameObject.SetActive(false);
            }
        }

        if (data != null)
        {
            _set_param = data as SetParam;
        }
    }

    /// <summary>
    /// Needs a SetParam from SetData first, since _set_param is read without a null check.
    /// </summary>
    public override void RenderUI()
    {
        base.RenderUI();

        _spr_chip.spriteName = _set_param._rsc_name;

        if (_set_param._is_max_chip == true)
        {
            _lbl_value.text = "MAX";
        }
        else
        {
            _lbl_value.text = fcStringFormat.GetGoldString(_set_param._price, true);
        }
    }

    public void Handler_Btn_Select()
    {
        if (GetComponent<UIToggle>().value == false)
        {
            fcBigWheelDataMgr.ResetSelectChip();
        }
        else
        {
            fcBigWheelDataMgr.SetSelectChip(this);
        }
    }

    public void CheckMoney(long cur_money, long min_bet_money)
    {
        // A priced chip is usable only when its price is at most the balance. A zero-price chip
        // needs a nonzero balance, and a max chip instead needs a balance strictly above
        // min_bet_money: with 10 shown and a minimum of 10, it is disabled.
        if (_set_param._price != 0)
        {
            if (_set_param._price > cur_money)
            {
                SetDisable();
            }
            else
            {
                SetEnable();
            }
        }
        else
        {
            if (cur_money == 0)
            {
                SetDisable();
            }
            else
            {
                SetEnable();
            }

            if (_set_param._is_max_chip == true)
            {
                if (cur_money > min_bet_money)
                {
                    SetEnable();
                }
                else
                {
                    SetDisable();
                }
            }
        }
    }

    public long GetPrice()
    {
        return _set_param._price;
    }

    public bool IsMaxChip()
    {
        return _set_param._is_max_chip;
    }

    public SetParam GetSetParam()
    {
        return _set_param;
    }

    private void SetDisable()
    {
        GetComponent<BoxCollider>().enabled = false;
        _spr_chip.color = Color.gray;
        _lbl_value.color = Color.gray;

        // Turning the toggle off and calling Handler_Btn_Select clears the global selection, so a
        // chip the player cannot afford cannot stay selected for the next bet.
        if (GetComponent<UIToggle>().value == true)
        {
            GetComponent<UIToggle>().value = false;
            Handler_Btn_Select();
        }
    }

    private void SetEnable()
    {
        GetComponent<BoxCollider>().enabled = true;
        _spr_chip.color = Color.white;
        _lbl_value.color = Color.white;
    }
}
