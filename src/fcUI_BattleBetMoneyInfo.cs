/*
 * Shows the current betting gold, sliding in from the right on Show and out on Hide. RenderUI
 * compares the shown amount with the battle manager's current bet and acts only when they differ.
 * It then plays an animation, shows the bonus rate if there is one, and counts the label up over
 * one second while cycling its hue. Each change of the displayed text also flashes an enlarged
 * copy on the back label.
 */
using UnityEngine;

public class fcUI_BattleBetMoneyInfo : fcUI
{
    const float DIRECTION_TIME = 1f;

    //베팅 금액
    UILabel _lbl_ui_desc;
    UILabel _lbl_gold_value;
    UILabel _lbl_gold_value_back;
    UILabel _lbl_betting_rate;

    Animation _animation;

    /// <summary>
    /// The last bet the label was told to reach; it starts at 0, so the first nonzero bet counts up
    /// from 0.
    /// </summary>
    long _ui_gold;

    Color _label_color = NGUIMath.HexToColor(0xFFF8ACFF);

    #region initialze
    Vector3 _origin_pos = Vector3.zero;
    /// <summary>
    /// Horizontal offset of the hidden position, 330 units to the right of the position captured in
    /// Awake.
    /// </summary>
    float _hide_add_pos = 330f;
    void Awake()
    {
        _origin_pos = this.transform.localPosition;
    }
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_BetMoneyInfo;
    }
    public override void InitComponents()
    {
        base.InitComponents();

        _lbl_ui_desc = GetLabel("Lbl_Title");
        _lbl_ui_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_BettingTitle");

        _lbl_gold_value = GetLabel("Lbl_BetGold");
        _lbl_gold_value_back = GetLabel("Lbl_BetGold_back");
        _lbl_betting_rate = GetLabel("Lbl_BettingRate");

        // The back label starts invisible; SetBackLabel fades it out again after each flash.
        _lbl_gold_value_back.alpha = 0f;

        _animation = GetComponent<Animation>();
    }
    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
		LeanTween.cancel(this.gameObject);
		// Jumping to the hidden spot first makes every Show slide in from the same place, even if
		// a Hide tween was still running.
		this.transform.localPosition = _origin_pos + new Vector3(_hide_add_pos, 0f, 0f);

		base.Show(state, set_data, is_power_show);
		//설정
		LeanTween.moveLocal(this.gameObject, _origin_pos, 0.5f).setEase(LeanTweenType.easeOutQuart);

        // The rate label is hidden on show; RenderUI turns it back on only when the bet changes
        // and a rate is set.
        if (_lbl_betting_rate != null)
            _lbl_betting_rate.gameObject.SetActive(false);
    }
    public override void Hide()
    {
        // base.Hide runs only after the slide-out finishes; calling Show first cancels
        // this tween.
        LeanTween.moveLocal(this.gameObject, _origin_pos + new Vector3(_hide_add_pos, 0f, 0f), 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(
            ()=>
            {
                base.Hide();
            }
        );
        
    }
    #endregion initialze

    #region RenderUI
    public override void RenderUI()
    {
        base.RenderUI();
        if (_ui_gold != fcSingleton<fcBattleManager>.Instance.GetCurrentBettingGold())
        {
           
            _lbl_betting_rate.gameObject.SetActive(false);

            // The bonus shown is the per-step rate times the current betting rate, so 10 and 3
            // give "+30%".
            if (fcSingleton<fcBattleManager>.Instance.GetCurrentBettingRate() > 0)
            {
                int plus_rate = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.BettingGoldPlusRate);
                _lbl_betting_rate.text = string.Format("+{0}%", plus_rate* fcSingleton<fcBattleManager>.Instance.GetCurrentBettingRate());
                _lbl_betting_rate.gameObject.SetActive(true);
            }
            
            _animation.Play("UI_Betting");

            // Canceling stops an earlier count-up so that two tweens do not write the label at
            // once.
            LeanTween.cancel(_lbl_gold_value.gameObject);

            // Captured before _ui_gold is updated below, so the count starts from the previously
            // shown target.
            long start_gold = _ui_gold;

            float start_h = 0f;
            float start_s = 0f;
            float start_v = 0f;

            Color.RGBToHSV(_label_color, out start_h, out start_s, out start_v);

            LeanTween.value(_lbl_gold_value.gameObject, (arg) =>
            {
                // The hue cycles six times across the tween: at arg 0.25, value is 1.5 and
                // color_rate is 0.5, so the hue sits half a turn from the starting hue, wrapped
                // into 0 to 1.
                float value = arg * 6f;
                float color_rate = value - Mathf.Floor(value); // 0~1 사이로 정규화
                float color_h = (start_h + color_rate);
                if (color_h >= 1f) color_h -= Mathf.Floor(color_h);

                // Saturation and value stay those of _label_color; only the hue moves.
                _lbl_gold_value.color = Color.HSVToRGB(color_h, start_s, start_v);

                // The difference is split into 100 steps, and the full amount is reached at arg 1.
                // For example, from 0 to 1,050 the label reads 1,039 at arg 0.99 and 1,050 at
                // arg 1.
                long calc_gold = (fcSingleton<fcBattleManager>.Instance.GetCurrentBettingGold() - start_gold);
                // The bet is read again on every frame, so a change mid-tween redirects the count
                // toward the new amount from the same start_gold.
                calc_gold = calc_gold * (int)(arg * 100f) / 100;

                calc_gold += start_gold;
                // 십만단위에도 컴마찍어주니까 값이 무조건 변함.
                // 이전값을 확인하는 로직을 걸어주어 컴마도 바뀔 경우만 체크해줌. 확실하지 않은 문제라 혹시 몰라서 로직을 추가해줌.
                string calc_str = fcStringFormat.NumberWithComma(calc_gold);
                // Updating only when the formatted text changes keeps the back label from flashing
                // on every frame.
                if (!_lbl_gold_value.text.Equals(calc_str))
                {
                    // 한국어는 만단위 표시로, 다른 언어는 1,111로 표시
                    _lbl_gold_value.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(calc_gold));
                    _lbl_gold_value_back.text = fcStringFormat.GetGoldUnitForLanguage(_lbl_gold_value.text);
                    // The back copy starts scaled 1.2 to 2 wide and 1.2 to 1.5 tall at 0.25 alpha,
                    // then shrinks to normal size while fading out.
                    SetBackLabel(new Vector3(UnityEngine.Random.Range(1.2f, 2f), UnityEngine.Random.Range(1.2f, 1.5f), 1f), _lbl_gold_value.color, 0.25f);
                }
            }, 0f, 1f, 1f).setEase(LeanTweenType.easeOutQuart);

            // Stored right after the tween starts, so any RenderUI during the count-up skips this
            // block unless the bet moves again.
            _ui_gold = fcSingleton<fcBattleManager>.Instance.GetCurrentBettingGold();

        }
    }
    void SetBackLabel(Vector3 new_scale, Color new_color, float alpha)
    {
        LeanTween.cancel(_lbl_gold_value_back.gameObject);
        _lbl_gold_value_back.color = new_color;
        LeanTween.value(_lbl_gold_value.gameObject, (arg) =>
        {
            // arg runs from 0 to 1 over 0.1 seconds, taking the scale from new_scale to one and
            // the alpha from the given value to 0.
            _lbl_gold_value_back.transform.localScale = Vector3.Lerp(new_scale,Vector3.one, arg);
            _lbl_gold_value_back.alpha = Mathf.Lerp(alpha, 0f, arg);
        }, 0f, 1f, 0.1f);

    }
    void HideBack()
    {
        LeanTween.value(_lbl_gold_value_back.gameObject, (arg) =>
        {
            // Fades from 0.3 to 0 over 0.2 seconds.
            _lbl_gold_value_back.alpha = arg;
        }, 0.3f, 0f, 0.2f);

    }
    #endregion RenderUI
}
