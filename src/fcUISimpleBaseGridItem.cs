/*
 * Grid item base that pops in from half its Awake scale with an elastic 0.8 second tween when
 * shown, and reports its size through GetItemSize, which returns Rect.zero unless overridden.
 */
using System;
using UnityEngine;

public class fcUISimpleBaseGridItem : fcUIBase
{
    private Vector3 _default_scale = Vector3.zero;


    protected bool _is_want_show_effect = true;

    private void Awake()
    {
        _default_scale = transform.localScale;
    }

    protected virtual void OnPress(bool pressed)
    {
    }

    public virtual Rect GetItemSize()
    {
        return Rect.zero;
    }
    
    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // fcUIComplexScrollView binds items with SetData and RenderUI rather than Show, so this
        // effect does not play there.
        if (_is_want_show_effect)
        {
            transform.localScale = _default_scale * 0.5f;

            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, _default_scale, 0.8f).setEase(LeanTweenType.easeOutElastic);
        }
    }
}
