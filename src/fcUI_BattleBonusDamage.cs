/*
 * Shows the turn-based damage bonus percentage and pulses its label each time the battle turn
 * changes. RenderUI checks the turn count and, on a new turn, sets the text and starts a value
 * tween whose callback stores the tween value and fills the shared TweenData. While that value is
 * nonzero, Update copies the data onto the label's colors and scale on every frame. Show and Hide
 * slide the panel in from and out to the right, and Show, OnDisable and the tween's end each zero
 * the value so that Update stops touching the label.
 */
using UnityEngine;

public class fcUI_BattleBonusDamage : fcUI
{
    //스킬 대미지 증가 시각화

    public struct TweenData
    {
        public Color _text_color;
        public Color _line_color;
        public Vector3 _scale;
        public float _tween_value;

        public static readonly Color START_TEXT_COLOR = NGUIMath.HexToColor(0xF94949FF);
        public static readonly Color END_TEXT_COLOR = NGUIMath.HexToColor(0xFFEBB6FF);
        public static readonly Color START_LINE_COLOR = NGUIMath.HexToColor(0xFF000037);
        public static readonly Color END_LINE_COLOR = NGUIMath.HexToColor(0xFFED0037);
        public static readonly Vector3 START_SCALE = Vector3.one;
        /// <summary>
        /// The label reaches 1.3 times its normal scale at the peak of the pulse.
        /// </summary>
        public static readonly Vector3 END_SCALE = Vector3.one * 1.3f;      
    }

    TweenData _tween_data;
    /// <summary>
    /// Nonzero only while the pulse runs; Update treats zero as its idle signal.
    /// </summary>
    float _tween_value;

    UIWidget _this_widget;

    UILabel _lbl_addrate;
    /// <summary>
    /// The last turn count handled. It starts at 0, so turn 0 never pulses and the first other turn
    /// does.
    /// </summary>
    int _ui_turncount;

    GameObject _dmg_up_effect;

    #region trigger
    Vector3 _origin_pos = Vector3.zero;
    float _hide_add_pos = 330f;
    void Awake()
    {
        _origin_pos = this.transform.localPosition;
    }
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_BonusDamage;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _this_widget = GetComponent<UIWidget>();
        _this_widget.alpha = 1f;

        _lbl_addrate = GetLabel("Lbl_Dmg");

        // Checked so that repeated InitComponents calls reuse one effect instance instead of
        // taking another from the effect manager.
        if (_dmg_up_effect == null)
        {
            _dmg_up_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("suddenDeathUp");
            // Parenting under the rate label makes the effect follow the label and inherit its
            // scale pulse.
            _dmg_up_effect.transform.SetParent(_lbl_addrate.transform);
            _dmg_up_effect.transform.localPosition = Vector3.zero;
            _dmg_up_effect.transform.localEulerAngles = Vector3.zero;
            _dmg_up_effect.transform.localScale = Vector3.one;
            // Kept inactive until Update switches it on during a pulse.
            _dmg_up_effect.gameObject.SetActive(false);

            NGUITools.SetLayer(_dmg_up_effect.gameObject, 5);
        }
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        _tween_value = 0f;

        this.transform.localPosition = _origin_pos + new Vector3(_hide_add_pos, 0f, 0f);
        LeanTween.cancel(this.gameObject);
        LeanTween.moveLocal(this.gameObject, _origin_pos, 0.5f).setEase(LeanTweenType.easeOutQuart);
    }

    public override void Hide()
    {
        LeanTween.cancel(this.gameObject);
        LeanTween.moveLocal(this.gameObject, _origin_pos + new Vector3(_hide_add_pos, 0f, 0f), 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(
            () =>
            {
                base.Hide();
            }
        );
    }
    #endregion trigger

    #region render
    public override void RenderUI()
    {
        base.RenderUI();

        TweenValue();
    }
    protected override void Update()
    {
        base.Update();
        // Zero means no pulse, so the label keeps whatever colors and scale the last active frame
        // wrote.
        if (GetTweenValue() == 0f)
        {
            return;
        }
        TweenData tween_data;
        GetTweenData(out tween_data);          
        if(_dmg_up_effect != null)
        {
            // Deactivating and then activating re-runs the effect's enable on each frame of the
            // pulse.
            _dmg_up_effect.gameObject.SetActive(false);
            _dmg_up_effect.gameObject.SetActive(true);
        }
        _lbl_addrate.color = tween_data._text_color;
        _lbl_addrate.effectColor = tween_data._line_color;

        _lbl_addrate.transform.localScale = tween_data._scale;
    }

    public void CalcTween(float arg)
    {
        // arg 0 gives the start colors and scale 1, arg 0.5 the midpoint colors and scale 1.15,
        // and arg 1 the end colors and scale 1.3.
        _tween_data._text_color = Color.Lerp(TweenData.START_TEXT_COLOR, TweenData.END_TEXT_COLOR, arg);
        _tween_data._line_color = Color.Lerp(TweenData.START_LINE_COLOR, TweenData.END_LINE_COLOR, arg);
        _tween_data._scale = Vector3.Lerp(TweenData.START_SCALE, TweenData.END_SCALE, arg);
        _tween_data._tween_value = arg;
    }

    public float GetTweenValue()
    {
        return _tween_value;
    }
    public void GetTweenData(out TweenData tween_data)
    {
        tween_data = _tween_data;
    }

    void OnDisable()
    {
        // Clearing here stops Update from replaying stale tween data when the panel is enabled
        // again.
        _tween_value = 0f;
    }
    #endregion render

    void SetAddRateText(int arg)
    {
        _lbl_addrate.text = arg + "%";
    }

    void TweenValue()
    {
        // The same turn means nothing to do, so repeated renders within one turn do not restart
        // the pulse.
        if (fcSingleton<fcBattleManager>.Instance.GetTurnCount() == _ui_turncount)
        {
            return;
        }
        _ui_turncount = fcSingleton<fcBattleManager>.Instance.GetTurnCount();

        int attack_rate = fcAttackManager.ComputeTurnPlusAttackRate(fcSingleton<fcBattleManager>.Instance.GetTurnCount());
        SetAddRateText(attack_rate);
        
        LeanTween.cancel(_lbl_addrate.gameObject);
        // Tweens from 0 to 1 over 0.2 seconds and back once through the ping-pong, then the
        // completion callback zeroes the value.
        LeanTween.value(_lbl_addrate.gameObject, (arg) =>
        {
            _tween_value = arg;
            CalcTween(arg);
        }, 0f, 1f, 0.2f).setLoopPingPong(1).setEase(LeanTweenType.easeInOutQuint).setOnComplete(()=>
        {
            _tween_value = 0f;
        }) ;
    }
}
