/*
 * Binds the option part's FPS toggles, volume sliders, mute buttons and time-reward push switch to
 * the option info held by the user config singleton. InitComponents wires each control to a
 * handler and caches the three section roots. SetData only stores the background widget. RenderUI
 * needs that widget to lay the sections out in thirds, and it copies every saved setting back into
 * the controls. Handlers write each change straight to the option info, and the mute and push
 * handlers read the stored flag back to refresh their indicator.
 */
using UnityEngine;

/// <summary>
/// 옵션 part
/// </summary>
public class fcUIPart_Option : fcUIPart
{
    private fcUIToggle _fps_low_toggle;
    private fcUIToggle _fps_normal_toggle;
    private fcUIToggle _fps_high_toggle;

    private fcUISlider _bgm_slider;
    private UISprite _bgm_check_sprite;
    private fcUISlider _effect_slider;
    private UISprite _effect_check_sprite;

    private UISprite _push_time_reward_sprite;

    /// <summary>
    /// SetData sets this and RenderUI dereferences it, so SetData with a UIWidget must run before
    /// RenderUI.
    /// </summary>
    private UIWidget _parent_bg_widget;

    private Transform _fps_transform;
    private Transform _sound_transform;
    private Transform _push_transform;
    //------------------------------------------------------------------------------ 
    // base method

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Part_Option; }

    public override void InitComponents()
    {
        base.InitComponents();

        this.SetLabelText("Lbl_FPS", "GT_Opiton_Tab_Option_FPS");
        this.SetLabelText("Lbl_Low", "GT_Opiton_Tab_Option_FPS_Low");
        this.SetLabelText("Lbl_Normal", "GT_Opiton_Tab_Option_FPS_Normal");
        this.SetLabelText("Lbl_High", "GT_Opiton_Tab_Option_FPS_High");
        this.SetLabelText("Lbl_FPSInfo", "GT_Opiton_Tab_Option_FPS_Info");
        _fps_low_toggle = this.SetToggleEvent("Tab_FPS_Low", new EventDelegate.Callback(this.Handler_Toggle_FPS_Low));
        _fps_normal_toggle = this.SetToggleEvent("Tab_FPS_Normal", new EventDelegate.Callback(this.Handler_Toggle_FPS_Normal));
        _fps_high_toggle = this.SetToggleEvent("Tab_FPS_High", new EventDelegate.Callback(this.Handler_Toggle_FPS_High));

        this.SetLabelText("Lbl_Sound", "GT_Option_Tab_Option_Sound");
        this.SetLabelText("Lbl_Bgm", "GT_Option_Sound_Bgm");
        this.SetLabelText("Lbl_Effect", "GT_Option_Sound_Effect");
        this.SetLabelText("Lbl_Mute_Bgm", "GT_Option_Sound_Mute");
        this.SetLabelText("Lbl_Mute_Effect", "GT_Option_Sound_Mute");
        _bgm_slider = this.SetSliderEvent("BgmSlider", new EventDelegate.Callback(this.Handler_Slider_Bgm));
        this.SetButtonEvent("Btn_Mute_Bgm", new EventDelegate.Callback(this.Handler_Btn_Bgm_Mute));
        _bgm_check_sprite = this.GetSprite("Spr_Check_Bgm");
        _effect_slider = this.SetSliderEvent("EffectSlider", new EventDelegate.Callback(this.Handler_Slider_Effect));
        this.SetButtonEvent("Btn_Mute_Effect", new EventDelegate.Callback(this.Handler_Btn_Effect_Mute));
        _effect_check_sprite = this.GetSprite("Spr_Check_Effect");

        this.SetLabelText("Lbl_Push", "GT_Option_Push");
        this.SetLabelText("Lbl_Push_TimeReward", "GT_Time_Reward");
        this.SetButtonEvent("Btn_Push_TimeReward", new EventDelegate.Callback(this.Handler_Btn_Push_Time_Reward));
        _push_time_reward_sprite = this.GetSprite("Spr_Check_Push_TimeReward");

        _fps_transform = GetGameObject("FPS").transform;
        _sound_transform = GetGameObject("Sound").transform;
        _push_transform = GetGameObject("Push").transform;

    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if(data is UIWidget)
        {
            _parent_bg_widget = data as UIWidget;
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        // The lift is half the extra height reported by the background's stretcher, so an extra 80
        // gives 40.
        float increace_add_y_value = _parent_bg_widget.GetComponent<fcUIStretcher>().GetIncreaseScreenSizeForRootSize().y * 0.5f;

        // Integer thirds of the width place the FPS, sound and push sections at x = -400, 0 and
        // 400 for a width of 1200.
        _fps_transform.localPosition = new Vector3((_parent_bg_widget.width / -3), increace_add_y_value, 0);
        _sound_transform.localPosition = new Vector3(0, increace_add_y_value, 0);
        _push_transform.localPosition = new Vector3((_parent_bg_widget.width / 3), increace_add_y_value, 0);

        // Only the toggle matching the saved FPS is switched on, and a value outside the three
        // cases leaves every toggle as it was.
        switch (fcSingleton<fcUserConfig>.Instance._option_info._fps)
        {
            case fcE_FPS_Type.Low:
                _fps_low_toggle.value = true;
                break;
            case fcE_FPS_Type.Normal:
                _fps_normal_toggle.value = true;
                break;
            case fcE_FPS_Type.High:
                _fps_high_toggle.value = true;
                break;
        }

        _bgm_check_sprite.enabled = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_background_sound;
        _bgm_slider.value = fcSingleton<fcUserConfig>.Instance._option_info._background_sound;
        // The slider fill takes one color while background sound is muted and another otherwise;
        // the effect slider and both mute handlers reuse the same pair.
        _bgm_slider.foregroundWidget.color = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_background_sound ? NGUIMath.HexToColor(0x555C83FFu) : NGUIMath.HexToColor(0x47BFD9FFu); // 대충 Mute 색
        _effect_check_sprite.enabled = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_effect_sound;
        _effect_slider.value = fcSingleton<fcUserConfig>.Instance._option_info._effect_sound;
        _effect_slider.foregroundWidget.color = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_effect_sound ? NGUIMath.HexToColor(0x555C83FFu) : NGUIMath.HexToColor(0x47BFD9FFu); // 대충 Mute 색

        _push_time_reward_sprite.enabled = fcSingleton<fcUserConfig>.Instance._option_info._is_on_push_time_reward;
    }
    //------------------------------------------------------------------------------ 
    /// <summary>
    /// FPS 설정 변경
    /// </summary>
    private void Handler_Toggle_FPS_Low()
    {
        // The handler acts only when this toggle is on, so a call while it is off stores nothing.
        if(_fps_low_toggle.value)
        {
            fcSingleton<fcUserConfig>.Instance._option_info.SetFPS(fcE_FPS_Type.Low);
        }
    }

    private void Handler_Toggle_FPS_Normal()
    {
        if (_fps_normal_toggle.value)
        {
            fcSingleton<fcUserConfig>.Instance._option_info.SetFPS(fcE_FPS_Type.Normal);
        }
    }

    private void Handler_Toggle_FPS_High()
    {
        if (_fps_high_toggle.value)
        {
            fcSingleton<fcUserConfig>.Instance._option_info.SetFPS(fcE_FPS_Type.High);
        }
    }

    private void Handler_Slider_Bgm()
    {
        // The slider value is passed through unchanged as the stored background volume on each
        // change.
        fcSingleton<fcUserConfig>.Instance._option_info.SetBackgroundSound(_bgm_slider.value);
    }

    private void Handler_Btn_Bgm_Mute()
    {
        fcSingleton<fcUserConfig>.Instance._option_info.MuteBackgroundSound();
        // The flag is read back after MuteBackgroundSound so that the check sprite and fill color
        // show whatever state that call stored.
        _bgm_check_sprite.enabled = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_background_sound;
        _bgm_slider.foregroundWidget.color = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_background_sound ? NGUIMath.HexToColor(0x555C83FFu) : NGUIMath.HexToColor(0x47BFD9FFu); // 대충 Mute 색
    }

    private void Handler_Slider_Effect()
    {
        // Stores the slider value as the effect volume on each change.
        fcSingleton<fcUserConfig>.Instance._option_info.SetEffectSound(_effect_slider.value);
    }

    private void Handler_Btn_Effect_Mute()
    {
        fcSingleton<fcUserConfig>.Instance._option_info.MuteEffectSound();
        _effect_check_sprite.enabled = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_effect_sound;
        // This uses the same read-back as the background mute handler, so the indicator and fill
        // color follow the stored effect-mute flag.
        _effect_slider.foregroundWidget.color = fcSingleton<fcUserConfig>.Instance._option_info._is_mute_effect_sound ? NGUIMath.HexToColor(0x555C83FFu) : NGUIMath.HexToColor(0x47BFD9FFu); // 대충 Mute 색
    }

    private void Handler_Btn_Push_Time_Reward()
    {
        fcSingleton<fcUserConfig>.Instance._option_info.OnPushTimeReward();
        // The check sprite mirrors the stored push flag after OnPushTimeReward runs.
        _push_time_reward_sprite.enabled = fcSingleton<fcUserConfig>.Instance._option_info._is_on_push_time_reward;
    }

}
