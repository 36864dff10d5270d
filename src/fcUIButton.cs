/*
 * Extends the NGUI button with press feedback and sounds. Pressing scales the button to 98 percent
 * and snaps a child TweenPosition to its end value; releasing or dragging out restores both and
 * raises press_handler with false. A click plays a sound chosen by the enabled flag before the
 * base click runs the onClick delegates. After UseHoverCallOnClick, hovering fires onClick
 * repeatedly through the Hover coroutine.
 */
using System.Collections;
using UnityEngine;

public class fcUIButton : UIButton
{
    private UISprite _spr_button;
    private Color _button_default_color;

    private fcE_SOUND_TYPE _click_sound_enable;
    private fcE_SOUND_TYPE _click_sound_disable = fcE_SOUND_TYPE.Btn_Cancel;


    private Vector3 _default_scale = Vector3.zero;
    private TweenPosition _child_tween_position; 

    /// <summary>
    /// Set only by UseHoverCallOnClick; OnHover then tracks the hover state and starts Hover.
    /// </summary>
    private bool _use_hover_call_on_click = false;

    private bool _is_hover = false;

    public void UseHoverCallOnClick()
    {
        _use_hover_call_on_click = true;
    }

    // 용도: 버튼 애니메이션 효과 TweenPosition(화면 좌우, 상하) 
    public delegate void ButtonPreesHandler(bool is_pressed);
    public event ButtonPreesHandler press_handler;

    private bool _on_scale_effect = true;

    /// <summary>
    /// Scale and sprite color are captured only here, so the press effect always returns to the
    /// scale the button had in Awake.
    /// </summary>
    private void Awake()
    {
        _spr_button = GetComponent<UISprite>();
        if (_spr_button != null)
            _button_default_color = _spr_button.color;

        // 주의 : 작은 버튼일 수록 scale 연산이 진행되는 동안 반대쪽 버튼의 탭이 실행될 가능성이 높음. (?)
        _default_scale = transform.localScale;

        _child_tween_position = GetComponentInChildren<TweenPosition>();
    }

    protected override void OnInit()
    {
        // The base initialization runs first; the tween target is cleared afterwards, so the
        // button has no tween target of its own.
        base.OnInit();

        // tween target 强制空
        tweenTarget = null;
    }

    public void SetEnableClickSound(fcE_SOUND_TYPE snd_type)
    {
        _click_sound_enable = snd_type;
    }

    public void SetDisableClickSound(fcE_SOUND_TYPE snd_type)
    {
        _click_sound_disable = snd_type;
    }

    /// <summary>
    /// Clearing first leaves exactly one click handler; returning this lets callers such as
    /// fcUIBase.SetButtonEvent chain the call.
    /// </summary>
    public fcUIButton SetEventHandler(EventDelegate.Callback action)
    {
        onClick.Clear(); // 버튼클릭 콜백이 두번들어가는 오류가 있어서 추가
        EventDelegate ed = new EventDelegate(action);
        onClick.Add(ed);

        return this;
    }

    /// <summary>
    /// Switches the component's enabled flag, which OnPress checks, and tints the sprite gray or
    /// back to the color saved in Awake.
    /// </summary>
    public void SetEnable(bool arg)
    {
        if (arg)
        {
            enabled = true;
            if (_spr_button != null)
                _spr_button.color = _button_default_color;
        }
        else
        {
            enabled = false;
            if (_spr_button != null)
                _spr_button.color = Color.gray;
        }  
    }

    protected override void OnPress(bool isPressed)
    {
        if (!enabled)
            return;

        base.OnPress(isPressed);

        if (_on_scale_effect)
        {
            if (isPressed)
            {
                // Cancelling running tweens first stops fast repeated presses from stacking scale
                // tweens; on release the scale is restored directly, without a tween.
                LeanTween.cancel(gameObject);
                LeanTween.scale(gameObject, _default_scale * 0.98f, 0.05f);
            }
            else
            {
                gameObject.transform.localScale = _default_scale;
            }  
        }

        // 용도: 버튼 애니메이션 효과 TweenPosition(화면 좌우, 상하)
        UpdateChildPosition(isPressed);

        if (press_handler != null)
            press_handler(isPressed);
    }

    protected override void OnClick()
    {
        //Push된 버튼에서 클릭이 되었다면 (=Drag에 의한 클릭(?) 막기)
        if (current == null && isEnabled && UICamera.currentTouchID != -2 && UICamera.currentTouchID != -3)
        {
            // isEnabled gates the whole block, while the component's enabled flag only chooses
            // which sound plays. Touch ids -2 and -3 are NGUI's right and middle mouse buttons, so
            // those buttons do not click.
            if (enabled)
                fcSingleton<fcSoundManager>.Instance.PlaySFX(_click_sound_enable);
            else
                fcSingleton<fcSoundManager>.Instance.PlaySFX(_click_sound_disable);

            base.OnClick();
        }
    }

    /// <summary>
    /// Hover 예시용. 현재 클릭오브젝트일 경우, true라면 액션 실행
    /// </summary>
    /// <param name="isOver"></param>
    protected override void OnHover(bool isOver)
    {
        base.OnHover(isOver);

        if (_use_hover_call_on_click)
        {
            _is_hover = isOver;
            if(_is_hover)
                StartCoroutine("Hover");
        }
    } 

    /// <summary>
    /// GodTouches 코드를 그대로 옮겨옴
    /// </summary>
    /// <returns></returns>
    private IEnumerator Hover()
    {
        // After the 0.5 second delay, the first call fires on the next frame because
        // next_call_time starts at 0. Each call then shortens the interval by that frame's
        // deltaTime; at 60 fps the intervals run roughly 0.483, then 0.467 seconds, so repeats
        // speed up while the pointer stays. The loop ends only when OnHover reports that the
        // pointer left.
        float call_rate_time = 0.5f;
        float next_call_time = 0;

        yield return new WaitForSeconds(call_rate_time);

        while (_is_hover)
        {
            yield return null;

            if (Time.time >= next_call_time)
            {
                // 액션 실행
                EventDelegate.Execute(onClick);

                // 다음 호출시간을 갱신한다.
                call_rate_time -= Time.deltaTime;
                next_call_time = Time.time + call_rate_time;
            }
        }
    }

    /// <summary>
    /// The child position and press_handler are reset only when the drag leaves an enabled button
    /// that either highlights on drag or is the pressed object.
    /// </summary>
    protected override void OnDragOut()
    {
        if (isEnabled)
        {
            if (dragHighlight || UICamera.currentTouch.pressed == gameObject)
            {
                base.OnDragOut();

                // 용도: 버튼 애니메이션 효과 TweenPosition(화면 좌우, 상하)
                UpdateChildPosition(false);

                if (press_handler != null)
                    press_handler(false);
            }
        }
    }

    /// <summary>
    /// 용도: 버튼 애니메이션 효과 TweenPosition(화면 좌우, 상하)
    /// </summary>
    /// <param name="is_pressed"></param>
    private void UpdateChildPosition(bool is_pressed)
    {
        // Snaps the tween's value straight to its to or from position without playing the tween;
        // does nothing when Awake found no child TweenPosition.
        if (_child_tween_position == null)
            return;

        _child_tween_position.value = is_pressed ? _child_tween_position.to : _child_tween_position.from;
    }

    public void OffScaleEffect()
    {
        _on_scale_effect = false;
    }
}
