/*
 * Plays the BigWheel_Tick sound effect through the sound manager whenever PlaySnd is called.
 */
using UnityEngine;

public class fcBWArrowSndPlayer : MonoBehaviour
{
	public void PlaySnd()
    {
        fcSoundManager.Instance.PlaySFX(fcE_SOUND_TYPE.BigWheel_Tick);
	}
}
