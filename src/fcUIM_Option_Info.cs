/*
 * Holds the player's frame-rate, sound and push options. Each setter applies the new value to the
 * engine or the sound manager, then saves it through the user config.
 */
using UnityEngine;


public class fcUIM_Option_Info
{
	public fcE_FPS_Type	_fps = fcE_FPS_Type.High;

	// 배경 음악
	public bool _is_mute_background_sound = false;
	public float _background_sound = 1.0f;

	// effect
	public bool _is_mute_effect_sound = false;
	public float _effect_sound = 1.0f;

    // 푸시
    public bool _is_on_push_time_reward = true;

	#region fps
	public void SetFPS(fcE_FPS_Type type)
	{
		_fps = type;
		// The enum's numeric value is used directly as the target frame rate.
		Application.targetFrameRate = (int)_fps;

		fcSingleton<fcUserConfig>.Instance.SaveFPS();
	}
	#endregion

	#region 배경 음악

	public void MuteBackgroundSound()
	{
		_is_mute_background_sound = !_is_mute_background_sound;
		// Both mute flags are passed each time, so toggling one keeps the other as it was.
		fcSingleton<fcSoundManager>.Instance.SetMute(_is_mute_background_sound, _is_mute_effect_sound);

		fcSingleton<fcUserConfig>.Instance.SaveBackgroundSound();
	}

	public void SetBackgroundSound(float value)
	{
		_background_sound = value;
		// Passes both volumes so changing the music level keeps the effects level.
		fcSingleton<fcSoundManager>.Instance.SetVolume(_background_sound, _effect_sound);

		fcSingleton<fcUserConfig>.Instance.SaveBackgroundSound();
	}

	#endregion

	#region effect

	public void MuteEffectSound()
	{
		_is_mute_effect_sound = !_is_mute_effect_sound;
		fcSingleton<fcSoundManager>.Instance.SetMute(_is_mute_background_sound, _is_mute_effect_sound);

		fcSingleton<fcUserConfig>.Instance.SaveEffectSound();
	}

	public void SetEffectSound(float value)
	{
		_effect_sound = value;
		// Both volumes are passed so that changing the effect level keeps the music level.
		fcSingleton<fcSoundManager>.Instance.SetVolume(_background_sound, _effect_sound);

		fcSingleton<fcUserConfig>.Instance.SaveEffectSound();
	}

	#endregion

    #region push

    public void OnPushTimeReward()
    {
        // Only toggles and saves the flag; nothing else here acts on it.
        _is_on_push_time_reward = !_is_on_push_time_reward;
        fcSingleton<fcUserConfig>.Instance.SavePush();
    }

    #endregion
}
