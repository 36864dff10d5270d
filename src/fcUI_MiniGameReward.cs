/*
 * Reward popup for the big wheel, handling both chip and gold rewards. InitComponents caches the
 * widgets, wires OK to Hide and marks the popup initialized. SetData stores the SetParam, and Show
 * blanks the texts and picks the icon and tint for the reward type. RenderUI fills the title and
 * description, plays the popup sound and animation, and restarts RewardDirection, which counts the
 * held amount up and then adds the reward on top. On close, Hide may show an interstitial ad.
 */
using UnityEngine;
using System.Collections;
using static fcDefine;


public class fcUI_MiniGameReward : fcUI
{
    public class SetParam
    {
        public long _reward_value = 0;
        public long _have_money = 0;
        public fcUIScene_BigWheelMain.BWRewardType _reward_type;
    }
    /// <summary>
    /// Set by SetData; while it is null, RenderUI shows nothing and Hide shows no ad.
    /// </summary>
    private SetParam _set_param;

    public UILabel _lbl_title;

    public UILabel _lbl_reward_value;
    public UILabel _lbl_reward_money_desc;

    public UILabel _lbl_have_money_value;

    public UILabel _lbl_btn_ok;
    public UISprite _spr_money_icon;

    public fcUIButton _btn_ok;


    private Animation _open_ani;

    /// <summary>
    /// Until InitComponents has cached the widgets, Show returns right after base.Show.
    /// </summary>
    private bool _is_init = false;
    /// <summary>
    /// Prefix for the held-money line, shared by RenderUI and both counter callbacks in
    /// RewardDirection.
    /// </summary>
    private string str_have_value_desc = string.Empty;

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.BW_MiniGameReward;
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if( data != null )
        {
            _set_param = (SetParam)data;
        }
        else
        {
            _set_param = null;
        }
    }

    public override void Show( System.Enum state = null, object set_data = null, bool is_power_show = false )
    {
        base.Show( state, set_data, is_power_show );

        if( false == _is_init )
            return;

        // The title and values are blanked here and the icon and tint are chosen by reward type,
        // so the popup opens empty until RenderUI fills in the text.
        _lbl_title.text = string.Empty;
        if (_set_param != null && _set_param._reward_type == fcUIScene_BigWheelMain.BWRewardType.CHIP)
        {
            _lbl_reward_money_desc.text = string.Empty;
            _spr_money_icon.spriteName = "UI_Chip9";
            str_have_value_desc = string.Empty;

			_lbl_reward_money_desc.color = NGUIMath.HexToColor( 0xD0DBFFFF );
			_lbl_reward_value.color = NGUIMath.HexToColor( 0xD0DBFFFF );
        }
        else
        {
            _lbl_reward_money_desc.text = string.Empty;
            _spr_money_icon.spriteName = "UI_Gold";
            str_have_value_desc = string.Empty;

			_lbl_reward_money_desc.color = NGUIMath.HexToColor( 0xFCF1BEFF );
			_lbl_reward_value.color = NGUIMath.HexToColor( 0xFCF1BEFF );

        }

        _lbl_reward_value.text = string.Empty;
        _lbl_have_money_value.text = string.Empty;
    }
    

    public override void InitComponents()
    {
        base.InitComponents();

        _lbl_title = GetLabel("Lbl_Title");
        _lbl_reward_money_desc = GetLabel("Lbl_RewardDesc");
        _lbl_reward_value = GetLabel("Lbl_RewardValue");
        _lbl_have_money_value = GetLabel("Lbl_HaveMoneyValue");
        _spr_money_icon = GetSprite("Spr_GoldIcon");
        _lbl_btn_ok = GetLabel("Lbl_BtnOKDesc");

        _btn_ok = GetButton("Btn_OK");
        // The OK button closes the popup through Hide.
        _btn_ok.SetEventHandler(Hide);

        SetLabelText("Lbl_BtnOKDesc", "GT_OK", true);

        _open_ani = GetGameObject("OpenAnimation").GetComponent<Animation>();

        _is_init = true;
    }

    public override void RenderUI()
    {
        base.RenderUI();

        // With no param there is no sound, animation or counter.
        if( null == _set_param )
        {
            return;
        }

        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.BigWheel_Popup);
        _open_ani.Play("UI_MiniGameReward");

        _lbl_title.text = fcSingleton<fcGameText>.Instance.GetText("GT_Bigwheel_Reward_Title", true);
        if (_set_param._reward_type == fcUIScene_BigWheelMain.BWRewardType.CHIP)
        {
            _lbl_reward_money_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Reward_Chip_Get", true);
            _spr_money_icon.spriteName = "UI_Chip9";
            str_have_value_desc = fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Chip", true);
        }
        else
        {
            _lbl_reward_money_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_BattleResult_Win_Reward_Desc", true);
            _spr_money_icon.spriteName = "UI_Gold";
            str_have_value_desc = fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Gold", true);
        }

        _lbl_reward_value.text = fcStringFormat.NumberWithComma(_set_param._reward_value);
        _lbl_have_money_value.text = str_have_value_desc + " : ";

        // The coroutine is started by name so it can also be stopped by name, and the tween on
        // this object is cancelled, so reopening restarts the count instead of running two
        // counters on one label.
        StopCoroutine("RewardDirection");
        fcLongTween.GetInst().Cancel(gameObject);
        StartCoroutine("RewardDirection");
    }

    /// <summary>
    /// Timeline: one frame, then 0.4 seconds, then the held amount counts from 0 to _have_money
    /// over 0.5 seconds. After 1.5 more seconds the gold sound plays and the count continues to
    /// _have_money plus _reward_value over 1.5 seconds. With 1,000 held and a reward of 250, the
    /// label runs from 0 to 1,000, then from 1,000 to 1,250.
    /// </summary>
    private IEnumerator RewardDirection()
    {
        float duration = 0.5f;

        yield return null;
        yield return new WaitForSeconds(0.4f);
        fcLongTween.GetInst().Value(gameObject, 0, _set_param._have_money, duration,
                                    (arg) =>
                                    {
                                        _lbl_have_money_value.text = str_have_value_desc + " : " + fcStringFormat.NumberWithComma(arg);
                                    });

        yield return new WaitForSeconds(duration + 1.0f);
        float last_duration = 1.5f;
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Result_GoldGet);
        fcLongTween.GetInst().Value(gameObject, _set_param._have_money, _set_param._have_money + _set_param._reward_value, last_duration,
                                    (arg) =>
                                    {
                                        _lbl_have_money_value.text = str_have_value_desc + " : " + fcStringFormat.NumberWithComma(arg);
                                    });
    }

    public override void Hide()
    {
        base.Hide();

        // An interstitial ad is shown on close only when a reward was set, the player has no
        // Pension item and an ad is already loaded.
        if (_set_param != null && fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType(fcE_ITEM_TYPE.Pension) == null)
        {
            if (fcAdManager.Instance.IsLoadedInterstitialAd())
                fcAdManager.Instance.ShowInterstitialAd();
        }
    }
}
