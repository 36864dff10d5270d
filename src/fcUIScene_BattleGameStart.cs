/*
 * Game-start screen that hands control back through a callback. InitComponents fetches the start
 * animation and creates the start effect once, attaching it to this screen. Show takes its
 * callback from set_data and starts the Proc coroutine, which hides the animation and effect,
 * waits one frame and then calls the callback.
 */
using System.Collections;
using System;
using UnityEngine;

public class fcUIScene_BattleGameStart : fcUIScene
{
    private System.Action               _end_call_back;

    private Animation                   _game_start_animation;
    private GameObject                  _game_start_effect;

    public fcUIScene_BattleGameStart() { }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Scene_BattleGameStart;
    }

    public override void InitComponents()
    {
        base.InitComponents();
        _game_start_animation = GetGameObject("UI_GameStart").GetComponent<Animation>();

        if (_game_start_effect == null)
        {
            // The null check keeps repeated InitComponents calls from creating a second effect.
            _game_start_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("gameStart");
            // The local scale is saved before SetParent and restored after, so the effect keeps
            // its own scale instead of the one that preserves its world size.
            Vector3 scale = _game_start_effect.transform.localScale;
            _game_start_effect.transform.SetParent(transform);
            _game_start_effect.transform.localPosition = Vector3.zero;
            _game_start_effect.transform.localScale = scale;
            _game_start_effect.transform.localEulerAngles = Vector3.zero;
            NGUITools.SetLayer(_game_start_effect, 5);
            fcUtil.SetRenderQueue(_game_start_effect, 3020);
        }
    }
    
    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // set_data must be a System.Action; any other value leaves the callback null, and Proc
        // then throws when it calls it.
        _end_call_back = set_data as System.Action;

        StartCoroutine("Proc");
    }

    private IEnumerator Proc()
    {
        _game_start_animation.gameObject.SetActive(false);
        _game_start_effect.gameObject.SetActive(false);
        // Waits one frame so the hides take effect before the callback runs.
        yield return null;
        _end_call_back();
    }
}
