/*
 * Runs the battle scene. Start hides the system and give-up buttons, plays the game-start sound
 * and launches UISetting. Two frames later, UISetting either shows the battle info UI or hides
 * four static battle widgets, depending on whether the battle manager reports that attack order is
 * displayed. Each frame, Update drives the battle manager and clears the message manager's
 * battle-loading flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class fcBattleSceneRoot : fcSceneRoot
{
    public override fcUIBase.UIType GetStartScene()
    {
        return fcUIBase.UIType.Not_Set;
    }

    public override void Start()
    {
        base.Start();

        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_SystemButton);
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_GiveUp);
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Start_Game);

        // UISetting is started by its name as a string, so renaming the coroutine method breaks
        // this call only at run time.
        StartCoroutine("UISetting");
    }


    private IEnumerator UISetting()
    {
        yield return null;
        yield return null;
        
        if (fcSingleton<fcBattleManager>.Instance.IsDisplayedAttackOrder())
        {
            fcSingleton<fcUIManager>.Instance.ShowBattleInfoUI();
        }
        else
        {
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_BonusDamage);
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_PokerHands);
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_BattleLogSmall);
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_BetMoneyInfo);
        }
    }

    private void Update()
    {
        fcSingleton<fcBattleManager>.Instance.Update();

        // The flag is cleared on every frame after the battle manager's update, not only on the
        // first one.
        fcSingleton<fcGameMessageManager>.Instance.p_is_battle_loading = false;
    }
}
