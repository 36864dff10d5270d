/*
 * Betting panel for the big wheel, with five selectable chip denominations and six betting areas
 * that each show a stack of chips. ResetBettingChipInfo derives the five denominations from the
 * player's chip count. A click on an area runs Bet_Win with the chip selected in
 * fcBigWheelDataMgr. MakeBetChip then adds the stake to _bet_money_info and redraws that area's
 * stack. Next, AddHaveChips lowers the shown balance and CheckHaveMoney re-enables or disables the
 * selectors and pushes the bets to the main scene. GetBetInfo reports the stakes, and MoveDown and
 * MoveUp slide the panel and set the spin flag.
 */
using UnityEngine;
using System.Collections.Generic;
using static fcDefine;


public class fcUI_BettingPanel : fcUI
{
    public GameObject _betting_chip;

    private UILabel _lbl_have_chips;

    /// <summary>
    /// Balance shown on the panel; bets subtract from it locally, and ResetBetting reloads it from
    /// the inventory.
    /// </summary>
    private long _ui_casino_chip;
    private int _tween_id;

    /// <summary>
    /// _betting_chips[i] is the selectable chip parented under _chip_slots[i]; after
    /// ResetBettingChipInfo they run from the smallest to the largest denomination.
    /// </summary>
    private Transform[] _chip_slots = new Transform[5];
    /// <summary>
    /// Indexes 0 to 5 match Pannel_1..Pannel_6 and Pos_1..Pos_6; this array holds each area's chip
    /// stack and _bet_money_info holds its total stake.
    /// </summary>
    private Transform[] _bet_chip_slots = new Transform[6];
    private fcUI_MiniGameBettingChip[] _betting_chips = new fcUI_MiniGameBettingChip[5];

    private long[] _bet_money_info = new long[6];

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.BW_BettingPanel;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        fcBigWheelDataMgr.ResetSelectChip();

        // Shows the win rate of big-wheel entries 1 to 6 on six labels, as "x" followed by the
        // rate.
        GetLabel("Lbl_1").text = "x " + fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(1)._win_rate.ToString();
        GetLabel("Lbl_2").text = "x " + fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(2)._win_rate.ToString();
        GetLabel("Lbl_5").text = "x " + fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(3)._win_rate.ToString();
        GetLabel("Lbl_10").text = "x " + fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(4)._win_rate.ToString();
        GetLabel("Lbl_20").text = "x " + fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(5)._win_rate.ToString();
        GetLabel("Lbl_40").text = "x " + fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(6)._win_rate.ToString();

        
        _lbl_have_chips = GetLabel("Lbl_Numb");

        _chip_slots[0] = GetGameObject("Chip_1").transform;
        _chip_slots[1] = GetGameObject("Chip_2").transform;
        _chip_slots[2] = GetGameObject("Chip_3").transform;
        _chip_slots[3] = GetGameObject("Chip_4").transform;
        _chip_slots[4] = GetGameObject("Chip_5").transform;

        for (int i = 0; i < _chip_slots.Length; ++i)
        {
            _betting_chips[i] = Instantiate(_betting_chip.gameObject).GetComponent<fcUI_MiniGameBettingChip>();
            _betting_chips[i].InitComponents();
            // SetParent keeps the world transform, so local scale, position and rotation are reset
            // to seat the chip exactly on its slot.
            _betting_chips[i].transform.SetParent(_chip_slots[i]);
            _betting_chips[i].transform.localScale = Vector3.one;
            _betting_chips[i].transform.localPosition = Vector3.zero;
            _betting_chips[i].transform.localEulerAngles = Vector3.zero;
            _betting_chips[i].name = "betting_chip_" + i.ToString();
        }

        GetButton("Pannel_1").SetEventHandler(Handler_Btn_Win1);
        GetButton("Pannel_1").SetEnableClickSound(fcE_SOUND_TYPE.Bigwheel_Betx1);
        GetButton("Pannel_2").SetEventHandler(Handler_Btn_Win2);
        GetButton("Pannel_2").SetEnableClickSound(fcE_SOUND_TYPE.Bigwheel_Betx2);
        GetButton("Pannel_3").SetEventHandler(Handler_Btn_Win3);
        GetButton("Pannel_3").SetEnableClickSound(fcE_SOUND_TYPE.Bigwheel_Betx3);
        GetButton("Pannel_4").SetEventHandler(Handler_Btn_Win4);
        GetButton("Pannel_4").SetEnableClickSound(fcE_SOUND_TYPE.Bigwheel_Betx5);
        GetButton("Pannel_5").SetEventHandler(Handler_Btn_Win5);
        GetButton("Pannel_5").SetEnableClickSound(fcE_SOUND_TYPE.Bigwheel_Betx10);
        GetButton("Pannel_6").SetEventHandler(Handler_Btn_Win6);
        GetButton("Pannel_6").SetEnableClickSound(fcE_SOUND_TYPE.Bigwheel_Betx20);

        _bet_chip_slots[0] = GetGameObject("Pos_1").transform;
        _bet_chip_slots[1] = GetGameObject("Pos_2").transform;
        _bet_chip_slots[2] = GetGameObject("Pos_3").transform;
        _bet_chip_slots[3] = GetGameObject("Pos_4").transform;
        _bet_chip_slots[4] = GetGameObject("Pos_5").transform;
        _bet_chip_slots[5] = GetGameObject("Pos_6").transform;

        GetButton("ResetBtn").SetEventHandler(ResetBetting);

        // Denominations must be assigned before CheckHaveMoney, which reads the price of
        // _betting_chips[0].
        ResetBettingChipInfo();

        SetUICasinoChip(fcSingleton<fcPlayerInfo>.Instance.p_player.p_chip);
        CheckHaveMoney();
    }

    public override void RenderUI()
    {
        base.RenderUI();
    }

    public void MoveDown()
    {
        // Cancelling first stops a still-running MoveUp tween from fighting this slide to local y
        // 190, which bounces in over 0.8 seconds.
        fcSingleton<fcBigWheelManager>.Instance._is_speen_now = true;

        LeanTween.cancel(gameObject);
        LeanTween.moveLocalY(gameObject, 190.0f, 0.8f).setEase(LeanTweenType.easeOutBounce);
    }

    public void MoveUp()
    {
        fcSingleton<fcBigWheelManager>.Instance._is_speen_now = false;

        LeanTween.cancel(gameObject);
        LeanTween.moveLocalY(gameObject, 360.0f, 0.8f).setEase(LeanTweenType.easeOutBounce);
    }

    /// <summary>
    /// Keys are area numbers 1 to 6 (index plus one); areas with no stake are left out, so an empty
    /// dictionary means nothing is bet.
    /// </summary>
    public Dictionary< int, long > GetBetInfo()
    {
        Dictionary<int, long> ret = new Dictionary<int, long>();

        for (int i = 0; i < _bet_money_info.Length; ++i)
        {
            if (_bet_money_info[i] != 0)
            {
                ret.Add(i + 1, _bet_money_info[i]);
            }
        }

        return ret;
    }

    public void ResetBetting()
    {
        for (int i = 0; i < _bet_chip_slots.Length; ++i)
        {
            for (int j = 0; j < _bet_chip_slots[i].childCount; ++j)
            {
                // Destroy takes effect only at the end of the frame, so childCount stays fixed
                // during the loop; DetachChildren then empties the slot at once, so new stacks
                // count from zero.
                Destroy(_bet_chip_slots[i].GetChild(j).gameObject);
            }

            _bet_chip_slots[i].DetachChildren();
        }

        for (int i = 0; i < _bet_money_info.Length; ++i)
        {
            _bet_money_info[i] = 0;
        }

        ResetBettingChipInfo();

        SetUICasinoChip(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemCount(fcE_ITEM_TYPE.Chip));
        CheckHaveMoney();
    }

    public void ResetBettingChipInfo()
    {
        // The main scene's gold is refreshed and the panel is slid up only when the main scene UI
        // exists.
        if (fcSingleton<fcUIManager>.Instance.IsExistUI(fcUIBase.UIType.BW_Scene_Main) == true)
        {
            fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BigWheelMain>(fcUIBase.UIType.BW_Scene_Main).SetUserGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold);
            fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel).MoveUp();
        }

        fcBigWheelDataMgr.ResetSelectChip();

        long currentCasinoMoeny = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemCount(fcE_ITEM_TYPE.Chip);

        long basePeiceValue = 0;
        int basePeiceCount = 0;

        // Below 500 chips the ladder top is fixed, which yields chips of 1, 5, 10, 50 and 100.
        // Otherwise the loop climbs 1, 5, 10, 50, 100, 500, 1000 and so on, multiplying
        // alternately by 5 and by 2, until the value exceeds the balance; for 1,234 it stops with
        // a count of 7 and a value of 5,000.
        if (currentCasinoMoeny < 500)
        {
            basePeiceValue = 500;
            basePeiceCount = 5;
        }
        else
        {
            basePeiceValue = 1;

            while (basePeiceValue <= currentCasinoMoeny)
            {
                ++basePeiceCount;

                if (basePeiceCount % 2 == 0)
                    basePeiceValue *= 2;
                else
                    basePeiceValue *= 5;
            }
        }

        long[] aryBasePrice = new long[5];
        // Walks back down the ladder one step per slot, so the largest chip is the biggest ladder
        // value not above the balance. For 1,234 this fills 10, 50, 100, 500 and 1,000; for
        // exactly 500 it fills 5, 10, 50, 100 and 500.
        for (int i = aryBasePrice.Length - 1; i >= 0; --i)
        {
            if (basePeiceCount % 2 == 0)
            {
                basePeiceCount--;
                basePeiceValue = basePeiceValue / 2;

                aryBasePrice[i] = basePeiceValue;
            }
            else
            {
                basePeiceCount--;
                basePeiceValue = basePeiceValue / 5;

                aryBasePrice[i] = basePeiceValue;
            }
        }

        _betting_chips[0].SetData(null, new fcUI_MiniGameBettingChip.SetParam(aryBasePrice[0], "UI_Chip1"));
        _betting_chips[1].SetData(null, new fcUI_MiniGameBettingChip.SetParam(aryBasePrice[1], "UI_Chip2"));
        _betting_chips[2].SetData(null, new fcUI_MiniGameBettingChip.SetParam(aryBasePrice[2], "UI_Chip3"));
        _betting_chips[3].SetData(null, new fcUI_MiniGameBettingChip.SetParam(aryBasePrice[3], "UI_Chip4"));
        _betting_chips[4].SetData(null, new fcUI_MiniGameBettingChip.SetParam(aryBasePrice[4], "UI_Chip5"));

        foreach (fcUI_MiniGameBettingChip chip in _betting_chips)
        {
            // Every selector is switched off, and the global selection was cleared above, so no
            // chip stays selected after the denominations change.
            chip.GetComponent<UIToggle>().value = false;
            chip.RenderUI();
        }
    }

    public long GetUIMoney()
    {
        return _ui_casino_chip;
    }

    public void CheckHaveMoney()
    {
        for (int i = 0; i < _betting_chips.Length; ++i)
        {
            // Each chip is checked against the shown balance, and the smallest chip's price serves
            // as the minimum bet for a max chip.
            _betting_chips[i].CheckMoney(_ui_casino_chip, _betting_chips[0].GetPrice());
        }

        if (fcSingleton<fcUIManager>.Instance.IsExistUI(fcUIBase.UIType.BW_Scene_Main) == true)
        {
            fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BigWheelMain>(fcUIBase.UIType.BW_Scene_Main).SetRewardInfo(GetBetInfo());
        }
    }

    /// <summary>
    /// Cancels any running counter tween and animates the label from the old to the new value over
    /// 0.5 seconds. The new value is stored at once, so bet logic uses the target while the label
    /// is still counting.
    /// </summary>
    public void SetUICasinoChip(long new_value)
    {
        fcLongTween.GetInst().Cancel(_tween_id);
        _tween_id = fcLongTween.GetInst().Value(_lbl_have_chips.gameObject, _ui_casino_chip, new_value, 0.5f, RefreshHaveChips);
        _ui_casino_chip = new_value;
    }

    public void RefreshHaveChips(long new_value)
    {
        _lbl_have_chips.text = fcStringFormat.NumberWithComma(new_value);
    }

    public void AddHaveChips(long add_value)
    {
        // A zero argument sets the shown balance to 0 rather than leaving it unchanged.
        if (add_value == 0)
        {
            SetUICasinoChip(0);
        }
        else
        {
            SetUICasinoChip(_ui_casino_chip + add_value);
        }
    }

    /// <summary>
    /// Does nothing until a chip is selected in fcBigWheelDataMgr; afterwards the balance drops
    /// locally and chips that can no longer be afforded get disabled.
    /// </summary>
    public void Bet_Win(int index)
    {
        if (fcBigWheelDataMgr.GetSelectChip() == null)
        {
            return;
        }

        fcUI_MiniGameBettingChip selected_chip = fcBigWheelDataMgr.GetSelectChip();


        long price = selected_chip.GetSetParam()._price;
        // A max chip stakes the largest multiple of the smallest chip that fits the balance; with
        // 1,234 shown and a smallest chip of 10, it adds 10 per step and bets 1,230.
        if (selected_chip.IsMaxChip() == true)
        {
            long have_money = _ui_casino_chip;
            long bet_chip = _betting_chips[0].GetPrice();

            price = 0;
            while (bet_chip <= have_money)
            {
                price += bet_chip;
                have_money -= bet_chip;
            }
        }

        MakeBetChip(index, selected_chip.GetSetParam()._rsc_name, price);

        AddHaveChips(-price);
        CheckHaveMoney();
    }

    public void Handler_Btn_Win1()
    {
        Bet_Win(0);
    }

    public void Handler_Btn_Win2()
    {
        Bet_Win(1);
    }

    public void Handler_Btn_Win3()
    {
        Bet_Win(2);
    }

    public void Handler_Btn_Win4()
    {
        Bet_Win(3);
    }

    public void Handler_Btn_Win5()
    {
        Bet_Win(4);
    }

    public void Handler_Btn_Win6()
    {
        Bet_Win(5);
    }

    private void MakeBetChip(int target_index, string rsc_name, long price, bool is_max_chip = false)
    {
        float CHIP_GAP = 12.0f;

        // The area's total is updated first, because the stack is rebuilt from that total rather
        // than from this single bet.
        _bet_money_info[target_index] += price;

        // The max-chip path appends one chip, labelled with the whole price, to the right of the
        // existing stack.
        if (is_max_chip == true)
        {
            fcUI_MiniGameBettingChip chip = MakeChipGO(price, rsc_name, true);

            chip.transform.SetParent(_bet_chip_slots[target_index].transform);

            chip.transform.localPosition = new Vector3(CHIP_GAP * (_bet_chip_slots[target_index].transform.childCount - 1), 0, 0);
            chip.transform.localEulerAngles = Vector3.zero;
            chip.transform.localScale = Vector3.one;

            UIWidget[] widgets = chip.transform.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget widget in widgets)
            {
                // Depth grows with the number of chips, so each newer chip draws over the ones
                // before it.
                widget.depth += 5 + _bet_chip_slots[target_index].transform.childCount * 5;
            }

            chip.RenderUI();
        }
        else
        {
            for (int i = 0; i < _bet_chip_slots[target_index].transform.childCount; ++i)
            {
                Destroy(_bet_chip_slots[target_index].transform.GetChild(i).gameObject);
            }
            _bet_chip_slots[target_index].transform.DetachChildren();

            long tmpPrice = _bet_money_info[target_index];
            // Splits the area's total greedily into the selector denominations, largest first; ++i
            // cancels the loop's --i so that the same denomination is tried again. A total of 160
            // with chips of 1, 5, 10, 50 and 100 gives 100, 50 and 10, and any remainder below the
            // smallest chip draws nothing.
            for (int i = _betting_chips.Length - 1; i >= 0; --i)
            {
                if (_betting_chips[i].IsMaxChip() == true)
                {
                    continue;
                }

                if (tmpPrice >= _betting_chips[i].GetPrice())
                {
                    int number = _bet_chip_slots[target_index].transform.childCount;

                    fcUI_MiniGameBettingChip chip = MakeChipGO(_betting_chips[i].GetPrice(), _betting_chips[i].GetSetParam()._rsc_name, false);

                    chip.transform.SetParent(_bet_chip_slots[target_index].transform);

                    // Each chip is offset 12 units along x for every chip already in the stack,
                    // and its widget depth rises by 5 per chip.
                    chip.transform.localPosition = new Vector3(CHIP_GAP * number, 0, 0);
                    chip.transform.localEulerAngles = Vector3.zero;
                    chip.transform.localScale = Vector3.one;

                    UIWidget[] widgets = chip.transform.GetComponentsInChildren<UIWidget>();
                    foreach (UIWidget widget in widgets)
                    {
                        widget.depth += 5 + number * 5;
                    }
                    chip.RenderUI();

                    tmpPrice -= _betting_chips[i].GetPrice();
                    ++i;
                }
            }
        }

    }

    private fcUI_MiniGameBettingChip MakeChipGO(long price, string rscName, bool isMax)
    {
        fcUI_MiniGameBettingChip chip = Instantiate(_betting_chip.gameObject).GetComponent<fcUI_MiniGameBettingChip>();
        chip.InitComponents();
        fcUI_MiniGameBettingChip.SetParam param = new fcUI_MiniGameBettingChip.SetParam(price, rscName, isMax);
        // Stack chips are ClickDisable, so they cannot be toggled or selected.
        chip.SetData(fcUI_MiniGameBettingChip.ChipState.ClickDisable, param);

        return chip;
    }
}
