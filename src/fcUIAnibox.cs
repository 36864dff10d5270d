using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class for UI containing UIBox. To Animate UIBox on Show and Hide
/// </summary>
public class fcUIAnibox : fcUIBase {
    protected UISprite _spr_input_block;

    // enable to disappear directly without waiting coroutine
    protected bool _is_disappear_now;

    private UIPanel _panel;
    public UIPanel p_panel { get { return _panel; } }

    private bool _use_scale_effect_when_show = true;

    private IEnumerator _disappear_routine;

    public override void InitComponents()
    {
        base.InitComponents();

        _panel              = GetComponent<UIPanel>();
        _spr_input_block    = GetSprite("Spr_InputBlock");
    }


    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        transform.position = Vector3.zero;
        // Hide is running on the global object, so an old disappear run is stopped there before
        // the box is shown again.
        if (_disappear_routine != null)
        {
            fcGlobalObject.p_GlobalObject.StopCoroutine(_disappear_routine);
            _disappear_routine = null;
            fcUI_InputBlock.GetInst().Release();
        }
        if (_spr_input_block != null) _spr_input_block.gameObject.SetActive(false);
        _is_disappear_now = false;
        transform.localPosition = Vector3.zero; // fcUIBase.Show() 에서는 power show 로만 하지 않는 이상은 위치를 초기화 하지 않기 때문에 여기서 위치 초기화.

        if ( _use_scale_effect_when_show )
        {
            // The box starts at 98% and overshoots back to full size over 0.3 s.
            transform.localScale = Vector3.one * 0.98f;
            LeanTween.cancel(this.gameObject);
            LeanTween.scale(this.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            transform.localScale = Vector3.one;
        }

        // Each Show locks once and the matching Release happens only at the end of the disappear
        // run, so Show and Hide must stay paired.
        fcUI_InputBlock.GetInst().Lock(_panel);
    }
    
    public override void Hide()
    {
        // A second Hide during the disappear run is ignored so it cannot release the input block
        // twice.
        if (_is_disappear_now)
            return;

        if (_spr_input_block != null) _spr_input_block.gameObject.SetActive(true);
        _is_disappear_now = true;
        _disappear_routine = DisappearAniBoxDirection();
        fcGlobalObject.p_GlobalObject.InvokeCoroutine(_disappear_routine);
    }

    /// <summary>
    /// Re play on disappear animation.
    /// </summary>
    private IEnumerator DisappearAniBoxDirection()
    {
        // Hide takes about 0.2 s in total: a 0.1 s pause, then a 0.1 s shrink to 98% before the
        // box is hidden.
        yield return new WaitForSeconds(0.1f);

        LeanTween.cancel(this.gameObject);
		LeanTween.scale(this.gameObject, Vector3.one * 0.98f, 0.1f).setEase(LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.1f);

        // block 풀때 depth 도 같이 체크하므로 먼저 처리해야 함.
        _disappear_routine = null;
        fcUI_InputBlock.GetInst().Release();

        base.Hide();
    }

    protected void UnUseScaleEffectWhenShow()
    {
        _use_scale_effect_when_show = false;
    }
}
