/*
 * Persists and restores user options and pending billing data through fcGameConfig. The Save
 * methods set their keys and then save. LoadOption reads the stored values back, applies the frame
 * rate, language and sound settings, and copies any billing fields it finds into the shop info.
 */
using System;
using UnityEngine;

public class fcUserConfig : fcSingleton<fcUserConfig>
{
    public fcUIM_Option_Info _option_info = new fcUIM_Option_Info();

    public void SaveFPS ()
    {
        // The FPS enum is stored by name, which LoadOption parses back.
        fcGameConfig.Set("FPS", _option_info._fps.ToString());
        fcGameConfig.Save();
    }

    public void SaveBackgroundSound()
    {
        // Mute flag and volume are saved as a pair for each sound channel, matching the pairs
        // LoadOption reads.
        fcGameConfig.Set("BackgroundSoundMute", _option_info._is_mute_background_sound);
        fcGameConfig.Set("BackgroundSound", _option_info._background_sound);
        fcGameConfig.Save();
    }

    public void SaveEffectSound()
    {
        fcGameConfig.Set("EffectSoundMute", _option_info._is_mute_effect_sound);
        fcGameConfig.Set("EffectSound", _option_info._effect_sound);
        fcGameConfig.Save();
    }

    public void SavePush ()
    {
        fcGameConfig.Set("OnPushTimeReward", _option_info._is_on_push_time_reward);
        fcGameConfig.Save();
    }

    public void SaveLanguage ()
    {
        // Stores the current global language type by name, not a field of the option info.
        fcGameConfig.Set("OptionLanguage", fcGameServiceType.LANGUAGE_TYPE.ToString());
        fcGameConfig.Save();
    }

    /// <summary>
    /// The five billing keys are written together here and deleted together by DeleteBillingInfo.
    /// </summary>
    public void SaveBillingInfo(ulong player_no, int purchase_product_key, string billing_token, string transaction_id, string payload)
    {
        fcGameConfig.Set("Billing_Player_no", player_no);
        fcGameConfig.Set("Billing_Purchase_Product_Key", purchase_product_key);
        fcGameConfig.Set("Billing_Billing_token", billing_token);
        fcGameConfig.Set("Billing_Transaction_id", transaction_id);
        fcGameConfig.Set("Billing_Payload", payload);
        fcGameConfig.Save();
    }

    public void DeleteBillingInfo()
    {
        fcGameConfig.Delete("Billing_Player_no");
        fcGameConfig.Delete("Billing_Purchase_Product_Key");
        fcGameConfig.Delete("Billing_Billing_token");
        fcGameConfig.Delete("Billing_Transaction_id");
        fcGameConfig.Delete("Billing_Payload");
        fcGameConfig.Save();
    }

    public void SaveLogin ()
    {
        // Only saves; it persists whatever was set on fcGameConfig elsewhere.
        fcGameConfig.Save();
    }

    public void LoadOption ()
    {
        string fps = string.Empty;
        if (fcGameConfig.Get("FPS", ref fps) == true)
        {
            // Enum.Parse throws if the stored text names no fcE_FPS_Type member; with no stored
            // value the frame rate defaults to High.
            _option_info._fps = (fcE_FPS_Type)System.Enum.Parse(typeof(fcE_FPS_Type), fps);       
        }
        else
        {
            _option_info._fps = fcE_FPS_Type.High;
        }

        // The enum's integer value is used directly as the target frame rate.
        Application.targetFrameRate = (int)_option_info._fps;

        fcGameConfig.Get("BackgroundSoundMute", ref _option_info._is_mute_background_sound);
        fcGameConfig.Get("BackgroundSound", ref _option_info._background_sound);

        fcGameConfig.Get("EffectSoundMute", ref _option_info._is_mute_effect_sound);
        fcGameConfig.Get("EffectSound", ref _option_info._effect_sound);

        fcGameConfig.Get("OnPushTimeReward", ref _option_info._is_on_push_time_reward);

        string language = string.Empty;
        // The ENG default is replaced in both branches: a stored name wins, otherwise the device
        // system language is converted.
        fcE_LANGUAGE_TYPE language_type = fcE_LANGUAGE_TYPE.ENG;
        if (fcGameConfig.Get("OptionLanguage", ref language) == true)
        {
            language_type = fcGameServiceType.GetLanguageType(language);
        }
        else
        {
            language_type= fcGameServiceType.ConvertToGameLanguage(Application.systemLanguage);
        }

        fcGameServiceType.LANGUAGE_TYPE = language_type;

        // Volume and mute are applied only after all four sound values have been read.
        fcSoundManager.Instance.SetVolume(_option_info._background_sound, _option_info._effect_sound);
        fcSoundManager.Instance.SetMute(_option_info._is_mute_background_sound, _option_info._is_mute_effect_sound);


        // Each billing field is copied into the shop info only when its key was found, so missing
        // keys leave the shop values as they were.
        ulong player_no = 0;
        if (fcGameConfig.Get("Billing_Player_no", ref player_no) == true)
        {
            fcShopInfo.Instance.p_billing_info.p_player_no = player_no;
        }

        int purchase_product_key = 0;
        if (fcGameConfig.Get("Billing_Purchase_Product_Key", ref purchase_product_key) == true)
        {
            fcShopInfo.Instance.p_purchase_product_key = purchase_product_key;
        }

        string billing_token = string.Empty;
        if (fcGameConfig.Get("Billing_Billing_token", ref billing_token) == true)
        {
            fcShopInfo.Instance.p_billing_info.p_billing_token = billing_token;
        }

        string transaction_id = string.Empty;
        if (fcGameConfig.Get("Billing_Transaction_id", ref transaction_id) == true)
        {
            fcShopInfo.Instance.p_billing_info.p_transaction_id = transaction_id;
        }

        string payload = string.Empty;
        if (fcGameConfig.Get("Billing_Payload", ref payload) == true)
        {
            fcShopInfo.Instance.p_billing_info.p_payload = payload;
        }
    }
}
