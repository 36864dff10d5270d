/*
 * Shows a betting action on two labels. Start finds the raise and call labels and parks a hidden
 * effect under each. Set resets both, then for Raise or Call animates the matching label: after
 * 0.6 s it lights the label and its effect, from 1.3 s it fades the text toward gray over 1 s, and
 * it spawns a one-shot effect that is destroyed after 3 s. Set uses fields assigned in Start, so
 * it needs Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class fcBettingStatus : MonoBehaviour
{
    static readonly Color _clr_black = NGUIMath.HexToColor(0x58);
    static readonly Color _clr_raise = NGUIMath.HexToColor(0xff3535ff);
    static readonly Color _clr_gray = NGUIMath.HexToColor( 0xffffff9f);
    static readonly Color _clr_call = NGUIMath.HexToColor(0x58FF2FFF);

    public enum Status
    {
        NONE,
        RAISE,
        CALL,
    }


    private TextMeshPro _lbl_raise;
    private GameObject _raise_effect;

    private TextMeshPro _lbl_call;
    private GameObject _call_effect;

    /// <summary>
    /// Chooses the player or enemy variant of the one-shot effect; Set overwrites it on each call.
    /// </summary>
    public bool _is_player_state = false;

    // Start is called before the first frame update
    void Start()
    {
        _lbl_raise = transform.Find("Lbl_1").GetComponent<TextMeshPro>();        
        _lbl_call = transform.Find("Lbl_2").GetComponent<TextMeshPro>();


        _raise_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("bettingRaise");
        _raise_effect.transform.SetParent(_lbl_raise.transform);
        _raise_effect.transform.localPosition = Vector3.zero;
        // Copies the label's world rotation instead of zeroing local rotation, unlike the one-shot
        // effects in Set.
        _raise_effect.transform.eulerAngles = _lbl_raise.transform.eulerAngles;
        _raise_effect.transform.localScale = Vector3.one;
        _raise_effect.gameObject.SetActive(false);        

        _call_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("bettingCall");
        _call_effect.transform.SetParent(_lbl_call.transform);
        _call_effect.transform.localPosition = Vector3.zero;
        _call_effect.transform.eulerAngles = _lbl_call.transform.eulerAngles;        
        _call_effect.transform.localScale = Vector3.one;
        _call_effect.gameObject.SetActive(false);
        
    }


    public void Set(fcE_BATTLE_GOLD_TYPE status, bool is_player_state = false)
    {
        // Every call clears both labels and effects first, so any status other than Raise or Call,
        // such as None, just leaves them reset.
        _lbl_raise.color = _clr_black;
        _lbl_call.color = _clr_black;
        _call_effect.gameObject.SetActive(false);
        _raise_effect.gameObject.SetActive(false);

        _is_player_state = is_player_state;
        switch (status)
        {
            case fcE_BATTLE_GOLD_TYPE.Raise:
                // Queued on this object, while the fade below is queued on the label object, so
                // the two timers run independently.
                LeanTween.delayedCall(gameObject, 0.6f, () =>
                {
                    _raise_effect.gameObject.SetActive(true);
                    _lbl_raise.color = _clr_raise;
                });

                LeanTween.value(_lbl_raise.gameObject, (arg) =>
                {
                    // arg runs 0 to 1, blending from the raise color to gray.
                    _lbl_raise.color = Color.Lerp(_clr_raise, _clr_gray, arg);
                }, 0, 1, 1.0f).setDelay(1.3f);


                string effect_name = "bettingRaiseUp";
                if (!_is_player_state)
                    effect_name = "bettingRaiseUpEnemy";

                GameObject effect = fcSingleton<fcEffectManager>.Instance.GetEffect(effect_name);
                effect.transform.SetParent(_lbl_raise.transform);
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localEulerAngles = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                // The one-shot effect ends by its own timer; nothing else keeps a reference to it.
                Destroy(effect.gameObject, 3.0f);

                break;


            case fcE_BATTLE_GOLD_TYPE.Call:

                LeanTween.delayedCall(gameObject, 0.6f, () =>
                {
                    _call_effect.gameObject.SetActive(true);
                    _lbl_call.color = _clr_call;
                });

                LeanTween.value(_lbl_call.gameObject, (arg) =>
                {
                    _lbl_call.color = Color.Lerp(_clr_call, _clr_gray, arg);
                }, 0, 1, 1.0f).setDelay(1.3f);


                string effect_name2 = "bettingCallUp";
                if(!_is_player_state)
                    effect_name2 = "bettingCallUpEnemy";

                GameObject effect2 = fcSingleton<fcEffectManager>.Instance.GetEffect(effect_name2);
                effect2.transform.SetParent(_lbl_call.transform);
                effect2.transform.localPosition = Vector3.zero;
                effect2.transform.localEulerAngles = Vector3.zero;
                effect2.transform.localScale = Vector3.one;
                Destroy(effect2.gameObject, 3.0f);

                break;

        }
    }

}
