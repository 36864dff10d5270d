/*
 * Drives the big wheel main screen: it wires the buttons, shows the player's gold as a counting
 * tween, builds one reward row per bet entry, and animates a vault gauge. Show refreshes the gold,
 * moves the betting panel up, opens help on the first visit and fills the vault from the safe
 * item's count after half a second. Start sums the bets, blocks input, may fly coins to the vault,
 * then moves the panel down and sends the bet request. RefreshVault and RenderVault share
 * _vault_value as the starting point of each gauge tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[fcComponent]
public class fcUIScene_BigWheelMain : fcUIScene
{
    /// <summary>
    /// Config key for the reward type: 1 means CHIP and any other value means GOLD.
    /// </summary>
    public static readonly string BIGWHEEL_REWARD_TYPE = "BigWheel_Reward_Type";
    public static readonly int BIGWHEEL_REWARD_GROUP_NUMBER = 22;

    public enum BWRewardType
    {
        GOLD = 0,
        CHIP
    }

    /// <summary>
    /// Prefab cloned once per bet entry in SetRewardInfo.
    /// </summary>
    public fcUI_BW_RewardInfo _rewrad_info_item;  //RewardItem 프리팹씀
    List<fcUI_BW_RewardInfo> _maked_reward_info = new List<fcUI_BW_RewardInfo>(); //생선된 리워드 정보
    BWRewardType _reward_type; //보상 타입

    UILabel _lbl_gold_value;
    UISprite _spr_block;

    /// <summary>
    /// Last gold target given to SetUserGold. The next change counts up or down from it.
    /// </summary>
    long _ui_user_gold;

    fcUIGrid _reward_info_item_grid;

    int tween_id;

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.BW_Scene_Main; }


    public fcUIScene_BigWheelMain() {}


    #region 금고 변수
    /// <summary>
    /// Value the vault gauge last animated to. It becomes the start of the next RefreshVault tween.
    /// </summary>
    long _vault_value;

    UIProgressBar _pgr_bank_gauge;
    UISprite _spr_bank_gauge;
    UnityEngine.GameObject _gold_safe_max;
    UnityEngine.GameObject _vault;

    /// <summary>
    /// Gauge color when it is exactly full; not_max_color is used otherwise.
    /// </summary>
    Color max_color = NGUIMath.HexToColor(0xF73D1BFF);
    Color not_max_color = NGUIMath.HexToColor(0xFFFB80FF);
    #endregion





    public override void InitComponents()
    {
        base.InitComponents();

        GetButton("StartBtn").SetEventHandler(Handler_Btn_Start);
        GetButton("ExitBtn").SetEventHandler(Handler_Btn_Exit);
        GetButton("TutorialBtn").SetEventHandler(Handler_Btn_ShowHelp);

        GetButton("Vault").SetEventHandler(Handler_Btn_Vault);



        _lbl_gold_value = GetLabel("Gold_Number");
        _spr_block = GetSprite("Spr_Block");
        // Hidden until Start calls SetBlock(true).
        _spr_block.gameObject.SetActive(false);

        // The type read here is overwritten right after: both the config and the field are set to
        // GOLD, so the rows always open in gold.
        SetRewradType();
        SetLabelText("Lbl_Start_btn", "GT_Time_Reward_Start");
        _reward_info_item_grid = GetGameObject("ItemPosition").GetComponent<fcUIGrid>();

        fcGameConfig.Set(BIGWHEEL_REWARD_TYPE, (int)BWRewardType.GOLD);
        _reward_type = BWRewardType.GOLD;

        SetButtonEvent("BuyChipBtn", Handler_Btn_Buy_Chip);
        SetLabelText("Lbl_Buy_btn", "GT_Shop_Purchase");

        _pgr_bank_gauge = GetGameObject("ExpGage").GetComponent<UIProgressBar>();
        _spr_bank_gauge = GetGameObject("ExpGage").GetComponent<UISprite>();
        _gold_safe_max = GetGameObject("Max");
        _vault = GetGameObject("Vault");
    }



    /// <summary>
    /// Grows or shrinks the row list one item at a time until it matches the dictionary count. With
    /// 3 rows and 5 entries it clones two; with 5 rows and 2 entries it destroys the last three; an
    /// empty dictionary removes every row. It then repositions the grid and fills the rows in the
    /// dictionary's enumeration order, where the key is the rate index and the value is the bet in
    /// chips.
    /// </summary>
    public void SetRewardInfo(Dictionary<int, long> _bet_info)
    {
        while (_bet_info.Count != _maked_reward_info.Count)
        {
            if (_maked_reward_info.Count > _bet_info.Count)
            {
                GameObject.Destroy(_maked_reward_info[_maked_reward_info.Count - 1].gameObject);
                _maked_reward_info.RemoveAt(_maked_reward_info.Count - 1);
            }
            else
            {
                var reward_info = GameObject.Instantiate(_rewrad_info_item).GetComponent<fcUI_BW_RewardInfo>();
                reward_info.transform.SetParent(_reward_info_item_grid.transform);
                // New rows get unit scale and zero rotation under the grid, whatever transform the
                // clone had.
                reward_info.transform.localScale = Vector3.one;

                reward_info.transform.localEulerAngles = Vector3.zero;

                _maked_reward_info.Add(reward_info);
            }
        }

        _reward_info_item_grid.Reposition();

        int idx = 0;
        foreach (KeyValuePair<int, long> info in _bet_info)
            _maked_reward_info[idx++].SetData(_reward_type, info.Key, info.Value);
    }

    /// <summary>
    /// A missing key leaves id at 0, which gives GOLD.
    /// </summary>
    void SetRewradType()
    {
        int id = 0;
        fcGameConfig.Get(BIGWHEEL_REWARD_TYPE, ref id);
        if (id == 1)
            _reward_type = BWRewardType.CHIP;
        else
            _reward_type = BWRewardType.GOLD;
    }


    #region 견적
    #region show
    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        SetUserGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold);
        fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel).MoveUp();
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.BW_MiniGameReward);

        bool isShowTutorial = false;
        // The flag reads false when it was never saved, so the help popup opens on the first visit
        // only and the flag is then stored as true.
        fcGameConfig.Get("isShowTutorial", ref isShowTutorial);
        if (isShowTutorial == false)
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.BW_Popup_Help);
            fcGameConfig.Set("isShowTutorial", true);
        }
        else if (fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_BWHelp>(fcUIBase.UIType.BW_Popup_Help).gameObject.activeInHierarchy)
        {
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.BW_Popup_Help);
        }


        #region 금고
        var bank_item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey));
        if (bank_item != null)
        {
            // The gauge first tweens back to 0, then 0.5 seconds later tweens from 0 to the safe
            // item's count. Without the item it just goes to 0.
            RefreshVault(0);

            LeanTween.delayedCall(gameObject, 0.5f, () =>
            {
                RefreshVault(bank_item.p_count);
            });
        }
        else
        {
            RefreshVault(0);
        }
        #endregion

    }
    #endregion
    #region Set User Gold
    /// <summary>
    /// Cancels any running gold tween, then counts from the last target to arg over 0.8 seconds,
    /// formatting each step with commas and a unit. For example, a shown 1000 and a new arg of 1500
    /// counts 1000 up to 1500. It stores arg right away, so a second call starts from that target.
    /// </summary>
    public void SetUserGold(long arg)
    {
        fcLongTween.GetInst().Cancel(tween_id);
        fcLongTween.GetInst().Value(gameObject, _ui_user_gold, arg, 0.8f, (long new_gold) =>
        {
            _lbl_gold_value.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(new_gold));
        });
        _ui_user_gold = arg;
    }
    #endregion
    public void SetBlock(bool arg)
    {
        _spr_block.gameObject.SetActive(arg);
    }

    #endregion

    void Handler_Btn_Start()
    {
        var betting_panel = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel);

        var bet_info = betting_panel.GetBetInfo();

        long bet_total = 0;
        foreach (long chip in bet_info.Values)
            bet_total += chip;

        // A zero total returns here, before input is blocked or anything is sent.
        if (bet_total <= 0)
        {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_BigWheel_NoticeNoBetting"));
            return;
        }


        int exchange_rate = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.ExchangeRateCasinoChipToGold);
        int giving_rate = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemGoldRateBigWheel);

        // Example: 100 chips bet, exchange rate 50 and giving rate 10 give 100*50 = 5000, then
        // 5000*10/100 = 500. Multiplying before dividing keeps whole-number precision.
        long compute_gold = bet_total * exchange_rate;

        compute_gold = compute_gold * giving_rate / 100;

        // The block sprite is not cleared in this method.
        SetBlock(true);

        //금고가 Max이면 코인 안 튀게
        bool isGoldBankFull = false;
        var gold_safe_item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey));
        if (gold_safe_item == null)
        {
            isGoldBankFull = false;
        }
        else
        {
            isGoldBankFull = gold_safe_item.IsMaxCount();
        }

        // When the safe is at its max, no coins fly and the request goes out at once. Otherwise 15
        // to 24 coins (Random.Range excludes 25) fly from Lbl_2 to Vault, and the request is sent
        // 2 seconds later. Both paths read the gold count and the panel money at the moment of
        // sending.
        if (isGoldBankFull == false)
        {
            var eff_data = new fcUI_Effect_Gold.Gold_Data();
            eff_data._from_pos = GameObject.Find("Lbl_2").transform.position;
            eff_data._gold = fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold;
            eff_data._delay = 0.1f;
            // Shakes the vault when the coins disappear.
            eff_data._hide_gold_cb = ShakeGoldBank;
            eff_data._gold_obj_count = UnityEngine.Random.Range(15, 25);
            eff_data._to_pos = GameObject.Find("Vault").transform.position;

            fcUI_Effect_Gold.p_instance.Show(null, eff_data);

            LeanTween.delayedCall(gameObject, 2f, () =>
            {
                long user_chips = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemCount(fcE_ITEM_TYPE.Gold);
                long bj_money = betting_panel.GetUIMoney();

                betting_panel.MoveDown();
                fcWebPacketHandler_MiniGame.WebPacket_BigWheelReq(bet_info, true, user_chips, bj_money);
            });
        }
        else
        {
            long user_chips = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemCount(fcE_ITEM_TYPE.Gold);
            long bj_money = betting_panel.GetUIMoney();

            betting_panel.MoveDown();
            fcWebPacketHandler_MiniGame.WebPacket_BigWheelReq(bet_info, true, user_chips, bj_money);
        }


        // Using Local Data
        RefreshVault(_vault_value + compute_gold);
    }



    public void Handler_Btn_Exit()
    {
        // Only a YES answer changes scene; any other result just closes the box.
        fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_BigWheel_ExitConfirm"), (fcMsgBox.MBResult result) =>
        {
            if (result == fcMsgBox.MBResult.YES)
                fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.MainScene);
        });
    }



    void ShakeGoldBank()
    {
        // Pops the vault to 1.3 scale and cancels earlier tweens on it, so repeated calls restart
        // the shake cleanly. It then eases back to 1 over 0.9 seconds.
        _vault.transform.localScale = Vector3.one * 1.3f;
        LeanTween.cancel(_vault.gameObject);
        LeanTween.scale(_vault.gameObject, Vector3.one, 0.9f).setEase(LeanTweenType.easeOutQuart);
    }

    #region 금고 관련 코드 (빅휠은 동전 애니메이션 필요없이 바로 올리기)
    /// <summary>
    /// Takes the gauge maximum from the safe item's p_max_count. The Max marker is set from the
    /// starting value before animating: hidden below max, shown at or above. After a 1.3 second
    /// eased tween, the marker turns on if the end value reached max. _vault_value is updated at
    /// once, so a call made mid-tween starts from the new target.
    /// </summary>
    public void RefreshVault(long new_value)
    {
        fcDataInfoItem vault_data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(
            fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey),
            fcE_DATAINFO_TYPE.Item) as fcDataInfoItem;

        long max_gold = vault_data.p_max_count;
        long start_gold = _vault_value;
        long end_gold = new_value; 

        //Max표시
        if (_gold_safe_max != null)
        {
            if (start_gold < max_gold)
            {
                _gold_safe_max.gameObject.SetActive(false);
            }
            else
            {
                _gold_safe_max.gameObject.SetActive(true);
            }
        }

        _vault_value = new_value;

        LeanTween.value(gameObject, (float arg) =>
        {
            RenderVault(arg, start_gold, end_gold, max_gold);

        }, 0, 1, 1.3f).setEase(LeanTweenType.easeOutQuart)
        .setOnComplete(() =>
        {
            if (_pgr_bank_gauge == null)
                return;

            if(end_gold >=max_gold && _gold_safe_max != null)
                _gold_safe_max.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Interpolates between the start and end values by the tween factor, then maps the result onto
    /// 0 to 1 against max. For example, start 0, end 500, max 1000 and arg 0.5 give 250 and a gauge
    /// of 0.25. InverseLerp clamps, so values above max show a full gauge, and only a value of
    /// exactly 1 gets the max color.
    /// </summary>
    void RenderVault(float arg, long start_gold, long end_gold, long max_gold)
    {
        if (_pgr_bank_gauge == null)
            return;

        long user_gold = 0;

        // Mathf.Lerp works in float, so very large gold values lose precision before the cast back
        // to long.
        user_gold = (long)(Mathf.Lerp(start_gold, end_gold, arg));

        float val = Mathf.InverseLerp(0, max_gold, user_gold);

        _pgr_bank_gauge.value = val;

        if (_pgr_bank_gauge.value == 1f)
        {
            _spr_bank_gauge.color = max_color;
        }
        else
        {
            _spr_bank_gauge.color = not_max_color;
        }
    }

    void Handler_Btn_Vault()
    {
        fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Safe_Desc"));
    }
    #endregion

    void Handler_Btn_ShowHelp()
    {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.BW_Popup_Help);
    }

    void Handler_Btn_Buy_Chip()
    {
        // Opens the purchase popup with the shop data for sell item key 3.
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Shop_Purchase, null, fcShopInfo.Instance.GetShopDataBy_Sell_ItemKey(3));
    }
}
