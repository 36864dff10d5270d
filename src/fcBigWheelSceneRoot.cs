/*
 * Starts the big wheel scene: it names the main big wheel UI as the start scene, runs the base
 * startup, initializes the big wheel manager, then plays casino background music.
 */
using UnityEngine;



[fcComponent]
public class fcBigWheelSceneRoot : fcSceneRoot
{
    public override fcUIBase.UIType GetStartScene() { return fcUIBase.UIType.BW_Scene_Main; }

    public override void Start()
    {
        base.Start();

        fcSingleton<fcBigWheelManager>.Instance.Init();

        fcSingleton<fcSoundManager>.Instance.PlayBGM(fcE_SOUND_TYPE.BGM_Casino, 2f);
    }
}
